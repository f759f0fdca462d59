/*
 * After the base attach, asks the sufferer to clear its buffs marked GainLose.Lose through
 * ClearBuffByGainLose, passing this buff along.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 驱散减益：附加时移除目标身上所有减益（Gainlose 为 Lose）的普通Buff。
    /// </summary>
    class BuffQuSanJianYi : Buff
    {
        public BuffQuSanJianYi(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
        }

        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
            suffer.ClearBuffByGainLose(GainLose.Lose, this);
        }
    }
}
