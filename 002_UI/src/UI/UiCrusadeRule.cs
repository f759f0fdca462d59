/*
 * Expedition rules panel loaded from its prefab. Initimp sets mIsCanEase, wires "ButtonClose" as
 * the close button and starts hidden.
 */
using UnityEngine;

namespace UI
{
    public class UiCrusadeRule : PanelBase
    {

        private const PanelID id = PanelID.CrusadeRulePanel;
        public UiCrusadeRule()
        {
        }

        public override string GetResPath()
        {
            return "UiCrusadeRule.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CrusadeRulePanel;
        }


        protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
            SetVisible(false);
        }
        protected override void onShow()
        {
            base.onShow();
        }

    }
}
