/*
 * Type-keyed registry. Set stores one object per static type T and replaces any earlier one. Get
 * returns it cast back, or null with a warning, and an object stored under a subclass type is not
 * found under its base type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Link : MonoBehaviour
{
    Dictionary<Type, object> map = new Dictionary<Type, object>();

    public void Set<T>(T toAdd) where T : class
    {
        map[typeof(T)] = toAdd;
    }

    public bool Has<T>() where T : class
    {
        return map.ContainsKey(typeof(T));
    }

    public T Get<T>(bool ignoreWarning = false) where T : class
    {
        if (map.ContainsKey(typeof(T)))
        {

            return (T)map[typeof(T)];
        }
        else
        {
            if (!ignoreWarning)
            {
                Debug.LogWarning("Missing Object: " + typeof(T));
            }
            return null;
        }
    }
}
