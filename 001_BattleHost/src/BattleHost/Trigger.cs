/*
 * A buff trigger decides whether a battle event fires its buff. The base class never fires. New
 * maps a TriggerType to its condition class and returns null for any type not listed in its
 * switch, so a caller gets null for a buff with no trigger. The buff argument of New plays no part
 * in choosing or building the trigger.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// Buff的触发条件：Try 判断一个事件是否触发所属的Buff，New 按 BuffData.Trigger 建出对应的条件。
    /// </summary>
    class Trigger
    {
        public TriggerType type;

        public Trigger(TriggerType type)
        {
            this.type = type;
        }

        /// <summary>
        /// Subclasses override Try; a bare Trigger, which can only be built through its
        /// constructor, answers false to every event.
        /// </summary>
        public virtual bool Try(BattleEvent evt, Buff buff)
        {
            return false;
        }

        /// <summary>
        /// TriggerType.None, or a type with no condition class, gives no trigger.
        /// </summary>
        public static Trigger New(TriggerType type, Buff buff)
        {
            switch (type)
            {
                case TriggerType.BeHit:
                    return new Trigger_BeHit();
                case TriggerType.BeDamage:
                    return new Trigger_BeDamage();
                case TriggerType.OnSelfStepStart:
                    return new Trigger_OnSelfStepStart();
                case TriggerType.OnDodged:
                    return new Trigger_OnDodged();
                case TriggerType.OnStaggered:
                    return new Trigger_OnStaggered();
                case TriggerType.BuffAttached:
                    return new Trigger_BuffAttached();
                case TriggerType.BuffDetached:
                    return new Trigger_BuffDetached();
                case TriggerType.Dead:
                    return new Trigger_Dead();
                case TriggerType.CallRoleDeath:
                    return new Trigger_CallRoleDeath();
                case TriggerType.NvDiShiHua:
                    return new Trigger_NvDiShiHua();
                default:
                    return null;
            }
        }
    }
}
