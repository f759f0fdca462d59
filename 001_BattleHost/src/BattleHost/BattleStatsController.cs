/*
 * Tallies the damage each role deals during a battle. The constructor adds one stats entry per
 * non-null role in the flow controller's input data, keyed by that role's key. onEvent then adds
 * the absolute damage of direct hits, and of negative HP changes caused by buffs, to the entry of
 * the attacker or caster. Events whose index has no entry are ignored.
 */
namespace BattleHost
{
    using BattleInterface;

    class BattleStatsController : BattleController, EventReceiver
    {
        public BattleStatsController()
        {
            Reset();
        }

        void Reset()
        {
            foreach (var e in Singleton<FlowCtrlSelector>.me.controller.inputData.roles)
            {
                if (e.Value != null)
                {
                    Singleton<Battle>.me.StatsHpList.Add(e.Key, new BattleRoleDamageStats(e.Key, e.Value.Id));
                }
            }
        }

        public void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoleBeDamage)
            {
                BattleEvent_RoleBeDamage ee = evt as BattleEvent_RoleBeDamage;
                // Indices below 9 are used as they are; others are offset by 9 times banch, so
                // banch 2 and roleIndex 10 give key 28.
                int index = ee.data.attacker.roleIndex < 9 ? ee.data.attacker.roleIndex : 9 * Singleton<FlowCtrlSelector>.me.controller.banch + ee.data.attacker.roleIndex;
                if (Singleton<Battle>.me.StatsHpList.ContainsKey(index))
                {
                    Singleton<Battle>.me.StatsHpList[index].DamageHp += Mathf.Abs(ee.data.damage);
                }
            }
            else if (evt.eventType == BattleEventType.RolePropertyChanged)
            {
                BattleEvent_RolePropertyChanged ee = evt as BattleEvent_RolePropertyChanged;
                // Only HP losses caused by buffs count, and the loss is credited to the caster's
                // root index.
                if (ee.property == RoleProperty.Hp && ee.waytype == ChangePropertyByWayType.ChangeByBuff && ee.deita < 0L)
                {
                    int index = ee.casterrootIndex < 9 ? ee.casterrootIndex : 9 * Singleton<FlowCtrlSelector>.me.controller.banch + ee.casterrootIndex;
                    if (Singleton<Battle>.me.StatsHpList.ContainsKey(index))
                    {
                        // deita is negative here, so Abs adds the loss as positive damage.
                        Singleton<Battle>.me.StatsHpList[index].DamageHp += Mathf.Abs(ee.deita);
                    }
                }
            }
        }

        public void ResetStep()
        {

        }
    }
}
