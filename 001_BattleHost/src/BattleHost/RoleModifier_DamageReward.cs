/*
 * On a RoleBeDamage event for its own role, an attacker from the other camp and a positive MaxHp,
 * turns the damage into Mp in the ratio MaxMp to MaxHp.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 受伤奖励：角色被敌方技能伤害时按失去生命的比例获得怒气（失去全部生命得满怒气）。
    /// </summary>
    class RoleModifier_DamageReward : RoleModifier
    {
        public RoleModifier_DamageReward(Role role)
            : base(role)
        { }

        public override void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoleBeDamage)
            {
                var ed = evt as BattleEvent_RoleBeDamage;
                if (ed.role == role && ed.data.attacker != null && ed.data.attacker.camp != role.camp && role.data.MaxHp > 0)
                {
                    // Damage -300 with MaxMp 1000 and MaxHp 3000 gives 300*1000/3000 = 100 Mp;
                    // integer division drops gains below 1, which are then skipped.
                    long mp = Mathf.Abs(ed.data.damage) * role.data.MaxMp / role.data.MaxHp;
                    if (mp > 0)
                        role.TryChangePropertity(RoleProperty.Mp, mp, new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeBySelfPro));
                }
            }
        }
    }
}
