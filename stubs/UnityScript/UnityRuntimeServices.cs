// Plain stand-in for the UnityScript/Boo runtime (not available from any package registry):
// UnityScript.Lang Extensions, UnityBuiltins and UnityRuntimeServices (late-bound calls, enumeration, value-type write-back).
using System.Collections;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(System.Array a) { return a.Length; }
        public static int get_length(string s) { return s.Length; }
    }

    public static class UnityBuiltins
    {
        public static float parseFloat(int value) { return value; }

        /// <summary>
        /// Reads an optional sign and the leading digits, ignores the rest and clamps to the int
        /// range ("12ab" gives 12, "" gives 0); the UnityScript builtin parses with int.Parse and
        /// throws on such input.
        /// </summary>
        public static int parseInt(string value)
        {
            string s = (value ?? "").Trim();
            int i = 0, sign = 1; long n = 0;
            if (i < s.Length && (s[i] == '-' || s[i] == '+')) { if (s[i] == '-') sign = -1; i++; }
            for (; i < s.Length && s[i] >= '0' && s[i] <= '9'; i++) n = System.Math.Min(n * 10 + (s[i] - '0'), 1L << 32);
            return (int)System.Math.Clamp(sign * n, int.MinValue, int.MaxValue);
        }
    }

    public static class UnityRuntimeServices
    {
        public abstract class ValueTypeChange
        {
            public object Target { get; protected set; }
            public string Member { get; protected set; }
            public object Value { get; protected set; }
        }

        public class MemberValueTypeChange : ValueTypeChange
        {
            public MemberValueTypeChange(object target, string member, object value) { Target = target; Member = member; Value = value; }
        }

        public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType)
        {
            object result = RuntimeServices.Invoke(target, name, args);
            if (result is IEnumerator routine && !(target is System.Type) && scriptBaseType != null
                && scriptBaseType.IsInstanceOfType(target) && target is UnityEngine.MonoBehaviour mb)
                return mb.StartCoroutine_Auto(routine);
            return result;
        }

        sealed class ListUpdateableEnumerator : IEnumerator
        {
            readonly IList list; int index = -1;
            public ListUpdateableEnumerator(IList list) { this.list = list; }
            public object Current { get { return list[index]; } }
            public bool MoveNext() { return ++index < list.Count; }
            public void Reset() { index = -1; }
            public void Update(object value) { list[index] = value; }
        }

        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) return new object[0].GetEnumerator();
            if (obj is Array usArray) return new ListUpdateableEnumerator(usArray);
            if (obj is System.Array a && a.GetType().GetElementType().IsValueType) return new ListUpdateableEnumerator(a);
            return ((IEnumerable)obj).GetEnumerator();
        }

        public static void Update(IEnumerator e, object newValue)
        {
            if (e is ListUpdateableEnumerator l) l.Update(newValue);
        }

        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (var change in changes)
            {
                if (!(change.Value is System.ValueType) || !RuntimeServices.IsWritable(change.Target, change.Member)) break;
                RuntimeServices.SetProperty(change.Target, change.Member, change.Value);
            }
        }
    }
}
