// Boo runtime stand-in: the registry does not serve Boo.Lang, and the game's files only name these
// namespaces in using lines; nothing in them is called.
namespace Boo.Lang
{
    public static class Builtins { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices { }
}
