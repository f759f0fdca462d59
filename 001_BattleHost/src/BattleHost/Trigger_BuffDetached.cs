/*
 * Trigger that fires when this exact buff is removed from its own suffer, the removal counterpart
 * of the attach trigger.
 */
using BattleInterface;

namespace BattleHost 
{
    class Trigger_BuffDetached : Trigger
    {
        public Trigger_BuffDetached()
            : base(TriggerType.BuffDetached)
        {
        }

        public override bool Try(BattleEvent evt, Buff buff)
        {
            if (evt.eventType == BattleEventType.RoleBuffRemoved)
            {
                BattleEvent_RoleBuffRemoved evt_role = evt as BattleEvent_RoleBuffRemoved;
                if (evt_role != null)
                {
                    if (evt_role.role == buff.suffer)
                    {
                        // A removal with isCanTriggerBuff false is skipped even when role and buff
                        // match, so a removal can be made silent by clearing that flag.
                        if (evt_role.buff == buff && evt_role.isCanTriggerBuff)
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
