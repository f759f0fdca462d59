/*
 * Runs the account login panel. It limits what can be typed into the name and password fields,
 * remembers each entered name in player preferences, and sends a login request. The reply moves
 * the game on to a guide or to the main scene. Initimp wires the button and validators once, and
 * onShow resets game flags, restores the last name and attaches the effect. OnLoginClick, reached
 * by the button or by the Return key seen between OnGui and update, stores the inputs and calls
 * login. LoginBack then handles the reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using LitJson;
using Common;
using DataMgr;
using Net;
using Torlero;

namespace UI
{
	public class UILogin : PanelBase
    {
        private const PanelID id = PanelID.LoginPanel;

        /// <summary>
        /// Latches on the first Return press so that update does not call OnLoginClick again on
        /// later frames; nothing shown here clears it.
        /// </summary>
        bool IsClick = false;
        private UIInput LoginName = null;
        private UIInput KeySum = null;
        /// <summary>
        /// Event captured in OnGui and read in update; it stays null until the first OnGui call,
        /// which update checks for.
        /// </summary>
        private Event evt;
        private GameObject m_objEffect = null;

        public UILogin()
            : base()
        {

        }

        #region PanelBase
        // 获取资源路径
        public override string GetResPath()
        {
            return "UILogin.prefab";
        }

        #endregion

        #region PanelBase
        //获取面板ID
        public override PanelID GetPanelID()
        {
            return PanelID.LoginPanel;
        }

        #endregion

        #region 实现从基类继承的方法
        /// <summary>
        /// 初始化面板显示
        /// </summary>
        /// <param name="prefabs"></param>
        /// <returns></returns>
        protected override void Initimp(List<GameObject> prefabs)
        {
            // 初始化登入面板的显示内容
            
            UIEventListener.Get(PanelTools.FindChild(Root, "loginBtn")).onClick = OnLoginClick;
            LoginName = PanelTools.FindChild(Root, "Login Input").GetComponent<UIInput>();
            KeySum = PanelTools.FindChild(Root, "Password Input").GetComponent<UIInput>();
            // Validators run for each typed character: the name accepts letters and digits, the
            // password digits only, as decided by the Utils checks.
            LoginName.onValidate = OnValidata;
            KeySum.onValidate = OnKeySum;
            SetVisible(false);
        }
        char OnValidata(string text, int charIndex, char addedChar)
        {
            if (Utils.isIntergerOrLetter(addedChar.ToString()))
            {
                return addedChar;
            }
            else
            {
                // Returning the zero character makes the NGUI input drop the keystroke, so
                // anything other than a letter or digit is never inserted into the name.
                return '\0';
            }
        }
        char OnKeySum(string text, int charIndex, char addedChar)
        {
            if (Utils.isInterger(addedChar.ToString()))
            {
                return addedChar;
            }
            else
            {
                return '\0';
            }
        }
        public override void OnGui()
        {
            evt = Event.current;
        }
        public override void update()
        {
            if (evt != null)
            {
                // Only the Return key counts, and only while IsClick is unset; the null argument
                // fits OnLoginClick's button signature, and that method does not use it.
                if (evt.keyCode == KeyCode.Return && !IsClick)
                {
                    IsClick = true;
                    OnLoginClick(null);
                }
            }
        }
        /// <summary>
        /// 当界面显示时
        /// </summary>
        protected override void onShow()
        {
            base.onShow();

            // Resets the time scale to 1 so that time-driven effects and tweens on this panel run
            // at normal speed, whatever an earlier screen set.
            Time.timeScale = 1f;
            SingletonMonoBehaviour<AudioManager>.me.PlayRegistPanel("Audios/bgm/uibgm/denglu", this.GetPanelID(), AudioManager.ChannelName.BgMusic, true);
            // Marks the session as not yet in game and as a first login; other code reads these
            // flags.
            GameData.Ins.IsStartGame = false;
				GameData.Ins.IsFirstLogin = true;

				LxPluginAnalytics.getInstance().logEvent("2");

            // Prefills the name with the value OnLoginClick saved under UserLoginName; an unsaved
            // key gives an empty string.
            LoginName.label.text = PlayerPrefs.GetString("UserLoginName");

            //前置特效
            if (m_objEffect == null)
            {
                m_objEffect = Singleton<ResourcesPoolMgr>.me.InstantiateObjectFromPathName("UIPrefab/Effect/UI_Effect/", "UI_Effect_UILogin_TaoHua", false);
            }
            PanelTools.AddChildGameObject(Root, m_objEffect);
            m_objEffect.SetActive(true);

            PanelTools.FindChild<UILabel>(Root, "ver").text = "version:"+GameData.Ins.version;
        }
           
        #endregion
        private  void OnLoginClick(GameObject go)
        {
            // An empty name stops here with a tip; the password may be empty, because only the
            // name is checked.
            if (string.IsNullOrEmpty(LoginName.label.text))
            {
                //框架提示
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name611), ErrorID.Def);
                return;
            }
            DataMgr.DataManager.getLoginData().mLoginName = LoginName.label.text;
            DataMgr.DataManager.getLoginData().mKeysum = KeySum.label.text;

            PlayerPrefs.SetString("UserLoginName", LoginName.label.text);
            bool have = false;
            // Keeps a history of every distinct name entered. Example: with [a, b] stored and name
            // c, [a, b, c] is written; with name a, the stored array is written back unchanged and
            // the spare slot in arrNew is dropped.
            string[] arrName = PlayerPrefsX.GetStringArray("UserLoginNameArr");
            string[] arrNew = new string[arrName.Length + 1];

            for (int i = 0; i < arrName.Length; i++)
            {
                arrNew[i] = arrName[i];
                if (arrName[i] == LoginName.label.text)
                {
                    have = true;
                }
            }
            if (!have)
            {
                arrNew[arrNew.Length - 1] = LoginName.label.text;
            }
            PlayerPrefsX.SetStringArray("UserLoginNameArr", have ? arrName : arrNew);
            // login reads the input labels again, so it sends the same values that were just
            // stored.
            login();
        }
        public void login()
        {
            // Sends the typed name as both uid and nick, with a fixed sex of 1; LoginBack runs
            // with the reply data.
            HttpMgr.me.SendMsg("login",
                                            LoginBack,
                                            false,
                                            UrlParam.GenParams("uid", LoginName.label.text),
                                            UrlParam.GenParams("keysum", KeySum.label.text),
                                            UrlParam.GenParams("sex", 1),
                                            UrlParam.GenParams("nick", LoginName.label.text)
                                              );
        }
        private void LoginBack(List<MsgData> allData)
        {
            SetVisible(false);
            PlayerPrefs.SetString("version", Singleton<Client.Data.UserData>.me.player.Version);
            // When StartGuide returns true, the switch to the main scene is skipped here.
            if (!Singleton<GuideManager>.me.StartGuide(GuideType.ShowCard, null, null))
            {
                // At guide step 1, with a uid equal to the nick (as the login request sends them),
                // the guide's load hook is set to run when the main scene finishes loading.
                if (Singleton<GuideManager>.me.stepCount == 1 && Singleton<Client.Data.UserData>.me.player.User.Uid == Singleton<Client.Data.UserData>.me.player.User.Nick)
                {
                    Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
                }
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.MainPanel, GameData.MainSceneName);
            }
        }

        private void onLoadComplete()
        {
            Singleton<GuideManager>.me.onLoadComplete();
        }

        protected override void onHide()
        {
            base.onHide();
            // Hiding the panel stops every playing sound, including the background music started
            // in onShow.
            SingletonMonoBehaviour<AudioManager>.me.StopAll();
        }
    }
}
