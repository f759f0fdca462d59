/*
 * Trigger that fires a buff on a RoleBeDamage event, but only when the damaged role is the buff's
 * own suffer and the event's data marks it as the first hit. Every other case returns false.
 */
using BattleInterface;

namespace BattleHost
{
    class Trigger_BeDamage : Trigger
    {
        public Trigger_BeDamage()
            : base(TriggerType.BeDamage)
        {
        } 

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleBeDamage)
            {
                BattleEvent_RoleBeDamage evt_beDamage = evt as BattleEvent_RoleBeDamage;
                if (evt_beDamage != null)
                {
                    if (evt_beDamage.role == buff.suffer)
                    {
                        if (evt_beDamage.data.isFirstHit)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
