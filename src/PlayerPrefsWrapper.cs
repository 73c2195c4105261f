/*
 * Keeps every value in one in-memory dictionary, persisted as a single JSON string under the
 * PlayerPrefs key "JSON". Load replaces the dictionary from that string, and Save serializes it
 * back and flushes PlayerPrefs. Setters and getters touch only the dictionary. Getters return 0 or
 * null for missing keys, so callers use HasKey to tell a stored zero from absence.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerPrefsWrapper : MonoBehaviour
{
    Dictionary<string, object> data = new Dictionary<string, object>();

    protected void Load()
    {
        if (!PlayerPrefs.HasKey("JSON"))
        {
            Debug.Log("No JSON data found");
            return;
        }

        // Replaces the whole dictionary, so anything set before Load is dropped.
        data = (Dictionary<string, object>)fenladex.Json.Deserialize(PlayerPrefs.GetString("JSON"));
        Debug.Log("DATA JSON: " + PlayerPrefs.GetString("JSON"));
        Debug.Log("DATA: " + List());
    }

    public void Save()
    {
        var dataStr = fenladex.Json.Serialize(data);
        PlayerPrefs.SetString("JSON", dataStr);
        // Both keys are overwritten with empty strings on every save.
        PlayerPrefs.SetString("keys_base64", string.Empty);
        PlayerPrefs.SetString("values_base64", string.Empty);

        PlayerPrefs.Save();
    }

    public string List()
    {
        string list = "\n";
        foreach (string key in data.Keys)
        {
            list += key + "=" + data[key] + "\n";
        }
        return list;
    }

    public void SetFloat(string id, float f)
    {
        data[id] = f;
    }

    public void SetInt(string id, int i)
    {
        data[id] = i;
    }

    public void SetString(string id, string s)
    {
        data[id] = s;
    }

    public float GetFloat(string id)
    {
        if (!data.ContainsKey(id))
        {
            return 0;
        }

        // A value may be a boxed float or int from this session, or whatever numeric type the JSON
        // parser produced. A direct (float) unbox of a different boxed type would throw, while
        // Convert handles any of them.
        return (float)Convert.ToDouble(data[id]);
    }

    public int GetInt(string id)
    {
        if (!data.ContainsKey(id))
        {
            return 0;
        }

        return Convert.ToInt32(data[id]);
    }

    public string GetString(string id)
    {
        if (!data.ContainsKey(id))
        {
            return null;
        }

        // A direct cast, so a non-string value stored under this key throws InvalidCastException.
        return (string)data[id];
    }

    public bool HasKey(string id)
    {
        return data.ContainsKey(id);
    }
}
