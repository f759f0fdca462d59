/*
 * Runs the game's main hub screen. Initimp looks up the widgets of the loaded prefab by path,
 * attaches click and press handlers, and collects the top-left activity buttons into btns for grid
 * layout. Each time the panel appears, onShow refreshes the icon atlases, red dots, pushed unlock
 * items and button positions. The per-frame update copies the player's currency, level, VIP digits
 * and online-reward countdown into labels. Most handlers hide this panel and ask Game.Ins to
 * switch to another one, some only after a system-unlock check. onDelayFun shows "newly opened"
 * tips, and the matching click handlers hide them and save the click into the player's guide bits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Client.Data;
using DataMgr;
using Net.Data;
using Common;


namespace UI
{
    public class UiMain : PanelBase
    {
        /// <summary>
        /// Returned by GetPanelID; onShow also passes it to PanelManage to find this panel's own
        /// root when it resets SceneTouch.
        /// </summary>
        private const PanelID id = PanelID.MainPanel;

        private Camera mCamera;

        /// <summary>
        /// Header labels; update rewrites them every frame from UserData, so anything written to
        /// them elsewhere is replaced on the next frame.
        /// </summary>
        private UILabel lvTxt;
        private UILabel nickTxt;
        private UILabel coinTxt;
        private UILabel diamondTxt;
        private UILabel vigourTxt;
        /// <summary>
        /// The two digit sprites of the VIP badge; update shows one for levels below 10 and both
        /// for 10 and above.
        /// </summary>
        private UISprite vipspr1;
        private UISprite vipspr2;

        /// <summary>
        /// Filled every frame in update with UserData.me.GetPower().
        /// </summary>
        private UILabel powerTxt;

        /// <summary>
        /// Its click opens the team info panel; UpdateHead chooses its sprite.
        /// </summary>
        private UISprite spHeadIcon;
        private UISprite spGonghui;
        /// <summary>
        /// Bottom-bar button backgrounds whose atlas UpdateIcon swaps between the coloured and the
        /// grey main atlas.
        /// </summary>
        private UISprite spShenShou;
        private UISprite spHuoDong;
        private UISprite spShop;
        private UISprite spBag;
        private UISprite spBoats;
        private UISprite spKof;

        /// <summary>
        /// Frame around the head icon; UpdateHeadKuang sets its sprite and hides it for unknown
        /// frame ids.
        /// </summary>
        private UISprite spKuang;

        /// <summary>
        /// Static, so every Initimp call overwrites it and the most recently initialised instance
        /// owns the value.
        /// </summary>
        public static GameObject chatBtn;
        /// <summary>
        /// Carries a press handler rather than a click handler; holding it shows the tips panel.
        /// </summary>
        public GameObject mVigourBtn;

        public GameObject m_callBtn;
        public GameObject m_instanceBtn;
        public GameObject m_heroBtn;
        public GameObject m_TaskBtn;
        public GameObject m_GiftBtn;
        public GameObject m_bagBtn;
        public GameObject m_GodBtn;
        public GameObject m_ActivityBtn;
        public GameObject m_ShopBtn;
        public GameObject m_LabourBtn;


        public GameObject m_BoardMessageBtn;
        public GameObject m_ChatBtn;

        public GameObject m_SignBtn;
        public GameObject m_OnlineBtn;
        public GameObject m_GrowthBtn;
        public GameObject m_FirstrechargeBtn;
        public GameObject m_FuLiBtn;
        public GameObject m_HuoDongBtn;
        public GameObject m_BoastsBtn;
        public GameObject m_KofBtn;
        public GameObject m_TuiSongBtn;
        /// <summary>
        /// Drag-scrolling on this parent is enabled only when ShowTuiSong builds more than three
        /// items.
        /// </summary>
        public UIDragScrollView m_TuiSongPar;
        public GameObject m_DailyQianDaoBtn;
        public GameObject m_SevenLiBaoBtn;
        public GameObject m_DailyRed;
        public GameObject m_SevenRed;
        public GameObject m_KownBtn;
        public GameObject m_PayBtn;
        public GameObject m_HighShopBtn;
        public UILabel m_highShopTime;
        /// <summary>
        /// Shown or hidden by RefreshTouXiangRedPoint from the frame data's new-frame flag.
        /// </summary>
        public GameObject m_TouXiangRedPoint;

        private bool IsfirstClick;
        private int tmp;
        /// <summary>
        /// Starts true. While true, Initimp shows the Bg2 notice mask for team levels 2 to 15;
        /// OnKonw and onDelayFun set it to false.
        /// </summary>
        private bool IsFirstLogin = true;
        /// <summary>
        /// Child names under AnchorBottomLeft. The array index is the case number in
        /// OnMenuClickHandle, so reordering the entries changes which panel each button opens.
        /// </summary>
        private string[] MenuNameArr = { "ButtonCard", "ButtonBag", "Buttonrenwu", "ButtonShop", "ButtonGongHui" };
        /// <summary>
        /// Four chat lines with their widgets; UpdateChat fills them from the bottom slot upward
        /// and reads the widget heights to stack them.
        /// </summary>
        private UILabel[] chats = new UILabel[4];
        private UIWidget[] chatLabWidget = new UIWidget[4];
        private int CurrentPower;
        /// <summary>
        /// Set from the player's VIP level when the panel object is constructed, so the first
        /// assignment in update opens the VIP-up panel only if the level changed after
        /// construction.
        /// </summary>
        private int vipLevel = UserData.me.player.Vip;

        /// <summary>
        /// Press state and time of the vigour button; update reopens the tips panel once the press
        /// has lasted over half a second and the tips panel is hidden.
        /// </summary>
        private float mPressTime;
        private bool mPressState;
        /// <summary>
        /// Tweeners on the coin, vigour and diamond labels; update replays them when the UI data
        /// raises its coin or vigour flag.
        /// </summary>
        private UITweener _cointxt;
        private UITweener _vigourtxt;
        private UITweener _diamondtxt;


        /// <summary>
        /// Red-dot objects, mostly toggled by RefreshRedPoint; pOnlineRed is driven by the online
        /// countdown in update.
        /// </summary>
        private GameObject pMailRed;
        private GameObject pTaskRed;
        private GameObject pRollRed;
        private GameObject pRedGodRed;
        private GameObject pHeroRed;
        private GameObject pManiActivityRed;
        private GameObject pOnlineRed;
        private GameObject pLabourRed;
        private GameObject pCanivalRed;
        private GameObject pZhanLiBiPin;
        private GameObject pFirstPay;
        private GameObject pVipRewardRedPoint;
        private GameObject pDialRed;
        private GameObject pWorldBossRedPoint;
        private GameObject pRollFirst;
        private GameObject pNewHeroRed;

        /// <summary>
        /// Prefabs taken from the list passed to Initimp: the speech bubble, the small and big
        /// "opened" tips, and the pushed-unlock item.
        /// </summary>
        private GameObject m_airBubble;
        private GameObject mOpenSystemTips;
        private GameObject mOpenSystemTipsBig;

        /// <summary>
        /// Tip instances that onDelayFun creates on first need. One m_activityTips instance is
        /// shared by every activity-type unlock, so the last case handled decides where it sits.
        /// </summary>
        private GameObject m_godTips;
        private GameObject m_bagTips;
        private GameObject m_activityTips;
        private GameObject m_instanceTips;
        private GameObject m_shopTips;
        private GameObject m_labourTips;
        /// <summary>
        /// Bg is shown on every onShow and hidden by onDelayFun; Bg2 is the notice mask controlled
        /// by SetBgMaskShow.
        /// </summary>
        private GameObject m_maskBg;
        private GameObject m_TuiSongItem;
        private GameObject m_guidePanel;
        private GameObject m_BgMask;
        private GameObject ximeiButton;
        private GameObject ximeiRedPoint;
        private UILabel m_TimeLabel;
        private GameObject chatScroll;
        private GameObject acBtn;
        private GameObject firstPayBtn;

        private GameObject duiHuanBtn;


        private GameObject wordBossObj;
        private UILabel m_WorldTimeLabel;

        private GameObject instanceDropRate;
        private GameObject adventureDropRate;

        /// <summary>
        /// Fetched once when the field is initialised; GoHighShop and the shop menu case call into
        /// this cached panel after switching to it.
        /// </summary>
        UIShopManager highShopPanel = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
        /// <summary>
        /// Whole seconds left on the VIP shop trigger cooldown, recomputed every frame by
        /// SetHighShopXianShi.
        /// </summary>
        int shopTrrigerCd;

        /// <summary>
        /// The Android current activity, kept after each customer-service button click and passed
        /// to the plugin call.
        /// </summary>
        AndroidJavaObject activityContext;

        /// <summary>
        /// True until the first onShow reaches its end. It guards the one-time SendNetMsg call and
        /// the hiding of duiHuanBtn.
        /// </summary>
        bool cfAcData = true;

        private GameObject jnhBtn;
        private GameObject zhanLiBtn;
        private GameObject FirstPay;
        private GameObject DialButton;
        private float m_prevStartTime;
        private Net.Data.Error Erroid;
        /// <summary>
        /// Top-left buttons in layout order. UpdateActivityPos places the active ones in this
        /// order, so their position in the list sets their slot on screen.
        /// </summary>
        private List<GameObject> btns = new List<GameObject>();
        #region enum
        /// <summary>
        /// Prefab name that the base panel loads before it calls Initimp.
        /// </summary>
        public override string GetResPath()
        {
            return "UiMain2.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        /// <summary>
        /// The setter opens the VIP-up panel only when the value changes. update assigns the
        /// player's level every frame, so a level change triggers the panel once.
        /// </summary>
        public int VipLevel
        {
            get { return this.vipLevel; }
            set
            {
                if (this.vipLevel == value) return;
                int old = this.vipLevel;
                this.vipLevel = value;
                if (old != this.vipLevel)
                {
                    this.SetVipUp();
                }
            }
        }
        #endregion


        /// <summary>
        /// Runs once after the prefab is loaded. It reads prefabs[1] to prefabs[4], so the list
        /// needs at least five entries, and it leaves the panel hidden with SetVisible(false).
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            duiHuanBtn = PanelTools.Find(Root, "AnchorTopLeft/DuiHuanBUtton");
            wordBossObj = PanelTools.Find(Root, "AnchorTopLeft/WorldBoss");

            m_WorldTimeLabel = PanelTools.Find<UILabel>(Root, "AnchorTopLeft/WorldBoss/TimeLabel");
            pWorldBossRedPoint = PanelTools.Find(Root, "AnchorTopLeft/WorldBoss/RedPoint");

            UIEventListener.Get(duiHuanBtn).onClick = OnDuiHuanClick;
            UIEventListener.Get(wordBossObj).onClick = OnWorldBossClick;

            m_TouXiangRedPoint = PanelTools.Find(Root, "AnchorTopLeft/HeadCover/RedPoint");

            // Indices 1 to 4 map to bubble, small tip, big tip and pushed item; index 0 is not
            // read here.
            m_airBubble = prefabs[1];
            mOpenSystemTips = prefabs[2];
            mOpenSystemTipsBig = prefabs[3];
            m_TuiSongItem = prefabs[4];

            // m_TuiSongBtn is the ScrollView node that ShowTuiSong clears and fills; m_TuiSongPar
            // is its parent, whose drag script gets toggled.
            m_TuiSongBtn = PanelTools.Find(Root, "AnchorBottomRight/TuiSongButton/ScrollView");
            m_TuiSongPar = PanelTools.Find<UIDragScrollView>(Root, "AnchorBottomRight/TuiSongButton");
            lvTxt = PanelTools.Find<UILabel>(Root, "AnchorTopLeft/HeadCover/TouXiang/Label");
            nickTxt = PanelTools.Find<UILabel>(Root, "AnchorTopLeft/HeadCover/Label");
            coinTxt = PanelTools.Find<UILabel>(Root, "AnchorTop/TopArea/CoinSprite/BgSprite/Label");
            diamondTxt = PanelTools.Find<UILabel>(Root, "AnchorTop/TopArea/DiamoadSprite/BgSprite/Label");
            vigourTxt = PanelTools.Find<UILabel>(Root, "AnchorTop/TopArea/VigourSprite/BgSprite/Label");
            vipspr1 = PanelTools.Find<UISprite>(Root, "AnchorTopLeft/HeadCover/Vip/Dan/1");
            vipspr2 = PanelTools.Find<UISprite>(Root, "AnchorTopLeft/HeadCover/Vip/Dan/2");
            powerTxt = PanelTools.Find<UILabel>(Root, "AnchorTopLeft/HeadCover/JinYan/ZhanLi");
            spHeadIcon = PanelTools.Find<UISprite>(Root, "AnchorTopLeft/HeadCover/HeadSprite");
            spKuang = PanelTools.Find<UISprite>(Root, "AnchorTopLeft/HeadCover/Kuang");
            mVigourBtn = PanelTools.Find(Root, "AnchorTop/TopArea/VigourSprite/BgSprite");
            // Also stored in the static chatBtn, and its click opens the chat panel, as does
            // ButtonArea below.
            chatBtn = PanelTools.Find(Root, "AnchorBottomLeft/LiaoTian/ButtonChat").gameObject;
            m_HighShopBtn = PanelTools.Find(Root, "AnchorBottomLeft/GaoJiShangDian");
            m_highShopTime = PanelTools.Find<UILabel>(m_HighShopBtn, "TimeLabel");
            m_GrowthBtn = PanelTools.Find(Root, "AnchorTopRight/ButtonGrowth");
            m_PayBtn = PanelTools.Find(Root, "AnchorTopLeft/ChongZhi");

            spGonghui = PanelTools.Find<UISprite>(Root, "AnchorBottomLeft/ButtonGongHui/Background");
            spShenShou = PanelTools.Find<UISprite>(Root, "AnchorBottomLeft/ButtonZhaoHuanShou/Background");
            spHuoDong = PanelTools.Find<UISprite>(Root, "AnchorBottomRight/ButtonActive/Background");
            spShop = PanelTools.Find<UISprite>(Root, "AnchorBottomLeft/ButtonShop/Background");
            spBag = PanelTools.Find<UISprite>(Root, "AnchorBottomLeft/ButtonBag/Background");


            spKof = PanelTools.Find<UISprite>(Root, "AnchorTopLeft/kofBUtton/Background");
            spBoats = PanelTools.Find<UISprite>(Root, "AnchorTopLeft/boastsBUtton/Background");

            m_maskBg = PanelTools.FindChild(Root, "Bg");
            m_BgMask = PanelTools.FindChild(Root, "Bg2");
            chatScroll = PanelTools.Find(Root, "AnchorBottomLeft/LiaoTian/ScrollViewBody/ScrollView");

            _cointxt = coinTxt.GetComponent<UITweener>();
            _vigourtxt = vigourTxt.GetComponent<UITweener>();
            _diamondtxt = diamondTxt.GetComponent<UITweener>();

            //Speical Request 
            ximeiButton = PanelTools.Find(Root, "AnchorTopLeft/XiMeiFuLiButton");
            ximeiRedPoint = PanelTools.Find(Root, "AnchorTopLeft/XiMeiFuLiButton/RedPoint");

            UIEventListener.Get(spHeadIcon.gameObject).onClick = OnHeadIconClick;
            // The coin and vigour plus signs open exchange panels. The diamond plus sign and the
            // VIP badge share ShowDiamondChongzhi, which tells them apart by object name.
            UIEventListener.Get(PanelTools.Find(Root, "AnchorTop/TopArea/CoinSprite/JiaSprite")).onClick = ShowDiamondtoCoin;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorTop/TopArea/VigourSprite/JiaSprite")).onClick = ShowDiamondtoVigour;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorTop/TopArea/DiamoadSprite/JiaSprite")).onClick = ShowDiamondChongzhi;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/HeadCover/Vip")).onClick = ShowDiamondChongzhi;

            acBtn = PanelTools.Find(Root, "AnchorTopLeft/HuoDongBUtton");
            UIEventListener.Get(acBtn).onClick = ShowActionPanel;
            firstPayBtn = PanelTools.Find(Root, "AnchorTopLeft/FirstPayButton");
            UIEventListener.Get(firstPayBtn).onClick = ShowFirstPayRewardPanel;


            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/ZhanLiBiPin")).onClick = ShowZhanLiBiPinPanel;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/JNHButton")).onClick = ShowCarnivalPanel;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/DialButton")).onClick = ShowDialPanel;
            UIEventListener.Get(ximeiButton).onClick = OnXiMeiBtnClick;
            UIEventListener.Get(m_HighShopBtn).onClick = GoHighShop;

            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopRight/ButtonEmail").gameObject).onClick = OnMailShow;
            m_instanceBtn = PanelTools.Find(Root, "AnchorBottomRight/ButtonJuQing");
            UIEventListener.Get(m_instanceBtn).onClick = OnShowInstance;
            m_ActivityBtn = PanelTools.Find(Root, "AnchorBottomRight/ButtonActive");
            UIEventListener.Get(m_ActivityBtn).onClick = OnActivityShow;
            m_DailyQianDaoBtn = PanelTools.Find(Root, "AnchorTopLeft/MeiRiQianDao");
            UIEventListener.Get(m_DailyQianDaoBtn).onClick = OnDailyQianDaoShow;
            m_SevenLiBaoBtn = PanelTools.Find(Root, "AnchorTopLeft/QiRiLiBao");
            UIEventListener.Get(m_SevenLiBaoBtn).onClick = OnQiRiLiBaoShow;


            m_callBtn = PanelTools.Find(Root, "AnchorBottomRight/ButtonZhaoHuan");
            UIEventListener.Get(m_callBtn).onClick = OnShowCall;


            m_GiftBtn = PanelTools.Find(Root, "AnchorTopLeft/GiftButton");
            UIEventListener.Get(m_GiftBtn).onClick = OnGiftHandle;
            m_SignBtn = PanelTools.Find(Root, "AnchorTopLeft/SignButton");
            UIEventListener.Get(m_SignBtn).onClick = OnSignHandle;
            m_GodBtn = PanelTools.Find(Root, "AnchorBottomLeft/ButtonZhaoHuanShou");
            UIEventListener.Get(m_GodBtn).onClick = OnShowGodAnimation;
            m_OnlineBtn = PanelTools.Find(Root, "AnchorTopLeft/OnlineButton");
            UIEventListener.Get(m_OnlineBtn).onClick = OnShowOnlineReward;
            m_FirstrechargeBtn = PanelTools.Find(Root, "AnchorTopLeft/FirstRerchargeButton");
            UIEventListener.Get(m_FirstrechargeBtn).onClick = OnShowFirstRecharge;
            m_FuLiBtn = PanelTools.Find(Root, "AnchorTopLeft/VipReward");
            pVipRewardRedPoint = PanelTools.Find(Root, "AnchorTopLeft/VipReward/RedPoint");
            UIEventListener.Get(m_FuLiBtn).onClick = OnVipRewardClick;
            m_TimeLabel = PanelTools.FindChild<UILabel>(m_OnlineBtn, "TimeLabel");
            pMailRed = PanelTools.Find(Root, "AnchorTopRight/ButtonEmail/RedPoint");
            pTaskRed = PanelTools.Find(Root, "AnchorBottomLeft/Buttonrenwu/RedPoint");
            pRollRed = PanelTools.Find(Root, "AnchorBottomRight/ButtonZhaoHuan/RedPoint");
            pRollFirst = PanelTools.Find(Root, "AnchorBottomRight/ButtonZhaoHuan/Shouzhao");
            pRedGodRed = PanelTools.Find(Root, "AnchorBottomLeft/ButtonZhaoHuanShou/RedPoint");
            pManiActivityRed = PanelTools.Find(Root, "AnchorTopLeft/HuoDongBUtton/RedPoint");
            pHeroRed = PanelTools.Find(Root, "AnchorBottomLeft/ButtonCard/RedPoint");
            pNewHeroRed = PanelTools.Find(Root, "AnchorBottomLeft/ButtonCard/RedPoint_1");
            pOnlineRed = PanelTools.Find(Root, "AnchorTopLeft/OnlineButton/RedPoint");
            pLabourRed = PanelTools.Find(Root, "AnchorBottomLeft/ButtonGongHui/RedPoint");
            pCanivalRed = PanelTools.Find(Root, "AnchorTopLeft/JNHButton/RedPoint");
            pDialRed = PanelTools.Find(Root, "AnchorTopLeft/DialButton/RedPoint");
            pZhanLiBiPin = PanelTools.Find(Root, "AnchorTopLeft/ZhanLiBiPin/RedPoint");
            pFirstPay = PanelTools.Find(Root, "AnchorTopLeft/FirstPayButton/RedPoint");
            m_DailyRed = PanelTools.Find(Root, "AnchorTopLeft/MeiRiQianDao/RedPoint");
            m_SevenRed = PanelTools.Find(Root, "AnchorTopLeft/QiRiLiBao/RedPoint");

            m_KownBtn = PanelTools.Find(Root, "Bg2/UiVipNoticeMain/SureBtn");
            // Looked up under Root's parent rather than Root, so it is found as a sibling of this
            // panel.
            m_guidePanel = PanelTools.Find(Root.transform.parent.gameObject, "GuidePanel(Clone)");

            instanceDropRate = PanelTools.Find(Root, "DuoBeiJiangLi1");
            adventureDropRate = PanelTools.Find(Root, "DuoBeiJiangLi2");


            UIEventListener.Get(m_KownBtn).onClick = OnKonw;
            UIEventListener.Get(mVigourBtn).onPress = onPressHandle;
            UIEventListener.Get(chatBtn).onClick = OnChatShow;
            UIEventListener.Get(m_GrowthBtn).onClick = OnGrowthShow;
            UIEventListener.Get(m_PayBtn).onClick = OnPay;

            // The five bottom-left menu buttons are looked up through MenuNameArr, so their names
            // must match the array entries.
            m_heroBtn = PanelTools.Find(Root, "AnchorBottomLeft/" + MenuNameArr[0]);
            m_bagBtn = PanelTools.Find(Root, "AnchorBottomLeft/" + MenuNameArr[1]);
            m_TaskBtn = PanelTools.Find(Root, "AnchorBottomLeft/" + MenuNameArr[2]);
            m_ShopBtn = PanelTools.Find(Root, "AnchorBottomLeft/" + MenuNameArr[3]);
            m_LabourBtn = PanelTools.Find(Root, "AnchorBottomLeft/" + MenuNameArr[4]);
            m_BoardMessageBtn = PanelTools.Find(Root, "AnchorTopLeft/FanKuiButton");
            UIEventListener.Get(m_BoardMessageBtn).onClick = OnBoardMsgClickHandle;
            m_ChatBtn = PanelTools.Find(Root, "AnchorTopRight/ButtonKeFu");
            UIEventListener.Get(m_ChatBtn).onClick = OnChatServiceClickHandle;

            jnhBtn = PanelTools.Find(Root, "AnchorTopLeft/JNHButton");
            zhanLiBtn = PanelTools.Find(Root, "AnchorTopLeft/ZhanLiBiPin");
            FirstPay = PanelTools.Find(Root, "AnchorTopLeft/FirstPayButton");
            DialButton = PanelTools.Find(Root, "AnchorTopLeft/DialButton");

            // All five buttons share one handler, which works out which button was clicked from
            // the clicked object's name.
            for (int i = 0; i < MenuNameArr.Length; i++)
            {
                UIEventListener.Get(PanelTools.Find(Root, "AnchorBottomLeft/" + MenuNameArr[i])).onClick = OnMenuClickHandle;
            }
            // The panel starts hidden after initialisation; onShow makes it visible through the
            // base class.
            SetVisible(false);

            // Shows the notice mask only for team levels 2 to 15. At level 1 or at 16 and above,
            // Bg2 is left in whatever state the prefab has.
            if (IsLessNeedLevel() && UserData.me.player.TeamLevel > 1)
            {
                if (IsFirstLogin)
                {
                    SetBgMaskShow(true);
                }
                else
                {
                    SetBgMaskShow(false);
                }
            }


            // Finds labels chat1 to chat4 under the chat grid; index 3 is the bottom line that
            // UpdateChat uses as the stacking anchor.
            for (int i = 0; i < chats.Length; i++)
            {
                chats[i] = PanelTools.Find<UILabel>(Root, "AnchorBottomLeft/LiaoTian/ScrollViewBody/ScrollView/Grid/chat" + (i + 1));
                chatLabWidget[i] = chats[i].GetComponent<UIWidget>();
            }

            UIEventListener.Get(PanelTools.Find(Root, "AnchorBottomLeft/LiaoTian/ButtonSet")).onClick = OnOpenChatSelectClick;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorBottomLeft/LiaoTian/ButtonArea")).onClick = OnChatShow;
            // Layout order for UpdateActivityPos; XiMeiBtnState also places ximeiButton using the
            // count this layout leaves behind.
            btns.Add(m_OnlineBtn);
            btns.Add(acBtn);
            btns.Add(m_PayBtn);
            btns.Add(m_DailyQianDaoBtn);
            btns.Add(firstPayBtn);
            btns.Add(m_FuLiBtn);
            btns.Add(zhanLiBtn);
            btns.Add(m_SevenLiBaoBtn);
            btns.Add(jnhBtn);
            btns.Add(DialButton);
            btns.Add(duiHuanBtn);
            btns.Add(ximeiButton);
            btns.Add(wordBossObj);
        }
        /// <summary>
        /// Count of active buttons at the last UpdateActivityPos call; when no button in btns is
        /// active, it keeps its previous value.
        /// </summary>
        int btnsCount;
        /// <summary>
        /// 更新副本 冒险 掉落加成显示
        /// </summary>
        public void UpdateDropRate()
        {
            foreach (var item in DataManager.getNewActivityData().dropRateConf)
            {
                int paramId = item.Key;
                DropRate data = item.Value;
                // The parameter id's ten-thousands digit selects the badge: 1 or 2 (the campaign's
                // and elite stages) drive the instance badge, anything else (the adventure modes)
                // the adventure badge. Example: 20315 / 10000 = 2, so it drives the instance badge.
                // Each entry overwrites the badge state set by an earlier entry of the same group,
                // so the last entry in dictionary order wins.
                int type = paramId / 10000;
                if (type == 2 || type == 1)
                {
                    // The window is open at both ends: at exactly StartTime or EndTime the badge
                    // is hidden.
                    instanceDropRate.SetActive(ServerTime.me.serverTime > data.StartTime && ServerTime.me.serverTime < data.EndTime);
                }
                else
                {
                    adventureDropRate.SetActive(ServerTime.me.serverTime > data.StartTime && ServerTime.me.serverTime < data.EndTime);
                }
            }
        }

        /// <summary>
        /// Number of times onDelayFun reached its low-level branch; the notice mask is forced on
        /// only the first time for each panel instance.
        /// </summary>
        int count;
        bool isHaveShow7DayPanel;
        #region 
        /// <summary>
        /// Does nothing once the cooldown has run out. The static shop type is set before the
        /// switch so the shop opens in its high-shop mode, and then HighShop is called on the
        /// cached panel.
        /// </summary>
        private void GoHighShop(GameObject go)
        {

            if (UserData.me.player.DailyCDS.VIPShopTriggerCD - ServerTime.me.serverTime > 0)
            {
                SetVisible(false);

                UIShopManager.mType = ShopType.GaoJi;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                highShopPanel.HighShop();
            }
        }
        /// <summary>
        /// Called every frame from update. Example: 3600 s left, team level 9, VIP 4 shows the
        /// button with the formatted time. Exactly 0 s left, or a positive cooldown at level 8 or
        /// below, matches neither branch and leaves the button as it was.
        /// </summary>
        public void SetHighShopXianShi()
        {

            shopTrrigerCd = Convert.ToInt32(UserData.me.player.DailyCDS.VIPShopTriggerCD - ServerTime.me.serverTime);
            if (shopTrrigerCd > 0 && UserData.me.player.TeamLevel > 8 && UserData.me.player.Vip < 5)
            {
                m_HighShopBtn.SetActive(true);
                m_highShopTime.text = Utils.GetTimeDiffFormatString(shopTrrigerCd);
            }
            else if (shopTrrigerCd < 0)
            {
                m_HighShopBtn.SetActive(false);
            }
        }

        private void OnDuiHuanClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.DuiHuan);
        }

        /// <summary>
        /// If the world boss system isn't unlocked, the click does nothing and this panel stays
        /// visible.
        /// </summary>
        private void OnWorldBossClick(GameObject go)
        {
            if(SystemUnlockShowData.me.CanOpen(SystemUnlockType.WorldBoss))
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.WorldBossMain);
            }
        }

        /// <summary>
        /// Passes the new level to the VIP-up panel before switching to it. Only the VipLevel
        /// setter calls this, and only on a change.
        /// </summary>
        private void SetVipUp()
        {
            UIVipUp vipUpMsg = PanelManage.me.GetPanel<UIVipUp>(PanelID.VipUpPanel);
            vipUpMsg.SetDes(VipLevel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipUpPanel);
        }

        /// <summary>
        /// True for team levels below 16, e.g. 15 gives true and 16 gives false; it gates the
        /// notice mask in Initimp and onDelayFun.
        /// </summary>
        private bool IsLessNeedLevel()
        {
            if (UserData.me.player.TeamLevel < 16)
            {
                return true;
            }

            return false;
        }



        private void OnOpenChatSelectClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChatSelect);
        }

        private void SetBgMaskShow(bool isMask)
        {
            m_BgMask.SetActive(isMask);
        }

        /// <summary>
        /// Confirm button of the Bg2 notice; after it is clicked, the mask stays hidden unless
        /// onDelayFun shows it again.
        /// </summary>
        private void OnKonw(GameObject go)
        {
            IsFirstLogin = false;
            SetBgMaskShow(false);
        }

        /// <summary>
        /// Opens the activity panel with ActivityType.Null instead of a specific activity, and also
        /// hides the main scene.
        /// </summary>
        private void ShowActionPanel(GameObject go)
        {
            DataManager.getNewActivityData().OpenSingleActivityPanel(ActivityType.Null);
            Game.Ins.SetMainSceneShow(false);
            SetVisible(false);

        }

        private void ShowCarnivalPanel(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SetMainSceneShow(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CarnivalPanel);
        }

        private void ShowDialPanel(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SetMainSceneShow(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.DialMain);
        }


        /// <summary>
        /// Unlike most handlers, this one and the next leave this panel visible and only ask the
        /// activity data to open a single-activity panel.
        /// </summary>
        private void ShowFirstPayRewardPanel(GameObject go)
        {

            DataManager.getNewActivityData().OpenSingleActivityPanel(ActivityType.FirstGiftBag);
        }

        private void ShowZhanLiBiPinPanel(GameObject go)
        {

            DataManager.getNewActivityData().OpenSingleActivityPanel(ActivityType.ForcsRewards);
        }

        /// <summary>
        /// Uses Unity's JNI bridge to read UnityPlayer.currentActivity, then calls the static
        /// OpenBoardMessage on the plugin class with fixed strings, the player's Uid and that
        /// activity. The using blocks dispose both class wrappers, but the activity object stays in
        /// activityContext.
        /// </summary>
        private void OnBoardMsgClickHandle(GameObject go)
        {
            using (AndroidJavaClass androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = androidClass.GetStatic<AndroidJavaObject>("currentActivity");
                Debuger.Log("------------------------------------------------------>>>>>>>>>>> AndroidJavaClass");
                using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.kingsoft.ksgkefu.KsgKefuSdk"))
                {
                    Debuger.Log("------------------------------------------------------>>>>>>>>>>> pluginClass (" + pluginClass + ")");
                    if (pluginClass != null)
                    {
                        pluginClass.CallStatic("OpenBoardMessage", "YOUR_KEFU_APP_KEY", "YOUR_KEFU_APP_SECRET", UserData.me.player.Uid, "YOUR_KEFU_GAME_ID", activityContext);
                    }
                }
            }
        }

        /// <summary>
        /// Same JNI steps as OnBoardMsgClickHandle, except that it calls the plugin's OpenChat
        /// method.
        /// </summary>
        private void OnChatServiceClickHandle(GameObject go)
        {
            using (AndroidJavaClass androidClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = androidClass.GetStatic<AndroidJavaObject>("currentActivity");
                Debuger.Log("------------------------------------------------------>>>>>>>>>>> AndroidJavaClass");
                using (AndroidJavaClass pluginClass = new AndroidJavaClass("com.kingsoft.ksgkefu.KsgKefuSdk"))
                {
                    Debuger.Log("------------------------------------------------------>>>>>>>>>>> pluginClass (" + pluginClass + ")");
                    if (pluginClass != null)
                    {
                        pluginClass.CallStatic("OpenChat", "YOUR_KEFU_APP_KEY", "YOUR_KEFU_APP_SECRET", UserData.me.player.Uid, "YOUR_KEFU_GAME_ID", activityContext);
                    }
                }
            }
        }



        /// <summary>
        /// Example: the player is at level 10 and the icon needs 12. It plays the error sound,
        /// shows a two-argument tip built from two strings with 12 between them, and returns false;
        /// at level 12 or above it returns true silently.
        /// </summary>
        public bool UiIconCanClick(int teamLevel)
        {
            if (UserData.me.player.TeamLevel < teamLevel)
            {
                AudioManager.me.Play("Audios/ui/U_0003", AudioManager.ChannelName.Sound);
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name73) + teamLevel + StringManager.me.GetById(StringIndex.Name335), 2);
                return false;
            }
            return true;
        }


        #region 
        /// <summary>
        /// CheckSceneWidth runs first so UpdateActivityPos lays out with the current column count.
        /// XiMeiBtnState runs before UpdateActivityPos, so it places its button using the count
        /// left by the previous layout, or 0 on the first show.
        /// </summary>
        protected override void onShow()
        {
            CheckSceneWidth();
            base.onShow();
            GameUIManager.me.SetUIPanelDepth(chatScroll);
            DataManager.getNewActivityData().UpdateList();
            m_maskBg.SetActive(true);

            RefreshRedPoint();
            UpdateHead();
            UpdateHeadKuang();
            UpdateIconRefresh();
            UpdateActivityBtnShow();
            Update7DayIcon();
            ShowTuiSong();

            // Hides any bubble left over from an earlier visit; the objects stay in the pool for
            // reuse.
            foreach (GameObject item in m_AirBubblePool.Values)
            {
                OnBack(item);
            }

            DataManager.getChatData().UpdateUiMainChatShow();

            // Gets or adds the SceneTouch component on this panel's root and resets it for the
            // main panel's id.
            SceneTouch mTouch = Utils.getComponentSingleton<SceneTouch>(PanelManage.me.getPanelById(id).Root);
            mTouch.Reset(id);
            DataManager.getHeroTuJianData().getData();

            Game.Ins.SetMainSceneShow(true);
            m_prevStartTime = Time.time;
            XiMeiBtnState();

            UpdateActivityPos();

            // Everything below runs only on the first show: the activity request goes out once,
            // and duiHuanBtn is hidden then and not touched by later shows.
            if (!cfAcData)
                return;
            DataManager.getNewActivityData().SendNetMsg();
            cfAcData = false;
            duiHuanBtn.SetActive(false);
        }

        /// <summary>
        /// Syncs the dial and ximei buttons with their activities. The ximei button is then placed
        /// in the next grid slot after btnsCount, e.g. btnsCount 9 with 8 columns gives x = 318 +
        /// 1*100 = 418 and y = -110 - 100*1 = -210.
        /// </summary>
        public void XiMeiBtnState()
        {
            DialButton.SetActive(DataManager.getNewActivityData().CheckActivityAlive(ActivityType.Dial));
            ximeiButton.SetActive(DataManager.getNewActivityData().CheckActivityAlive(ActivityType.CfXiMei));
            if (ximeiButton.activeSelf)
            {
                UpdateRedPoint(ximeiRedPoint, DataManager.getNewActivityData().CheckRedPointCfXiMei());
                ximeiButton.transform.localPosition = new Vector3(318 + btnsCount % maxBtnCount * 100, -110 - 100 * (btnsCount / maxBtnCount), 0);
            }
        }

        /// <summary>
        /// Sets the visibility of the activity buttons from the activity data. m_FuLiBtn needs both
        /// a claimed first-pay reward and an unclaimed VIP gift level of 15 or below, and
        /// IsOpenVipLevel returns 16 once none is left.
        /// </summary>
        public void UpdateActivityBtnShow()
        {
            jnhBtn.SetActive(DataManager.getNewActivityData().CheckActivityAlive(ActivityType.OpenDressCarnival));
            zhanLiBtn.SetActive(DataManager.getNewActivityData().CheckActivityAlive(ActivityType.ForcsRewards));
            FirstPay.SetActive(!DataManager.getNewActivityData().IsGetFirstPayReward());
            DialButton.SetActive(DataManager.getNewActivityData().CheckActivityAlive(ActivityType.Dial));
            wordBossObj.SetActive(DataManager.getNewActivityData().IsWorldBossOpen());
            m_SevenLiBaoBtn.SetActive(!DataManager.getNewActivityData().CheckMainBtnShow());
            if (DataManager.getNewActivityData().IsGetFirstPayReward() && IsOpenVipLevel() <= 15)
            {
                m_FuLiBtn.SetActive(true);
            }
            else
            {
                m_FuLiBtn.SetActive(false);
            }
        }

        /// <summary>
        /// Buttons per grid row; CheckSceneWidth sets 8 or 6 before each layout.
        /// </summary>
        int maxBtnCount = 8;
        /// <summary>
        /// Inactive buttons are skipped, so hidden ones leave no gap. Example with 6 columns: the
        /// eighth active button (pos 7) goes to column 1, row 1, at (418, -210).
        /// </summary>
        public void UpdateActivityPos()
        {
            int pos = 0;
            for (int i = 0; i < btns.Count; i++)
            {
                if (btns[i].activeSelf)
                {
                    btns[i].transform.localPosition = new Vector3(318 + pos % maxBtnCount * 100, -110 - 100 * (pos / maxBtnCount), 0);
                    pos++;
                    btnsCount = pos;
                }
            }
        }


        /// <summary>
        /// Game.Ins.fScreenPx above 1.35 gives 8 columns; 1.35 or less gives 6.
        /// </summary>
        void CheckSceneWidth()
        {
            if (Game.Ins.fScreenPx > 1.35f)
            {
                maxBtnCount = 8;
            }
            else
            {
                maxBtnCount = 6;
            }
        }

        /// <summary>
        /// When no gift level is left (16), the button is hidden, but the VIP panel still opens
        /// with vipReward set to 16.
        /// </summary>
        private void OnVipRewardClick(GameObject go)
        {
            int vipId = IsOpenVipLevel();
            if (vipId > 15)
            {
                m_FuLiBtn.SetActive(false);
            }
            SetVisible(false);
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(false);
            DataManager.getVipData().vipReward = vipId;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
        }

        /// <summary>
        /// Fills from the bottom slot upward with the newest entry first. With 2 entries, slots 3
        /// and 2 get list[1] and list[0] and slots 1 and 0 are blanked. With 6 entries, slots 3 to
        /// 0 get list[5] to list[2]. The bracketed hex prefixes are NGUI colour tags.
        /// </summary>
        public void UpdateChat()
        {
            List<ChatData> chatList = DataManager.getUiMainData().chatList;
            int length = chatList.Count;
            for (int i = 3; i >= 0; i--)
            {
                if (i < 4 - chatList.Count)
                {
                    chats[i].text = string.Empty;
                }
                else
                {
                    length--;
                    // A negative PID picks the Name945 prefix and shows no nickname; otherwise
                    // type 0 picks Name946 and any other type picks Name947, each followed by
                    // nickname and content.
                    if (chatList[length].PID < 0)
                    {
                        chats[i].text = "[1EBDF1FF]" + StringManager.me.GetById(StringIndex.Name945) + "[FFFFFFFF]" + chatList[length].Content;
                    }
                    else if (chatList[length].type == 0)
                    {
                        chats[i].text = "[34FF68FF]" + StringManager.me.GetById(StringIndex.Name946) + "[FFFFFFFF]" + chatList[length].Nick + "：" + chatList[length].Content;
                    }
                    else
                    {
                        chats[i].text = "[A30000FF]" + StringManager.me.GetById(StringIndex.Name947) + "[FFFFFFFF]" + chatList[length].Nick + "：" + chatList[length].Content;
                    }
                }
            }

            // Each label is placed above the one below it by that one's widget height, so
            // multi-line entries push the earlier lines up.
            for (int i = chats.Length - 2; i >= 0; i--)
            {
                chats[i].transform.localPosition = chats[i + 1].transform.localPosition + new Vector3(0f, chatLabWidget[i + 1].height);
            }
        }

        /// <summary>
        /// Returns the first VIP level from 1 to 15 whose gift bit is unset and whose table row has
        /// a real reward; claimed levels and empty levels are both skipped. Example: levels 1 and 2
        /// claimed and level 3 unclaimed with rewards gives 3; if no level qualifies the result is
        /// 16.
        /// </summary>
        private int IsOpenVipLevel()
        {
            int vipIntValue = 1;
            for (int i = 1; i <= 15; i++)
            {
                if (!Utils.getGuideCommonValue(i, (int)UserData.me.player.Event.VipGift))
                {
                    VipLevelData vipdata = Table<VipLevelData>.me.GetById(i);

                    if (CheckVipData(vipdata))
                    {
                        break;
                    }
                    vipIntValue++;

                }
                else
                {
                    vipIntValue++;
                }
            }

            return vipIntValue;
        }

        /// <summary>
        /// A reward slot counts as empty when element 2 is 0 or element 0 is -1. The method returns
        /// false only when all five slots are empty, so IsOpenVipLevel steps past such levels.
        /// </summary>
        private bool CheckVipData(VipLevelData data)
        {
            if ((data.Reward1[2] == 0 || data.Reward1[0] == -1)
                && (data.Reward2[2] == 0 || data.Reward2[0] == -1)
            && (data.Reward3[2] == 0 || data.Reward3[0] == -1)
            && (data.Reward4[2] == 0 || data.Reward4[0] == -1)
            && (data.Reward5[2] == 0 || data.Reward5[0] == -1))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs onDelayFun 0.1 s later through Game.Ins.InvokeFun instead of calling it directly.
        /// </summary>
        public void showGuide()
        {
            Game.Ins.InvokeFun(onDelayFun, 0.1f);
        }

        /// <summary>
        /// 显示图标推送
        /// </summary>
        public void ShowTuiSong()
        {
            List<SystemUnlockData> data = DataManager.getNewActivityData().getNowTuiSongData(UserData.me.player.TeamLevel);
            data.Sort(new Comparison<SystemUnlockData>(Utils.CompareBySystemUnlock));

            PanelTools.DestroyGameObject(m_TuiSongBtn);

            for (int i = 0; i < data.Count; i++)
            {
                GameObject pItem = PanelTools.AddChild(m_TuiSongBtn, m_TuiSongItem);
                pItem.transform.localPosition = new Vector3(45, 0 + 110 * i, 0);
                pItem.GetComponent<UIDragScrollView>().enabled = data.Count > 3 ? true : false;
                // The TuiSongItem is built only for its work on pItem; no reference to it is kept.
                new TuiSongItem(data[i], pItem);
            }
            m_TuiSongPar.enabled = data.Count > 3 ? true : false;
        }

        private void OnXiMeiBtnClick(GameObject go)
        {
            DataManager.getNewActivityData().OpenSingleActivityPanel(ActivityType.CfXiMei);
        }

        /// <summary>
        /// Resets the guide's open id and hides both masks. It then goes through every unlock row
        /// whose system can open and whose click bit in the player's guide data is not yet set, and
        /// shows the matching "opened" tip.
        /// </summary>
        private void onDelayFun()
        {
            GuideManager.me.m_curCanOpenId = -1;
            m_maskBg.SetActive(false);
            SetBgMaskShow(false);
            SystemUnlockData[] data = Table<SystemUnlockData>.me.datas;
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] != null && SystemUnlockShowData.me.CanOpen((SystemUnlockType)data[i].Id, false))
                {
                    if (!Utils.getGuideCommonValue(data[i].Id, UserData.me.player.Guide.ClickFunc))
                    {
                        SystemUnlockType selectType = (SystemUnlockType)data[i].Id;
                        switch (selectType)
                        {
                            case SystemUnlockType.GodSystemOpen:
                                if (m_godTips == null)
                                {
                                    // Tips are created under the button's parent and placed
                                    // relative to the button: 30 units above for the small tip, 42
                                    // above for the big one.
                                    m_godTips = PanelTools.AddChild(m_GodBtn.transform.parent.gameObject, mOpenSystemTips);
                                }
                                m_godTips.transform.localPosition = new Vector3(0, 30, 0) + m_GodBtn.transform.localPosition;
                                m_godTips.SetActive(true);
                                break;
                            case SystemUnlockType.BagOpen:
                                if (m_bagTips == null)
                                {
                                    m_bagTips = PanelTools.AddChild(m_bagBtn.transform.parent.gameObject, mOpenSystemTips);
                                }
                                m_bagTips.transform.localPosition = new Vector3(0, 30, 0) + m_bagBtn.transform.localPosition;
                                break;
                            // Every activity-type unlock shares m_activityTips above the activity
                            // button. Most of them also start ActivityOpenGuide with their own
                            // index, and the last such row in table order decides the final guide
                            // call.
                            case SystemUnlockType.ActivityOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                break;
                            case SystemUnlockType.ArenaOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(3);
                                break;
                            case SystemUnlockType.None:
                                break;
                            case SystemUnlockType.TrainOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(4);
                                break;
                            case SystemUnlockType.GodInstanceOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(5);
                                break;

                            case SystemUnlockType.ShopOpen:
                                if (m_shopTips == null)
                                {
                                    m_shopTips = PanelTools.AddChild(m_ShopBtn.transform.parent.gameObject, mOpenSystemTips);
                                }
                                m_shopTips.transform.localPosition = new Vector3(0, 30, 0) + m_ShopBtn.transform.localPosition;
                                break;
                            case SystemUnlockType.TrialOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(2);
                                break;
                            case SystemUnlockType.LabourOpen:
                                if (m_labourTips == null)
                                {
                                    m_labourTips = PanelTools.AddChild(m_LabourBtn.transform.parent.gameObject, mOpenSystemTips);
                                }
                                m_labourTips.transform.localPosition = new Vector3(0, 30, 0) + m_LabourBtn.transform.localPosition;
                                break;

                            case SystemUnlockType.ExpedOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(1);
                                break;
                            case SystemUnlockType.EquipOpen:
                                GuideManager.me.EquipOnGuide();
                                break;
                            case SystemUnlockType.SeawayInstanceOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(0);
                                break;
                            case SystemUnlockType.KOFOpen:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(6);
                                break;
                            // The world boss tip appears only while IsWorldBossOpenForAll is true,
                            // even when the system itself is unlocked.
                            case SystemUnlockType.WorldBoss:
                                if (DataManager.getNewActivityData().IsWorldBossOpenForAll())
                                {
                                    if (m_activityTips == null)
                                    {
                                        m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                    }
                                    m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                    m_activityTips.SetActive(true);
                                    GuideManager.me.ActivityOpenGuide(8);
                                }
                                break;
                            case SystemUnlockType.QianCengT:
                                if (m_activityTips == null)
                                {
                                    m_activityTips = PanelTools.AddChild(m_ActivityBtn.transform.parent.gameObject, mOpenSystemTipsBig);
                                }
                                m_activityTips.transform.localPosition = new Vector3(0, 42, 0) + m_ActivityBtn.transform.localPosition;
                                m_activityTips.SetActive(true);
                                GuideManager.me.ActivityOpenGuide(7);
                                break;
                        }
                    }
                }
            }
            // If any ActivityOpenGuide call above left m_curCanOpenId other than -1, the remaining
            // guide chain is skipped.
            if (GuideManager.me.m_curCanOpenId != -1)
            {
                return;
            }
            if (GuideManager.me.ReGuideMain())
            {
                return;
            }
            // The result of CardSkillup2 is ignored. In each chained if, the next guide is tried
            // only when StartGuide returned false for the one before, so at most one guide per
            // chain starts.
            GuideManager.me.StartGuide(GuideType.CardSkillup2);
            if(!GuideManager.me.StartGuide(GuideType.InstanceBack3))
            if(!GuideManager.me.StartGuide(GuideType.TaskConFirm))//出现排序
            if(!GuideManager.me.StartGuide(GuideType.TaskClose))//关闭
                GuideManager.me.StartGuide(GuideType.QuickMenuHero2);//快速按钮上阵英雄
            if (!GuideManager.me.StartGuide(GuideType.MainCallCard))
            if (!GuideManager.me.StartGuide(GuideType.MainInstance))
            {
                if (!GuideManager.me.StartGuide(GuideType.HeroLevel3))
                    GuideManager.me.StartGuide(GuideType.MainGodAnimal);
                // Below level 16 the notice mask is forced on, but only the first time this branch
                // runs, because count keeps counting after that.
                if (IsLessNeedLevel())
                {
                    count++;
                    if (count <= 1)
                    {
                        IsFirstLogin = false;
                        SetBgMaskShow(true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns at the first day whose value is 0, so the gift button is hidden only when all
        /// seven days return nonzero.
        /// </summary>
        public void Update7DayIcon()
        {

            for (int i = 1; i <= 7; i++)
            {
                if (DataManager.getMainActivityData().getDaysForSeven(i) == 0)
                {
                    return;
                }
            }
            m_GiftBtn.SetActive(false);


        }
        /// <summary>
        /// Passes false as the second argument to CanOpen, as onDelayFun does, while the click
        /// handlers call the one-argument form.
        /// </summary>
        public void UpdateIconRefresh()
        {
            UpdateIcon(spGonghui, SystemUnlockShowData.me.CanOpen(SystemUnlockType.LabourOpen, false));
            UpdateIcon(spHuoDong, SystemUnlockShowData.me.CanOpen(SystemUnlockType.ActivityOpen, false));
            UpdateIcon(spShop, SystemUnlockShowData.me.CanOpen(SystemUnlockType.ShopOpen, false));
            UpdateIcon(spBag, SystemUnlockShowData.me.CanOpen(SystemUnlockType.BagOpen, false));
            UpdateIcon(spShenShou, SystemUnlockShowData.me.CanOpen(SystemUnlockType.GodSystemOpen, false));
        }


        /// <summary>
        /// Only the atlas changes; the sprite name is kept, so both atlases need a sprite with that
        /// name.
        /// </summary>
        public void UpdateIcon(UISprite Type, bool isCanOpen)
        {
            if (isCanOpen)
            {
                Type.atlas = Game.Ins.atlasMain;
            }
            else
            {
                Type.atlas = Game.Ins.atlasMainGrey;
            }
        }
        #endregion

        private void OnChatShow(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChatPanel);
        }


        private void OnPay(GameObject go)
        {
            SetVisible(false);
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
        }

        private void OnGrowthShow(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GrowthPanel);
        }

        /// <summary>
        /// The tip is cleared and its click bit saved before the unlock check, so a click marks the
        /// tip as seen even when the god panel does not open.
        /// </summary>
        public void OnShowGodAnimation(GameObject go)
        {
            if (m_godTips && m_godTips.activeSelf)
            {
                m_godTips.SetActive(false);
                UserData.me.player.Guide.ClickFunc = Utils.setGuideCommonValue((int)SystemUnlockType.GodSystemOpen, UserData.me.player.Guide.ClickFunc);
                GuideManager.me.SendToSeverSave();
            }
            if (SystemUnlockShowData.me.CanOpen(SystemUnlockType.GodSystemOpen))
            {
                SetVisible(false);
                DataManager.getGodData().setGodList();
                DataManager.getGodData().ResData();
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GodPanel);
                Game.Ins.SetMainSceneShow(false);
            }
        }

        /// <summary>
        /// The VIP badge (name contains "Vip") opens the VIP panel in its non-detail mode; the
        /// diamond plus sign opens it in detail mode.
        /// </summary>
        private void ShowDiamondChongzhi(GameObject go)
        {
            SetVisible(false);
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(!go.name.Contains("Vip"));
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
        }

        /// <summary>
        /// onLoadComplete is registered before the switch, which also loads the call scene; the
        /// callback clears itself so it runs once per load.
        /// </summary>
        public void OnShowCall(GameObject go)
        {
            SetVisible(false);
            Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.CallHeroPanel, GameData.CallSceneName);
        }

        void onLoadComplete()
        {
            Game.Ins.m_SceneLoadCompleteAct = null;
            UiCallHero callPanel = PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel);
            callPanel.Set3DSceneObj();
        }

        private void OnGiftHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.Login7Day);
        }

        private void OnSignHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.SignPanel);
        }

        private void OnShowOnlineReward(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.OnlineRewardPanel);
        }

        private void OnShowFirstRecharge(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.FirstRerchargePanel);
        }

        /// <summary>
        /// Resets the instance panel's slow-play state before switching, so each visit starts from
        /// index 0.
        /// </summary>
        public void OnShowInstance(GameObject go)
        {
            if (m_instanceTips && m_instanceTips.activeSelf)
            {
                m_instanceTips.SetActive(false);
            }
            SetVisible(false);
            UIInstance iPanel = PanelManage.me.GetPanel<UIInstance>(PanelID.InstancePanel);
            iPanel.m_isStillStop = false;//停下慢慢播放
            iPanel.m_stillStopIndex = 0;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstancePanel);
            Game.Ins.SetMainSceneShow(false);
        }

        private void OnShowLove(GameObject go)
        {
        }

        /// <summary>
        /// On release the tips panel is hidden through SwitchHidePanel; while the button is held,
        /// update may reopen it after 0.5 s.
        /// </summary>
        private void onPressHandle(GameObject go, bool isPress)
        {
            mPressState = isPress;
            if (isPress)
            {
                GameData.Ins.MousePressPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TipsPanel);
                mPressTime = Time.time;
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TipsPanel);
            }
        }


        /// <summary>
        /// Unlike the god button, the unlock check runs first and the tip is cleared afterward, but
        /// the tip is still cleared and saved when the system stays locked.
        /// </summary>
        public void OnActivityShow(GameObject go)
        {
            if (SystemUnlockShowData.me.CanOpen(SystemUnlockType.ActivityOpen))
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityMainScenePanel, GameData.DefSceneName);
                Game.Ins.SetMainSceneShow(false);
            }
            if (m_activityTips && m_activityTips.activeSelf)
            {
                m_activityTips.SetActive(false);
                UserData.me.player.Guide.ClickFunc = Utils.setGuideCommonValue((int)SystemUnlockType.ActivityOpen, UserData.me.player.Guide.ClickFunc);
                GuideManager.me.SendToSeverSave();
            }
        }

        /// <summary>
        /// The tag is set on the action panel after the open request, so it selects the daily
        /// check-in tab.
        /// </summary>
        public void OnDailyQianDaoShow(GameObject go)
        {
            DataManager.getNewActivityData().OpenSingleActivityPanel( ActivityType.DailyCheck);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).SetTag(ActivityType.DailyCheck);
        }

        public void OnQiRiLiBaoShow(GameObject go)
        {
            DataManager.getNewActivityData().OpenSingleActivityPanel(ActivityType.SevenBags);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).SetTag(ActivityType.SevenBags);
        }

        public void UpdateRed()
        {
            m_DailyRed.SetActive(DataManager.getNewActivityData().CheckRedPointForSign());
            m_SevenRed.SetActive(DataManager.getNewActivityData().CheckRedPointForSeven());
        }

        private void OnMailShow(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EmailPanel);
        }

        private void shopVipClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipShopPanel);
        }

        private void OnHeadIconClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamInfoPanel);
        }

        #region update
        /// <summary>
        /// Runs every frame while the panel is active. The high-shop button is hidden for VIP 5 and
        /// above right after SetHighShopXianShi. Chat and the isUpdate callback refresh every 10 s,
        /// timed from m_prevStartTime.
        /// </summary>
        public override void update()
        {
            SetHighShopXianShi();
            if (UserData.me.player.Vip >= 5)
            {
                m_HighShopBtn.SetActive(false);
            }

            if (Time.time - m_prevStartTime > 10f)
            {
                m_prevStartTime = Time.time;
                DataManager.getChatData().UpdateUiMainChatShow();
                // isUpdate is a delegate field, so it is checked for null before it is invoked.
                if (DataManager.getUiMainData().isUpdate != null)
                {
                    DataManager.getUiMainData().isUpdate();
                }

            }
            // A step of -1 hides the online button. Visibility and layout change only when the
            // state flips, so UpdateActivityPos does not run every frame.
            if(UserData.me.player.Event.OnlineReward.Step ==-1)
            {
                if(m_OnlineBtn.activeSelf)
                {
                    m_OnlineBtn.SetActive(false);
                    UpdateActivityPos();
                }

            }
            else
            {
                if (!m_OnlineBtn.activeSelf)
                {
                    m_OnlineBtn.SetActive(true);
                    UpdateActivityPos();
                }
                DataManager.getOnlineData().m_onlineTime = DataManager.getOnlineData().GetRemainTime();
                long time = DataManager.getOnlineData().m_onlineTime;
                // A remaining time of 0 shows the red dot and the ready text; any other value
                // shows the formatted countdown.
                if (time == 0)
                {
                    pOnlineRed.SetActive(true);
                    m_TimeLabel.text = StringManager.me.GetById(StringIndex.Name337);
                }
                else
                {
                    pOnlineRed.SetActive(false);
                    m_TimeLabel.text = Utils.GetTimeDiffFormatStringChina(time);
                }
            }

            if (UserData.me.player.OneTime.FirstChargeDone&&m_FirstrechargeBtn.activeSelf)
            {
 
                m_FirstrechargeBtn.SetActive(false);
            }
            coinTxt.text = Client.Data.UserData.me.player.Coin.ToString();
            diamondTxt.text = Client.Data.UserData.me.player.Diamond.ToString();
            vigourTxt.text = Client.Data.UserData.me.player.Vigour.Value + "/" + Client.Data.UserData.me.player.Vigour.MaxValue;
            nickTxt.text = Client.Data.UserData.me.player.User.Nick;
            lvTxt.text = Client.Data.UserData.me.player.TeamLevel.ToString();

            // Example: VIP 12 gives digits "1" and "2"; VIP 7 gives "7" alone; 0 or below gives
            // "0". The two-sprite branch assumes the level stays below 20.
            if (UserData.me.player.Vip <= 0)
            {
                vipspr1.gameObject.SetActive(true);
                vipspr1.spriteName = "0";
                vipspr2.gameObject.SetActive(false);
            }
            else if (UserData.me.player.Vip < 10)
            {
                vipspr1.gameObject.SetActive(true);
                vipspr1.spriteName = UserData.me.player.Vip.ToString();
                vipspr2.gameObject.SetActive(false);
            }
            else
            {
                vipspr1.gameObject.SetActive(true);
                vipspr2.gameObject.SetActive(true);
                vipspr1.spriteName = "1";
                vipspr2.spriteName = (UserData.me.player.Vip - 10).ToString();
            }


            // If the tips panel gets closed while the vigour button is still held, it reopens here
            // after half a second.
            if (mPressState && (Time.time - mPressTime) > 0.5f && !PanelManage.me.getPanelById(PanelID.TipsPanel).IsVisible())
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TipsPanel);
            }

            powerTxt.text = UserData.me.GetPower().ToString();

            // Each flag is cleared after its tweens replay, so one raise plays them once; the
            // vigour flag also replays the diamond tween.
            if (DataManager.getUiMainData().IfCoinSure)
            {
                _cointxt.ResetToBeginning();
                _diamondtxt.ResetToBeginning();
                _cointxt.PlayForward();
                _diamondtxt.PlayForward();
                DataManager.getUiMainData().IfCoinSure = false;
            }
            if (DataManager.getUiMainData().IfVigourSure)
            {
                _vigourtxt.ResetToBeginning();
                _diamondtxt.ResetToBeginning();
                _vigourtxt.PlayForward();
                _diamondtxt.PlayForward();
                DataManager.getUiMainData().IfVigourSure = false;
            }

            // Goes through the VipLevel setter so a level change opens the VIP-up panel.
            VipLevel = UserData.me.player.Vip;
            // While the world boss is open, the label shows Name1052 when the boss red-dot check
            // is true and the open time otherwise.
            if (DataManager.getNewActivityData().IsWorldBossOpen())
            {
                if (DataManager.getWordBossData().CheckRedPointForMain())
                {
                    m_WorldTimeLabel.text = StringManager.me.GetById(StringIndex.Name1052);
                }
                else
                {
                    m_WorldTimeLabel.text = DataManager.getWordBossData().GetOpenTimeD();
                }
            }

        }

        #endregion

        public void RefreshTouXiangRedPoint()
        {
            m_TouXiangRedPoint.SetActive(DataManager.getFrameData().GetNewFrame());
        }


        /// <summary>
        /// Dots tied to an activity are updated only while that activity is alive; otherwise they
        /// keep their last state. pHeroRed is on when either hero fragments or the card data flag
        /// it.
        /// </summary>
        public void RefreshRedPoint()
        {
            UpdateRedPoint(pRollFirst, !UserData.me.player.OneTime.FirstPayRollDone);
            UpdateRedPoint(pLabourRed, DataManager.getLabourData().CheckRedPointForMain());
            UpdateRedPoint(pMailRed, DataManager.getMailData().CheckRedPoint());
            UpdateRedPoint(pTaskRed, DataManager.getQuestData().CheckRedPoint());
            UpdateRedPoint(pRollRed, DataManager.getCallRewardData().CheckRedPoint());
            UpdateRedPoint(pRedGodRed, DataManager.getGodData().MainSceneCheckGodRedPoint());
            bool isHaveNewHero = UiListHeroData.me.CheckHeroFrag();
            UpdateRedPoint(pNewHeroRed, isHaveNewHero);
            UpdateRedPoint(ximeiRedPoint, DataManager.getNewActivityData().CheckRedPointCfXiMei());
            UpdateRedPoint(pHeroRed, isHaveNewHero||UiCardData.me.CheckRedPointForMain());
            RefreshTouXiangRedPoint();
            UpdateRedPoint(pHeroRed, UiCardData.me.CheckRedPointForMain() || UiListHeroData.me.CheckHeroFrag());
            UpdateRedPoint(pManiActivityRed, DataManager.getNewActivityData().CheckRedPointForMainActivity());
            if (DataManager.getNewActivityData().CheckActivityAlive(ActivityType.ForcsRewards))
                UpdateRedPoint(pZhanLiBiPin, DataManager.getNewActivityData().CheckRedPoint(ActivityType.ForcsRewards));
            if (DataManager.getNewActivityData().CheckActivityAlive(ActivityType.FirstGiftBag))
                UpdateRedPoint(pFirstPay, DataManager.getNewActivityData().CheckRedPoint(ActivityType.FirstGiftBag));
            // Shown when the first unclaimed gift level is at or below the player's VIP, e.g. VIP
            // 4 with level 3 open; once all are claimed, 16 keeps it hidden.
            pVipRewardRedPoint.SetActive(IsOpenVipLevel() <= UserData.me.player.Vip);

            if (DataManager.getNewActivityData().CheckActivityAlive(ActivityType.OpenDressCarnival))
                UpdateRedPoint(pCanivalRed, DataManager.getCarnivalData().CheckRedPointForMain());

            if (DataManager.getNewActivityData().CheckActivityAlive(ActivityType.Dial))
                UpdateRedPoint(pDialRed, DataManager.getDialData().CheckRedPointForMain());

            UpdateRedPoint(pWorldBossRedPoint, DataManager.getWordBossData().CheckRedPointForMain());

            UpdateRed();
        }

        public void RefLabourRedPoint()
        {
            UpdateRedPoint(pLabourRed, DataManager.getLabourData().CheckRedPointForMain());

        }


        private void UpdateRedPoint(GameObject pRedObj, bool p)
        {
            pRedObj.SetActive(p);
        }

        /// <summary>
        /// Head port 1000 with sex 0 uses a fixed sprite; every other case takes the sprite name
        /// from UserData.me.GetHeadPort().
        /// </summary>
        public void UpdateHead()
        {
            if (UserData.me.player.User.HeadPort == 1000 && UserData.me.player.User.Sex == 0)
            {
                spHeadIcon.spriteName = "C0000_nv";
                return;
            }
            spHeadIcon.spriteName = UserData.me.GetHeadPort();
        }

        /// <summary>
        /// Maps frame ids to a sprite suffix, e.g. frame 5 gives "Team/Frame1002". Ids outside 0 to
        /// 8 hide the frame, and the name is still assigned with an empty suffix while hidden.
        /// </summary>
        public void UpdateHeadKuang()
        {
            spKuang.gameObject.SetActive(true);
            string spriteNameValue = string.Empty;
            switch (UserData.me.player.User.Frame)
            {
                case 0:
                    spriteNameValue = "0";
                    break;
                case 1:
                    spriteNameValue = "1";
                    break;
                case 2:
                    spriteNameValue = "1";
                    break;
                case 3:
                    spriteNameValue = "1";
                    break;
                case 4:
                    spriteNameValue = "2";
                    break;
                case 5:
                    spriteNameValue = "2";
                    break;
                case 6:
                    spriteNameValue = "3";
                    break;
                case 7:
                    spriteNameValue = "4";
                    break;
                case 8:
                    spriteNameValue = "5";
                    break;
                default:
                    spKuang.gameObject.SetActive(false);
                    break;
            }
            spKuang.spriteName = "Team/Frame100" + spriteNameValue;
        }

        public void UiloveClick()
        {

        }
        #region Menu
        /// <summary>
        /// pointer defaults to 0, so a name not found in MenuNameArr opens the hero list.
        /// </summary>
        public void OnMenuClickHandle(GameObject go)
        {
            int pointer = 0;
            for (int i = 0; i < MenuNameArr.Length; i++)
            {
                if (MenuNameArr[i] == go.name)
                {
                    pointer = i;
                }
            }
            switch (pointer)
            {
                case 0:
                    SetVisible(false);

                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.HeroListPanel);
                    Game.Ins.SetMainSceneShow(false);
                    break;
                case 1:
                    // As with the activity button, the bag tip is cleared and saved even when the
                    // bag stays locked.
                    if (SystemUnlockShowData.me.CanOpen(SystemUnlockType.BagOpen))
                    {
                        SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BagPanel);
                        Game.Ins.SetMainSceneShow(false);
                    }

                    if (m_bagTips && m_bagTips.activeSelf)
                    {
                        m_bagTips.SetActive(false);
                        UserData.me.player.Guide.ClickFunc = Utils.setGuideCommonValue((int)SystemUnlockType.BagOpen, UserData.me.player.Guide.ClickFunc);
                        GuideManager.me.SendToSeverSave();
                    }
                    break;
                case 2:
                    SetVisible(false);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TaskPanel);
                    Game.Ins.SetMainSceneShow(false);
                    break;
                case 3:
                    if (SystemUnlockShowData.me.CanOpen(SystemUnlockType.ShopOpen))
                    {
                        SetVisible(false);
                        UIShopManager.mType = ShopType.PuTong;
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel);
                        Game.Ins.SetMainSceneShow(false);
                        // Runs after the switch on the cached shop panel, showing its right timer
                        // and hiding its left one in normal-shop mode.
                        highShopPanel.timeLeft.gameObject.SetActive(false);
                        highShopPanel.timeRight.gameObject.SetActive(true);
                    }
                    break;
                case 4:
                    if (SystemUnlockShowData.me.CanOpen(SystemUnlockType.LabourOpen))
                    {
                        SetVisible(false);
                        // A labour id of 0 opens the creation panel; any other id opens the main
                        // labour panel.
                        if (UserData.me.player.Labour.Id == 0)
                        {
                            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourCreatPanel);
                        }
                        else
                        {
                            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourMainNew);
                        }
                        Game.Ins.SetMainSceneShow(false);
                    }
                    if (m_labourTips && m_labourTips.activeSelf)
                    {
                        m_labourTips.SetActive(false);
                        UserData.me.player.Guide.ClickFunc = Utils.setGuideCommonValue((int)SystemUnlockType.LabourOpen, UserData.me.player.Guide.ClickFunc);
                        GuideManager.me.SendToSeverSave();
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Hides the shop tip and saves its click bit; the shop menu case does not do this, so the
        /// tip stays until this method is called.
        /// </summary>
        public void FirstOpenShop()
        {
            if (m_shopTips && m_shopTips.activeSelf)
            {
                m_shopTips.SetActive(false);
                UserData.me.player.Guide.ClickFunc = Utils.setGuideCommonValue((int)SystemUnlockType.ShopOpen, UserData.me.player.Guide.ClickFunc);
                GuideManager.me.SendToSeverSave();
            }
        }

        private void ShowDiamondtoCoin(GameObject go)
        {
            UiDiamondToCoin diamondtoLabPanel = PanelManage.me.GetPanel<UiDiamondToCoin>(PanelID.ChangeToCoin);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToCoin);
        }

        private void ShowDiamondtoVigour(GameObject go)
        {
            GameData.Ins.ShowVigourPanel();
        }
        #endregion


        private void ShowPlayerInfo(GameObject go)
        {

        }
        #endregion
        #region
        public void HideAirBubble()
        {
            foreach (var item in m_AirBubblePool.Keys)
            {
                m_AirBubblePool[item].SetActive(false);
            }
        }
        /// <summary>
        /// Keeps one bubble per id, reusing the pooled one. greetIndex 2, 1 and 0 pick the win, hit
        /// and beaten text, and any other value leaves the label empty.
        /// </summary>
        public void ShowAirBubble(int id, int greetIndex, Vector3 pos)
        {
            if (m_AirBubblePool.ContainsKey(id))
            {
                OnBack(m_AirBubblePool[id]);
            }
            var go = GetAirBubbleObject(id);
            string greetValue = null;
            if (greetIndex == 2)
            {
                greetValue = Table<GreetData>.me.GetById(id).WinGreet;
            }
            else if (greetIndex == 1)
            {
                greetValue = Table<GreetData>.me.GetById(id).HitGreet;
            }
            else if (greetIndex == 0)
            {
                greetValue = Table<GreetData>.me.GetById(id).BeatenGreet;
            }
            PanelTools.FindChild<UILabel>(go, "Label").text = greetValue;
            m_AirBubblePool[id] = go;
            // Converts the world position to screen space with the main camera, moves it 50 px
            // right, and converts it back with the UI camera at z 0; with no current UI camera,
            // the bubble keeps its old position.
            Vector3 wordToscreen = GameData.Ins.m_mainCamera.WorldToScreenPoint(pos);
            wordToscreen.x += 50f;
            Vector3 postool = Vector3.zero;
            if (UICamera.currentCamera != null)
            {
                postool = UICamera.currentCamera.ScreenToWorldPoint(wordToscreen);
                postool.z = 0;
                go.transform.position = postool;
            }
            // Gets or adds the tween component and points its Onback at OnBack, so the bubble
            // hides itself when the tween ends.
            var com = Utils.getComponentSingleton<ModelAirBubbleTween>(go);
            com.Onback = OnBack;
            com.Init();
        }

        void OnBack(GameObject go)
        {
            go.SetActive(false);
        }

        /// <summary>
        /// Bubble objects keyed by greet id; hidden bubbles stay here and are shown again by
        /// GetAirBubbleObject.
        /// </summary>
        Dictionary<int, GameObject> m_AirBubblePool = new Dictionary<int, GameObject>();
        /// <summary>
        /// Unity's null check also treats a destroyed object as null, so a pooled bubble destroyed
        /// elsewhere is replaced with a new child of Root.
        /// </summary>
        GameObject GetAirBubbleObject(int iID)
        {
            GameObject go = null;
            if (m_AirBubblePool.ContainsKey(iID))
            {
                go = m_AirBubblePool[iID];
            }
            if (go == null)
            {
                go = PanelTools.AddChild(Root, m_airBubble);
            }
            go.SetActive(true);
            return go;
        }
        #endregion
        protected override void onHide()
        {
            base.onHide();
        }
    }
}
