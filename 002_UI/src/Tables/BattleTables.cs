using System;

/// <summary>
/// Rows of the battle tables (Skill, PassiveSkill, Buff, PursuitSkill, Classes). DataConvert1
/// turns them into the battle library's SkillData, BuffData, PursuitSkillData and OccData, so the
/// members keep the library's names where the callers read the same thing; enum codes are stored
/// as their numbers, and Desc texts may write a line break as \n.
/// </summary>
[Serializable]
public class SkillTableData
{
    public int Id { get; set; }
    public int Type { get; set; }
    public string SkillName { get; set; }
    public int Level { get; set; }
    public string Icon { get; set; }
    public string Desc { get; set; }
    public int DeitaMp { get; set; }
    public long AbsorbMP { get; set; }
    public string Img { get; set; }
    public string CutInMic { get; set; }
    public int SkillDamageType { get; set; }
    public int SkillTarget { get; set; }
    public int SkillCamp { get; set; }
    /// <summary>
    /// The damage rate as a fraction (1.5 = 150%); the battle gets it in 1/10000.
    /// </summary>
    public float EffectValue { get; set; }
    public long AddDamage { get; set; }
    public int BuffId { get; set; }
    public int BufferTarget { get; set; }
    public int BufferCamp { get; set; }
    public long BuffComeProb { get; set; }
    public int CompType1 { get; set; }
    public int ComStatus1 { get; set; }
    public int ComBuffId1 { get; set; }
    public int ComId1 { get; set; }
    public int CompType2 { get; set; }
    public int ComStatus2 { get; set; }
    public int ComBuffId2 { get; set; }
    public int ComId2 { get; set; }

    public string GetNewDesc()
    {
        return Desc == null ? string.Empty : Desc.Replace("\\n", "\n");
    }

    /// <summary>
    /// What each further level of the skill adds, one text per level ('|' between them).
    /// </summary>
    public string[] LevelUpDesc { get; set; }

    public string GetLevelUpDesc(int index)
    {
        return LevelUpDesc == null || index < 0 || index >= LevelUpDesc.Length ? string.Empty : LevelUpDesc[index].Replace("\\n", "\n");
    }
}

[Serializable]
public class PassiveSkillTableData
{
    public int Id { get; set; }
    public int Type { get; set; }
    public string SkillName { get; set; }
    public int Level { get; set; }
    public string Icon { get; set; }
    public string Desc { get; set; }
    public int BuffId { get; set; }
    public int BufferTarget { get; set; }
    public int BufferCamp { get; set; }
    public int Property1 { get; set; }
    public int Property2 { get; set; }
    public long Value1 { get; set; }
    public long Value2 { get; set; }

    public string GetNewDesc()
    {
        return Desc == null ? string.Empty : Desc.Replace("\\n", "\n");
    }

    /// <summary>
    /// What each further level of the skill adds, one text per level ('|' between them).
    /// </summary>
    public string[] LevelUpDesc { get; set; }

    public string GetLevelUpDesc(int index)
    {
        return LevelUpDesc == null || index < 0 || index >= LevelUpDesc.Length ? string.Empty : LevelUpDesc[index].Replace("\\n", "\n");
    }
}

[Serializable]
public class BuffTableData
{
    public int Id { get; set; }
    public int BuffType { get; set; }
    public int Type { get; set; }
    public string Name { get; set; }
    public string FxEffectName { get; set; }
    public string FxEffectAnchor { get; set; }
    public int Trigger { get; set; }
    public int EffectProperty1 { get; set; }
    public int EffectType1 { get; set; }
    public long EffectValue1 { get; set; }
    public int EffectProperty2 { get; set; }
    public int EffectType2 { get; set; }
    public long EffectValue2 { get; set; }
    public int TargetCamp { get; set; }
    public int Target { get; set; }
    public long BuffComeProb { get; set; }
    public int ReleaseBuffId { get; set; }
    public long SkillComeProb { get; set; }
    public int ReleaseSkillId { get; set; }
    /// <summary>
    /// How long the buff lasts; the battle's Step.
    /// </summary>
    public int Round { get; set; }
    public string Icon { get; set; }
    public string IconGallery { get; set; }
    public int RoundDelay { get; set; }
    public int GainLose { get; set; }
}

/// <summary>
/// The client's own pursuit-skill row (the battle library's PursuitSkillData is made from it).
/// </summary>
[Serializable]
public class PursuitSkillData
{
    public int Id { get; set; }
    public string SkillName { get; set; }
    public int SkillType { get; set; }
    public int[] Param { get; set; }
    public int Buff { get; set; }
    public int OpenLevel { get; set; }
    public string Desc { get; set; }
    public int SkillIcon { get; set; }
    public int SkillQuality { get; set; }
}

/// <summary>
/// A profession row (the battle library's OccData).
/// </summary>
[Serializable]
public class ClassesData
{
    public int Id { get; set; }
    public int Prof { get; set; }
    public string Name { get; set; }
    public int Icon { get; set; }
    public int Property { get; set; }
    public int PrecentValue { get; set; }
    public string Desc { get; set; }
}
