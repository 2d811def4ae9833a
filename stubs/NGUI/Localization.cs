// Stand-in for NGUI's Localization: looks keys up in Resources/Localization.csv (header KEY,EN,JP,TW).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] mLanguages;
    static Dictionary<string, List<string>> mTable;

    // One of the column names of the table's header.
    public static string language { get; set; } = "EN";

    public static string Get(string key, bool warnIfMissing = true)
    {
        Load();
        // Setting language here only changes which column is read; NGUI's setter also saves the
        // choice in PlayerPrefs and sends OnLocalize so that labels refresh.
        int column = Array.IndexOf(mLanguages, language);
        List<string> row;
        if (column > 0 && mTable.TryGetValue(key, out row) && column < row.Count)
        {
            return row[column];
        }
        if (warnIfMissing)
        {
            Debug.LogWarning("Localization key not found: '" + key + "' for language " + language);
        }
        return key;
    }

    static void Load()
    {
        if (mTable != null)
        {
            return;
        }
        mTable = new Dictionary<string, List<string>>();
        mLanguages = new string[0];
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            Debug.LogWarning("Localization: Resources/Localization.csv not found");
            return;
        }
        string text = asset.text.TrimStart('\uFEFF');
        int pos = 0;
        mLanguages = ReadRow(text, ref pos).ToArray();
        while (pos < text.Length)
        {
            List<string> row = ReadRow(text, ref pos);
            if (row.Count > 1 && row[0].Length > 0)
            {
                for (int i = 1; i < row.Count; i++)
                {
                    row[i] = row[i].Replace("\\n", "\n");
                }
                mTable[row[0]] = row;
            }
        }
    }

    // One CSV line; quoted fields may hold commas, line breaks and doubled quotes.
    static List<string> ReadRow(string text, ref int pos)
    {
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        while (pos < text.Length)
        {
            char c = text[pos++];
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (pos < text.Length && text[pos] == '"')
                {
                    field.Append('"');
                    pos++;
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\n')
            {
                break;
            }
            else if (c != '\r')
            {
                field.Append(c);
            }
        }
        fields.Add(field.ToString());
        return fields;
    }
}
