// Stand-in for NGUI's Localization: keys looked up in the "Localization" text asset (CSV, header "KEY,English,Russian"); a key with no text is returned as is.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> texts;
    static List<string> languages;

    /// <summary>Kept in PlayerPrefs, as the choice outlives the session.</summary>
    public static string language
    {
        get { return PlayerPrefs.GetString("Language", "English"); }
        set { PlayerPrefs.SetString("Language", value); }
    }

    public static bool Exists(string key) { return key != null && Texts.ContainsKey(key); }

    public static string Get(string key)
    {
        string[] row;
        if (key == null || !Texts.TryGetValue(key, out row)) return key;
        var column = languages.IndexOf(language);
        return column >= 0 && column < row.Length && row[column].Length > 0 ? row[column] : key;
    }

    static Dictionary<string, string[]> Texts
    {
        get
        {
            if (texts != null) return texts;
            texts = new Dictionary<string, string[]>();
            languages = new List<string>();
            var asset = Resources.Load("Localization") as TextAsset;
            if (asset == null) return texts;
            var lines = asset.text.Split('\n');
            languages.AddRange(Fields(lines[0]));
            languages.RemoveAt(0);
            for (var i = 1; i < lines.Length; i++)
            {
                var fields = Fields(lines[i]);
                if (fields.Count > 1 && fields[0].Length > 0) texts[fields[0]] = fields.GetRange(1, fields.Count - 1).ToArray();
            }
            return texts;
        }
    }

    /// <summary>Splits one CSV line; quoted fields may hold commas and doubled quotes, and "\n" stands for a line break.</summary>
    static List<string> Fields(string line)
    {
        var fields = new List<string>();
        var field = new StringBuilder();
        var quoted = false;
        line = line.TrimEnd('\r');
        for (var i = 0; i < line.Length; i++)
        {
            var c = line[i];
            if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
            else if (c == '"') quoted = !quoted;
            else if (c == ',' && !quoted) { fields.Add(field.ToString().Replace("\\n", "\n")); field.Clear(); }
            else field.Append(c);
        }
        fields.Add(field.ToString().Replace("\\n", "\n"));
        return fields;
    }
}
