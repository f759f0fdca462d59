/*
 * Trigger that fires on a RoleDeath event for the buff's own suffer. The death of any other role,
 * or any other event type, returns false.
 */
using BattleInterface;

namespace BattleHost 
{
    class Trigger_Dead : Trigger
    {
        public Trigger_Dead()
            : base(TriggerType.Dead)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleDeath)
            {
                BattleEvent_RoleDeath evt_role = evt as BattleEvent_RoleDeath;
                if (evt_role != null)
                {
                    if (evt_role.role == buff.suffer)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
