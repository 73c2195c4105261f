using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts, read once from Resources/strings (one "key=text" a line). A missing key
/// returns the key itself.
/// </summary>
public static class Localization
{
    static Dictionary<string, string> texts;

    public static string Get(string key, params object[] args)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            var file = Resources.Load<TextAsset>("strings");
            foreach (var line in file.text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
                }
            }
        }

        string text;
        if (key == null || !texts.TryGetValue(key, out text))
        {
            return key;
        }
        return string.Format(text, args);
    }
}
