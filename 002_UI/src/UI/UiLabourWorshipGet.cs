/*
 * Confirmation panel whose claim button hides it and asks the labour data to perform a worship on
 * the pid stored in mWorshipPid; the close button only hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using DataMgr;

namespace UI {
    public class UiLabourWorshipGet : PanelBase {
        const PanelID id = PanelID.LabourWorshipGetPanel;

        public override string GetResPath () { return "UiLabourWorshipGet.prefab"; }
        public override PanelID GetPanelID () { return id; }

        protected override void Initimp (List<GameObject> prefabs) {
            m_clostBtn = PanelTools.FindChild (Root, "GuanBi");
            UIEventListener.Get (PanelTools.FindChild (Root, "LingQuButton")).onClick = OnGetClick;
            SetVisible (false);
        }
        protected override void OnCloseBtnClick (GameObject go) {
            SetVisible (false);
        }
        protected override void onShow () {
            base.onShow ();
        }

        void OnGetClick (GameObject go) {
            SetVisible (false);
            // The target pid is read from the labour data at click time, so mWorshipPid must
            // already be set when the panel is shown.
            DataManager.getLabourData ().GetLabourWorship (DataManager.getLabourData ().mWorshipPid);
        }
    }
}
