// Stand-in for NGUI: Localization, the key to text table read from the CSV Resources/Localization.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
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
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0) return;

        // First row: KEY,English[,...]
        int column = rows[0].FindIndex(h => string.Equals(h.Trim(), language, StringComparison.OrdinalIgnoreCase));
        if (column < 1) column = 1;
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (row.Count <= column || string.IsNullOrEmpty(row[0])) continue;
            s_table[row[0]] = row[column];
        }
    }

    /// <summary>CSV rows: comma separated fields, fields in quotes may hold commas, line breaks and "" for a quote.</summary>
    private static List<List<string>> ReadCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool inQuotes = false;
        int start = (text.Length > 0 && text[0] == '\uFEFF') ? 1 : 0;

        for (int i = start; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (inQuotes)
            {
                if (c == '"')
                {
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else if (i < text.Length)
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                row.Add(field.ToString());
                field.Length = 0;
                if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                row = new List<string>();
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
            }
            else
            {
                field.Append(c);
            }
        }
        return rows;
    }
}
