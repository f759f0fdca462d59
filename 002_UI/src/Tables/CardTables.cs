// Rows of the card tables (Card and its levels, stars, quality, break and foster rules, talents, combos, title frames,
// model and scene settings). Card's Final* members are not columns: UserData works them out for each owned card.
using System;

/// <summary>
/// Row classes that Table&lt;T&gt; fills from the card tables' CSV, one object per data line, each
/// public property set from the column of the same name. Number cells are trimmed and read in the
/// invariant culture, while string cells are kept as written. Array properties are read from one
/// cell split on '|'. An empty cell leaves the property at 0, false or null, so a missing column
/// and an empty one give the same row. Table&lt;T&gt; indexes rows for GetById only when the class
/// has an Id property; rows of the others have to be found with GetByKey or GetByStrId.
/// </summary>
[Serializable]
public class CardTableData
{
    /// <summary>
    /// Key for GetById. If two rows share an Id, the index keeps the later one, while
    /// GetByKey("Id", ...) still returns the first.
    /// </summary>
    public int Id { get; set; }
    public int CardProf { get; set; }
    /// <summary>
    /// Read from one cell such as 1|2|3. An empty item between separators, as in 1||3, becomes 0,
    /// and an empty cell leaves the whole array null.
    /// </summary>
    public int[] CardQualityProf { get; set; }
    public string CardName { get; set; }
    public int Level { get; set; }
    public int Star { get; set; }
    public int Type { get; set; }
    /// <summary>
    /// String items are not trimmed and an empty item becomes null, so "a| b||c" gives "a", " b",
    /// null and "c".
    /// </summary>
    public string[] ModelName { get; set; }
    public string Feature { get; set; }
    /// <summary>
    /// True when the trimmed cell is 1 or true in any case; any other text, such as yes, reads as
    /// false.
    /// </summary>
    public bool IsBoss { get; set; }
    public string Desc { get; set; }
    public int FinalHp { get; set; }
    /// <summary>
    /// An int cell that is not a whole number (1.5) or is too large for an int makes the whole
    /// table fail to load. Table.Fill logs the error and keeps whatever rows it had before.
    /// </summary>
    public int CardHp { get; set; }
    public string[] FosterModelName { get; set; }
    public string CardName2 { get; set; }
    public int Ap { get; set; }
    public int FinalAttack { get; set; }
    public string Card2DFigure { get; set; }
    public int Quality { get; set; }
    public int Dpp { get; set; }
    public int Dmp { get; set; }
    public int Sp { get; set; }
    public int Tp { get; set; }
    public int Dtp { get; set; }
    public int Cp { get; set; }
    public int Dcp { get; set; }
    /// <summary>
    /// Float cells are read in the invariant culture, so 1.5 means one and a half on every device.
    /// </summary>
    public float HealthGrowth { get; set; }
    public float ApGrowth { get; set; }
    public float DppGrowth { get; set; }
    public float DmpGrowth { get; set; }
    public float TpGrowth { get; set; }
    public float DtpGrowth { get; set; }
    public int FinalPhysicalDefense { get; set; }
    public int FinalMagicDefense { get; set; }
    public int FinalSpeed { get; set; }
    public int FinalInitEnergy { get; set; }
    public int[] SkillSeq { get; set; }
    public float ModelScale { get; set; }
    public string[] SkillScript { get; set; }
    public int PassSkill1 { get; set; }
    public int PassSkill2 { get; set; }
    public int DisplayStat { get; set; }
    public float FinalCrit { get; set; }
    public float FinalCriteDefense { get; set; }
    public int FinalRate { get; set; }
    public int FinalDodge { get; set; }
    public int FinalBloodRecover { get; set; }
    public int FinalEnergyRecover { get; set; }
    public int Foster { get; set; }
    public int CardSex { get; set; }
    public int SmallSkill { get; set; }
    public int BigSkill { get; set; }
    public int Rhp { get; set; }
    public int Rep { get; set; }
    public int[] PropertyGraph { get; set; }
    public string Foster2DFigure { get; set; }
    public float RhpGrowth { get; set; }
    public float RepGrowth { get; set; }
    public int MP { get; set; }
    public int NormalSkill { get; set; }
    public string[] FosterSkillScript { get; set; }
    public string BigSkillDesc { get; set; }
    public string SmallSkillDesc { get; set; }

    /// <summary>
    /// The battle library's RoleData for this card at its table values.
    /// </summary>
    public BattleInterface.RoleData ToBattle()
    {
        return DataConvert1.ToBattle(this);
    }
}

[Serializable]
public class CardBreakData
{
    public int Id { get; set; }
    public int[] BreakProperties { get; set; }
    public int[] BreakValues { get; set; }
    public int BreakCoin { get; set; }
    public int BreakItem { get; set; }
    public int BreakItemCount { get; set; }
    public int[] FosterProperties { get; set; }
    /// <summary>
    /// Lv1Limit to Lv5Limit are five separate columns, each holding its own '|' list, and any one
    /// of them is null when its cell is empty.
    /// </summary>
    public int[] Lv1Limit { get; set; }
    public int[] Lv2Limit { get; set; }
    public int[] Lv3Limit { get; set; }
    public int[] Lv4Limit { get; set; }
    public int[] Lv5Limit { get; set; }
    public int MonsterGroupId { get; set; }
}

