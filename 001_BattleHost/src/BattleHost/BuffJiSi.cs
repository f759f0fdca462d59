/*
 * When attached, it first runs the base attach and returns if the target passes
 * InvincibleImmuneJudgement. Otherwise it pushes a JiSi OutReleaseSkill record with skillIndex -1
 * and then removes all of the target's current Hp.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 即死：附加时目标立即失去全部生命（刀枪不入的目标不受影响），并以即死的结算显示给客户端。
    /// </summary>
    class BuffJiSi : Buff
    {
        public BuffJiSi(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
        }

        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
            if (Settlement.InvincibleImmuneJudgement(suffer))
                return;

            OutReleaseSkill outJiSi = new OutReleaseSkill();
            outJiSi.roleIndex = suffer.roleIndex;
            outJiSi.time = Singleton<Battle>.me.timer;
            outJiSi.attackerIndex = casterroot.roleIndex;
            outJiSi.definderIndex = suffer.roleIndex;
            outJiSi.skillIndex = -1;
            outJiSi.isJiSi = true;
            Singleton<ResultQueue>.me.PushOutBase(outJiSi);

            // The delta is minus the current Hp, so Hp 350 becomes a change of -350, attributed to
            // this buff type and casterroot's role index.
            suffer.TryChangePropertity(RoleProperty.Hp, -suffer.data.Hp, new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeByBuff, type, casterroot.roleIndex));
        }
    }
}
