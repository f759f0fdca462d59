/*
 * Trigger that fires on a RoleShot event raised for the buff's own suffer. Shots by other roles
 * and all other event types return false.
 */
using BattleInterface;

namespace BattleHost
{
    class Trigger_OnSelfStepStart : Trigger
    {
        public Trigger_OnSelfStepStart()
            : base(TriggerType.OnSelfStepStart)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleShot)
            {
                BattleEvent_RoleShot evt_roleShot = evt as BattleEvent_RoleShot;
                if (evt_roleShot != null)
                {
                    if (evt_roleShot.role == buff.suffer)
                        return true;
                }
            }

            return false;
        }
    }
}
