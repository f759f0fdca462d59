/*
 * Trigger that fires when the very buff being tested is attached to its own suffer. Both the role
 * and the buff instance must match, so attaching a different buff to the same role does not fire
 * this one.
 */
using BattleInterface;

namespace BattleHost 
{
    class Trigger_BuffAttached : Trigger
    {
        public Trigger_BuffAttached()
            : base(TriggerType.BuffAttached)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleBuffAttached)
            {
                BattleEvent_RoleBuffAttached evt_role = evt as BattleEvent_RoleBuffAttached;
                if (evt_role != null)
                {
                    if (evt_role.role == buff.suffer)
                    {
                        if (evt_role.buff == buff) 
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
