/*
 * Wires the guild master's hub: each of five buttons opens its own sub-panel through
 * Game.Ins.SwitchPanel. A red point on the applications button mirrors LabourData.CheckMgrRedPoint
 * each time the page shows, or whenever CheckRedPoint is called from outside.
 */
using System.Collections.Generic;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild master's page: buttons to the applications (with a red point while some wait),
    /// the member list, the guild notice, the guild settings and the guild icon.
    /// </summary>
    public class UiLabourMgr : PanelBase
    {
        const PanelID id = PanelID.LabourMgrPanel;

        /// <summary>
        /// Red point under ButtonApply; it is found in Initimp, so it stays null until the panel
        /// has been initialised.
        /// </summary>
        GameObject mApplyRed;

        public override string GetResPath()
        {
            return "UiLabourMgr.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMgrPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonApply")).onClick = delegate(GameObject go) { Open(PanelID.LabourMgrApplyPanel); };
            UIEventListener.Get(PanelTools.Find(Root, "ButtonMember")).onClick = delegate(GameObject go) { Open(PanelID.LabourMgrMemberPanel); };
            UIEventListener.Get(PanelTools.Find(Root, "ButtonNotice")).onClick = delegate(GameObject go) { Open(PanelID.LabourMgrNoticePanel); };
            UIEventListener.Get(PanelTools.Find(Root, "ButtonSet")).onClick = delegate(GameObject go) { Open(PanelID.LabourMgrSetPanel); };
            UIEventListener.Get(PanelTools.Find(Root, "ButtonIcon")).onClick = delegate(GameObject go) { Open(PanelID.LabourMgrIconPanel); };
            mApplyRed = PanelTools.Find(Root, "ButtonApply/RedPoint");
        }

        protected override void onShow()
        {
            base.onShow();
            CheckRedPoint();
        }

        /// <summary>
        /// Public so other code can refresh the point while the page is open; it may be called
        /// before the panel was ever built.
        /// </summary>
        public void CheckRedPoint()
        {
            // Before Initimp runs, mApplyRed is null, so returning here avoids touching it.
            if (!isInit)
            {
                return;
            }
            mApplyRed.SetActive(DataManager.getLabourData().CheckMgrRedPoint());
        }

        /// <summary>
        /// Every button goes through here, so all five sub-panels open the same way, with the same
        /// SwitchOnlyPanel call.
        /// </summary>
        void Open(PanelID panel)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, panel, null, true);
        }
    }
}
