/*
 * Holds an event type fixed at construction. eventType exposes it, and post() hands the event to
 * the BattleEventSystem singleton through postEvent.
 */
namespace BattleHost
{
    /// <summary>
    /// 战斗事件的基类：类型在构造时确定，post() 交给事件系统，在下一次 BattleEventSystem.Update 时分发。
    /// </summary>
    class BattleEvent
    {
        BattleEventType type;

        public BattleEvent(BattleEventType type)
        {
            this.type = type;
        }

        public BattleEventType eventType
        {
            get
            {
                return type;
            }
        }

        public void post()
        {
            Singleton<BattleEventSystem>.me.postEvent(this);
        }
    }
}
