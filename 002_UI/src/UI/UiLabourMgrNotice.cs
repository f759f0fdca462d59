/*
 * Lets the guild master edit the guild notice: the input is refilled from Labour.Claim on each
 * show, and the button passes its text to LabourData.GetLabourClaim.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild notice (Labour.Claim) to edit; the button sends it (labour/changeclaim), whose reply
    /// hides this page.
    /// </summary>
    public class UiLabourMgrNotice : PanelBase
    {
        const PanelID id = PanelID.LabourMgrNoticePanel;

        UIInput mInput;

        public override string GetResPath()
        {
            return "";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMgrNoticePanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            mInput = PanelTools.Find<UIInput>(Root, "ShuRuKuang/Input");
            UIEventListener.Get(PanelTools.Find(Root, "Button")).onClick = OnSureClick;
        }

        protected override void onShow()
        {
            base.onShow();
            // Reloading on each show drops any text that was typed but not sent the last time the
            // page was open.
            mInput.value = UserData.me.player.Labour.Claim;
        }

        void OnSureClick(GameObject go)
        {
            // The text is sent as typed, including an empty string; this page does not hide itself
            // here.
            DataManager.getLabourData().GetLabourClaim(mInput.value);
        }
    }
}
