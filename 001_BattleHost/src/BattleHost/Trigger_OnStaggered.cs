/*
 * Trigger that fires when the buff's suffer gains the Stagger status.
 */
using BattleInterface;

namespace BattleHost 
{
    class Trigger_OnStaggered : Trigger
    {
        public Trigger_OnStaggered()
            : base(TriggerType.OnStaggered)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleStateChanged)
            {
                BattleEvent_RoleStateChanged evt_role_state = evt as BattleEvent_RoleStateChanged;
                if (evt_role_state != null)
                {
                    // All three conditions must hold: the event is about the suffer, the change is
                    // an Add, and the status is Stagger. Removing Stagger or adding any other
                    // status never fires.
                    if (evt_role_state.role == buff.suffer && 
                        evt_role_state.changeType == RoleStatusChangeType.Add &&
                        evt_role_state.status == BuffStatusType.Stagger)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
