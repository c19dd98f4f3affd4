// Stand-in for the UnityScript runtime pieces the converted scripts call:
// Boo.Lang.Runtime.RuntimeServices (dynamic equality, coercion and "in") and
// UnityScript.Lang.Array (a growable list).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object a, object b) { return object.Equals(a, b); }

        public static object Coerce(object value, Type type) { return value == null ? null : Convert.ChangeType(value, type); }

        /// <summary>Two arrays are equal when their elements are.</summary>
        public static bool op_Equality(Array a, Array b)
        {
            if (a == null || b == null) return a == b;
            if (a.Length != b.Length) return false;
            for (int i = 0; i < a.Length; i++) if (!object.Equals(a.GetValue(i), b.GetValue(i))) return false;
            return true;
        }

        public static bool op_Member(object item, IList list) { return list.Contains(item); }
    }
}

namespace UnityScript.Lang
{
    public class Array
    {
        List<object> items = new List<object>();
        public void Push(object item) { items.Add(item); }
        public object this[int index] { get { return items[index]; } }
        public int length { get { return items.Count; } }
    }
}
