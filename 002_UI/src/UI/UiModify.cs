/*
 * Panel for changing the team nickname. Its buttons Button1 to Button3 under ModifyTeamBT map, by
 * list position, to confirm, cancel and random name. Confirm opens a common prompt and listens for
 * its close event; OnOkHandle then sends the input text to team info data. On show, the input is
 * filled with the current nick, capped at six characters, and filtered to letters, digits and
 * Chinese characters.
 */
using System.Collections.Generic;
using Common;
using UI;
using UnityEngine;
using Client.Data;
using DataMgr;
using Client;
using SLG;

namespace UI
{
    public class UiModify : PanelBase
    {
        const PanelID id = PanelID.TeamNameRandomPanel;

        private UIInput mNick;
        private List<GameObject> mBtnList;

        public override string GetResPath()
        {
            return "UiModifyNick.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.TeamNameRandomPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            mBtnList = new List<GameObject>();
            mNick = PanelTools.FindChild<UIInput>(Root, "Input");
            // Names run from 1 to 3 while list slots run from 0 to 2, so Button1 is slot 0.
            for (int i = 1; i < 4; i++)
            {
                mBtnList.Add(PanelTools.Find(Root, "ModifyTeamBT/Button" + i));
                UIEventListener.Get(mBtnList[i - 1]).onClick = buttonClick;
            } 
            SetVisible(false);
        }

        private void buttonClick(GameObject go)
        {
            // The sender's list position picks the action. For example, Button3 gives index 2,
            // which is the random name. A sender not in the list keeps the default 0 and would act
            // as confirm.
            int index = 0;
            for (int i = 0; i < mBtnList.Count; i++)
            {
                if (go == mBtnList[i])
                {
                    index = i;
                }
            }
            switch (index)
            {
                // 确定
                case 0:                    
                    PanelManage.me.ShowCommonTips_2(Singleton<StringManager>.me.GetById(StringIndex.Name177), ErrorID.Def);
                    // Earlier listeners are dropped first, so one confirm submits once.
                    ObserverEvent.RemoveEvent(eEventType.PormoptCloseMsg);
                    ObserverEvent.AddEventListener(eEventType.PormoptCloseMsg, OnOkHandle);                    
                    break;
                // 取消
                case 1:
                    SetVisible(false);                   
                    break;
                // 重置
                case 2:
                    // The random nick is drawn for the player's Sex, and it replaces whatever was
                    // typed.
                    mNick.label.text = DataMgr.DataManager.getLoginData().GetRandomNick(Singleton<Client.Data.UserData>.me.player.User.Sex);
                    break;
                default:
                    break;
            }
        }

        private void OnOkHandle(ObserverEventArgs args)
        {
            // The prompt's listener is removed before the change request is sent.
            GlobalEventSet.me.removeEvent(eEventType.PormoptCloseMsg);
            // Sends the label text as it stands when the prompt closes, not as it was when confirm
            // was pressed.
            DataMgr.DataManager.getTeamInfoData().ChangeNickConfirm( mNick.label.text);
        }

        protected override void onShow()
        {
            base.onShow();
            SetName(Singleton<Client.Data.UserData>.me.player.User.Nick);

            mNick.characterLimit= 6;
            // Each typed character is checked on its own. Returning '\0' makes the UIInput drop
            // it, so symbols and spaces never enter the name.
            mNick.onValidate = (string text, int charIndex, char addedChar) => { if(Utils.isIntergerOrLetter(addedChar.ToString())||Utils.HasChinese(addedChar.ToString()))return addedChar; else return '\0'; };
            //泰国不显示重命名按钮
            if (Game.Ins.eReleaseVersion == EReleaseVersion.THAILAND)
                mBtnList[2].SetActive(false);
        }

       
        public void SetName(string name)
        {
            mNick.label.text = name;
        }

    }


}
