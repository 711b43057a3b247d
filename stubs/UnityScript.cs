// UnityScript runtime stand-in (not the real runtime): the dynamic Array that UnityScript's
// compiled code uses.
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
}
