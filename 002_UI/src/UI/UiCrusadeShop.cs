/*
 * Expedition shop page that lists the items in the player's expedition shop, shows the expedition
 * score and handles paid refreshes. onShow asks the crusade data to open the shop, and
 * UpdateUiFromShop rebuilds the grid from player data. AddItem lays items out three per row and
 * wires a buy click only for items still in stock. A buy click copies the item's shown values into
 * the shared buy-data singleton before opening the buy panel. Refresh opens a confirm panel,
 * checks diamonds against the stored refresh cost and sends the refresh request. The reply
 * replaces the player's shop data and redraws the grid.
 */
using UnityEngine;
using Client.Data;
using DataMgr;
using System.Collections.Generic;
using Net;
using Net.Data;

namespace UI
{
    public class UiCrusadeShop : Shop
    {
        public UIDragScrollView ScrollGo;
        public UIScrollView ScrollView;
        public GameObject Grid;
        UILabel ShuanxinLabel;
        public GameObject ItemPrefab;
        GameObject iconParent;
        GameObject JifenGo;
        GameObject IconGo;
        UISprite JifenIcon;
        UILabel Jifen;
        UISprite RefIcon;
        UILabel RefLabel;
        UILabel mTitleLabel;
        /// <summary>
        /// Last item created by AddItem; it is overwritten on every call.
        /// </summary>
        GameObject go;

        public override void Init(GameObject root, GameObject item)
        {
            Root = root;
            ItemPrefab = item;

            mBgType = ShopType.YiJi;

            mTitleLabel = PanelTools.Find<UILabel>(Root, "Bg/BeiJingZu/Name");

            RefIcon = PanelTools.Find<UISprite>(Root, "RefZuanShi/TuBiao");
            RefLabel = PanelTools.Find<UILabel>(Root, "RefZuanShi/Label");

            IconGo = PanelTools.FindChild(Root, "JiFen");

            iconParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            ScrollGo = PanelTools.FindChild(Root, "ScrollViewBody").GetComponent<UIDragScrollView>();
            ScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView").GetComponent<UIScrollView>();
            ShuanxinLabel = PanelTools.Find(Root, "ShuaXin/ShiJian").GetComponent<UILabel>();
            JifenGo = PanelTools.FindChild(Root, "JiFen");
            JifenIcon = PanelTools.Find(Root, "JiFen/TuBiao").GetComponent<UISprite>();
            Jifen = PanelTools.Find(Root, "JiFen/JiFenShu").GetComponent<UILabel>();
            Grid = PanelTools.Find(Root, "Grid");

            // The expedition background is entry 2 of the shop background names; the texture is
            // only assigned when the resource loads.
            Texture bg = Resources.Load<Texture>("UiBigPic/Shop/" + GameData.m_ShopBg[2]);
            if (bg != null)
            {
                PanelTools.Find<UITexture>(Root, "PuTong").mainTexture = bg;
            }
        }

        public override void onShow()
        {
            base.onShow();
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"));
            mTitleLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name146);//商店
            // onClick is assigned, not added to, so showing the page again keeps a single refresh
            // handler.
            UIEventListener.Get(PanelTools.FindChild(Root, "ShuanXin").gameObject).onClick = ShuanxinClick;

            
            DataMgr.DataManager.getCrusadeData().OpenCrusadeSHop();
            CheckIsShowRollShop();
        }

