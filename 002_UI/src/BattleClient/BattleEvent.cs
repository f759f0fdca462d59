using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// Holds a BattleEventType fixed at construction, with no setter.
    /// </summary>
    public class BattleEvent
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
    }
}
