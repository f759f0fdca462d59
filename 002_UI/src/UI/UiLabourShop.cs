/*
 * Builds the guild shop tab of the shop screen. onShow sets the title and the refresh button, then
 * asks LabourData for the goods. UpdateUiFromShop lays out one tile per good, shows the player's
 * guild coins and stores the current refresh price in LabourData.ShopRefJifen. A refresh confirmed
 * in UiLabourShopRef is requested only when the coins cover that price, and its reply writes the
 * new coin total and goods into the Labour record before the tab is redrawn.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using Net;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild shop's page of the shop screen: the goods of Labour.Shop, which LabourData.OpenLabourShop
    /// asks for when they are missing or stale; a good opens LabourShopBuyPanel, the refresh button
    /// LabourShopRefPanel (labour/refshop, paid in guild coins, SystemRefreshCost row 17).
    /// </summary>
    public class UiLabourShop : Shop
    {
        GameObject ItemPrefab;
        GameObject iconParent;
        UILabel mTitleLabel;
        UILabel ShuanxinLabel;
        GameObject JifenGo;
        UISprite JifenIcon;
        UILabel Jifen;
        UISprite RefIcon;
        UILabel RefLabel;

        /// <summary>
        /// Called with the tab's root and the tile prefab; it only looks up the widgets, and the
        /// goods are drawn later by UpdateUiFromShop.
        /// </summary>
        public override void Init(GameObject root, GameObject item)
        {
            Root = root;
            ItemPrefab = item;
            mBgType = ShopType.GongHui;
            mTitleLabel = PanelTools.Find<UILabel>(Root, "Bg/BeiJingZu/Name");
            RefIcon = PanelTools.Find<UISprite>(Root, "RefZuanShi/TuBiao");
            RefLabel = PanelTools.Find<UILabel>(Root, "RefZuanShi/Label");
            iconParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            ShuanxinLabel = PanelTools.Find<UILabel>(Root, "ShuaXin/ShiJian");
            JifenGo = PanelTools.FindChild(Root, "JiFen");
            JifenIcon = PanelTools.Find<UISprite>(Root, "JiFen/TuBiao");
            Jifen = PanelTools.Find<UILabel>(Root, "JiFen/JiFenShu");
        }

        public override void onShow()
        {
            base.onShow();
            // Gives the scroll view its panel depth each time the tab shows.
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"));
            mTitleLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name146);
            // The click is assigned again on each show; assigning the delegate replaces the
            // earlier handler instead of adding another.
            UIEventListener.Get(PanelTools.FindChild(Root, "ShuanXin")).onClick = ShuanxinClick;
            DataManager.getLabourData().OpenLabourShop();
        }

        public override void UpdateUiFromShop()
        {
            ClearItems();
            JifenGo.SetActive(true);
            JifenIcon.spriteName = "GongHuiBi01";
            Jifen.text = UserData.me.player.Labour.Coin.ToString();
            ShuanxinLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name41);
            Net.Data.ShopItem[] items = UserData.me.player.Labour.Shop.Items;
            for (int i = 0; i < items.Length; i++)
            {
                AddItem(i, items[i], Singleton<Table<ItemData>>.me.GetById(items[i].Id));
            }
            SystemRefreshCostData cost = Singleton<Table<SystemRefreshCostData>>.me.GetById((int)SystemRefreshEnum.LABOURSHOP);
            // The price rises with the refreshes already made but stops at the last entry of
            // NeedMoney: with RefNum 5 and four prices, index 3 is used and the last price
            // repeats.
            int refNum = Mathf.Min(UserData.me.player.Labour.Shop.RefNum, cost.NeedMoney.Length - 1);
            // Stored for OnRefSure, which compares the coins with it, so the check uses the price
            // from the latest draw.
            DataManager.getLabourData().ShopRefJifen = cost.NeedMoney[refNum];
            RefIcon.spriteName = GameData.Ins.SetHuoBiIcon(cost);
            RefLabel.text = cost.NeedMoney[refNum].ToString();
        }

        void AddItem(int index, Net.Data.ShopItem good, ItemData itemData)
        {
            GameObject go = PanelTools.AddChild(iconParent, ItemPrefab);
            // Three tiles a row, 163 apart: index 4 is column 1, row 1, at (510, -142).
            go.transform.localPosition = new Vector3(347 + (index % 3) * 163, 21 - (index / 3) * 163);
            ShopItemArr.Add(go);
            ShopItem item = go.GetComponent<ShopItem>();
            item.index = index;
            item.type = good.Currency;
            item.mItemData = itemData;
            item.BgBox.spriteName = "itemquality/pinzhi_000" + itemData.Quality;
            item.ItemIcon.spriteName = itemData.Icon;
            // Quality indexes m_BgQuality from 1, so quality 1 takes entry 0.
            item.Di.spriteName = GameData.m_BgQuality[itemData.Quality - 1];
            item.ValueLabel.text = good.Money.ToString();
            item.MoneyIcon.spriteName = "GongHuiBi01";
            item.nameLabel.text = itemData.Name;
            // Num may be zero or negative; the absolute value is shown, and the count label
            // appears only when that value is above 1.
            item.numsLabel.text = Mathf.Abs(good.Num).ToString();
            item.numsLabel.gameObject.SetActive(Mathf.Abs(good.Num) > 1);
            item.suiPian.SetActive(itemData.ItemType == (int)ItemTypeEnum.FragmentIT);
            item.mSellTag.SetActive(good.Num <= 0);
            // Only goods with a positive Num get a click, so tiles tagged as sold open no buy
            // page.
            if (good.Num > 0)
            {
                UIEventListener.Get(go).onClick = OnBuyClick;
            }
        }

        void OnBuyClick(GameObject go)
        {
            ShopItem item = go.GetComponent<ShopItem>();
            UiLabourShopBuyData data = UiLabourShopBuyData.me;
            data.m_itemData = item.mItemData;
            data.mId = item.mItemData.Id;
            data.type = item.type;
            data.pos = item.index;
            data.iconName = item.ItemIcon.spriteName;
            data.name = item.mItemData.Name;
            data.KuangQuality = item.BgBox.spriteName;
            data.DiQuality = item.Di.spriteName;
            // Price and count are read back from the tile's labels, which AddItem filled with
            // Money and the absolute Num.
            data.value = int.Parse(item.ValueLabel.text);
            data.nums = int.Parse(item.numsLabel.text);
            data.moneyIconName = item.MoneyIcon.spriteName;
            data.desc = item.mItemData.Desc;
            data.buyCount = Singleton<StringManager>.me.GetById(StringIndex.Name42) + item.numsLabel.text + Singleton<StringManager>.me.GetById(StringIndex.Name43);
            // Shows the bag count when the bag holds the item, otherwise a fixed string.
            data.haveCount = Singleton<UiBagData>.me.GetItemDataById(item.mItemData.Id) != null
                ? Singleton<StringManager>.me.GetById(StringIndex.Name44) + Singleton<UiBagData>.me.GetItemDataById(item.mItemData.Id).count + Singleton<StringManager>.me.GetById(StringIndex.Name43)
                : Singleton<StringManager>.me.GetById(StringIndex.Name90);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourShopBuyPanel, null, true);
        }

        void ShuanxinClick(GameObject go)
        {
            // Hands OnRefSure to the refresh page before it opens, so that page's confirm comes
            // back here.
            PanelManage.me.GetPanel<UiLabourShopRef>(PanelID.LabourShopRefPanel).AddEvent(OnRefSure);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourShopRefPanel, null, true);
        }

        void OnRefSure(int id)
        {
            // No request is sent when the guild coins are short of the price; a tip is shown
            // instead.
            if (UserData.me.player.Labour.Coin >= DataManager.getLabourData().ShopRefJifen)
            {
                HttpMgr.me.SendMsg("labour/refshop", OnRefHandler, false);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name164), 2);
            }
        }

        /// <summary>
        /// Each reply entry is matched by message id; a kind missing from the reply leaves that
        /// part of the Labour record as it was, and the tab is redrawn either way.
        /// </summary>
        void OnRefHandler(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_LABOUR_COIN))
                {
                    UserData.me.player.Labour.Coin = MsgJson.JsonDeserializeObject<Net.Data.Coin>(listData[i].Data).Value;
                }
                else if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_LABOUR_SHOP))
                {
                    UserData.me.player.Labour.Shop = MsgJson.JsonDeserializeObject<Net.Data.ShopMsg>(listData[i].Data).Shop;
                }
            }
            UpdateUiFromShop();
        }
    }
}
