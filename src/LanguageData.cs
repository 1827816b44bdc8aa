using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from the tab-separated table Resources/Language.txt: a header row of language
/// names, then one row a key. With LangugaeEnum.Default the language is the one named in the
/// table's bottom-right cell.
/// </summary>
public static class LanguageData
{
    public static LangugaeEnum Language = LangugaeEnum.Default;

    private static List<string[]> _rows;

    private static List<string[]> Rows
    {
        get
        {
            if (_rows == null)
            {
                _rows = new List<string[]>();
                var asset = Resources.Load<TextAsset>("Language");
                if (asset != null)
                {
                    foreach (var line in asset.text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        _rows.Add(line.TrimEnd('\r').Split('\t'));
                    }
                }
            }
            return _rows;
        }
    }

    public static string Get(string key, string defaultValue)
    {
        var rows = Rows;
        if (rows.Count < 2)
        {
            return defaultValue;
        }
        var language = Language;
        if (language == LangugaeEnum.Default)
        {
            var last = rows[rows.Count - 1];
            Enum.TryParse(last[last.Length - 1], out language);
        }
        var column = Array.IndexOf(rows[0], language.ToString());
        foreach (var row in rows)
        {
            if (row[0] == key && column > 0 && column < row.Length && row[column].Length > 0)
            {
                return row[column].Replace("\\n", "\n");
            }
        }
        return defaultValue;
    }
}
