/*
 * Trigger that tests the attach event for this buff on its own suffer, just as the plain attach
 * trigger does, and then adds a condition based on the suffer's CardSex.
 */
using BattleInterface;

namespace BattleHost 
{
    class Trigger_NvDiShiHua : Trigger
    {
        public Trigger_NvDiShiHua()
            : base(TriggerType.NvDiShiHua)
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
                            // A male suffer always fires; any other CardSex falls through to a
                            // random roll.
                            if (buff.suffer.data.CardSex == Sex.Male) // 男
                            {
                                return true;
                            }
                            else
                            {
                                // Passes 3500 to IsRandomHit on the shared RandomHelper. The
                                // result for non-male suffers varies from call to call and draws
                                // from the same random source the rest of the battle uses.
                                if (Singleton<RandomHelper>.me.IsRandomHit(3500))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
