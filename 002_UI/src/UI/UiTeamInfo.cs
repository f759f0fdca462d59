/*
 * Team profile panel. Initimp finds the info labels, buttons, avatar sprite and experience slider,
 * and wires the buttons to open the rename, avatar, frame, settings and exchange panels. Each time
 * the panel is shown it rereads the player's team level, experience, hero level cap, id, guild and
 * nickname from the user data singleton and the level table. It also refreshes the frame red dot
 * and redraws the avatar. UpdateNick, UpdateHead and UpdateRedPoint are public, so other code can
 * refresh one part without showing the panel again.
 */
using UnityEngine;
using Common;
using DataMgr;

namespace UI
{
    public class UiTeamInfo : PanelBase
    {
        private const PanelID id = PanelID.TeamInfoPanel;
        public UILabel TeamLevel;
        public UILabel TeamExp;
        public UILabel HeroLevelLimit;
        public UILabel UserID;
        public UILabel Nick;
        public UILabel Sociaty;
        public UILabel SociatyID;
        public UIButton NickBtn;
        public UIButton IconBtn;
        public GameObject ChangeFrameBtn;
        public UIButton SetBtn;
        public UIButton DuihuanBtn;
        public UISprite Icon;
        /// <summary>
        /// Shows current team experience as a fraction of the experience that the current level's
        /// table row requires.
        /// </summary>
        UISlider teamLevelSlider;
        public override string GetResPath()
        {
            return "UiTeamInfo.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.TeamInfoPanel;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            // The back button goes into the inherited close-button field.
            m_clostBtn = PanelTools.Find(Root, "TeamInfoButtons/ButtonBack");
            TeamLevel = PanelTools.Find<UILabel>(Root, "Info/lvLabel");
            TeamExp = PanelTools.Find<UILabel>(Root, "Info/expLabel");
            HeroLevelLimit = PanelTools.Find<UILabel>(Root, "Info/lvLimtLabel");
            UserID = PanelTools.Find<UILabel>(Root, "Info/uIdLabel");
            Nick = PanelTools.Find<UILabel>(Root, "TextureNick/nickLabel");
            Sociaty = PanelTools.Find<UILabel>(Root, "Info/soLabel");
            SociatyID = PanelTools.Find<UILabel>(Root, "Info/sIdLabel");
            NickBtn = PanelTools.Find<UIButton>(Root, "TeamInfoButtons/Button1");
            IconBtn = PanelTools.Find<UIButton>(Root, "TeamInfoButtons/Button2");
            ChangeFrameBtn= PanelTools.Find(Root, "TeamInfoButtons/Button3");
            SetBtn = PanelTools.FindChild<UIButton>(Root, "SheZhiButton");
            DuihuanBtn = PanelTools.FindChild<UIButton>(Root, "DuiHuanMaButton");
            Icon = PanelTools.Find<UISprite>(Root, "GridUpItem/TouXiang");
            teamLevelSlider = PanelTools.Find<UISlider>(Root, "Info/ZhanDuiJIngYanTiao");
            UIEventListener.Get(IconBtn.gameObject).onClick = iconClick;
            UIEventListener.Get(NickBtn.gameObject).onClick = nickClick;
            UIEventListener.Get(SetBtn.gameObject).onClick = setClick;
            UIEventListener.Get(DuihuanBtn.gameObject).onClick = duihuanClick;
            UIEventListener.Get(ChangeFrameBtn).onClick = OnChangeFrameHandle;
            SetVisible(false);
        }
        /// <summary>
        /// After hiding, this asks the main panel to refresh its avatar red dot.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).RefreshTouXiangRedPoint();
        }

        protected override void onShow()
        {
            base.onShow();
            // The exchange button is forced visible every time the panel is shown.
            DuihuanBtn.gameObject.SetActive(true);
            //---------------更新队伍信息-----------------//
            TeamLevel.text = Singleton<Client.Data.UserData>.me.player.TeamLevel.ToString();
            TeamExp.text = Singleton<Client.Data.UserData>.me.player.TeamExp.ToString() + "/" + Singleton<Table<LevelData>>.me.GetById(Singleton<Client.Data.UserData>.me.player.TeamLevel).Exp.ToString();
            // Both values are cast to float before dividing, so 300 experience against a
            // requirement of 1200 gives 0.25 instead of the integer result 0.
            teamLevelSlider.value = (float)Singleton<Client.Data.UserData>.me.player.TeamExp /(float)Singleton<Table<LevelData>>.me.GetById(Singleton<Client.Data.UserData>.me.player.TeamLevel).Exp;
            HeroLevelLimit.text = Singleton<Table<LevelData>>.me.GetById(Singleton<Client.Data.UserData>.me.player.TeamLevel).CardLvl_Max.ToString();
            UserID.text = Singleton<Client.Data.UserData>.me.player.User.Pid.ToString();
            // A guild id of 0 means no guild. In that case the name label and the id label both
            // show the same localized string.
            if (Singleton<Client.Data.UserData>.me.player.Labour.Id==0)
            {
                Sociaty.text = Singleton<StringManager>.me.GetById(StringIndex.Name93);
                SociatyID.text = Singleton<StringManager>.me.GetById(StringIndex.Name93);
            }else
            {
                Sociaty.text = Singleton<Client.Data.UserData>.me.player.Labour.Name.ToString();
                SociatyID.text = Singleton<Client.Data.UserData>.me.player.Labour.Id.ToString();
            }
            //--------------更新头像---------------------//
            UpdateRedPoint();
            UpdateHead();
            UpdateNick();
        }
        public void UpdateNick()
        {
            Nick.text = Singleton<Client.Data.UserData>.me.player.User.Nick;
        }
        /// <summary>
        /// Turns the RedPoint child under the frame button on or off, depending on whether the
        /// frame data reports a new frame.
        /// </summary>
        public void UpdateRedPoint()
        {
            if (DataManager.getFrameData().GetNewFrame())
            {
                PanelTools.FindChild(ChangeFrameBtn, "RedPoint").SetActive(true);
            }else
            {
                PanelTools.FindChild(ChangeFrameBtn, "RedPoint").SetActive(false);
            }
        }
        /// <summary>
        /// This handler and the other button handlers below open their panel with SwitchOnlyPanel
        /// and pass no argument.
        /// </summary>
        void duihuanClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamExchangePanel, null);
        }
        void setClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UISystemSetPanel, null);
        }

        /// <summary>
        /// Special case: head port 1000 with sex 0 shows the fixed sprite "C0000_nv" and returns
        /// early, leaving the frame sprite on the icon's parent unchanged. In every other case the
        /// parent sprite gets the frame head and the icon gets the player's head port.
        /// </summary>
        public void UpdateHead()
        {
            // 头像
            if (Singleton<Client.Data.UserData>.me.player.User.HeadPort == 1000 && Singleton<Client.Data.UserData>.me.player.User.Sex==0)
            {
                Icon.spriteName = "C0000_nv";
                return;
            }
          Icon.transform.parent.GetComponent<UISprite>().spriteName= Singleton<Client.Data.UserData>.me.GetFrameHead(Singleton<Client.Data.UserData>.me.player.User.Frame);
            Icon.spriteName = Singleton<Client.Data.UserData>.me.GetHeadPort();
        }
        //获取随机名字
        void nickClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamNameRandomPanel, null);
        }
        void iconClick(GameObject go)
        {
         Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamNameHeadPanel, null);
        }

        void OnChangeFrameHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.FrameTeamPanel, null);
        }
    }
}
