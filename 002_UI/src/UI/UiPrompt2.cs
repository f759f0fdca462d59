/*
 * Message box with confirm and close buttons. SetPromopt2 stores the text and an ErrorID. The
 * confirm handler then chooses by that ID between leaving battle for the TwAccountManager panel,
 * opening the ChangeToCoin panel, or hiding and broadcasting PormoptCloseMsg. OnCloseBtnClick only
 * hides.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using DataMgr;

namespace UI
{
	/// <summary>
	/// 通用提示框 增加一个按钮。
	/// </summary>
    public class UiPrompt2 : PanelBase
    {
        const PanelID id = PanelID.PromptPanel2;
        public UILabel label;
        public UIButton btnConfim;
        public UIButton btnClose;
        private MessageBoxMgr.ShowMessageBoxEvent m_showMessageBoxEvent;
        private ErrorID errorId = 0;
        public override string GetResPath()
        {
            return "UiPromopt2.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.PromptPanel2;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            label = PanelTools.Find<UILabel>(Root, "Sprite/TipsLabel");
            m_clostBtn = PanelTools.Find(Root, "Sprite/ButtonClose");
            // Only the confirm button is wired to OnClose here. The close button is just stored in
            // m_clostBtn.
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
           
            // E_TO_LOGIN leaves any running battle, hides every panel and calls BackPrevPanelDel.
            // It then switches to TwAccountManager while clearing back to GameData.DefSceneName.
            if (errorId==ErrorID.E_TO_LOGIN)
            {
                // GetInstance is checked against null, so OnEventBattleExit and QuitBattle run
                // only when a battle system instance exists.
                if (BattleClient.BattleClientSystem.GetInstance != null)
                {
                    BattleClient.BattleClientSystem.GetInstance.OnEventBattleExit();
                    Singleton<BattleClient.BattleClient>.me.QuitBattle();

                }
                PanelManage.me.HideAll();
                PanelManage.me.BackPrevPanelDel();

                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.TwAccountManager, GameData.DefSceneName);

            }
            else if (errorId == ErrorID.E_TO_COINHAND)
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToCoin);
            }
            else
            {
                SetVisible(false);
                // Every other ID hides the panel and sends PormoptCloseMsg with a null payload.
                // The close button sends nothing.
                ObserverEvent.SendEvent(SLG.eEventType.PormoptCloseMsg, null);
            }
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
        
        protected override void onShow()
        {

            // Once initialized, each show resets the depth counter and requests top depth 25, as
            // UiPromopt does.
            if (isInit)
            {
                mDepthCount = 0;
                Singleton<GameUIManager>.me.SetTopPanelDepth(Root, 25);
            }
        }
    }
}
