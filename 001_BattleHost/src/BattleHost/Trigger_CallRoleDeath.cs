/*
 * Trigger that fires on a CallMonsterDeath event when the event's bossRole is the buff's suffer.
 * Only bossRole is compared, so the buff must sit on that role for it to fire.
 */
using BattleInterface;

namespace BattleHost
{
    class Trigger_CallRoleDeath : Trigger
    {
        public Trigger_CallRoleDeath()
            : base(TriggerType.CallRoleDeath)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.CallMonsterDeath)
            {
                BattleEvent_CallMonster evt_role = evt as BattleEvent_CallMonster;
                if (evt_role != null)
                {
                    if (evt_role.bossRole == buff.suffer)
                        return true;
                }
            }

            return false;
        }
    }
}
