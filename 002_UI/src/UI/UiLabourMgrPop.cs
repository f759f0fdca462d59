/*
 * Shows the guild member that LabourData currently holds and offers the master's actions on that
 * member. Every value shown, and the pid acted on, is read from LabourData at the moment it is
 * needed, so LabourData must be filled before this page opens.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A guild member picked in the hall (LabourData's nick, lv, zhiwu, icon, pid, time and ifOnLine):
    /// the member's face, and the master's actions on the member: appoint (changemem action 1), remove
    /// (action 2), and the worship page.
    /// </summary>
    public class UiLabourMgrPop : PanelBase
    {
        const PanelID id = PanelID.LabourMgrPopPanel;

        UISprite mIcon;
        UILabel mName;
        UILabel mLevel;
        UILabel mZhiWu;
        UILabel mOnline;

        public override string GetResPath()
        {
            return "";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMgrPopPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            mIcon = PanelTools.Find<UISprite>(Root, "TouXiang/Icon");
            mName = PanelTools.Find<UILabel>(Root, "Name");
            mLevel = PanelTools.Find<UILabel>(Root, "Level");
            mZhiWu = PanelTools.Find<UILabel>(Root, "ZhiWu");
            mOnline = PanelTools.Find<UILabel>(Root, "ZaiXian");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonAppoint")).onClick = delegate(GameObject go) { Change(1); };
            UIEventListener.Get(PanelTools.Find(Root, "ButtonKick")).onClick = delegate(GameObject go) { Change(2); };
            UIEventListener.Get(PanelTools.Find(Root, "ButtonWorship")).onClick = OnWorshipClick;
        }

        protected override void onShow()
        {
            base.onShow();
            mIcon.spriteName = DataManager.getLabourData().icon;
            mName.text = DataManager.getLabourData().nick;
            mLevel.text = DataManager.getLabourData().lv.ToString();
            mZhiWu.text = DataManager.getLabourData().zhiwu;
            // An ifOnLine of 1 shows a fixed online string; any other value shows how far the
            // member's time lies behind the server time, e.g. a serverTime 3600 above time gives
            // the formatted gap of 3600.
            mOnline.text = DataManager.getLabourData().ifOnLine == 1 ? Singleton<StringManager>.me.GetById(StringIndex.Name32)
                : Utils.GetTimeDiffFormatString(Singleton<ServerTime>.me.serverTime - DataManager.getLabourData().time);
        }

        /// <summary>
        /// The page hides before the request, so the member shown is not left on screen while
        /// LabourData handles the change for the same pid.
        /// </summary>
        void Change(int action)
        {
            SetVisible(false);
            DataManager.getLabourData().GetLabourChange(DataManager.getLabourData().pid, action);
        }

        /// <summary>
        /// Hides this page and leaves opening the worship page to LabourData.GetLabourWorshipOpen.
        /// </summary>
        void OnWorshipClick(GameObject go)
        {
            SetVisible(false);
            DataManager.getLabourData().GetLabourWorshipOpen();
        }
    }
}
