using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// What a breakdown, a sale or a synthesis gave: the coin won and one cell per item (or the
    /// one new piece of equipment a synthesis made), five cells to a row.
    /// </summary>
    public class UIEquipResolveFinish : PanelBase
    {
        const PanelID id = PanelID.EquipResolveFinish;

        const int COLUMNS = 5;
        const float CELL = 120f;

        GameObject mItemPrefab;
        GameObject mGrid;
        UILabel mCoinLabel;
        GameObject mCoin;
        List<GameObject> mItems = new List<GameObject>();

        public override string GetResPath()
        {
            return "UiEquipResolveFinish.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EquipResolveFinish;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            mItemPrefab = prefabs[1];
            m_clostBtn = PanelTools.Find(Root, "ButtonOk");
            mGrid = PanelTools.Find(Root, "Items");
            mCoin = PanelTools.Find(Root, "JinBi");
            mCoinLabel = PanelTools.Find<UILabel>(Root, "JinBi/Label");
        }

        /// <summary>
        /// coin is the coin won; items are the server's item changes, each giving Changed of item
        /// Id.
        /// </summary>
        public void UpdataUi(int coin, List<Net.Data.Item> items)
        {
            Clear();
            mCoin.SetActive(true);
            mCoinLabel.text = coin.ToString();
            for (int i = 0; i < items.Count; i++)
            {
                Client.Data.Item item = new Client.Data.Item();
                item.item = Singleton<Table<ItemData>>.me.GetById(items[i].Id);
                item.count = items[i].Changed;
                item.ShowName = true;
                AddCell(item);
            }
        }

        /// <summary>
        /// The piece of equipment a synthesis made.
        /// </summary>
        public void HeChengUpdate(Net.Data.Equip equip)
        {
            Clear();
            mCoin.SetActive(false);
            Client.Data.Equip item = new Client.Data.Equip();
            item.equip = equip;
            item.item = Singleton<Table<ItemData>>.me.GetById(equip.EquipId);
            item.EquipDatas = Singleton<Table<EquipmentData>>.me.GetById(equip.EquipId);
            item.count = 1;
            item.ShowName = true;
            AddCell(item);
        }

        void AddCell(Client.Data.Item item)
        {
            int index = mItems.Count;
            GameObject go = PanelTools.AddChild(mGrid, mItemPrefab);
            go.transform.localPosition = new Vector3((index % COLUMNS) * CELL, -(index / COLUMNS) * CELL, 0f);
            go.GetComponent<BagItem>().InitShow(item, true);
            mItems.Add(go);
        }

        void Clear()
        {
            PanelTools.DestroyGameObject(mItems);
            mItems.Clear();
        }
    }
}
