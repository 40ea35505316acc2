using System.Collections.Generic;

/// <summary>
/// Texts table, Resources/Config/Language.txt: Key, Text. An unknown key returns the key.
/// </summary>
public static class LanguageConfig
{
    private static Dictionary<string, string> _texts;

    public static string GetText(string key)
    {
        if (_texts == null)
        {
            var texts = new Dictionary<string, string>();
            foreach (var row in ConfigTable.Read("Language"))
            {
                texts[row[0]] = row[1];
            }
            _texts = texts;
        }
        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }
}
