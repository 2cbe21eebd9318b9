using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from Resources/Localization, one key=value a line. A key with no entry comes back
/// as it is.
/// </summary>
public static class XLocalization
{
    static Dictionary<string, string> _texts;

    public static string Get(string key)
    {
        if (_texts == null)
        {
            _texts = new Dictionary<string, string>();
            var table = Resources.Load<TextAsset>("Localization");
            foreach (var line in table ? table.text.Split('\n') : new string[0])
            {
                var i = line.IndexOf('=');
                if (i > 0) _texts[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
        }
        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }
}
