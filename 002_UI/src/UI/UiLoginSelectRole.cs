/*
 * Panel where the player picks a nickname after logging in. On show it fills the input with a
 * random nick, except in the THAILAND release, which leaves it empty and hides the random button.
 * Typed characters are filtered to letters, digits and Chinese. The confirm button runs three
 * checks and then sends a "changenick" request. The reply handler stores the server's nick on the
 * player, hides this panel and starts the main panel's guide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Net;
using Net.Data;
using UI;
using Client;
using Client.Data;


namespace UI
{
    public class UiLoginSelectRole : PanelBase
    {
        const PanelID id = PanelID.LoginSelectRolePanel;
        UIInput input;
        GameObject m_objSuiJiButton;

        public UiLoginSelectRole()
            : base()
        {

        }

        public override string GetResPath()
        {
            return @"LoginSelectRole.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LoginSelectRolePanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            input = PanelTools.FindChild<UIInput>(Root, "Input");
            // The random-name button is kept in a field so onShow can hide it for the THAILAND
            // release.
            m_objSuiJiButton = PanelTools.FindChild(Root,"SuiJiButton");
            UIEventListener.Get(PanelTools.FindChild(Root, "QueDingButton")).onClick = OnSureBtnClick;
            UIEventListener.Get(m_objSuiJiButton).onClick = OnRandomBtnClick;
            // The input calls OnValidation for each added character.
            input.onValidate = OnValidation;
            SetVisible(false);
        }
        protected override void onShow()
        {
            if (isInit)
            {
                // Reports analytics event "3" each time the initialized panel is shown.
                Torlero.LxPluginAnalytics.getInstance().logEvent("3");
                string name = string.Empty;

                // In the THAILAND release, name stays empty, so the input starts blank.
                if (Game.Ins.eReleaseVersion != EReleaseVersion.THAILAND)
                {
                    name = DataMgr.DataManager.getLoginData().GetRandomNick(DataMgr.DataManager.getLoginData().mRole);
                }

                input.label.text = name;
                Singleton<Common.GameUIManager>.me.SetTopPanelDepth(Root,20);
            }
            // This runs on every show, outside the isInit check.
            if (Game.Ins.eReleaseVersion == EReleaseVersion.THAILAND)
            {
                m_objSuiJiButton.SetActive(false);
            }
        }

        /// <summary>
        /// Under the NGUI input convention, returning '\0' rejects the typed character. Only
        /// letters, digits and Chinese characters get through.
        /// </summary>
        char OnValidation(string text, int charIndex, char addedChar)
        {
            if (Utils.isIntergerOrLetter(addedChar.ToString()) || Utils.HasChinese(addedChar.ToString()))
            {
                return addedChar;
            }
            return '\0';
        }

        public void SetName(string name)
        {
            input.label.text = name;
        }
        private void OnSureBtnClick(GameObject go)
        {
            //向服务器发送修改名称请求
            bool isUnlaw = DataMgr.DataManager.getLabourData().IsUnlawCharacter(input.label.text);
            // The checks run in order and the first match shows its tip. A name equal to the
            // Name163 string is refused first, then a name the labour data flags, then a name
            // equal to the player's Uid. Only a name that passes all three is sent.
            if (input.label.text == Singleton<StringManager>.me.GetById(StringIndex.Name163))
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name14), (int)NoticeType.Info);
            }

            else if (isUnlaw)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name15), (int)NoticeType.Info);
            }
            else if (input.label.text == UserData.me.player.Uid)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name733), (int)NoticeType.Info);
            }
            else
                ChangeNickConfirm(input.label.text);
        }

        private void LoginBack(List<MsgData> allData)
        {
            if (!Singleton<GuideManager>.me.StartGuide(GuideType.ShowCard,null,null))
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.MainPanel, GameData.MainSceneName, true);
            }

            
        }

        private void OnRandomBtnClick(GameObject go)
        {
            // Always passes role 1, not the stored mRole that onShow uses.
            input.label.text = DataMgr.DataManager.getLoginData().GetRandomNick(1);
        }
        /// <summary>
        /// 发送修改昵称请求
        /// </summary>
        public void ChangeNickConfirm(String _nick)
        {
            // The reply goes to onTeamChangeNickConfirmHandle.
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("changenick", onTeamChangeNickConfirmHandle, false, UrlParam.GenParams("nick", _nick));
        }

        private void onTeamChangeNickConfirmHandle(List<MsgData> listData)
        {
            // Scans every returned message. Only ACK_RAND_NICK entries update the nick, so if none
            // arrives the old nick stays. The panel is still hidden afterwards.
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_RAND_NICK))
                {
                    RandNick mRandNick = MsgJson.JsonDeserializeObject<RandNick>(listData[i].Data);
                    UserData.me.player.User.Nick = mRandNick.Nick;  
                }   
            }
            SetVisible(false);

            // Hands control to the main panel's guide once the nick has been changed.
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).showGuide();
        }

        private void onGuideBack()
        {
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).showGuide();
        }
    }
}
