/*
 * Trigger that fires when the buff's suffer receives a RoleBeHit event whose
 * isFirstReleaseSkillHit flag is set. Hits on other roles, events of other types and hits without
 * the flag all return false.
 */
using BattleInterface;

namespace BattleHost
{
    class Trigger_BeHit : Trigger
    {
        public Trigger_BeHit()
            : base(TriggerType.BeHit)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleBeHit)
            {
                BattleEvent_RoleBeHit evt_beHit = evt as BattleEvent_RoleBeHit;
                if (evt_beHit != null)
                {
                    if (evt_beHit.role == buff.suffer)
                    {
                        if (evt_beHit.isFirstReleaseSkillHit)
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
