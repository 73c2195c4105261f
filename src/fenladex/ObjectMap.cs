using System;
using System.Collections.Generic;
using UnityEngine;

namespace fenladex
{
    /// <summary>
    /// Values set per key in the scene: Keys[i] maps to Values[i].
    /// </summary>
    public class ObjectMap<TKey, TValue> : MonoBehaviour
    {
        public List<TKey> Keys = new List<TKey>();
        public List<TValue> Values = new List<TValue>();

        /// <summary>
        /// The value whose key has this int value, or the default when no key has it.
        /// </summary>
        public TValue Get(int key)
        {
            for (int i = 0; i < Keys.Count; i++)
            {
                if (Convert.ToInt32(Keys[i]) == key)
                {
                    return Values[i];
                }
            }
            return default(TValue);
        }
    }
}
