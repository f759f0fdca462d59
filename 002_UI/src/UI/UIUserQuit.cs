/*
 * Yes/no prompt panel: SetPromopt3 sets the text and stores two optional callbacks. The confirm
 * button runs the first callback and the OnCloseBtnClick override runs the second, each after
 * hiding the panel.
 */
using System;
using Client.Data;
using DataMgr;
using UI;
using UnityEngine;

namespace UI
{
    public class UIUserQuit : PanelBase
    {
        private const PanelID id = PanelID.promptPanelQuit;

        public UILabel label;
        private Action mBackFUnc;
        private Action mCancleBackFUnc;

        public override string GetResPath()
        {
            return "UiDiamondToVigour.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.promptPanelQuit;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            label = PanelTools.Find<UILabel>(Root, "Bg/Sprite");
            m_clostBtn = PanelTools.FindChild(Root, "QuXiaoButton");

            UIEventListener.Get(PanelTools.FindChild(Root, "QueDingButton")).onClick = OnClose;

            SetVisible(false);
        }

        public void SetPromopt3(string _prompt,Action back=null,Action cancleAct = null)
        {
            mCancleBackFUnc = cancleAct;
            mBackFUnc = back;
            // An empty prompt keeps whatever text the label already shows.
            label.text = _prompt.Equals(string.Empty) ? label.text : _prompt;
        }

        private void OnClose(GameObject go)
        {
            // The panel is hidden before the callback, so a callback that shows this panel again
            // leaves it visible.
            SetVisible(false);
            if (mBackFUnc != null)
                mBackFUnc();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
            if (mCancleBackFUnc != null)
                mCancleBackFUnc();
        }
    }
}
