// Stand-in for the UnityScript and Boo runtimes that Unity ships: the growable array and the
// equality helper that code converted from UnityScript calls.
using System;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        private readonly List<object> items = new List<object>();

        public void Push(object item)
        {
            items.Add(item);
        }

        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                result.SetValue(items[i], i);
            }
            return result;
        }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static bool EqualityOperator(object lhs, object rhs)
        {
            return Equals(lhs, rhs);
        }
    }
}
