/*
 * Confirmation panel for refreshing the arena shop. onShow resets the click guard, shows the
 * refresh count and the cost of the next refresh, and stores that cost on the arena data.
 * Confirming calls the callback set by AddEvent once and hides the panel.
 */
using UnityEngine;
using DataMgr;
using Common;
using Client.Data;

namespace UI
{
    public class UIArenaShopRef : PanelBase
    {
        /// <summary>
        /// Callback type for the confirm action; the only call below passes 0 as id.
        /// </summary>
        public delegate void BackHandle(int id);

        const PanelID id = PanelID.ArenaShopRefPanel;
        BackHandle mBackHandle;
        UIButton sureBtn;
        public UILabel diamondLabel;
        UILabel countLabel;
        UISprite diamondIcon;
        bool isHadClick;
        public override string GetResPath()
        {
            return "UiShopRefresh.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaShopRefPanel;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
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
            SystemRefreshCostData srcd = Singleton<Table<SystemRefreshCostData>>.me.GetById((int)Deploy.MoneyType.ARENA_PLAFORM);
            diamondIcon.spriteName = GameData.Ins.SetHuoBiIcon(srcd);
            int refNum = Singleton<UserData>.me.player.Arena.Shop.RefNum;
            // The label shows the raw refresh count, before it is clamped for the cost lookup.
            countLabel.text = refNum.ToString();
            // Clamps to the last cost entry: with 4 costs and RefNum 7, the index becomes 3.
            if (refNum >= srcd.NeedMoney.Length)
            {
                refNum = srcd.NeedMoney.Length - 1;
            }
            diamondLabel.text = srcd.NeedMoney[refNum].ToString();
            DataManager.getArenaData().ShopRefJifen = srcd.NeedMoney[refNum];
        }

        /// <summary>
        /// Replaces any earlier callback. It must be set before confirming, because SureRefClick
        /// calls it without a null check.
        /// </summary>
        public void AddEvent(BackHandle handle)
        {
            mBackHandle = handle;
        }

        void SureRefClick(GameObject go)
        {
            // isHadClick blocks repeated confirms until the next onShow, so one display sends at
            // most one refresh.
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
