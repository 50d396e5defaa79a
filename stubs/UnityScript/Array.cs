// Plain stand-in for the UnityScript/Boo runtime (not available from any package registry):
// UnityScript.Lang.Array, the dynamic JavaScript-style array of UnityScript.
using System.Collections;
using System.Text;

namespace UnityScript.Lang
{
    public class Array : CollectionBase
    {
        public Array() { }
        public Array(IEnumerable items) { if (items != null) foreach (var o in items) InnerList.Add(o); }

        protected override void OnValidate(object value) { } // nulls are legal elements

        public static implicit operator Array(System.Array a) { return a == null ? null : new Array(a); }

        public int length
        {
            get { return InnerList.Count; }
            set
            {
                if (value < InnerList.Count) InnerList.RemoveRange(value, InnerList.Count - value);
                while (InnerList.Count < value) InnerList.Add(null);
            }
        }

        public object this[int index]
        {
            get { return InnerList[index]; }
            set { if (index >= InnerList.Count) length = index + 1; InnerList[index] = value; }
        }

        public int Push(object value) { InnerList.Add(value); return InnerList.Count; }
        public void Add(object value) { InnerList.Add(value); }

        public Array splice(int index, int howMany, params object[] items)
        {
            int n = InnerList.Count;
            if (index < 0) index = System.Math.Max(0, index + n);
            if (index > n) index = n;
            if (howMany < 0) howMany = 0;
            if (howMany > n - index) howMany = n - index;
            var removed = new Array(InnerList.GetRange(index, howMany));
            InnerList.RemoveRange(index, howMany);
            if (items != null) InnerList.InsertRange(index, items);
            return removed;
        }

        public void Sort() { InnerList.Sort(Comparer.Default); }

        public System.Array ToBuiltin(System.Type type)
        {
            var result = System.Array.CreateInstance(type, InnerList.Count);
            for (int i = 0; i < InnerList.Count; i++) result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(InnerList[i], type), i);
            return result;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            for (int i = 0; i < InnerList.Count; i++) { if (i > 0) sb.Append(','); sb.Append(InnerList[i]); }
            return sb.ToString();
        }
    }
}
