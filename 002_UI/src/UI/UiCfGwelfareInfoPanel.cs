/*
 * Panel showing the description, date range and live countdown of the activity stored under key
 * 6000 in the new-activity data. Initimp caches the labels and the close button and starts hidden.
 * onShow subscribes UpdateActivityTime to the game's Game.Ins.UpdateCDTimeDo event and fills the
 * static text. The handler refreshes the remaining time on each tick and unsubscribes itself once
 * the end time has passed; onHide also unsubscribes, so a hidden panel stops receiving ticks.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Class UiCfGwelfareInfoPanel.
    /// </summary>
    public class UiCfGwelfareInfoPanel : PanelBase
    {
        const PanelID id = PanelID.CfGwelfare;

        UILabel desc;
        UILabel m_activityTime;
        UILabel overTime;

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="UiCfGwelfareInfoPanel"/> class.
        /// </summary>
        public UiCfGwelfareInfoPanel()
        {

        }

        /// <summary>
        /// Gets the panel ID.
        /// </summary>
        /// <returns>PanelID.</returns>
        public override PanelID GetPanelID()
        {
            // Returns the same value as the id constant.
            return PanelID.CfGwelfare;
        }

        /// <summary>
        /// Gets the resource path.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string GetResPath()
        {
            // Returns an empty resource path.
            return String.Empty;
        }

        /// <summary>
        /// Initimps the specified prefabs.
        /// </summary>
        /// <param name="prefabs">The prefabs.</param>
        protected override void Initimp(List<GameObject> prefabs)
        {
            desc = PanelTools.Find<UILabel>(Root, "MiaoShu/MiaoShuWenZi");

            m_activityTime = PanelTools.Find<UILabel>(Root, "Date");
            overTime = PanelTools.Find<UILabel>(Root, "Time");
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            // The panel starts hidden until it is shown explicitly.
            SetVisible(false);
        }

        #endregion

        #region fuction

        /// <summary>
        /// Ons the show.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            // Removing the handler before adding it keeps exactly one subscription, even when the
            // panel is shown repeatedly.
            Game.Ins.UpdateCDTimeDo -= this.UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += this.UpdateActivityTime;
            Game.Ins.InvokeRepet();

            DateTime startTime = Utils.GetTime(DataManager.getNewActivityData().activityIds[6000].startTime.ToString());
            DateTime EndTime = Utils.GetTime(DataManager.getNewActivityData().activityIds[6000].endTime.ToString());
            // Only month and day of the start and end times are inserted into the format string,
            // in that order.
            m_activityTime.text = String.Format(Singleton<StringManager>.me.GetById(StringIndex.Name974), startTime.Month, startTime.Day, EndTime.Month, EndTime.Day);

            desc.text = DataManager.getNewActivityData().activityIds[6000].mData.Desc;
        }

        /// <summary>
        /// Called when [close button click].
        /// </summary>
        /// <param name="go">The go.</param>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Closing this panel also closes the action panel.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        private void UpdateActivityTime()
        {
            // Remaining time is the activity's endTime minus the current server time, in whatever
            // unit both values share.
            long time = DataManager.getNewActivityData().activityIds[6000].endTime - Singleton<ServerTime>.me.serverTime;
            if (time > 0)
            {
                overTime.text = Utils.GetTimeActivity(time);
            }
            else
            {
                // The last value is still written once, and then the handler detaches itself so
                // the countdown stops updating.
                overTime.text = Utils.GetTimeActivity(time);
                Game.Ins.UpdateCDTimeDo -= this.UpdateActivityTime;
            }

        }
        /// <summary>
        /// Ons the hide.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
            // Detached here as well, because onShow attaches the handler again on every show.
            Game.Ins.UpdateCDTimeDo -= this.UpdateActivityTime;
        }

        #endregion
    }
}
