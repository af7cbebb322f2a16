// Stand-in for NGUI: Localization, the key to text table read from the CSV Resources/Localization.
using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

public static class Localization
{
    /// <summary>A row of Resources/Localization (KEY,English; the text may be quoted).</summary>
    [DelimitedRecord(",")]
    [IgnoreFirst]
    [IgnoreEmptyLines]
    private class Row
    {
        public string key;
        [FieldQuoted('"', QuoteMode.OptionalForRead, MultilineMode.AllowForRead)]
        public string text;
    }

    private static Dictionary<string, string> s_table;

    public static string language
    {
        get { return "English"; }
    }

    /// <summary>The text of the key, or the key itself when it is missing.</summary>
    public static string Get(string key)
    {
        if (key == null) return null;
        if (s_table == null) Load();
        string value;
        return s_table.TryGetValue(key, out value) ? value : key;
    }

    public static string Localize(string key)
    {
        return Get(key);
    }

    private static void Load()
    {
        s_table = new Dictionary<string, string>();
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null)
        {
            Debug.LogWarning("Localization: no Resources/Localization, keys are shown as they are");
            return;
        }
        foreach (Row row in new FileHelperEngine<Row>().ReadString(asset.text))
        {
            if (!string.IsNullOrEmpty(row.key)) s_table[row.key] = row.text;
        }
    }
}
