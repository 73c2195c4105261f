using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's service registry: one object per static type T, registered with Set&lt;T&gt; (mostly
/// in Awake) and read with Get&lt;T&gt;. A later Set replaces the earlier object.
/// </summary>
public static class Dependencies
{
    static Dictionary<Type, object> map = new Dictionary<Type, object>();

    public static void Set<T>(T toAdd) where T : class
    {
        map[typeof(T)] = toAdd;
    }

    public static T Get<T>() where T : class
    {
        object found;
        if (map.TryGetValue(typeof(T), out found))
        {
            return (T)found;
        }
        Debug.LogWarning("Missing dependency: " + typeof(T));
        return null;
    }
}
