/*
 * Carries the reason attached to a role property change: how it was made, an optional status type,
 * the casterrootIndex, and first-hit and last-hit flags for multi-hit damage.
 */
namespace BattleInterface
{
    public class ReasonForRolePropertityChange
    {       
        public BuffStatusType type;

        public ChangePropertyByWayType byway;

        public int casterrootIndex;

        /// <summary>
        /// 是否伤害流程的最后一次冲改（给反弹用）
        /// </summary>
        public bool isLastHit = true;

        /// <summary>
        /// 是否伤害流程的第一次冲改（），给反弹用，防止覆盖掉第一次反弹的伤害值
        /// </summary>
        public bool isFirstHit = true;

        public ReasonForRolePropertityChange() { }

        /// <summary>
        /// Sets type to None explicitly; casterrootIndex stays 0 and both hit flags keep their true
        /// defaults.
        /// </summary>
        public ReasonForRolePropertityChange(ChangePropertyByWayType byway)
        {
            this.byway = byway;
            this.type = BuffStatusType.None;
        }

        public ReasonForRolePropertityChange(ChangePropertyByWayType byway, BuffStatusType type, int casterrootIndex)
        {
            this.byway = byway;
            this.type = type;
            this.casterrootIndex = casterrootIndex;
        }

        /// <summary>
        /// Leaves type and casterrootIndex at their field defaults.
        /// </summary>
        public ReasonForRolePropertityChange(ChangePropertyByWayType byway, bool isFirstHit, bool isLastHit)
        { 
            this.byway = byway;
            this.isFirstHit = isFirstHit;
            this.isLastHit = isLastHit;
        }
    }
}
