/*
 * Confirmation panel for refreshing the labour shop. Each time it opens, it reads refresh cost row
 * 17, shows the player's refresh count with the price for that count, and stores that price in the
 * labour data as ShopRefJifen. Confirming calls the handler registered through AddEvent with 0 and
 * hides the panel. A flag ignores repeat clicks until the next show.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UiLabourShopRef : PanelBase
    {
        const PanelID id = PanelID.LabourShopRefPanel;

        public delegate void BackHandle(int id);
        private BackHandle mBackHandle;

        private UIButton sureBtn;
        public UILabel diamondLabel;
        private UILabel countLabel;
        private UISprite diamondIcon;

        /// <summary>
        /// Set by the first confirm click and cleared in onShow.
        /// </summary>
        bool isHadClick = false;

        public UiLabourShopRef() : base(UiType.DestroyWithOC)
        { }


        public override string GetResPath()
        {
            return "UiShopRefresh.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourShopRefPanel;
        }


        protected override void Initimp(List<GameObject> prefabs)
        {//非配置属性的初始化位置
            mIsCanEase = true;

            sureBtn = PanelTools.FindChild(Root, "Button").GetComponent<UIButton>();
            m_clostBtn = PanelTools.FindChild(Root, "Button1");
            diamondLabel = PanelTools.FindChild(Root, "diamondCount").GetComponent<UILabel>();
            countLabel = PanelTools.FindChild(Root, "shuaxinCount").GetComponent<UILabel>();
            diamondIcon = PanelTools.Find(Root, "Bg/TuBiao").GetComponent<UISprite>();
            UIEventListener.Get(sureBtn.gameObject).onClick = SureRefClick;

            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();

            isHadClick = false;
            UpdateUi();
        }

        public void UpdateUi()
        {
            // NeedMoney in row 17 is a price ladder indexed by how many refreshes the player has
            // done.
            var systemRefreshCost = Table<SystemRefreshCostData>.me.GetById(17);
            diamondIcon.spriteName = GameData.Ins.SetHuoBiIcon(systemRefreshCost);
            int cishu = UserData.me.player.Labour.Shop.RefNum;
            countLabel.text = cishu.ToString();

            // Counts past the end reuse the last price; with 5 entries and 7 refreshes, index 4 is
            // used.
            if (cishu >= systemRefreshCost.NeedMoney.Length)
                cishu = systemRefreshCost.NeedMoney.Length - 1;

            diamondLabel.text = systemRefreshCost.NeedMoney[cishu].ToString();
            DataManager.getLabourData().ShopRefJifen = systemRefreshCost.NeedMoney[cishu];
        }

        /// <summary>
        /// Only one handler is kept, and a later call replaces it. It must be set before confirm,
        /// because SureRefClick invokes it directly.
        /// </summary>
        public void AddEvent(BackHandle handle)
        {
            mBackHandle = handle;
        }

        private void SureRefClick(GameObject go)
        {
            if (isHadClick)
                return;

            // Set before the callback so a second click during it is ignored.
            isHadClick = true;
            mBackHandle(0);
            SetVisible(false);
        }
    }
}
