/*
 * Lets the player buy skill points with diamonds. The label shows the price, (BuyTimes + 1) × 20,
 * and how many times the player has already bought. The button sends item/exchange with type 3 and
 * blocks further taps until the reply arrives. The reply refreshes the card panel's skill view and
 * hides this panel.
 */
using Client.Data;
using DataMgr;
using Net;
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
    public class UiDiamondToSkillPoint : PanelBase
    {
        private const PanelID id = PanelID.ChangeToSkillPoint;

        private UILabel mShowLbl;

        private int mTotalExchangeCount;

        private GameObject mItem;

        private int mCount;

        /// <summary>
        /// True from the moment a request is sent until its reply arrives. onShow resets it, so
        /// reopening the panel allows a new send even if an earlier reply never came.
        /// </summary>
        private bool mExchangePending;

        public override string GetResPath()
        {
            return "UiDiamondToSkillPoint.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ChangeToSkillPoint;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "ButtonBack");
            mShowLbl = PanelTools.Find<UILabel>(Root, "ShowLbl");
            UIEventListener.Get(PanelTools.Find(Root, "Button1")).onClick = OnCashHandle;

            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            mExchangePending = false;
            UpdateUI();
        }

        private void UpdateUI()
        {
            // The price grows by 20 with each purchase; with BuyTimes 2 it shows 60.
            mShowLbl.text = StringManager.me.GetById(StringIndex.Name300) +
                            ((Singleton<Client.Data.UserData>.me.player.SkillPoint.BuyTimes + 1)*20) +
                            StringManager.me.GetById(StringIndex.Name476) +
                            Singleton<Client.Data.UserData>.me.player.SkillPoint.BuyTimes +
                            StringManager.me.GetById(StringIndex.Name302);
        }

        private void OnCashHandle(GameObject go)
        {
            // Type 3 asks for skill points; taps are ignored while a request is pending.
            if (mExchangePending)
                return;
            mExchangePending = true;
            HttpMgr.me.SendMsg("item/exchange", AddSkillPointCallBack, false, UrlParam.GenParams("type", 3));
        }

        private void AddSkillPointCallBack(List<MsgData> allData)
        {
            // The reply's contents are not read; the skill view is simply refreshed from whatever
            // data it uses.
            mExchangePending = false;
            var cardPanel = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
            cardPanel.uiCardSkill.UpdateUi();
            SetVisible(false);
        }
    }
}
