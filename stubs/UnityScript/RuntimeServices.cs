// Plain stand-in for the UnityScript/Boo runtime (not available from any package registry):
// Boo.Lang.Runtime.RuntimeServices, the late-binding helpers emitted by the UnityScript compiler.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
        static readonly ConcurrentDictionary<(Type, string), MemberInfo> members = new ConcurrentDictionary<(Type, string), MemberInfo>();
        static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> methods = new ConcurrentDictionary<(Type, string), MethodInfo[]>();
        static readonly ConcurrentDictionary<(Type, Type), MethodInfo> conversions = new ConcurrentDictionary<(Type, Type), MethodInfo>();

        // ---- string concatenation ----
        public static string op_Addition(string lhs, string rhs) { return (lhs ?? "") + (rhs ?? ""); }
        public static string op_Addition(string lhs, object rhs) { return (lhs ?? "") + Str(rhs); }
        public static string op_Addition(object lhs, string rhs) { return Str(lhs) + (rhs ?? ""); }
        static string Str(object o) { return o == null ? "" : o is IConvertible c ? c.ToString(CultureInfo.InvariantCulture) : o.ToString(); }

        // ---- numbers ----
        static bool IsNumeric(Type t) { if (t.IsEnum) return false; var c = Type.GetTypeCode(t); return c >= TypeCode.SByte && c <= TypeCode.Decimal; }
        static bool IsNumber(object o) { return o != null && IsNumeric(o.GetType()); }

        public static object InvokeBinaryOperator(string op, object lhs, object rhs)
        {
            if (op == "op_Addition" && (lhs is string || rhs is string)) return Str(lhs) + Str(rhs);
            if (lhs == null && IsNumber(rhs)) lhs = 0;
            if (rhs == null && IsNumber(lhs)) rhs = 0;
            if (IsNumber(lhs) && IsNumber(rhs)) return Arith(op, lhs, rhs);
            var args = new[] { lhs, rhs };
            var best = Resolve(Operators(op, args), args);
            if (best == null) throw new InvalidOperationException("Operator " + op + " not applicable to " + TypeName(lhs) + " and " + TypeName(rhs));
            return Call(best, null, args);
        }

        static object Arith(string op, object a, object b)
        {
            TypeCode ca = Type.GetTypeCode(a.GetType()), cb = Type.GetTypeCode(b.GetType());
            if (ca >= TypeCode.Double || cb >= TypeCode.Double) return Arith(op, Convert.ToDouble(a), Convert.ToDouble(b));
            if (ca == TypeCode.Single || cb == TypeCode.Single) return Arith(op, Convert.ToSingle(a), Convert.ToSingle(b));
            if (ca >= TypeCode.UInt32 || cb >= TypeCode.UInt32) return Arith(op, Convert.ToInt64(a), Convert.ToInt64(b));
            return Arith(op, Convert.ToInt32(a), Convert.ToInt32(b));
        }

        static object Arith<T>(string op, T x, T y) where T : System.Numerics.INumber<T>
        {
            switch (op)
            {
                case "op_Addition": return x + y; case "op_Subtraction": return x - y;
                case "op_GreaterThan": return x > y; case "op_LessThan": return x < y;
                case "op_GreaterThanOrEqual": return x >= y; case "op_LessThanOrEqual": return x <= y;
            }
            // Only addition, subtraction and the four orderings are evaluated for numbers;
            // multiplication, division, modulus and the bitwise and shift operators, which the Boo
            // runtime also evaluates late-bound, end here in InvalidOperationException.
            throw new InvalidOperationException("Unsupported operator " + op);
        }

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (IsNumber(lhs) && IsNumber(rhs)) return (bool)Arith("op_GreaterThanOrEqual", lhs, rhs) && (bool)Arith("op_LessThanOrEqual", lhs, rhs);
            // user-defined == (e.g. UnityEngine.Object: destroyed objects equal null)
            var args = new[] { lhs, rhs };
            var best = Resolve(Operators("op_Equality", args), args);
            if (best != null) return (bool)Call(best, null, args);
            return lhs != null && lhs.Equals(rhs);
        }

        // The binary operator methods named op of the operands' types. Strings are left out: their +
        // is handled above and their == is Equals.
        static System.Collections.Generic.List<MethodInfo> Operators(string op, object[] operands)
        {
            var cands = new System.Collections.Generic.List<MethodInfo>();
            foreach (var o in operands)
                if (o != null && !(o is string))
                    foreach (var m in o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                        if (m.Name == op && m.GetParameters().Length == 2) cands.Add(m);
            return cands;
        }

        public static bool ToBool(object o)
        {
            if (o == null) return false;
            if (o is bool b) return b;
            if (IsNumber(o)) return Convert.ToDouble(o) != 0.0;
            if (o is string s) return s.Length != 0;
            var conv = FindConversion(o.GetType(), typeof(bool));
            return conv == null || (bool)Call(conv, null, new[] { o });
        }

        public static float UnboxSingle(object o) { return o is float f ? f : Convert.ToSingle(o, CultureInfo.InvariantCulture); }
        public static int UnboxInt32(object o) { return o is int i ? i : Convert.ToInt32(o, CultureInfo.InvariantCulture); }

        public static int NormalizeArrayIndex(System.Array array, int index)
        {
            int n = array.Length;
            if (index < 0) index += n;
            return index < 0 ? 0 : index > n ? n : index;
        }

        // ---- late-bound members ----
        static MemberInfo FindMember(Type type, string name)
        {
            return members.GetOrAdd((type, name), key =>
            {
                for (var t = key.Item1; t != null; t = t.BaseType)
                {
                    var f = t.GetField(key.Item2, All);
                    if (f != null) return f;
                    foreach (var p in t.GetProperties(All))
                        if (p.Name == key.Item2 && p.GetIndexParameters().Length == 0) return p;
                }
                return null;
            });
        }

        static MemberInfo Member(object target, string name, out object instance)
        {
            var type = target as Type;
            MemberInfo m = type != null ? FindMember(type, name) : null;
            instance = m != null ? null : target;
            return m ?? FindMember(target.GetType(), name);
        }

        public static object GetProperty(object target, string name)
        {
            if (target == null) throw new NullReferenceException("Cannot get '" + name + "' of null");
            var m = Member(target, name, out object inst);
            try
            {
                if (m is FieldInfo f) return f.GetValue(inst);
                if (m is PropertyInfo p && p.GetGetMethod(true) != null) return p.GetValue(inst);
            }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            if (name == "length")
            {
                if (target is System.Array a) return UnityScript.Lang.Extensions.get_length(a);
                if (target is string s) return UnityScript.Lang.Extensions.get_length(s);
            }
            throw new MissingMemberException(target.GetType().FullName, name);
        }

        internal static bool IsWritable(object target, string name)
        {
            if (target == null) return false;
            var m = Member(target, name, out _);
            return m is FieldInfo f ? !f.IsInitOnly && !f.IsLiteral : m is PropertyInfo p && p.GetSetMethod(true) != null;
        }

        public static object SetProperty(object target, string name, object value)
        {
            if (target == null) throw new NullReferenceException("Cannot set '" + name + "' of null");
            var m = Member(target, name, out object inst);
            try
            {
                if (m is FieldInfo f && !f.IsInitOnly && !f.IsLiteral) { f.SetValue(inst, Coerce(value, f.FieldType)); return value; }
                if (m is PropertyInfo p && p.GetSetMethod(true) != null) { p.SetValue(inst, Coerce(value, p.PropertyType)); return value; }
            }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            throw new MissingMemberException(target.GetType().FullName, name);
        }

        public static object GetSlice(object target, string name, object[] args)
        {
            if (!string.IsNullOrEmpty(name)) target = GetProperty(target, name);
            if (target == null) throw new NullReferenceException("Cannot index null");
            if (target is System.Array arr)
            {
                if (arr.Rank == 1 && args.Length == 1) return arr.GetValue(NormalizeArrayIndex(arr, UnboxInt32(args[0])));
                var idx = new int[args.Length];
                for (int i = 0; i < idx.Length; i++) idx[i] = UnboxInt32(args[i]);
                return arr.GetValue(idx);
            }
            var getters = new System.Collections.Generic.List<MethodInfo>();
            foreach (var p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                if (p.GetIndexParameters().Length == args.Length && p.GetGetMethod(true) != null) getters.Add(p.GetGetMethod(true));
            var best = Resolve(getters, args);
            if (best != null) return Call(best, target, args);
            if (target is IList list && args.Length == 1) return list[UnboxInt32(args[0])];
            throw new MissingMemberException(target.GetType().FullName, "Item");
        }

        // ---- conversions ----
        static MethodInfo FindConversion(Type from, Type to)
        {
            return conversions.GetOrAdd((from, to), key =>
            {
                MethodInfo found = null;
                foreach (var name in new[] { "op_Implicit", "op_Explicit" })
                    foreach (var owner in new[] { key.Item1, key.Item2 })
                        for (var t = owner; t != null && found == null; t = t.BaseType)
                            foreach (var m in t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                            {
                                if (m.Name != name || !key.Item2.IsAssignableFrom(m.ReturnType)) continue;
                                var ps = m.GetParameters();
                                if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(key.Item1)) { found = m; break; }
                            }
                return found;
            });
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(toType) ?? toType;
            var conv = FindConversion(value.GetType(), target);
            if (conv != null) return Call(conv, null, new[] { value });
            bool numSrc = IsNumber(value) || value.GetType().IsEnum;
            if (numSrc && target.IsEnum) return Enum.ToObject(target, Convert.ToInt64(value));
            if (numSrc && IsNumeric(target)) return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            return value;
        }

        // cost of passing a to a parameter of type p; -1 = impossible
        static int Cost(object a, Type p)
        {
            if (p.IsByRef) return -1;
            if (a == null) return p == typeof(string) ? 1 : !p.IsValueType || Nullable.GetUnderlyingType(p) != null ? 2 : -1;
            var at = a.GetType();
            if (at == p) return 0;
            if (p.IsAssignableFrom(at)) return p == typeof(object) ? 3 : 1;
            if ((IsNumeric(at) || at.IsEnum) && (IsNumeric(p) || p.IsEnum)) return 4;
            return FindConversion(at, p) != null ? 5 : -1;
        }

        static MethodInfo Resolve(System.Collections.Generic.IEnumerable<MethodInfo> cands, object[] args)
        {
            MethodInfo best = null; int bestCost = int.MaxValue;
            foreach (var m in cands)
            {
                var ps = m.GetParameters();
                if (args.Length > ps.Length) continue;
                int cost = 0;
                for (int i = 0; i < ps.Length && cost >= 0; i++)
                {
                    if (i >= args.Length) { if (ps[i].IsOptional) cost += 1; else cost = -1; continue; }
                    int c = Cost(args[i], ps[i].ParameterType);
                    cost = c < 0 ? -1 : cost + c;
                }
                if (cost >= 0 && cost < bestCost) { best = m; bestCost = cost; }
            }
            return best;
        }

        static object Call(MethodInfo m, object target, object[] args)
        {
            var ps = m.GetParameters();
            var real = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                real[i] = i < args.Length ? Coerce(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            try { return m.Invoke(m.IsStatic ? null : target, real); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            return methods.GetOrAdd((type, name), key =>
            {
                var list = new System.Collections.Generic.List<MethodInfo>();
                for (var t = key.Item1; t != null; t = t.BaseType)
                    foreach (var m in t.GetMethods(All))
                        if (m.Name == key.Item2 && !m.ContainsGenericParameters) list.Add(m);
                return list.ToArray();
            });
        }

        public static object Invoke(object target, string name, object[] args)
        {
            if (target == null) throw new NullReferenceException("Cannot call '" + name + "' on null");
            args = args ?? new object[0];
            MethodInfo best = null;
            if (target is Type type)
            {
                var statics = new System.Collections.Generic.List<MethodInfo>();
                foreach (var m in Methods(type, name)) if (m.IsStatic) statics.Add(m);
                best = Resolve(statics, args);
            }
            if (best == null) best = Resolve(Methods(target.GetType(), name), args);
            if (best == null) throw new MissingMethodException(target is Type t2 ? t2.FullName : target.GetType().FullName, name);
            return Call(best, target, args);
        }

        static string TypeName(object o) { return o == null ? "null" : o.GetType().FullName; }
    }
}
