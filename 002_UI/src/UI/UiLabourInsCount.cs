/*
 * Registers the LabourInsCount panel under its prefab and ID. Initimp only hides it, and onShow
 * adds nothing beyond the base behaviour.
 */
using UnityEngine;
using DataMgr;
using Client.Data;
using Net.Data;
using Net;

namespace UI
{
    public class UiLabourInsCount : PanelBase
    {
        const PanelID id = PanelID.LabourInsCount;

        public override string GetResPath()
        {
            return "UiLabourInstanceCount.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsCount;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {

            SetVisible(false);

        }


        protected override void onShow()
        {
            base.onShow();


        }
    }
}
