/*
 * After the base attach, asks the sufferer to clear its buffs marked GainLose.Gain through
 * ClearBuffByGainLose, passing this buff along.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 驱散增益：附加时移除目标身上所有增益（Gainlose 为 Gain）的普通Buff。
    /// </summary>
    class BuffQuSanZengYi : Buff
    {
        public BuffQuSanZengYi(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
        }

        public override void OnAttached(Role suffer)
        {
            base.OnAttached(suffer);
            suffer.ClearBuffByGainLose(GainLose.Gain, this);
        }
    }
}
