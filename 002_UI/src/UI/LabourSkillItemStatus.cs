/// <summary>
/// State of a guild skill row: not unlocked, unlocked, or the skill now in use.
/// </summary>
public enum LabourSkillItemStatus
{
    NotActivated = 0,   // 未激活
    Activated,          // 已激活
    currentSkill,       // 当前技能
}
