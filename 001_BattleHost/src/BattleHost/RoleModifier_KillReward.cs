/*
 * Gives the owning role Mp when a RoleDeath event names it as the killer of a role from another
 * camp, and marks the change as caused by a kill.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 击杀奖励：角色击杀敌方角色时获得怒气（BattleParameters.KILL_REWARD_VALUE）。
    /// </summary>
    class RoleModifier_KillReward : RoleModifier
    {
        public RoleModifier_KillReward(Role role)
            : base(role)
        { }

        public override void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoleDeath)
            {
                var ed = evt as BattleEvent_RoleDeath;
                // The killer is compared with the owning role by reference, and killing a role of
                // its own camp gives no reward.
                if (ed.killer == role && ed.role.camp != role.camp)
                {
                    role.TryChangePropertity(RoleProperty.Mp, BattleParameters.KILL_REWARD_VALUE, new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeByKill));
                }
            }
        }
    }
}
