using System;
using System.Collections.Generic;

namespace Net.Data
{
    /// <summary>
    /// The Item table's ItemType codes.
    /// </summary>
    public enum ItemType
    {
        Card = 1,
        /// <summary>
        /// Soul stones (a card's fragments).
        /// </summary>
        Fragment = 2,
        StarStone = 3,
        AdvUpItem = 4,
        ForceItem = 5,
        Exp = 6,
        TiLiItem = 7,
        EquipPicec = 9,
    }

    /* 掉率加成 */
    public class DropRate
    {
        public DropRate() { }
        public Int64 StartTime { get; set; }
        public Int64 EndTime { get; set; }
        /// <summary>
        /// The item (Item table id) whose drop is raised, and by how many times.
        /// </summary>
        public Int32 ItemId { get; set; }
        public float Rate { get; set; }

        public string GetItemTypeName()
        {
            ItemData item = Singleton<Table<ItemData>>.me.GetById(ItemId);
            return item == null ? string.Empty : item.Name;
        }
    }

    /* 抽奖记录 */
    public class DialInfo : NetMsg
    {
        public DialInfo() { }
        public string[] Info { get; set; }
        public Int32 First { get; set; }
    }

    /* 同人福利 */
    public class FineSister : NetMsg
    {
        public FineSister() { }
        public Int32 Reward { get; set; }
        public Int32 Times { get; set; }
    }

    /* Vip限时折扣：每件商品（天 * 100 + 位置）的可购数 */
    public class LimitVipCounts : NetMsg
    {
        public LimitVipCounts() { }
        public Dictionary<int, int> Counts { get; set; }
    }

    /* 嘉年华任务状态 */
    public class CarnivalMsg : NetMsg
    {
        public CarnivalMsg() { }
        public Dictionary<int, int> Carnivals { get; set; }
    }

    /* 升星缺少的材料 */
    public class EquipUpStarInt : NetMsg
    {
        public EquipUpStarInt() { }
        public Int32 Id { get; set; }
    }
}
