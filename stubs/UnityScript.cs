// UnityScript runtime stand-in (not the real runtime): the dynamic Array and the enumeration
// helpers that UnityScript's compiled code calls.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public int length => items.Count;
        public object this[int index] { get => items[index]; set => items[index] = value; }
        public void Add(object value) => items.Add(value);
        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public static explicit operator Array(System.Array values)
        {
            var array = new Array();
            foreach (object value in values) array.Add(value);
            return array;
        }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object enumerable) => ((IEnumerable) enumerable).GetEnumerator();

        /// <summary>Writes a changed value-type element back; the game enumerates only references.</summary>
        public static void Update(IEnumerator enumerator, object newValue) { }
    }
}
