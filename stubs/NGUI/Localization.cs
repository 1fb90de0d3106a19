// Stand-in for NGUI's Localization: the texts of Resources/Localization.csv (a KEY column, then one
// column per language, quoted as in RFC 4180). Get answers in the current language, and a key the
// file lacks comes back as the key; setting language picks another column.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static Dictionary<string, string[]> mDictionary;
    static string[] mLanguages = new string[0];
    static int mLanguageIndex;

    public static string language
    {
        get
        {
            Load();
            return mLanguageIndex < mLanguages.Length ? mLanguages[mLanguageIndex] : null;
        }
        set
        {
            Load();
            int index = System.Array.IndexOf(mLanguages, value);
            // Only the index changes, and labels already shown keep their old text until they are
            // next enabled. NGUI instead broadcasts OnLocalize when the language is set, so every
            // UILocalize updates at once.
            if (index >= 0) mLanguageIndex = index;
        }
    }

    public static string Get(string key)
    {
        string[] values;
        if (key != null && Load() && mDictionary.TryGetValue(key, out values) && mLanguageIndex < values.Length && values[mLanguageIndex] != "")
        {
            return values[mLanguageIndex];
        }
        return key;
    }

    // Reads the file once it is there.
    static bool Load()
    {
        if (mDictionary != null) return true;
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null) return false;
        mDictionary = new Dictionary<string, string[]>();
        List<List<string>> rows = ReadCsv(asset.text);
        if (rows.Count == 0) return true;
        mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
        for (int i = 1; i < rows.Count; i++)
        {
            List<string> row = rows[i];
            if (row.Count < 2 || row[0] == "") continue;
            mDictionary[row[0]] = row.GetRange(1, row.Count - 1).ToArray();
        }
        return true;
    }

    static List<List<string>> ReadCsv(string text)
    {
        List<List<string>> rows = new List<List<string>>();
        List<string> row = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') field.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') field.Append(text[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',')
            {
                row.Add(field.ToString());
                field.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(field.ToString());
                field.Length = 0;
                rows.Add(row);
                row = new List<string>();
            }
            else field.Append(c);
        }
        if (field.Length > 0 || row.Count > 0)
        {
            row.Add(field.ToString());
            rows.Add(row);
        }
        return rows;
    }
}
