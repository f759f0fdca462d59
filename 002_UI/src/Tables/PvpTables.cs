// Rows of the stage and player-versus-player tables (Chapter, Arena, ArenaReward, KofReward, WorldBossReward, TowerBuff).
using System;

/// <summary>
/// Row classes for the stage and player-versus-player tables, which Table&lt;T&gt; fills from CSV.
/// The int[] members are read from '|' separated lists.
/// </summary>
[Serializable]
public class InstanceChapterData
{
    public int Id { get; set; }
    public int Start { get; set; }
    public int Level { get; set; }
    public int End { get; set; }
    public string Desc { get; set; }
    public string Name { get; set; }
    public int PreId { get; set; }
    public int Type { get; set; }
}

[Serializable]
public class ArenaData
{
    public int Id { get; set; }
    public int HourlyPoint { get; set; }
    public int DailyDiamond { get; set; }
    public int DailyPoint { get; set; }
    public int DailyCoin { get; set; }
    public int LevelTop { get; set; }
    public int LevelBottom { get; set; }
}

[Serializable]
public class ArenaPosRewardData
{
    public int Id { get; set; }
    /// <summary>
    /// Item and ItemCount are read from separate cells, so their lengths come only from the table
    /// text.
    /// </summary>
    public int[] Item { get; set; }
    public int NeedLevel { get; set; }
    public int Diamond { get; set; }
    public int Coin { get; set; }
    public int[] ItemCount { get; set; }
}

[Serializable]
public class KofRewardData
{
    public int Id { get; set; }
    public int PointBottom { get; set; }
    public int PointTop { get; set; }
    public string GradeName { get; set; }
    public int DailyItem { get; set; }
    public int DailyItemCount { get; set; }
    public int DailyDiamond { get; set; }
    public int DailyCoin { get; set; }
    public int SoulStoneCount { get; set; }
    public int WeekDiamond { get; set; }
    public int WeekCoin { get; set; }
    public string GradeIcon { get; set; }
}

[Serializable]
public class WorldBossRewardData
{
    /// <summary>
    /// These rows have no Id and are not indexed. GetByKey on LevelTop or LevelBottom returns the
    /// first row whose bound equals the value exactly, not a row whose range contains it.
    /// </summary>
    public int LevelTop { get; set; }
    public int LevelBottom { get; set; }
    public int Coin { get; set; }
    public int[] Item { get; set; }
    public int[] ItemCount { get; set; }
}

[Serializable]
public class QCTBuffData
{
    public int Id { get; set; }
    public int NeedStar { get; set; }
    public int Value { get; set; }
    public string Desc { get; set; }
    public int Property { get; set; }
    public int ValueType { get; set; }
    public string Icon { get; set; }
    public int Target { get; set; }
}

/// <summary>
/// With no members, the table's lines become blank rows, and lookups by Id or by any column always
/// return null.
/// </summary>
[Serializable]
public class TowerReward
{
}
