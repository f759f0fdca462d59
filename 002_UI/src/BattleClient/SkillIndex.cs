namespace BattleClient
{
    /// <summary>
    /// A role's skill slots (ClientRole.GetSkillFromIndex), numbered as the battle library numbers
    /// them (BattleInterface.SkillType) and as the script groups are labelled.
    /// </summary>
    public enum SkillIndex
    {
        SmallSkill = 1,             // 小技能
        BigSkill = 2,               // 必杀
        synergyBig = 3,             // 从这里起不是主动施放的技能：与正在施放的技能同时表演
        AttackFlightSkill = 7,      // 击飞技能，以上的技能效果都读技能表
        DeathSkill = 10,            // 死亡技能
        BehitSkill = 14,            // 被击时技能
    }

    /// <summary>
    /// The skill a role's rage (Mp) fires, whose readiness the rings under the role show.
    /// </summary>
    public enum SkillFrom
    {
        AngerActivate = SkillIndex.BigSkill,
    }
}
