/*
 * Two-button confirm dialog built from the UiDiamondToVigour prefab. SetPromopt3 stores the text,
 * ErrorID, OK and cancel callbacks and whether cancel hides. It also sets the title and picks the
 * button captions and font size from the ErrorID. Button1 runs OnClose, and ButtonBack is held in
 * m_clostBtn for the cancel path in OnCloseBtnClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using DataMgr;

namespace UI
{
    public class UiPrompt3 : PanelBase
    {
        const PanelID id = PanelID.PromptPanel3;
        public UILabel label;
        public UILabel TitleLabel;
        public UILabel m_lCancleBtnLabel;
        public UILabel m_lOkBtnLabel;
        public UIButton btnConfim;
        public UIButton btnClose;
        private MessageBoxMgr.ShowMessageBoxEvent m_showMessageBoxEvent;
        private ErrorID errorId = 0;
        private System.Action mBackFUnc;
        private System.Action mCancleBackFUnc;
        /// <summary>
        /// When false, cancel keeps the dialog visible and only runs the cancel callback.
        /// </summary>
        public  bool IsClose = true;
        public override string GetResPath()
        {
            return "UiDiamondToVigour.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.PromptPanel3;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            label = PanelTools.FindChild<UILabel>(Root, "ShowLbl");
            TitleLabel = PanelTools.Find<UILabel>(Root, "Bg/Label");
            m_clostBtn = PanelTools.FindChild(Root, "ButtonBack");
            m_lCancleBtnLabel = PanelTools.FindChild<UILabel>(m_clostBtn, "Label");
            m_lOkBtnLabel = PanelTools.Find<UILabel>(Root, "Button1/Label");
            UIEventListener.Get(PanelTools.FindChild(Root, "Button1")).onClick = OnClose;
            SetVisible(false);
        }
        public void SetPromopt3(string _prompt, ErrorID _id, System.Action back = null, System.Action cancleAct = null, bool isClose = true)
        {
            // Both callbacks are overwritten on every call, so passing null clears one left by an
            // earlier prompt.
            mCancleBackFUnc = cancleAct;
            mBackFUnc = back;
            errorId = _id;
            IsClose = isClose;
            label.text = _prompt;
            TitleLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name479);// "提示";
            // E_BAG_FULL uses font 22 with the Name669 and Name670 captions. Every other ID uses
            // font 25 with Name672 on OK and Name671 on cancel.
            if (errorId == ErrorID.E_BAG_FULL)
            {
                m_lOkBtnLabel.fontSize = 22;
                m_lCancleBtnLabel.fontSize = 22;
                m_lOkBtnLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name669);// "确定扩充";
                m_lCancleBtnLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name670);// "道具出售";
            }
            else
            {
                m_lOkBtnLabel.fontSize = 25;
                m_lCancleBtnLabel.fontSize = 25;
                m_lCancleBtnLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name671);// "取消";
                m_lOkBtnLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name672);// "确定";
            }
        }

        private void OnClose(GameObject go)
        {


            // Both branches hide the panel. E_TO_COINHAND also switches to ChangeToCoin.
            if (errorId == ErrorID.E_TO_COINHAND)
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToCoin);
            }
            else
            {
                SetVisible(false);
            }
            // The OK callback runs after the hide and any panel switch.
            if (mBackFUnc != null)
            {
                mBackFUnc();
            }
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            
            
            // Example: with isClose false, the panel stays visible while mCancleBackFUnc runs. The
            // default of true hides it first.
            if (IsClose)
            {
                SetVisible(false);
            }
            if (mCancleBackFUnc != null)
            {
                mCancleBackFUnc();
            }
        }
    }
}
