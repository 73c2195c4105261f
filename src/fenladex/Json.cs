/*
 * Serializes any object with System.Text.Json and parses JSON text back into plain untyped values.
 * Deserialize hands the parsed root to ToObject, which walks the element tree recursively, so
 * nested objects and arrays come back as nested dictionaries and lists.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace fenladex
{
    /// <summary>
    /// JSON for the save data: objects read back as Dictionary&lt;string, object&gt;, arrays as
    /// List&lt;object&gt;, whole numbers as long and others as double.
    /// </summary>
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        public static object Deserialize(string json)
        {
            // The JsonDocument is disposed when this block ends, so ToObject must read every value
            // into new objects before returning.
            using (var doc = JsonDocument.Parse(json))
            {
                return ToObject(doc.RootElement);
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject())
                    {
                        // A property name that appears twice keeps its last value, because the
                        // indexer overwrites.
                        dict[p.Name] = ToObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // 42 gives the long 42; 2.5, or 9223372036854775808 (one past long's range),
                    // fails here and is returned as a double.
                    if (e.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // A JSON null becomes a C# null.
                default:
                    return null;
            }
        }
    }
}
