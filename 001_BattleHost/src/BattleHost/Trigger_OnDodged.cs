/*
 * Trigger that fires on a RoleDodge event whose role is the buff's suffer. The event is cast only
 * to the general BattleEvent_Role, so any subclass carrying that role qualifies.
 */
using BattleInterface;

namespace BattleHost 
{
    class Trigger_OnDodged : Trigger
    {
        public Trigger_OnDodged()
            : base(TriggerType.OnDodged)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleDodge)
            {
                BattleEvent_Role evt_role = evt as BattleEvent_Role;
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
