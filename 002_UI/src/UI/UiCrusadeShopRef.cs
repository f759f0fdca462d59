using System.Collections.Generic;
using Client.Data;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Confirmation dialog for paying to refresh the expedition shop; the refresh itself is done
    /// by the handler the shop registers through AddEvent.
    /// </summary>
    public class UiCrusadeShopRef : PanelBase
    {
        const PanelID id = PanelID.CrusadeShopRefPanel;

        public delegate void BackHandle(int id);
        BackHandle mBackHandle;

        UIButton sureBtn;
        UILabel diamondLabel;
        UILabel countLabel;
        UISprite diamondIcon;

        /// <summary>
        /// Blocks a double tap from firing the handler twice; reset on every show.
        /// </summary>
        bool isHadClick;

        public override string GetResPath()
        {
            return "UiShopRefresh.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CrusadeShopRefPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            sureBtn = PanelTools.FindChild(Root, "Button").GetComponent<UIButton>();
            m_clostBtn = PanelTools.FindChild(Root, "Button1");
            diamondLabel = PanelTools.FindChild(Root, "diamondCount").GetComponent<UILabel>();
            countLabel = PanelTools.FindChild(Root, "shuaxinCount").GetComponent<UILabel>();
            diamondIcon = PanelTools.Find(Root, "Bg/TuBiao").GetComponent<UISprite>();
            UIEventListener.Get(sureBtn.gameObject).onClick = SureRefClick;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            isHadClick = false;
            UpdateUi();
        }

        /// <summary>
        /// Shows the refresh count and the price of the next refresh; counts past the end of the
        /// cost table pay the last price, which is also stored on the crusade data for the shop's
        /// check.
        /// </summary>
        public void UpdateUi()
        {
            SystemRefreshCostData data = Singleton<Table<SystemRefreshCostData>>.me.GetById((int)SystemRefreshEnum.CRUSADESHOP);
            diamondIcon.spriteName = GameData.Ins.SetHuoBiIcon(data);
            int refNum = Singleton<UserData>.me.player.ExpdShop.RefNum;
            countLabel.text = refNum.ToString();
            if (refNum >= data.NeedMoney.Length)
            {
                refNum = data.NeedMoney.Length - 1;
            }
            diamondLabel.text = data.NeedMoney[refNum].ToString();
            DataMgr.DataManager.getCrusadeData().ShopRefJiFen = data.NeedMoney[refNum];
        }

        /// <summary>
        /// Only one handler is kept; a later call replaces the earlier one.
        /// </summary>
        public void AddEvent(BackHandle handle)
        {
            mBackHandle = handle;
        }

        void SureRefClick(GameObject go)
        {
            if (isHadClick)
            {
                return;
            }
            isHadClick = true;
            mBackHandle(0);
            SetVisible(false);
        }
    }
}
