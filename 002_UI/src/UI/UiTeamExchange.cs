/*
 * Panel where the player types a redeem code. Confirm passes the input label text to GetTeamEncode
 * on the UI team data. That reply's handler hides this panel and opens the reward panel. Cancel
 * only hides this panel. A rules tip child opens from GuiZeButton and closes from its own Sprite.
 */
using System.Collections.Generic;
using Common;
using UI;
using UnityEngine;
using Client.Data;
using DataMgr;
using Client;

namespace UI
{
    public class UiTeamExchange : PanelBase
    {
        const PanelID id = PanelID.TeamExchangePanel;

        private UIInput idInput;
 
        GameObject tips;
        public override string GetResPath()
        {
            return "UiExchangeCode.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.TeamExchangePanel;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            tips = PanelTools.Find(Root, "UiExchangeTips");
            UIEventListener.Get(PanelTools.Find(Root, "UiExchangeTips/Sprite")).onClick = CloseTips;
			UIEventListener.Get(PanelTools.Find(Root, "GuiZeButton")).onClick = TipsClickHandle;


			mIsCanEase = true;
			m_clostBtn = PanelTools.FindChild(Root, "QuXiaoButton");
			idInput = PanelTools.FindChild<UIInput>(Root, "Input");
            UIEventListener.Get(PanelTools.FindChild(Root, "QueDingButton")).onClick = OnOkClick;
			SetVisible(false);
		}
        protected override void onShow()
        {
            base.onShow();        

            // The tips child gets its own panel depth on each show, because it opens on top of
            // this panel's content.
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(tips);

        }

        private void TipsClickHandle(GameObject go)
        {
            tips.SetActive(true);
        }

        private void CloseTips(GameObject go)
        {
            tips.SetActive(false);
        }

        private void OnOkClick(GameObject go)
        {  
            // The text is sent as typed, with no trimming and no empty check, so an empty code is
            // still posted.
            string _encode = idInput.label.text;
            DataMgr.DataManager.getUiTeamData().GetTeamEncode(_encode);
        }

		protected override void OnCloseBtnClick(GameObject go)
		{
			SetVisible(false);
		}
    }


}
