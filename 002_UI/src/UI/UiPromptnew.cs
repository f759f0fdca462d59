/*
 * Single-button variant of UiPrompt3 on the same UiDiamondToVigour prefab. Initimp deactivates
 * ButtonBack and moves Button1 to (0, -100, 0). SetPromopt3 stores the text, ErrorID and callbacks
 * and sets the title and captions. OnClose hides, switches to ChangeToCoin for E_TO_COINHAND, then
 * runs the OK callback. Unlike UiPrompt3, OnCloseBtnClick always hides before its callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using DataMgr;

namespace UI
{
    /// <summary>
    /// 体力不足时补全体力的弹框
    /// </summary>
    public class UiPromptnew : PanelBase
    {
        const PanelID id = PanelID.promptPanelNew;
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
        public override string GetResPath()
        {
            return "UiDiamondToVigour.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.promptPanelNew;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            label = PanelTools.FindChild<UILabel>(Root, "ShowLbl");
            TitleLabel = PanelTools.Find<UILabel>(Root, "Bg/Label");
            m_clostBtn = PanelTools.FindChild(Root, "ButtonBack");
            // Only the back button is deactivated. Its Label child is still looked up below, so
            // SetPromopt3 can write a caption and font size to it.
            m_clostBtn.SetActive(false);
            m_lCancleBtnLabel = PanelTools.FindChild<UILabel>(m_clostBtn, "Label");
            m_lOkBtnLabel = PanelTools.Find<UILabel>(Root, "Button1/Label");
            UIEventListener.Get(PanelTools.FindChild(Root, "Button1")).onClick = OnClose;
            // Moves the remaining button to x 0, y -100 in its parent's local space.
            PanelTools.FindChild(Root, "Button1").transform.localPosition = new Vector3(0, -100, 0);
            SetVisible(false);
        }
        public void SetPromopt3(string _prompt, ErrorID _id, System.Action back = null, System.Action cancleAct = null)
        {
            // Overwritten on every call, so a null argument clears an earlier callback.
            mCancleBackFUnc = cancleAct;
            mBackFUnc = back;
            errorId = _id;
            label.text = _prompt;
            TitleLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name479);// "提示";
            // Same caption rule as UiPrompt3. E_BAG_FULL uses font 22 with Name669 and Name670,
            // and other IDs use 25 with Name672 for OK and Name671 for cancel.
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


            // Both branches hide the panel, and the OK callback runs afterwards in either case.
            if (errorId == ErrorID.E_TO_COINHAND)
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToCoin);
            }
            else
            {
                SetVisible(false);
            }
            if (mBackFUnc != null)
            {
                mBackFUnc();
            }
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            // There is no IsClose option here. The panel hides, then any cancel callback runs.
            SetVisible(false);
            if (mCancleBackFUnc != null)
            {
                mCancleBackFUnc();
            }
        }
    }
}
