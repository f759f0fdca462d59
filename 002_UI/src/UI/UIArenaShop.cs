/*
 * Arena tab of the shop: it shows the arena shop items and the refresh cost and handles buying and
 * refreshing. onShow asks the arena data to open the shop, and UpdateUiFromShop rebuilds one tile
 * per item in the player's arena shop state and works out the refresh cost again. Clicking a tile
 * copies its displayed values into UIArenaShopBuyData and opens the buy panel. The refresh button
 * opens UIArenaShopRef with onBackHandle as its confirm callback; that callback sends the refresh
 * request and redraws the tiles from the shop in the reply.
 */
using UnityEngine;
using DataMgr;

using Common;
using Net;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
    public class UIArenaShop : Shop
    {
        public UIDragScrollView ScrollGo;
        public UIScrollView ScrollView;
        public GameObject Grid;
        public UILabel ShuanxinLabel;
        public GameObject ItemPrefab;
        GameObject iconParent;
        GameObject JifenGo, IconGo;
        UISprite JifenIcon;
        UILabel Jifen;

        UISprite RefIcon;
        UILabel RefLabel;
        UILabel mTitleLabel;

        /// <summary>
        /// Holds the tile most recently created by AddItem.
        /// </summary>
        GameObject go;

        /// <summary>
        /// Caches child references by path under the given root; this must run before onShow or
        /// UpdateUiFromShop use them. item is the tile template. IconGo and JifenGo both resolve to
        /// the same "JiFen" child.
        /// </summary>
        public override void Init(GameObject root, GameObject item)
        {
            Root = root;
            mBgType = ShopType.JingJiChang;
            ItemPrefab = item;
            mTitleLabel = PanelTools.Find<UILabel>(Root, "Bg/BeiJingZu/Name");
            RefIcon = PanelTools.Find<UISprite>(Root, "RefZuanShi/TuBiao");
            RefLabel = PanelTools.Find<UILabel>(Root, "RefZuanShi/Label");
            IconGo = PanelTools.FindChild(Root, "JiFen");
            iconParent=PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            ScrollGo = PanelTools.FindChild(root, "ScrollViewBody").GetComponent<UIDragScrollView>();
            ScrollView = PanelTools.Find(root, "ScrollViewBody/ScrollView").GetComponent<UIScrollView>();
            ShuanxinLabel = PanelTools.Find(root, "ShuaXin/ShiJian").GetComponent<UILabel>();
            JifenGo = PanelTools.FindChild(root, "JiFen");
            JifenIcon = PanelTools.Find(root, "JiFen/TuBiao").GetComponent<UISprite>();
            Jifen = PanelTools.Find(root, "JiFen/JiFenShu").GetComponent<UILabel>();
        }

        public override void onShow()
        {
            base.onShow();
            mTitleLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name147);
            // Records arena as the active shop type on the shop manager.
            UIShopManager.mType = ShopType.JingJiChang;
            Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"));
            // onShow builds no tiles itself; they are built in UpdateUiFromShop.
            DataManager.getArenaData().OpenArenaSHop();
            // Assigning onClick replaces the handler, so showing the tab again does not stack
            // handlers.
            UIEventListener.Get(PanelTools.FindChild(Root, "ShuanXin").gameObject).onClick = ShuanxinClick;
            CheckIsShowRollShop();
        }
        private void CheckIsShowRollShop()
        {
            // If the sell data reports something to sell, the shop-sell panel opens over the arena
            // shop.
            if (Singleton<UiShopSellData>.me.CanSell())
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopSellPanel, null, true);
            }
        }


        public override void UpdateUiFromShop()
        {
            // Existing tiles are cleared first, so each redraw, including one after a refresh
            // reply, starts from nothing.
            ClearItems();
            JifenGo.gameObject.SetActive(true);
            // Same sprite AddItem uses for currency 3 tiles, shown next to the player's arena
            // points.
            JifenIcon.spriteName = "common18";
            Jifen.text = Singleton<UserData>.me.player.Arena.Value.ToString();
            ShuanxinLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name41);
            Net.Data.ShopItem[] arr = Singleton<UserData>.me.player.Arena.Shop.Items;
            // Tiles follow the order of the shop's Items array; the array index becomes the tile's
            // index, which the buy panel later sends as addr.
            for (int i = 0; i < arr.Length; i++)
            {
                int id = arr[i].Id;
                int nums = arr[i].Num;
                byte type = arr[i].Currency;
                string moneys = arr[i].Money.ToString();
                ItemData data = Singleton<Table<ItemData>>.me.GetById(id);
                AddItem(i, nums, moneys, type, data);
            }
            // The cost must be computed before ShuaXinNeedCountLab, which only prints the value
            // UpdateNeedCount stored.
            UpdateNeedCount();
            ShuaXinNeedCountLab();
            IconGo.gameObject.SetActive(true);
            UpdateShopList();
        }

        void AddItem(int index, int nums, string moneys, int currency, ItemData itemData)
        {
            go = PanelTools.AddChild(iconParent, ItemPrefab);
            // Three tiles per row, 163 units apart: index 4 is row 1, column 1, at x = 347 + 163 =
            // 510 and y = 21 - 163 = -142.
            go.transform.localPosition = new Vector3(347 + ((index % 3)) * 163, 21 - ((index / 3) * 163), 0);
            go.transform.localScale = Vector3.one * 0.95f;
            ShopItemArr.Add(go);
            ShopItem sIcon = go.GetComponent<ShopItem>();
            sIcon.index = index;
            sIcon.type = currency;
            sIcon.mItemData = itemData;
            // Quality builds the frame sprite name and, minus one, indexes GameData.m_BgQuality,
            // so it must start at 1.
            sIcon.BgBox.spriteName = "itemquality/pinzhi_000" + itemData.Quality;
            sIcon.ItemIcon.spriteName = itemData.Icon;
            sIcon.Di.spriteName = GameData.m_BgQuality[itemData.Quality - 1];
            sIcon.ValueLabel.text = moneys;
            sIcon.nameLabel.text = itemData.Name;
            // The count badge uses the absolute value and shows only above 1; stock of 0 or less
            // is marked as sold out below.
            if (Mathf.Abs(nums) > 1)
            {
                sIcon.numsLabel.gameObject.SetActive(true);
                sIcon.numsLabel.text = Mathf.Abs(nums).ToString();
            }
            else
            {
                sIcon.numsLabel.gameObject.SetActive(false);
            }
            
            sIcon.numsLabel.text = Mathf.Abs(nums).ToString(); //数量
            sIcon.numsLabel.text = Mathf.Abs(nums).ToString(); //数量
            sIcon.suiPian.SetActive(itemData.ItemType == (int)Deploy.ItemType.Debris? true:false);
            // Only currency 3 sets the money icon; other currencies keep the prefab's sprite.
            if (currency == 3)
            {
                sIcon.MoneyIcon.spriteName = "common18";
            }

            // Sold-out tiles get no click handler, so they cannot open the buy panel.
            if (nums <= 0)
            {
                sIcon.mSellTag.SetActive(true);
            }
            else
            {
                UIEventListener.Get(go).onClick = OnArenaShopBuyHandler;
                sIcon.mSellTag.SetActive(false);
            }
        }


        void ShuanxinClick(GameObject go)
        {
            // The confirm callback is attached before the switch, so the refresh panel calls back
            // into this shop.
            UIArenaShopRef mUIstageBuy = PanelManage.me.GetPanel<UIArenaShopRef>(PanelID.ArenaShopRefPanel);
            mUIstageBuy.AddEvent(onBackHandle);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaShopRefPanel, null,true);
        }

        void UpdateNeedCount()
        {
            // Costs are looked up by the arena platform money type. NeedMoney lists the cost for
            // each refresh count, and the last entry is reused once RefNum passes the end: with 3
            // entries, RefNum 5 costs NeedMoney[2].
            SystemRefreshCostData srcd = Singleton<Table<SystemRefreshCostData>>.me.GetById((int)Deploy.MoneyType.ARENA_PLAFORM);
            RefIcon.spriteName = GameData.Ins.SetHuoBiIcon(srcd);
            int refNum = Singleton<UserData>.me.player.Arena.Shop.RefNum;
            if (refNum >= srcd.NeedMoney.Length)
            {
                refNum = srcd.NeedMoney.Length - 1;
            }
            // Stored on the arena data so the label, onBackHandle and the refresh panel all read
            // the same value.
            DataManager.getArenaData().ShopRefJifen = srcd.NeedMoney[refNum];
        }

        public void ShuaXinNeedCountLab()
        {
            RefLabel.text = DataManager.getArenaData().ShopRefJifen.ToString();
        }
        
        void onBackHandle(int id)
        {
            // The stored refresh cost is compared with the player's diamonds; if there are too
            // few, only a tip is shown and no request is sent.
            if (Singleton<UserData>.me.player.Diamond >= DataManager.getArenaData().ShopRefJifen)
            {
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/refshop", OnArenaShopRefHandler, false);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name164),2);
            }
        }

        void OnArenaShopRefHandler(List<MsgData> listData)
        {
            // Only ACK_ARENA_SHOP messages are used. The reply's shop replaces the player's arena
            // shop state, and the tiles are rebuilt, which also works out the next refresh cost.
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_SHOP))
                {
                    Net.Data.ShopMsg msg = MsgJson.JsonDeserializeObject<Net.Data.ShopMsg>(listData[i].Data);
                    if (msg != null)
                    {
                        Singleton<UserData>.me.player.Arena.Shop = msg.Shop;
                        UpdateUiFromShop();
                    }
                }
            }
        }

        void OnArenaShopBuyHandler(GameObject go)
        {
            ShopItem icon = go.GetComponent<ShopItem>();
            // Price and count are read back from the tile's label text and parsed as ints, so the
            // buy panel receives exactly what the tile shows.
            if (int.Parse(icon.numsLabel.text) > 0)
            {
                Singleton<UIArenaShopBuyData>.me.m_itemData = icon.mItemData;
                Singleton<UIArenaShopBuyData>.me.mId = icon.mItemData.Id;
                Singleton<UIArenaShopBuyData>.me.type = icon.type;
                Singleton<UIArenaShopBuyData>.me.KuangQuality = icon.BgBox.spriteName;
                Singleton<UIArenaShopBuyData>.me.pos = icon.index;
                Singleton<UIArenaShopBuyData>.me.iconName = icon.ItemIcon.spriteName;
                Singleton<UIArenaShopBuyData>.me.name = icon.mItemData.Name;

                Singleton<UIArenaShopBuyData>.me.value = int.Parse(icon.ValueLabel.text);
                Singleton<UIArenaShopBuyData>.me.nums = int.Parse(icon.numsLabel.text);
                Singleton<UIArenaShopBuyData>.me.moneyIconName = icon.MoneyIcon.spriteName;
                Singleton<UIArenaShopBuyData>.me.desc = icon.mItemData.Desc;
                Singleton<UIArenaShopBuyData>.me.DiQuality = icon.Di.spriteName;
                // The purchase-count and owned-count texts are built from string table pieces; an
                // item not in the bag gets a fixed string instead.
                Singleton<UIArenaShopBuyData>.me.buyCount = Singleton<StringManager>.me.GetById(StringIndex.Name42) + icon.numsLabel.text + Singleton<StringManager>.me.GetById(StringIndex.Name43);
                if (Singleton<UiBagData>.me.GetItemDataById(icon.mItemData.Id) != null)
                {
                    Singleton<UIArenaShopBuyData>.me.haveCount = Singleton<StringManager>.me.GetById(StringIndex.Name44) + Singleton<UiBagData>.me.GetItemDataById(icon.mItemData.Id).count + Singleton<StringManager>.me.GetById(StringIndex.Name43);
                }
                else
                {
                    Singleton<UIArenaShopBuyData>.me.haveCount = Singleton<StringManager>.me.GetById(StringIndex.Name90);
                }
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaShopBuyPanel, null, true);
            }
        }

        public void UpdateShopList()
        {
            // Puts the scroll view back to its start position and clip offset, then springs the
            // grid's parent to that same position, so the list returns to its start after a
            // rebuild.
            ScrollView.transform.localPosition = new Vector3(-66f, 107, 0f);
            ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(24f, 55f);
            SpringPanel.Begin(iconParent.transform.parent.gameObject, new Vector3(-66f, 107, 0f), 8);
        }
    }
}
