using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 追击技能（槽位7、8）：用普通技能的数据，击中浮空的目标；buffId 是它自己附加的Buff。
    /// </summary>
    class PursuitSkill : Skill
    {
        public PursuitSkillData pursuitData;

        public PursuitSkill(SkillData data, PursuitSkillData pursuitData, Role role, int index)
            : base(data, role, index)
        {
            this.pursuitData = pursuitData;
        }

        /// <summary>
        /// The pursuit's buff replaces the buff of the skill data it borrows.
        /// </summary>
        public int buffId
        {
            get { return data.BuffId; }
            set { data.BuffId = value; }
        }

        public override bool IsPursuitSkill()
        {
            return true;
        }
    }
}
