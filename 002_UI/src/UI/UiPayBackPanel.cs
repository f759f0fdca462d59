/*
 * Shows a recharge rebate activity read from the activity data entry keyed 104. When shown, it
 * fills a date range from the player's OpenTime to that entry's end time, the entry's description,
 * and the player's VipExp. It then ticks a countdown through the shared Game.Ins.UpdateCDTimeDo
 * callback list, from the first onShow until the countdown ends or the panel hides. Its button
 * hands the player over to the VIP panel and closes this panel and the action panel.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using UnityEngine;
using Net;
using Client;
using BM = DataMgr.DataManager;
using DataMgr;

namespace UI
{
    /// <summary>
    /// 充值返利界面
    /// </summary>
    public class UiPayBackPanel : PanelBase
    {
        private const PanelID id = PanelID.PayBack;
        private UILabel dataTime;
        private UILabel cdTime;
        private UILabel decs;
        private UILabel dia;

        public UiPayBackPanel() : base() { }

        public override PanelID GetPanelID()
        {
            return PanelID.PayBack;
        }

        public override string GetResPath()
        {
            return "UiRechargeRebateReward.prefab";
        }

        /// <summary>
        /// Finds the labels and buttons under Root by path and starts hidden. The recharge button
        /// is the child named "Button", and only it opens the VIP panel.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            dataTime = PanelTools.Find<UILabel>(Root, "Date");
            cdTime = PanelTools.Find<UILabel>(Root, "Time");
            decs = PanelTools.Find<UILabel>(Root, "MiaoShu/MiaoShuWenZi");
            dia = PanelTools.Find<UILabel>(Root, "DangQianChongZhi/ChongZhiShu");
            SetVisible(false);
            UIEventListener.Get(PanelTools.Find(Root, "Button")).onClick = OnChongZhiClick;
        }

        /// <summary>
        /// The flag is set on the VIP panel before switching to it, so the switch sees the value.
        /// It is true unless the clicked object's name contains "Vip". After the switch this panel
        /// hides and the action panel closes, so neither stays open behind the VIP panel.
        /// </summary>
        void OnChongZhiClick(GameObject go)
        {
            Game.Ins.RestPanel();
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(!(go.name.Contains("Vip")));
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
            SetVisible(false);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        protected override void onShow()
        {
            base.onShow();
            // The entry keyed 104 is read directly, so it must be present whenever this panel
            // shows.
            MEventData tempData = DataManager.getNewActivityData().activityIds[104];
            System.DateTime openTime = Utils.GetTime(UserData.me.player.OpenTime.ToString());
            System.DateTime endTime = Utils.GetTime(tempData.endTime.ToString());
            // Both dates use the same format string from Name860, joined by a hyphen.
            dataTime.text = openTime.ToString(StringManager.me.GetById(StringIndex.Name860)) + "-" + endTime.ToString(StringManager.me.GetById(StringIndex.Name860));
            // Removing before adding keeps exactly one subscription, even if onShow runs again
            // without onHide in between.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            decs.text = tempData.mData.Desc;
            dia.text = UserData.me.player.VipExp + StringManager.me.GetById(StringIndex.Name173);
        }

        private void UpdateActivityTime()
        {
            // Remaining time is the activity end time minus the current server time, in whatever
            // unit those two values share.
            long countDown = DataManager.getNewActivityData().activityIds[104].endTime - ServerTime.me.serverTime;
            if (countDown > (long)0)
            {
                cdTime.text = Utils.GetTimeActivity(countDown);
            }
            else
            {
                cdTime.text = Utils.GetTimeActivity(countDown);
                // Once the countdown reaches zero or below, the last text is written and the
                // method unsubscribes itself. It stays stopped until the next onShow adds it
                // again.
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        protected override void onHide()
        {
            base.onHide();
            // Unsubscribing here stops the shared tick from writing labels on a hidden panel.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
        }
    }
}
