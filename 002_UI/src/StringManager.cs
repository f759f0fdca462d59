using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by id, read from the string table Resources/Csv/StringTable (columns Id,
/// Name, Text; Name is the StringIndex member of the id) the first time a text is asked for.
/// </summary>
public class StringManager : Singleton<StringManager>
{
    public const string TablePath = "Csv/StringTable";

    /// <summary>
    /// One row of the string table.
    /// </summary>
    public class StringText
    {
        public int Id;
        public string Name;
        public string Text;
    }

    Dictionary<int, string> mTexts;

    public string GetById(StringIndex index)
    {
        return GetById((int)index);
    }

    /// <summary>
    /// The text of id; an empty string (and a warning) when the table has none.
    /// </summary>
    public string GetById(int id)
    {
        if (mTexts == null)
        {
            Load();
        }
        string text;
        if (!mTexts.TryGetValue(id, out text))
        {
            Debuger.LogWarning("StringManager: no text " + id + " (" + (StringIndex)id + ")");
            return string.Empty;
        }
        return text;
    }

    void Load()
    {
        mTexts = new Dictionary<int, string>();
        TextAsset asset = Resources.Load<TextAsset>(TablePath);
        if (asset == null)
        {
            Debuger.LogError("StringManager: no " + TablePath);
            return;
        }
        foreach (StringText row in TableCsv.Parse<StringText>(asset.text))
        {
            mTexts[row.Id] = row.Text ?? string.Empty;
        }
    }
}
