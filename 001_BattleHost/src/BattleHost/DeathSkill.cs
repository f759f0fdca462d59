/*
 * A Skill that carries the BuffData whose SkillComeProb ExecRoleToDeath rolls against, and answers
 * true to IsDeathSkill.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 死亡技能：角色死亡时按 buffData.SkillComeProb 的机率施放（槽位10，脚本组 death）。
    /// </summary>
    class DeathSkill : Skill
    {
        public BuffData buffData;

        public DeathSkill(SkillData data, BuffData buffData, Role role, int index)
            : base(data, role, index)
        {
            this.buffData = buffData;
        }

        public override bool IsDeathSkill()
        {
            return true;
        }
    }
}
