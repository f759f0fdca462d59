// Rows of the text tables (StringTable, PrefabText, RandNick, FWord, StoryDialog, UiLoadingTips, SystemUnlock, Quest).
using System;

/// <summary>
/// Row classes for the text tables. String members keep their cells exactly, spaces included, and a
/// quoted cell may hold commas and line breaks. Int members are trimmed and parsed.
/// </summary>
[Serializable]
public class StringTableData
{
    /// <summary>
    /// Only Id is read; any other columns of the table are skipped, so these rows carry no text.
    /// </summary>
    public int Id { get; set; }
}

[Serializable]
public class PrebTextTableData
{
    public int Id { get; set; }
    /// <summary>
    /// A quoted cell keeps commas and real line breaks, and a doubled quote inside it stands for
    /// one quote.
    /// </summary>
    public string StrValueTranslate { get; set; }
}

[Serializable]
public class RandNickData
{
    /// <summary>
    /// There is no Id column, so GetById indexes nothing. These rows are reached only through
    /// datas, GetAllData or GetByKey.
    /// </summary>
    public string FirstN { get; set; }
    public string SecondN { get; set; }
    public string LastN { get; set; }
}

[Serializable]
public class FWordData
{
    public int Id { get; set; }
    public string Name { get; set; }
}

[Serializable]
public class StoryDialogData
{
    public string Method { get; set; }
    /// <summary>
    /// Read as a string, so a numeric id here stays text. GetByKey with an int value never matches
    /// it, because object.Equals("5", 5) is false.
    /// </summary>
    public string CardId { get; set; }
    public string PosId { get; set; }
    public string ExpressId { get; set; }
    public string DialogContent { get; set; }
    public int GroudType { get; set; }
    public int GroudID { get; set; }
}

[Serializable]
public class UiLoadingTipsData
{
    public string Desc { get; set; }
}

[Serializable]
public class SystemUnlockData
{
    public int Id { get; set; }
    public int NeedLevel { get; set; }
    public int NeedPassId { get; set; }
    public string Note { get; set; }
    public string PushIcon { get; set; }
    public string Desc { get; set; }
    public int PushLevel { get; set; }
    public string PushDesc { get; set; }
}

[Serializable]
public class TaskData
{
    public int Id { get; set; }
    public int FinishValue { get; set; }
    public int QuestType { get; set; }
    public int FinishId { get; set; }
    public int Coin { get; set; }
    public int Diamond { get; set; }
    public int Exp { get; set; }
    public int ItemId1 { get; set; }
    public int ItemId2 { get; set; }
    public int Vigour { get; set; }
    public int Type { get; set; }
    public int NeedLevel { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
    public string Desc { get; set; }
    public int ItemCount1 { get; set; }
    public int ItemCount2 { get; set; }
    public int GoId { get; set; }
    public int GoArgs { get; set; }
}