[Serializable]
public class CardFosterRequireData
{
    /// <summary>
    /// This class has no Id property, so GetById finds none of these rows. GetByStrId(level,
    /// "Level") finds them instead and returns the first row with that level.
    /// </summary>
    public int BasicItemCount { get; set; }
    public int BasicCoin { get; set; }
    public int AdvanceItemCount { get; set; }
    public int AdvanceDiamond { get; set; }
    public int BasicItem { get; set; }
    public int Level { get; set; }
}

[Serializable]
public class CardFosterRuleData
{
    public int Id { get; set; }
    public int Property { get; set; }
}

[Serializable]
public class CardQualityLevelData
{
    public int Id { get; set; }
    public int[] Item { get; set; }
    public int NeedLevel { get; set; }
    public int Value { get; set; }
    public int Property { get; set; }
    public int[] ItemNum { get; set; }
    public string StepName { get; set; }
    public int NeedCoin { get; set; }
}

[Serializable]
public class CardStarData
{
    public int Id { get; set; }
    public int[] Star { get; set; }
    public int NeedItemId { get; set; }
}

[Serializable]
public class LevelData
{
    public int Id { get; set; }
    public int Exp { get; set; }
    public int Vigour_Max { get; set; }
    public int CardLvl_Max { get; set; }
    public int AnimalLvl_Max { get; set; }
}

[Serializable]
public class LevelCardData
{
    public int Id { get; set; }
    public int Exp { get; set; }
}

[Serializable]
public class LevelAnimalData
{
    public int Id { get; set; }
    public int Exp { get; set; }
}

[Serializable]
public class AnimationUpStarData
{
    public int Id { get; set; }
    public int NeedExp { get; set; }
    public int Hp { get; set; }
    public int Ap { get; set; }
    public int Dpp { get; set; }
    public int Dmp { get; set; }
    public int Tp { get; set; }
    public int Dtp { get; set; }
}

[Serializable]
public class TalentTreeData
{
    public int Id { get; set; }
    public int[] TLimitStar { get; set; }
    public int[] TIdArr { get; set; }
}

[Serializable]
public class TalentUpData
{
    public int Id { get; set; }
    public int Target { get; set; }
    public string Name { get; set; }
    public int Arr1 { get; set; }
    public int Value1 { get; set; }
    public int Arr2 { get; set; }
    public int Value2 { get; set; }
    public int Num { get; set; }
    public string Icon { get; set; }
    public int Item { get; set; }
    public string Desc { get; set; }

    /// <summary>
    /// Replaces each two-character sequence of backslash and n with a real newline, so the text
    /// A\nB shows on two lines. A null Desc gives an empty string rather than null.
    /// </summary>
    public string GetNewDesc()
    {
        return Desc == null ? string.Empty : Desc.Replace("\\n", "\n");
    }
}

[Serializable]
public class ComboData
{
    public int Id { get; set; }
    public string Name { get; set; }
    public bool IsOpen { get; set; }
    public string AIcon { get; set; }
    public string BIcon { get; set; }
    public string CIcon { get; set; }
    public string ADesc { get; set; }
    public string BDesc { get; set; }
    public string Icon { get; set; }
    public string ACardDesc { get; set; }
    public string BCardDesc { get; set; }
    public string CDesc { get; set; }
}

[Serializable]
public class FrameTeamData
{
    public int Id { get; set; }
    public int Property2 { get; set; }
    public int Property1 { get; set; }
    public int Value2 { get; set; }
    public string FrameName { get; set; }
    public int Value1 { get; set; }
    public string FrameFigure { get; set; }
    public string Desc { get; set; }
}

[Serializable]
public class ModelConfig
{
    /// <summary>
    /// There is no Id column. Rows are found with GetByKey("ModelName", name), which compares
    /// strings exactly, case included, and returns the first match.
    /// </summary>
    public string ModelName { get; set; }
    public float Height { get; set; }
    public float FallTime { get; set; }
    public int IfMirror { get; set; }
}

[Serializable]
public class SceneConfigData
{
    /// <summary>
    /// With no Id column, rows are looked up through GetByKey on SceneName.
    /// </summary>
    public string SceneName { get; set; }
    public string BgMusic { get; set; }
}

[Serializable]
public class SkillUpCoinData
{
    /// <summary>
    /// There is no Id column, and GetByKey matches only one column. A lookup by SkillLvl therefore
    /// returns the first row with that level, whatever its SkillType.
    /// </summary>
    public int SkillLvl { get; set; }
    public int SkillType { get; set; }
    public int NeedCoin { get; set; }
}
