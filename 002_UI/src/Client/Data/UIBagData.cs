/*
 * Builds and holds the bag screen's view state from the shared bag stores: a filtered item list
 * for the list panel, the item picked for the detail panel, and a flag that throttles sell
 * requests. Init must run before any filtering, because it creates the list that SetFilter,
 * GetItemDataById and Select clear and read. SetFilter empties that list and refills it from
 * BagList and EquipList according to the chosen filter. Select copies one entry from that list
 * into the detail area. The other public helpers read the bag stores directly and return new lists
 * without touching the view state.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Client.Data;
using DataMgr;
using Net.Data;
using UnityEngine;

namespace Client.Data
{
    public class UiBagData : Singleton<UiBagData>
    {
        #region 类型

        public class DetailArea
        {
            /// <summary>
            /// Set by Select from the current list, so it holds whichever entry was chosen last.
            /// </summary>
            public Item item;
        }

        public class ListArea
        {
            /// <summary>
            /// Each value's Description attribute carries its display label; the numbers are only
            /// compared by SetFilter and AddEquipsToList.
            /// </summary>
            public enum Filter
            {
                [Description("全部")]
                All = -1,
                [Description("装备")]
                Equip = 0,
                [Description("魂石")]
                StarStone = 1,
                [Description("进阶")]
                QualityStone = 2,
                [Description("其它")]
                Other = 3,
            }

            public Filter filter;
            /// <summary>
            /// Null until Init runs. SetFilter and GetItemDataById refill it in place, while Init
            /// replaces it with a new list.
            /// </summary>
            public List<Item> items;
        }
        #endregion

        #region 字段

        public ListArea listArea = new ListArea();
        public DetailArea detailArea = new DetailArea();
        /// <summary>
        /// Snapshot of the bag equipment taken by AddEquipsToList on each call; nothing else reads
        /// it.
        /// </summary>
        private Item[] m_items;
        /// <summary>
        /// The sell dialog clears this when it sends a sale, and ChangeSellClick sets it again one
        /// second later, so a second sale sent within that second is dropped.
        /// </summary>
        public bool isCanSell = true;//是否可以出售;

        #endregion

        #region 方法

        public void ChangeSellClick()
        {
            // Starts the timer on Game.Ins; isCanSell stays false until it fires.
            Game.Ins.StartCoroutine(change());
        } System.Collections.IEnumerator change()
        {
            // WaitForSeconds counts scaled time, so a paused or slowed game stretches the lockout.
            yield return new WaitForSeconds(1.0f);
            isCanSell = true;
        } public void Init()
        {
            // Resets to the All filter with a new empty list; any reference to the previous list
            // no longer sees updates.
            listArea.filter = ListArea.Filter.All;
            listArea.items = new List<Item>();
        }

        public void Refresh()
        {
            // Only resets; the list stays empty until SetFilter is called.
            Init();
        }

        public void SetFilter(ListArea.Filter filter)//需要时刷新
        {
            listArea.filter = filter;

            // Every filter switch starts from an empty list, so entries never pile up across
            // calls.
            ClearList();
            if (ListArea.Filter.All == filter)
            {
                // The All view lists every bag entry first and then the equipment. The equipment
                // pass leaves out the pieces, because the bag pass already included them.
                AddAllItemToList();
                AddEquipsToList(false);
            }
            else if ((int)ListArea.Filter.Equip == (int)filter)
            {
                // Equip view: equipment, then equipment pieces, then a sort (see AddEquipsToList).
                AddEquipsToList();
            }
            else if (ListArea.Filter.QualityStone == filter)
            {
                AddQualityStoneToList();
            }
            else if (ListArea.Filter.StarStone == filter)
            {
                AddStarStoneToList();
            }
            else if (ListArea.Filter.Other == filter)
            {
                AddOtherItemsToList();
            }
        }

        /// <summary>
        /// Scans every bag entry in turn for the item id and returns the first match, or null if
        /// none matches. As a side effect it fills listArea.items with the unfiltered bag contents
        /// while listArea.filter keeps its old value, so the list no longer matches the filter
        /// until SetFilter runs again.
        /// </summary>
        public Item GetItemDataById(int id)
        {
            ClearList();
            AddAllItemToList();
            for (int i = 0; i < listArea.items.Count; i++)
            {
                // Entries with no item data are skipped.
                if (null != listArea.items[i].item && listArea.items[i].item.Id == id)
                {
                    return listArea.items[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the entry at pos in the current list into the detail area; an index at or past
        /// the end only logs an error and keeps the previous selection.
        /// </summary>
        public void Select(int pos)
        {
            if (pos < listArea.items.Count)
            {
                detailArea.item = listArea.items[pos];
            }
            else
            {
                Debuger.LogError("Error in UiBagData.Select. The pos out of range.");
            }
        }

        private void ClearList()
        {
            listArea.items.Clear();
        }

        private void AddEquipsToList(bool isShowPiece = true)
        {
            // ToArray takes a snapshot, so the loop below is not affected by changes to the store.
            m_items = EquipList.me.mBagEquip.ToArray();
            // 装备
            for (int i = 0; i < m_items.Length; i++)
            {
                listArea.items.Add(m_items[i]);
            }
            //装备残片;
            if (isShowPiece)
            {
                // Pieces come from the general bag, not from EquipList, and each is added as a
                // Clone() result rather than as the stored entry.
                for (int i = 0; i < BagList.me.mBags.Count; i++)
                {
                    var itemTable = BagList.me.mBags[i];
                    if (null != itemTable.item)
                    {
                        if (itemTable.item.ItemType == (int)ItemType.EquipPicec)
                        {
                            listArea.items.Add(itemTable.Clone());
                        }
                    }
                }
            }

            // Sorting happens only in the Equip view; in the All view the appended equipment keeps
            // store order.
            if ((int)ListArea.Filter.Equip == (int)listArea.filter)
            {
                listArea.items.Sort(Utils.BagEquipChange);
            }
        }

        private void AddAllItemToList()
        {
            // Unlike the other helpers, this adds the stored entries themselves rather than
            // Clone() results, and it also keeps entries whose item is null.
            BagList.me.mBags.ForEach((i) => {
                listArea.items.Add(i);
            });
        }

        private void AddStarStoneToList()
        {
            for (int i = 0; i < BagList.me.mBags.Count; i++)
            {
                var itemTable = BagList.me.mBags[i];
                if (null != itemTable.item)
                {
                    if (itemTable.item.ItemType == (int)ItemType.StarStone)
                    {
                        listArea.items.Add(itemTable.Clone());
                    }
                }
            }
        }

        private void AddQualityStoneToList()
        {
            for (int i = 0; i < BagList.me.mBags.Count; i++)
            {
                var itemTable = BagList.me.mBags[i];
                if (null != itemTable.item)
                {
                    if (itemTable.item.ItemType == (int)ItemType.AdvUpItem)
                    {
                        listArea.items.Add(itemTable.Clone());
                    }
                }
            }
        }

        private void AddOtherItemsToList()
        {
            for (int i = 0; i < BagList.me.mBags.Count; i++)
            {
                var itemTable = BagList.me.mBags[i];
                if (null != itemTable.item)
                {
                    // Other means any item type except quality stones, star stones and equipment
                    // pieces; EquipList equipment is not included.
                    if (itemTable.item.ItemType != (int)ItemType.AdvUpItem &&
                        itemTable.item.ItemType != (int)ItemType.StarStone &&
                        itemTable.item.ItemType != (int)ItemType.EquipPicec)//去除装备残片
                    {
                        listArea.items.Add(itemTable.Clone());
                    }
                }
            }
        }
        /// <summary>
        /// 获取背包装备的数据
        /// </summary>
        /// <returns></returns>
        public List<Item> GetAllEquipsDataFromBag()
        {
            // Returns EquipList's list as is, with no filtering or sorting.
            return EquipList.me.mBagEquip;
        }

        /// <summary>
        /// 获取背包强化材料的总数
        /// </summary>
        /// <returns></returns>
        public List<Item> GetAllQiangHuaItem()
        {
            // Builds a flat list with one entry per unit. For example, a ForceItem entry with
            // count 3 becomes three new Items that have only item set to its data. A count of zero
            // or less adds nothing.
            var tempArr = new List<Item>();
            for (int i = 0; i < BagList.me.mBags.Count; i++)
            {
                var itemTable = BagList.me.mBags[i];
                if (null != itemTable.item)
                {
                    if (itemTable.item.ItemType == (int)ItemType.ForceItem)
                    {
                        for (int m = 0; m < itemTable.count; m++)
                        {
                            var qiangHuaProTable = new Item();
                            qiangHuaProTable.item = itemTable.item;
                            tempArr.Add(qiangHuaProTable);
                        }
                    }
                }
            }
            return tempArr;
        }

        /// <summary>
        /// 获取背包经验数据
        /// </summary>
        /// <returns></returns>
        public List<Item> GetAllExpDataFromBag()
        {
            // Same per-unit expansion as GetAllQiangHuaItem, for Exp items.
            var tempArr = new List<Item>();
            for (int i = 0; i < BagList.me.mBags.Count; i++)
            {
                var itemTabel = BagList.me.mBags[i];
                if (null != itemTabel.item)
                {
                    if (itemTabel.item.ItemType == (int)ItemType.Exp)
                    {
                        for (int m = 0; m < itemTabel.count; m++)
                        {
                            var expProTable = new Item();
                            expProTable.item = itemTabel.item;
                            tempArr.Add(expProTable);
                        }
                    }
                }
            }
            return tempArr;
        }

        /// <summary>
        /// Compares the raw ItemType number with TypeIndex, so any int can be asked for; matches
        /// are added as Clone() results.
        /// </summary>
        public List<Item> GetAllItemsByItemType(int TypeIndex)
        {
            var tempArr = new List<Item>();
            for (int i = 0; i < BagList.me.mBags.Count; i++)
            {
                var itemTable = BagList.me.mBags[i];
                if (null != itemTable.item)
                {
                    if (itemTable.item.ItemType == TypeIndex)
                    {
                        tempArr.Add(itemTable.Clone());
                    }
                }
            }
            return tempArr;
        }

        /// <summary>
        /// 得到某道具数量
        /// </summary>
        /// <returns></returns>
        public int GetDrugCountById(int id)
        {
            int count = 0;
            // Reads the player's bag dictionary directly. When the id is absent, TryGetValue
            // leaves count at 0, so a missing item and an empty one look the same.
            UserData.me.player.Bag.Item.TryGetValue(id, out count);
            return count;
        }

        #endregion
    }
}