        /// <summary>
        /// Opens the sell panel on top when the sell data reports that something can be sold.
        /// </summary>
        void CheckIsShowRollShop()
        {
            if (Singleton<UiShopSellData>.me.CanSell())
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopSellPanel, null, true);
            }
        }

        /// <summary>
        /// Looks up the refresh cost for the current refresh count in the expedition shop cost
        /// table and stores it on the crusade data. The same stored value is shown by
        /// ShuaXinNeedCountLab and checked by onBackHandle.
        /// </summary>
        void UpdateNeedCount()
        {
            SystemRefreshCostData data = Singleton<Table<SystemRefreshCostData>>.me.GetById((int)SystemRefreshEnum.CRUSADESHOP);

            RefIcon.spriteName = GameData.Ins.SetHuoBiIcon(data);

            int ref1Count = Singleton<UserData>.me.player.ExpdShop.RefNum;
            // Counts past the end of the table reuse the last cost: with three costs, RefNum 5
            // uses index 2.
            if (ref1Count >= data.NeedMoney.Length)
                ref1Count = data.NeedMoney.Length - 1;
            DataMgr.DataManager.getCrusadeData().ShopRefJiFen = data.NeedMoney[ref1Count];
        }
        public void ShuaXinNeedCountLab()
        {
            RefLabel.text = DataMgr.DataManager.getCrusadeData().ShopRefJiFen.ToString();
        }
        /// <summary>
        /// Rebuilds the whole item grid from the player's expedition shop data, then refreshes the
        /// cost label and resets the scroll position. ClearItems runs first so old items are
        /// removed before new ones are added.
        /// </summary>
        public override void UpdateUiFromShop()
        {
            ClearItems();

            JifenGo.gameObject.SetActive(true);
            JifenIcon.spriteName = "common19";
            Jifen.text = Singleton<UserData>.me.player.ExpdScore.ToString();
            ShuanxinLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name41);//刷新倒计时
            var Items = Singleton<UserData>.me.player.ExpdShop.Items;
            for (int i = 0; i < Items.Length; i++)
            {
                int id = Items[i].Id;
                int nums = Items[i].Num;
                byte currency = Items[i].Currency;
                string moneys = Items[i].Money.ToString();
                ItemData itemData = Singleton<Table<ItemData>>.me.GetById(id);
                AddItem(i, nums, moneys, currency, itemData);
            }
            UpdateNeedCount();
            ShuaXinNeedCountLab();
            IconGo.gameObject.SetActive(true);
            UpdateShopList();
        }
        void AddItem(int index,int nums, string moneys, int currency, ItemData itemData)
        {
            go = PanelTools.AddChild(iconParent, ItemPrefab);
            // Three columns 163 units apart, with rows 163 units down. Index 4 is column 1, row 1,
            // giving x = 347 + 163 = 510 and y = 21 - 163 = -142.
            go.transform.localPosition = new Vector3(347 + (index % 3) * 163, 21 - (index / 3) * 163);
            go.transform.localScale = Vector3.one * 0.95f;
            ShopItemArr.Add(go);
            ShopItem item = go.GetComponent<ShopItem>();
            item.index = index;
            item.type = currency;
            item.mItemData = itemData;
            item.BgBox.spriteName = "itemquality/pinzhi_000" + itemData.Quality;
            item.ItemIcon.spriteName = itemData.Icon;
            item.ValueLabel.text = moneys;
            // Background names are indexed by Quality - 1, so item quality must be 1 or more.
            item.Di.spriteName = GameData.m_BgQuality[itemData.Quality - 1];
            // The count text is always written, even when the label is hidden below.
            // OnCrusadeShopBuyHandler later parses this text, so a hidden count of 1 still reads
            // as 1.
            item.numsLabel.text = Mathf.Abs(nums).ToString();
            item.nameLabel.text = itemData.Name;

            item.suiPian.SetActive(itemData.ItemType == (int)ItemTypeEnum.FragmentIT ? true : false);
            
            // Counts are shown as absolute values, and the label is only visible for more than one
            // unit.
            if (Mathf.Abs(nums) > 1)
            {
                item.numsLabel.gameObject.SetActive(true);
                item.numsLabel.text = Mathf.Abs(nums).ToString();
            }
            else
            {
                item.numsLabel.gameObject.SetActive(false);
            }
            if (currency == (int)ShopCurrencyTabEnum.CARDSCORE)
            {
                item.MoneyIcon.spriteName = "common19";
            }

            // A count of zero or less marks the item sold out and leaves it without a buy click
            // handler.
            if (nums <= 0)
            {
                item.mSellTag.SetActive(true);
            }
            else
            {
                item.mSellTag.SetActive(false);
                UIEventListener.Get(go).onClick = OnCrusadeShopBuyHandler;
            }
        }
        private void ShuanxinClick(GameObject go)
        {
            // Registers onBackHandle with the refresh confirm panel before switching to it, so the
            // confirmation routes back here.
            UiCrusadeShopRef panel = PanelManage.me.GetPanel<UiCrusadeShopRef>(PanelID.CrusadeShopRefPanel);
            panel.AddEvent(new UiCrusadeShopRef.BackHandle(onBackHandle));
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CrusadeShopRefPanel, null, true);
        }
        void onBackHandle(int id)
        {
            // Refresh is allowed only when diamonds cover the cost stored by UpdateNeedCount;
            // otherwise a localized tip is shown and no request is sent.
            if (Singleton<UserData>.me.player.Diamond >= DataMgr.DataManager.getCrusadeData().ShopRefJiFen)
            {
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("expd/refshop", OnCrusadeShopRefHandler, false);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name164), 2);
            }
        }
        /// <summary>
        /// Refreshes the expedition main panel's labels if it is visible. Every ACK_EXPD_SHOP
        /// message in the reply then replaces the player's expedition shop and rebuilds the grid;
        /// messages that fail to deserialize are skipped.
        /// </summary>
        void OnCrusadeShopRefHandler(List<MsgData> listData)
        {
            if(PanelManage.me.IsVisiblePanelById(PanelID.ExpedPanel))
            {
                PanelManage.me.GetPanel<UIExpedMain>(PanelID.ExpedPanel).UpdateUI();
            }

            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_EXPD_SHOP))
                {
                    ShopMsg datas = MsgJson.JsonDeserializeObject<ShopMsg>(listData[i].Data);
                    if (datas != null)
                    {
                        Singleton<UserData>.me.player.ExpdShop = datas.Shop;
                        UpdateUiFromShop();
                    }
                }
            }
        }

        void OnCrusadeShopBuyHandler(GameObject go)
        {
            ShopItem item = go.GetComponent<ShopItem>();

            // Values are read back from the item's labels and sprites rather than from shop data,
            // so they match what the player sees.
            if (int.Parse(item.numsLabel.text) > 0)
            {
                Singleton<UiCrusadeShopBuyData>.me.m_itemData = item.mItemData;
                Singleton<UiCrusadeShopBuyData>.me.mId = item.mItemData.Id;
                Singleton<UiCrusadeShopBuyData>.me.type = item.type;
                Singleton<UiCrusadeShopBuyData>.me.pos = item.index;
                Singleton<UiCrusadeShopBuyData>.me.iconName = item.ItemIcon.spriteName;
                Singleton<UiCrusadeShopBuyData>.me.name = item.mItemData.Name;
                Singleton<UiCrusadeShopBuyData>.me.KuangQuality = item.BgBox.spriteName;
                Singleton<UiCrusadeShopBuyData>.me.value = int.Parse(item.ValueLabel.text);
                Singleton<UiCrusadeShopBuyData>.me.nums = int.Parse(item.numsLabel.text);
                Singleton<UiCrusadeShopBuyData>.me.moneyIconName = item.MoneyIcon.spriteName;
                Singleton<UiCrusadeShopBuyData>.me.desc = item.mItemData.Desc;
                Singleton<UiCrusadeShopBuyData>.me.Di = item.Di.spriteName;
                Singleton<UiCrusadeShopBuyData>.me.buyCount = Singleton<StringManager>.me.GetById(StringIndex.Name42) + item.numsLabel.text + Singleton<StringManager>.me.GetById(StringIndex.Name43);

                // The owned count comes from the bag when the item is there; otherwise a localized
                // "none owned" style string is used.
                if (Singleton<UiBagData>.me.GetItemDataById(item.mItemData.Id) != null)
                {
                    Singleton<UiCrusadeShopBuyData>.me.haveCount = Singleton<StringManager>.me.GetById(StringIndex.Name44) + Singleton<UiBagData>.me.GetItemDataById(item.mItemData.Id).count + Singleton<StringManager>.me.GetById(StringIndex.Name43);
                }
                else
                {
                    Singleton<UiCrusadeShopBuyData>.me.haveCount = Singleton<StringManager>.me.GetById(StringIndex.Name90);
                }
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CrusadeShopBuyPanel, null, true);
            }
        }

        public void UpdateShopList()//重新设置滚动内容的位置
        {
            ScrollView.transform.localPosition = new Vector3(-66, 107, 0);
            ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(24, 55);
            // Resets the scroll view to the same fixed position and clip offset each rebuild, then
            // springs its parent there with strength 8 so the list starts at the top.
            SpringPanel.Begin(iconParent.transform.parent.gameObject, new Vector3(-66, 107, 0), 8);
        }



    }
}
