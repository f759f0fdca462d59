// Rows of the guild tables (LabourSkill, LabourSkillOptions, LabourDamageReward, LabourRankingReward).
using System;

/// <summary>
/// Row classes for the guild tables, each property filled from the CSV column of the same name,
/// with empty cells left at 0 or null.
/// </summary>
[Serializable]
public class SkillLabourData
{
    public int Id { get; set; }
    public int Type { get; set; }
    public int Level { get; set; }
    public string Name { get; set; }
    public int LabourLevel { get; set; }
    public string Icon { get; set; }
    public string Desc { get; set; }
    public int Exp { get; set; }
}

[Serializable]
public class LabourSkillOpData
{
    public int Id { get; set; }
    public string Icon { get; set; }
    public int NeedNumber { get; set; }
    public int SkillStep { get; set; }
    public int LabourCoin { get; set; }
    public int LabourExp { get; set; }
}

[Serializable]
public class LabourDamageRewardData
{
    public int Id { get; set; }
    public int Count { get; set; }
    public int NeedDamage { get; set; }
    public int RewardType { get; set; }
    public int ItemId { get; set; }
}

/// <summary>
/// With no members, this class takes nothing from its table. Each line yields a blank row, and
/// lookups by Id or by any column return null.
/// </summary>
[Serializable]
public class LabourRankingRewardData
{
}
