/*
 * After the base attach, changes the holder's Hp by minus its current value, for example 120
 * becomes -120, attributed to this buff type with no immunity check.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 自爆：附加时持有者失去全部生命而死，死亡技能（若有）随死亡施放。
    /// </summary>
    class BuffZiBao : Buff
    {
        public BuffZiBao(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
        }

        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
            suffer.TryChangePropertity(RoleProperty.Hp, -suffer.data.Hp, new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeByBuff, type, casterroot.roleIndex));
        }
    }
}
