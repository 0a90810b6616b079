// Stand-in for the UnityScript runtime that Unity ships: the growable array that code converted
// from UnityScript calls.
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
