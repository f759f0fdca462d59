using System.Collections.Generic;
using UnityEngine;
using Client.Data;

namespace UI
{
    /// <summary>
    /// The shop screen. Callers set mType to the shop they want and switch to ShopPanel; on show
    /// the page of that shop (made once, on the screen's own root) becomes mShowShop and fills the
    /// screen. timeLeft shows how long the high shop stays open, timeRight the refresh time of the
    /// other shops.
    /// </summary>
    public class UIShopManager : PanelBase
    {
        const PanelID id = PanelID.ShopPanel;

        /// <summary>
        /// The shop the next show opens.
        /// </summary>
        public static ShopType mType = ShopType.PuTong;

        /// <summary>
        /// The page on screen; null while no page of mType is built.
        /// </summary>
        public Shop mShowShop;

        public UILabel timeLeft;
        public UILabel timeRight;

        GameObject mItemPrefab;
        Dictionary<ShopType, Shop> mShops = new Dictionary<ShopType, Shop>();

        public override string GetResPath()
        {
            return "UiShopMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ShopPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mItemPrefab = prefabs.Count > 1 ? prefabs[1] : null;
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            timeLeft = PanelTools.Find<UILabel>(Root, "ShuaXin/TimeLeft");
            timeRight = PanelTools.Find<UILabel>(Root, "ShuaXin/TimeRight");
        }

        protected override void onShow()
        {
            base.onShow();
            timeLeft.gameObject.SetActive(false);
            timeRight.gameObject.SetActive(true);
            Shop shop = GetShop(mType);
            if (mShowShop != null && mShowShop != shop)
            {
                mShowShop.ClearItems();
            }
            mShowShop = shop;
            if (mShowShop == null)
            {
                Debuger.LogWarning("UIShopManager: no shop page for " + mType);
                return;
            }
            mShowShop.onShow();
        }

        protected override void onHide()
        {
            base.onHide();
            if (mShowShop != null)
            {
                mShowShop.ClearItems();
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.ShopPanel);
        }

        /// <summary>
        /// The screen shows the high shop: the time it stays open counts down in timeLeft.
        /// </summary>
        public void HighShop()
        {
            timeRight.gameObject.SetActive(false);
            timeLeft.gameObject.SetActive(true);
            UpdateHighShopTime();
        }

        public override void update()
        {
            if (timeLeft != null && timeLeft.gameObject.activeSelf)
            {
                UpdateHighShopTime();
            }
        }

        void UpdateHighShopTime()
        {
            long left = UserData.me.player.DailyCDS.VIPShopTriggerCD - ServerTime.me.serverTime;
            timeLeft.text = Utils.GetTimeDiffFormatString(left > 0 ? left : 0);
        }

        /// <summary>
        /// The page of a shop, made and set up on first use; null for a shop without a page.
        /// </summary>
        Shop GetShop(ShopType type)
        {
            Shop shop;
            if (mShops.TryGetValue(type, out shop))
            {
                return shop;
            }
            switch (type)
            {
                case ShopType.PuTong:
                case ShopType.GaoJi:
                    shop = new UiNormalShop(type);
                    break;
                case ShopType.JingJiChang:
                    shop = new UIArenaShop();
                    break;
                case ShopType.YiJi:
                    shop = new UiCrusadeShop();
                    break;
                case ShopType.Seaway:
                    shop = new UiSeawayShop();
                    break;
                case ShopType.GongHui:
                    shop = new UiLabourShop();
                    break;
            }
            if (shop != null)
            {
                shop.Init(Root, mItemPrefab);
            }
            mShops[type] = shop;
            return shop;
        }
    }
}
