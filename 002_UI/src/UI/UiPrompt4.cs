using System.Collections.Generic;
using UnityEngine;
using Common;
using DataMgr;

namespace UI
{
    public class UiPrompt4 : PanelBase
    {
        const PanelID id = PanelID.PromptPanel4;
        public UILabel label;
        public UIButton btnConfim;
        public UIButton btnClose;
        private MessageBoxMgr.ShowMessageBoxEvent m_showMessageBoxEvent;
        private ErrorID errorId = 0;
        /// <summary>
        /// Loads the same prefab as UiPrompt2, so the child paths used in Initimp have to match
        /// that layout.
        /// </summary>
        public override string GetResPath()
        {
            return "UiPromopt2.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.PromptPanel4;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            label = PanelTools.Find<UILabel>(Root, "Sprite/TipsLabel");
            m_clostBtn = PanelTools.Find(Root, "Sprite/ButtonClose");
            UIEventListener.Get(PanelTools.Find(Root, "Sprite/ButtonConfirm")).onClick = OnClose;
            SetVisible(false);
        }
        public void SetPromopt2(string _prompt, ErrorID _id)
        {
            errorId = _id;
            label.text = _prompt;
        }
        private void OnClose(GameObject go)
        {

            
            // Unlike UiPrompt2, a coin error here only hides the dialog and sends no close event.
            if (errorId == ErrorID.E_TO_COINHAND)
            {
                SetVisible(false);
            }
            else
            {
                SetVisible(false);
                ObserverEvent.SendEvent(SLG.eEventType.PormoptCloseMsg, null);
            }
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {

            if (isInit)
            {
                mDepthCount = 0;
                Singleton<GameUIManager>.me.SetTopPanelDepth(Root, 25);
            }
        }
    }
}
