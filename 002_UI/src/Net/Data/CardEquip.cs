/*
 * Equipment shapes. Equip is the stored record that Bag holds, and the NetMsg types report the
 * outcome of an action: an enchant preview built from EquipAddAttr entries, a new or star-raised
 * Equip, a list of deleted ids, or an equip change that names a card.
 */
using System;
using System.Collections.Generic;

/// 卡片装备系统

namespace Net.Data
{
    /* 装备增加属性 */
    public class EquipAddAttr
    {
        public EquipAddAttr() { }
        /// <summary>
        /// Type is a byte, so it holds 0 to 255, while Property and Value are full ints.
        /// </summary>
        public byte Type { get; set; }
        public int Property { get; set; }
        public int Value { get; set; }
    }

    /* 装备提升评分 */
    public class EquipValue : NetMsg
    {
        public EquipValue() { }
        public int[] Value { get; set; }
    }

    /* 装备数据 */
    public class Equip
    {
        public Equip() { }
        public int Id { get; set; }
        public int EquipId { get; set; }
        public int Level { get; set; }
        public int Star { get; set; }
        public int Coin { get; set; }
        public Dictionary<int, int> Items { get; set; }
        public int Lucky { get; set; }
        public int CardId { get; set; }
    }

    /* 强化装备后返回预览数据 */
    public class EquipEnhantMsg : NetMsg
    {
        public EquipEnhantMsg() { }
        public EquipEnchant EnchantPreview { get; set; }
    }

    /* 装备词条属性数据 */
    public class EquipEnchant
    {
        public EquipEnchant() { }
        public Int64 Id { get; set; }
        /// <summary>
        /// An array with one EquipAddAttr per entry, each carrying its own Type, Property and
        /// Value.
        /// </summary>
        public EquipAddAttr[] EnchantAttr { get; set; }
    }

    /* 装备转生成功后返回新装备 */
    public class NewEquip : NetMsg
    {
        public NewEquip() { }
        public Equip Equip { get; set; }
    }

    /* 升星装备 */
    public class UpStarEquip : NetMsg
    {
        public UpStarEquip() { }
        public bool Success { get; set; }
        public Equip Equip { get; set; }
    }

    /* 删除装备 */
    public class EquipDel : NetMsg
    {
        public EquipDel() { }
        /// <summary>
        /// Int64 ids, matching the long keys of Bag.Equip.
        /// </summary>
        public Int64[] Ids { get; set; }
    }

    /* 装备和卸载装备 */
    public class EquipOn : NetMsg
    {
        public EquipOn() { }
        public Int32 CardId { get; set; }
        /// <summary>
        /// Addr is an Int32 beside CardId, and EquipId is Int64 like the ids in EquipDel.
        /// </summary>
        public Int32 Addr { get; set; }
        public Int64 EquipId { get; set; }
    }

}
