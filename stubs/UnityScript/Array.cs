// Plain stand-in for the UnityScript/Boo runtime (not available from any package registry):
// UnityScript.Lang.Array, the dynamic JavaScript-style array of UnityScript.
using System.Collections;

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public Array() { }
        public Array(IEnumerable items) { if (items != null) foreach (var o in items) InnerList.Add(o); }

        protected override void OnValidate(object value) { } // nulls are legal elements

        public static implicit operator Array(System.Array a) { return a == null ? null : new Array(a); }

        public int length { get { return InnerList.Count; } }

        // Writing past the end grows the array, padding with null.
        public object this[int index]
        {
            get { return InnerList[index]; }
            set
            {
                while (InnerList.Count <= index) InnerList.Add(null);
                InnerList[index] = value;
            }
        }

        public void Push(object value) { InnerList.Add(value); }
        public void Add(object value) { InnerList.Add(value); }

        // Removes howMany items from index (a negative index counts from the end).
        public void splice(int index, int howMany)
        {
            int n = InnerList.Count;
            if (index < 0) index = System.Math.Max(0, index + n);
            if (index > n) index = n;
            if (howMany < 0) howMany = 0;
            if (howMany > n - index) howMany = n - index;
            InnerList.RemoveRange(index, howMany);
        }

        public void Sort() { InnerList.Sort(Comparer.Default); }

        public System.Array ToBuiltin(System.Type type)
        {
            var result = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++) result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(InnerList[i], type), i);
            return result;
        }
    }
}
