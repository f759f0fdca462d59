/*
 * Shows one line of hero-type text in a label tip. The panel starts hidden; ShowHeroTypeTip sets
 * the text, places the panel at the fixed local position (-250, 190, 0) and makes it visible.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace UI
{
    public class UiLabelTip : PanelBase
    {
        private const PanelID id = PanelID.LabelTips;
        UILabel mLabel;

        public override string GetResPath()
        {
            return "UiLabelTip.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabelTips;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mLabel = PanelTools.FindChild<UILabel>(Root, "Label");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
        }

        public void ShowHeroTypeTip(string str)
        {
            mLabel.text = str;
            // The position is set on every call, so the tip does not follow any anchor object.
            Root.transform.localPosition = new Vector3(-250, 190, 0);
            SetVisible(true);
        }
    }
}
