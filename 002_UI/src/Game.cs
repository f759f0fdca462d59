/*
 * Game is the app's central controller. On Awake and Start it sets up the screen, frame rate,
 * SDKs, analytics and server URL. SwitchPanel is the route for panel changes: it decides whether
 * the outgoing panel is pushed onto PanelManage's back stack, shows or hides the target panel, and
 * loads a scene when one is needed. The recorded current entry is held in three places:
 * GameData.m_panelId, m_sceneName and m_switchType. These are what get pushed when the next
 * stackable panel opens. Scene loads run as coroutines that drive the loading panel, switch the UI
 * camera's clear flags and then run completion callbacks, after persistent objects are marked
 * DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UI;
using SLG;
using UnityEngine.SceneManagement;
public class Game : MonoBehaviour
{
    /// <summary>
    /// GameObject name looked up by GetRoleGroupObject; finding it tells SwitchPanel that the main
    /// scene is already loaded.
    /// </summary>
    private const string ROLE_GROUP = "roleGroup";
    #region 新手引导数据

    public IosInterface m_iosInterface;

    [HideInInspector]
    public string Urlpath;
	public string localUrlpath = "http://203.0.113.1:80/api/";
	public string outUrlpath = "http://203.0.113.1:80/api/";
    /// <summary>
    /// Copied into GameData.Ins.isOpenSdk in Start.
    /// </summary>
    public bool IsOpenSdk;
    public bool useOutNetUrl;
    public Font mFont;
    public UIRoot mUIRoot;
    static Game ins;
    /// <summary>
    /// Set to true when StartLoading_1 finishes a load; no code here sets it back to false.
    /// </summary>
    public bool IsLoadComplete;

    public bool IsFinalPackage;
    public Shader roleDeathShader;
    /// <summary>
    /// Screen aspect ratio computed once in Awake; for example, 1920 by 1080 gives about 1.78.
    /// </summary>
    public float fScreenPx;
    // 关掉发布宏总开关
    public static bool isInDebug = true;

    public UIAtlas atlasSkill;
    public UIAtlas atlasSkillGrey;
    public UIAtlas atlasCardhead;
    public UIAtlas atlasCardheadGrey;

    public UIAtlas atlasTrial;
    public UIAtlas atlasTrialGrey;

    public UIAtlas atlasGodAnimal;
    public UIAtlas atlasGodAnimalGrey;

    public UIAtlas atlasMain;
    public UIAtlas atlasMainGrey;
    public UIAtlas atlasCommon;
    public UIAtlas atlasCommonGrey;
    public UIAtlas atlasItems;
    public UIAtlas atlasItemsGrey;
    public UIAtlas atlasWord2;
    public UIAtlas atlasIcon;
    public UIAtlas atlasIconGrey;

    public UIAtlas atlasAdventure;
    public UIAtlas atlasAdventureGrey;

    public UIAtlas atlasBasic;
    public UIAtlas atlasBasicGrey;
    public UIAtlas atlasIcon2;

    public Shader GreyShader;
    public Shader NormalShader;

    public GameObject ScreenBottomBg;
    public GameObject mBagItemPrefab;
    #endregion

    /// <summary>
    /// StartLoadingPanel checks this for CHINATAIWAN to release the StartTitles panel.
    /// </summary>
    public EReleaseVersion eReleaseVersion;

    public bool isUseDefaultLogin;

    /// <summary>
    /// Raised only at the end of _LoadingScene, so loads started through AsyLoadLevel or LoadLevel
    /// do not fire it.
    /// </summary>
    public event VoidDelegate loadSceneOver;

    /// <summary>
    /// ' 静态实例
    /// </summary>
    private static Game m_Gmae = null;

    /// <summary>
    /// Created in Awake and ticked from Update, so Awake must have run before the first Update.
    /// </summary>
    private ExceptionReportCtrl m_ExceptionReport;

    /// <summary>
    /// ' 单件机制
    /// </summary>
    public static Game Ins
    {
        get
        {
            if (m_Gmae == null)
            {
                GameObject obj = GameObject.Find("Game");
                if (null != obj)
                {
                    Game game = obj.GetComponent<Game>();
                    if (null != game)
                    {
                        m_Gmae = game;
                        return game;
                    }
                }
                return null;
            }
            else
            {
                return m_Gmae;
            }
        }
    }
    /// <summary>
    /// Decides whether switching to id should push the recorded current panel onto the back stack
    /// and make id the new current panel. For example, MainPanel is not listed, so it returns true
    /// unless MainPanel is already GameData.m_panelId.
    /// </summary>
    public bool GetIsAdd(PanelID id)
    {
        if (id == PanelID.Null)
        {
            return false;
        }
        // Any id in this list is shown without becoming the recorded current panel, so
        // GameData.m_panelId keeps pointing at the panel beneath it.
        if (id == PanelID.EquipQuery || id == PanelID.EquipTips || id == PanelID.EquipQueryDetail ||
        id == PanelID.LoginPanel || id == PanelID.EquipResolveFinish || id == PanelID.EquipResolve ||
        id == PanelID.EquipCheck || id == PanelID.EquipUpStar || id == PanelID.EquipResolveInfo ||
        id == PanelID.LoadingRes || id == PanelID.EffectCommonPanel || id == PanelID.BattleWinPanel || id == PanelID.CrusadeWinPanel ||
        id == PanelID.ArenaWinPanel || id == PanelID.TrainWinPanel ||
        id == PanelID.BattleFailPanel || id == PanelID.CrusadeListPanel ||
        id == PanelID.MailRewardPanel || id == PanelID.RewardBase || id == PanelID.LoadingPanel

        || id == PanelID.AccquireTalkPanel || id == PanelID.DialogPanel || id == PanelID.ArenaRewardPanel || id == PanelID.ChangeToVigour
        || id == PanelID.InstanceResetPanel || id == PanelID.TeamUpdatePanel || id == PanelID.ChatPanel || id == PanelID.ShopBuyPanel
        || id == PanelID.ArenaShopBuyPanel || id == PanelID.CrusadeShopBuyPanel || id == PanelID.LabourShopBuyPanel
        || id == PanelID.ArenaShopRefPanel || id == PanelID.ShopRefPanel || id == PanelID.CrusadeShopRefPanel || id == PanelID.LabourShopRefPanel
        || id == PanelID.GetNewGodPanel || id == PanelID.ActionPanel || id == PanelID.ArenaPlayerInfoPanel || id == PanelID.ArenaRulePanel
        || id == PanelID.EquipChangePanel || id == PanelID.BagSellPanel || id == PanelID.GainPanel || id == PanelID.QualitySuccessPanel
        || id == PanelID.StarSuccessPanel || id == PanelID.TeamExchangePanel || id == PanelID.TeamNameRandomPanel
        || id == PanelID.TeamNameHeadPanel || id == PanelID.TaskRewardPanel || id == PanelID.ChooseHeroPanel
        || id == PanelID.InstanceSweepPanel || id == PanelID.TeamInfoPanel || id == PanelID.TipsPanel
        || id == PanelID.LabourWorshipPanel || id == PanelID.LabourLogPanel || id == PanelID.PromptPanel2
        || id == PanelID.LabourWorshipGetPanel || id == PanelID.LabourMgrIconPanel || id == PanelID.LabourMgrSetPanel
        || id == PanelID.LabourMgrPanel || id == PanelID.VigourGoodsBuy || id == PanelID.LabourCreatPanel
        || id == PanelID.LabourMgrNoticePanel || id == PanelID.LabourMgrApplyPanel || id == PanelID.LabourMgrMemberPanel
        || id == PanelID.InstanceResetPanel || id == PanelID.InstanceSweepPanel || id == PanelID.EmailPanel
        || id == PanelID.LabourMgrPopPanel || id == PanelID.GuidePanel || id == PanelID.ChangeToSkillPoint
        || id == PanelID.UnlockFunPanel || id == PanelID.ShopSellPanel || id == PanelID.UiStarRewardPanel
        || id == PanelID.VigourGoodsUsePanel 
        || id == PanelID.UIQUIT || id == PanelID.GridEnemyCheck || id == PanelID.UnlockGodAnimal
        || id == PanelID.SelectServer || id == PanelID.TvPanel || id == PanelID.OnlineRewardPanel 
        || id == PanelID.FakeTextPanel || id ==  PanelID.SubtitlesPanel || id == PanelID.LabourSkillChangePanel
        || id == PanelID.CardQualityPanel || id == PanelID.CardQualityTotalPanel || id == PanelID.LoginSelectRolePanel
        || id == PanelID.NoticePanel || id == PanelID.ChangeToCoin || id == PanelID.VipTishiPanel || id == PanelID.VipUpPanel
        || id == PanelID.CallRewardPanel || id == PanelID.QuickMenu || id == PanelID.ComboPanel || id == PanelID.StartTitles || id == PanelID.GreatSelectWayTips
        || id == PanelID.GreatLuXian || id ==  PanelID.GreatLabourConvoy || id == PanelID.GreatBoatDetail || id == PanelID.GreatPlunder
        || id == PanelID.GreatBoatRule || id == PanelID.GreatIslandRule || id == PanelID.GreatNotice || id == PanelID.GreatRobIsland
        || id == PanelID.GreatGetBoatReward || id == PanelID.GreatShopRefPanel || id == PanelID.GreatShopBuyPanel || id == PanelID.InstanceBoxTips
        || id == PanelID.GreatBattleWin
        || id == PanelID.KOFMatchingPanel || id == PanelID.KOFReadyPanel || id == PanelID.KOFWinPanel || id == PanelID.GridKofGrid
        || id == PanelID.BattleKOFPanel || id == PanelID.KOFRankPanel || id == PanelID.KOFFailPanel || id == PanelID.KOFRulePanel
        || id == PanelID.KOFRewardPanel || id == PanelID.KOFDposLookPanel || id == PanelID.KOFPromotionPanel || id == PanelID.KOFPromotionBeforePanel
        || id == PanelID.FrameTeamPanel || id == PanelID.CardBagLevelUpPanel || id == PanelID.CardLevelUpPanel || id == PanelID.GodLevelUpPanel
        || id == PanelID.CardAdvancedTips || id == PanelID.LabourTreasureTips || id == PanelID.LabourInsRank || id == PanelID.LabourInsSupport
        || id == PanelID.LabourInsBooty || id == PanelID.LabourInsPersonalRew || id == PanelID.LabourInsBootyDetail || id == PanelID.LabourInsAllotRecordPanel
        || id == PanelID.VipShopRefPanel || id == PanelID.VipShopBuyPanel
        || id == PanelID.LabourInsBattleFinishStatsPanel || id == PanelID.LabourInsRulePanel || id == PanelID.LabourInsBattleFinishPanel
        || id == PanelID.XianShiBuyPanel || id == PanelID.SignReward
        || id == PanelID.ZhanLiBiPinTips || id == PanelID.FuLiReward
        || id == PanelID.GreatLog
        || id == PanelID.OpenSystemPanel   || id == PanelID.GodTuPoPanel
        || id == PanelID.GodUpStarPanel || id == PanelID.TwAccountBind || id == PanelID.TwAccountManager
        || id == PanelID.TwBindInfo || id == PanelID.TwForgetPwd || id == PanelID.TwGameAgree || id == PanelID.TwLoginMain
        || id == PanelID.MlLoginMain || id == PanelID.TwRegister || id == PanelID.ChatSelect || id == PanelID.UIHighShopTip
        || id == PanelID.promptPanelNew || id == PanelID.promptPanelQuit || id == PanelID.XiMeiFuLi || id == PanelID.DuiHuan
        || id == PanelID.QianCengTaGetReward || id == PanelID.QCTBuyReward || id == PanelID.QCTTop
            || id == PanelID.QCTRule || id == PanelID.QCTSweepBuyBox)
        {
            return false;
        }else 
        {
            // Reopening the panel that is already current must not push a duplicate entry of
            // itself.
            if (GameData.m_panelId == id)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 返回主界面的时候，不显示引导
    /// 
    /// </summary>
    public void BackJumpInitNull()
    {
        GameData.m_panelId = PanelID.Null;
        m_sceneName = null;
   }

    /// <summary>
    /// Marks the main panel in the main scene as current, so a later SwitchSceneAndPanel to the
    /// main scene finds m_sceneName equal and can skip the reload.
    /// </summary>
    public void RestPanel()
    {
        GameData.m_panelId = PanelID.MainPanel;
        m_sceneName = GameData.MainSceneName;   
    }

    /// <summary>
    /// Target panel of the last SwitchSceneAndPanel, kept so StartLoading_1 can call showGuide on
    /// it after the load ends.
    /// </summary>
    PanelID m_SwitchScenPpanelId;
    string m_sceneName;
    SwitchPanelType m_switchType;
    MainRoleScene mMainRoleScene;

    /// <summary>
    /// The main-panel guide is shown only when both flags are true. That happens at once when no
    /// load is needed, or at the end of StartLoading_1.
    /// </summary>
    bool m_bIsLoadMainSceneEnd = false;
    bool m_bShowGuideLoadMainScene = false;

    /// <summary>
    /// When set, it runs after StartLoading_1 instead of the guide step; nothing here clears it, so
    /// it runs after every later asynchronous load too.
    /// </summary>
    public System.Action m_SceneLoadCompleteAct = null;

    public bool debugBattleSystem;
    public bool debugBattleLogic;
    public bool debugBattlePlayer;
    public bool cardAnimal;
    public bool debugSkill;
    public GameObject cube;
    public GameObject game;
    public static bool Isgame;
    public static bool Isroot;
    public GameObject prefabBattle;

    /// <summary>
    /// GameData.m_curPanelId always gets the requested id, even for a hide. GameData.m_panelId
    /// changes only when the panel becomes a stack entry.
    /// </summary>
    public void SwitchPanel(SwitchPanelType switchPanel, PanelID panelId, string sceneName = null, bool onlyHide = true)
    {
        GameData.m_curPanelId = panelId;
        switch (switchPanel)
        {
            case SwitchPanelType.SwitchOnlyPanel:
                if (GetIsAdd(panelId))
                {
                    Debuger.LogWarning("AddpanelToStack" + GameData.m_panelId + "----");
                    // The outgoing entry's switch type, panel and scene are pushed before the
                    // fields are overwritten with the new panel's values.
                    PanelManage.me.AddpanelToStack(m_switchType, GameData.m_panelId, m_sceneName);
                    // QianCengTaPanel is recorded with the SwitchSceneAndPanel type, so when it is
                    // later pushed its stack entry carries a scene switch.
                    if (panelId == PanelID.QianCengTaPanel)
                    {
                        switchPanel = SwitchPanelType.SwitchSceneAndPanel;
                    }
                    GameData.m_panelId = panelId;
                    m_sceneName = sceneName;
                    m_switchType = switchPanel;
                }
                PanelManage.me.getPanelById(panelId).SetVisible(true);
                if (panelId == PanelID.MainPanel)
                {
                    PanelManage.me.GetPanel<UiMain>(panelId).showGuide();
                }
                break;
            // With onlyHide true, only this panel is hidden. With false, the recorded state is
            // cleared and PanelManage goes back to the previous stack entry.
            case SwitchPanelType.SwitchHidePanel:
                if (onlyHide == false)
                {
                    this.BackJumpInitNull();
                    PanelManage.me.BackPrevPanel();
                }
                else
                {
                    PanelManage.me.getPanelById(panelId).SetVisible(false);
                }
                break;
            // The target panel is made visible before any scene load starts. m_bIsLoadMainSceneEnd
            // stays true unless a load actually begins below.
            case SwitchPanelType.SwitchSceneAndPanel:
                m_SwitchScenPpanelId = panelId;
                m_bShowGuideLoadMainScene = false;
                m_bIsLoadMainSceneEnd = true;
                if (m_SwitchScenPpanelId != PanelID.Null)
                {
                    PanelManage.me.getPanelById(m_SwitchScenPpanelId).SetVisible(true);
                    if (m_SwitchScenPpanelId == PanelID.MainPanel)
                    {
                        m_bShowGuideLoadMainScene = true;
                    }
                }
                if (sceneName == GameData.MainSceneName)
                {
                    SingletonMonoBehaviour<AudioManager>.me.PlayRegistPanel("Audios/bgm/uibgm/main", m_SwitchScenPpanelId, AudioManager.ChannelName.BgMusic);
                }
                if (sceneName == GameData.MainSceneName)
                {
                    // The main scene is reloaded only when the recorded scene differs and no
                    // roleGroup object exists; if roleGroup is found, the main scene is treated as
                    // already present.
                    if (m_sceneName != sceneName && GetRoleGroupObject() == false)
                    {
                        m_bIsLoadMainSceneEnd = false;
                        AsyLoadLevel(sceneName);
                    }
                }
                else
                {
                    if (m_sceneName != sceneName || sceneName == "sceneName")
                    {
                        AsyLoadLevel(sceneName);
                    }
                }
                // Shows the guide at once when no load was started; otherwise StartLoading_1 shows
                // it after loading.
                if (m_bShowGuideLoadMainScene == true && m_bIsLoadMainSceneEnd == true)
                {
                    UI.PanelManage.me.GetPanel<UiMain>(m_SwitchScenPpanelId).showGuide();
                }
                // The push happens after the load has been started, using the fields' previous
                // values, which still describe the outgoing entry.
                if (GetIsAdd(panelId))
                {
                    PanelManage.me.AddpanelToStack(m_switchType, GameData.m_panelId, m_sceneName);
                    GameData.m_panelId = panelId;
                    m_sceneName = sceneName;
                    m_switchType = switchPanel;
                }
                break;
            // Always ends with a blocking LoadLevel, whether or not the scene is the one already
            // recorded.
            case SwitchPanelType.SwitchPanelAndClearScene:
                if (GetIsAdd(panelId))
                {
                    PanelManage.me.AddpanelToStack(m_switchType, GameData.m_panelId, m_sceneName);
                    GameData.m_panelId = panelId;
                    m_sceneName = sceneName;
                    m_switchType = switchPanel;
                }
                else
                {
                    // Returning to login or server selection wipes the recorded entry, so nothing
                    // from the previous session is pushed by the next switch.
                    if (panelId == PanelID.LoginPanel || panelId == PanelID.SelectServer)
                    {
                        GameData.m_panelId = UI.PanelID.Null;
                        m_switchType = SwitchPanelType.NULL;
                        m_sceneName = null;
                    }
                }
                if (panelId != PanelID.Null)
                {
                    PanelManage.me.getPanelById(panelId).SetVisible(true);
                    if (panelId == PanelID.MainPanel)
                    {
                        PanelManage.me.GetPanel<UI.UiMain>(panelId).showGuide();
                    }
                }
                LoadLevel(sceneName);
                break;
        }
    }
    #region 场景调用

    /// <summary>
    /// Blocking load. Persistent objects are marked first so Game, the UI root and the pool
    /// containers survive, then unused assets are unloaded.
    /// </summary>
    public void LoadLevel(string levelName)
    {
        Debuger.Log("levelName : "+ levelName);
        DontDestroyOnloadObject();
        SceneManager.LoadScene(levelName);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Shows the loading panel and empties the object pool before the coroutine starts. actBack, if
    /// given, replaces the main-scene and sea-way setup at the end of StartLoading_1.
    /// </summary>
    public void AsyLoadLevel(string levelName, System.Action actBack = null)
    {
        Debuger.Log("AsyLoadLevel:" + levelName);
        UI.PanelManage.me.getPanelById(PanelID.LoadingPanel).SetVisible(true);
        DontDestroyOnloadObject();
        ObjectsPoolMgr.me.RemoveAll();
        StartCoroutine(StartLoading_1(levelName, actBack));
    }

    public void DontDestroyOnloadObject()
    {
        // Goes through Ins, so it depends on the "Game" object being findable.
        DontDestroyOnLoad(Ins.gameObject);
        // UI set
        DontDestroyOnLoad(mUIRoot.gameObject);
        DontDestroyOnLoad(ObjectsPoolMgr.me.GetPoolContainObject());
        DontDestroyOnLoad(ObjectsPoolMgr.me.GetSeawayPoolContainObject());
    }

    /// <summary>
    /// Reports op.progress to the loading panel once per frame until the load is done. It then
    /// hides the panel, restores Depth clearing and the bottom background, and runs the completion
    /// steps in order.
    /// </summary>
    IEnumerator StartLoading_1(string scene, System.Action actBack = null)
    {
        // The UI camera clears to a solid colour and the bottom background is shown while the
        // scene is swapped.
        SetUICameraClearFlags(CameraClearFlags.SolidColor);
        ScreenBottomBg.SetActive(true);
        AsyncOperation op = SceneManager.LoadSceneAsync(scene);
        Uiloading uiLoading = PanelManage.me.GetPanel<Uiloading>(PanelID.LoadingPanel);
        while (!op.isDone)
        {
            Debuger.Log("progress : " + op.progress);
            uiLoading.ShowLoading(op.progress);
            yield return new WaitForEndOfFrame();
        }
        uiLoading.ShowLoading(op.progress);
        uiLoading.SetVisible(false);
        IsLoadComplete = true;

        SetUICameraClearFlags(CameraClearFlags.Depth);
        ScreenBottomBg.SetActive(false);

        // Set for any scene, not only the main one.
        m_bIsLoadMainSceneEnd = true;
        if (m_SceneLoadCompleteAct != null)
        {
            m_SceneLoadCompleteAct();
        }
        else
        {
            // Uses the guide flag left by the last SwitchSceneAndPanel, even if this load was
            // started some other way.
            if (m_bShowGuideLoadMainScene == true && m_bIsLoadMainSceneEnd == true)
            {
                UI.PanelManage.me.GetPanel<UiMain>(m_SwitchScenPpanelId).showGuide();
            }
        }
        // A supplied callback takes precedence, so the main and sea-way camera and touch setup
        // below is skipped when actBack is given.
        if (actBack != null)
        {
            actBack();
            actBack = null;
        }
        else if (scene == GameData.MainSceneName)
        {
            // Expects the loaded main scene to contain roleGroup with a MainRoleScene component
            // and an object named "Main Camera" with a Camera.
            mMainRoleScene = GetRoleGroupObject().GetComponent<MainRoleScene>();
            GameData.Ins.m_mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            mMainRoleScene.UpdateRole();
            // Puts a single SceneTouch component on the main panel's root and configures it for
            // that panel.
            SceneTouch touchScene = Utils.getComponentSingleton<SceneTouch>(PanelManage.me.getPanelById((PanelID.MainPanel)).Root);
            touchScene.SetLength(PanelID.MainPanel);
            touchScene.Init(PanelID.MainPanel);
        }
        else if (scene == GameData.SeaWaySceneName)
        {
            GameData.Ins.m_mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            SceneTouch touchScene = Utils.getComponentSingleton<SceneTouch>(PanelManage.me.getPanelById((PanelID.GreatRoute)).Root);
            touchScene.SetLength(PanelID.GreatRoute);
            touchScene.Init(PanelID.GreatRoute);
        }
    }

    /// <summary>
    /// Listener registered in Awake for MainUpdateRole. It does nothing until a main-scene load has
    /// cached mMainRoleScene.
    /// </summary>
    private void onAnyToMainRoleUpdate(ObserverEventArgs eventType)
    {
        if (mMainRoleScene != null)
        {
            mMainRoleScene.UpdateRole();
        }
    }

    #endregion

    void Awake()
    {
        
        // Set up first, so it exists before the first Update calls OnUpdate.
        m_ExceptionReport = new ExceptionReportCtrl();
        m_ExceptionReport.Init();
        
        fScreenPx = (float)Screen.width / (float)Screen.height;

        // -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;
        
        ObserverEvent.AddEventListener(eEventType.MainUpdateRole, onAnyToMainRoleUpdate);

        Debug.Log("------------------- " + WWW.EscapeURL("fdsfasf+dflkjsldkfjs"));
        // Auto-rotation is limited to the two landscape orientations.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // VSync is turned off so targetFrameRate takes effect: 60 frames per second by default, 30
        // on Android and iOS.
        QualitySettings.vSyncCount = 0;
        int frame = 60;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            frame = 30;
        }
        Application.targetFrameRate = frame;

        // The Facebook SDK is initialised only once. If it is already initialised, the app is
        // activated directly; otherwise activation waits for InitCallBack.
        if (Facebook.Unity.FB.IsInitialized)
        {
            Debuger.Log("*************** init true");
            Facebook.Unity.FB.ActivateApp();
        }
        else
        {
            Debuger.Log("*************** init");
            Facebook.Unity.FB.Init(InitCallBack);
        }


    }

    private void InitCallBack()
    {
        Debuger.Log("*************** init true");
        Facebook.Unity.FB.ActivateApp();
    }

    private void OnApplicationQuit()
    {
        Debuger.Log("*************** [退出游戏了]");
    }

    void Start()
    {
        // Chosen first because the lines below copy it into GameData.Ins.hostURL.
        Urlpath = useOutNetUrl ? outUrlpath : localUrlpath;
        Singleton<ResourceDownManager>.me.Init();
        Singleton<ActorResMgr>.me.Init();
        SingletonMonoBehaviour<AudioManager>.me.StopAll();
        Net.DataTrigger.Load();
        GameData.Ins.hostURL = Urlpath;
        GameData.Ins.isOpenSdk = IsOpenSdk;

        // PanelInit is added at runtime to this same GameObject.
        PanelInit panelInit = gameObject.AddComponent<PanelInit>();

        JPush.JPushBinding.initJPush("jpush", string.Empty);
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.setIsDebug(true);
        AppsFlyer.loadConversionData ("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
    }

	/// <summary>
	/// "af_purchase" sends the dictionary as a rich event. Any other name sends only str, and dic
	/// is ignored.
	/// </summary>
	public void AppsFlyerTrack(string name, Dictionary<string, string> dic, string str)
    {
        if (name.Equals("af_purchase"))
        {
           
            AppsFlyer.trackRichEvent(name, dic);
        }
        else
        {
            AppsFlyer.trackEvent(name, str);
        }
    }
    #region 退出
    /// <summary>
    /// Runs once per frame for input, resource download ticks, the notice display and exception
    /// reporting.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // GetKey is true on every frame the back key is held, so UIQUIT is requested
            // repeatedly. GetIsAdd is false for UIQUIT, so no stack entries pile up.
            if (Input.GetKey(KeyCode.Escape) == true)
            {
                Ins.SwitchPanel(UI.SwitchPanelType.SwitchOnlyPanel, UI.PanelID.UIQUIT);
            }
        }
        else
        {
            // Outside Android and iOS, F8 opens ChooseHeroPanel.
            if (Input.GetKeyDown(KeyCode.F8))
            {
                this.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChooseHeroPanel);
            }
        }
        Singleton<ResourceDownManager>.me.Update();
        DataMgr.DataManager.getTvData().showNotice();
        m_ExceptionReport.OnUpdate();
    }
    #endregion

    /// <summary>
    /// A null handler is ignored; the same rule applies in UnRegisterSceneLoadOver.
    /// </summary>
    public void RegisterSceneLoadOver(VoidDelegate newEvent)
    {
        if (newEvent != null)
        {
            loadSceneOver += newEvent;
        }
    }

    public void UnRegisterSceneLoadOver(VoidDelegate newEvent)
    {
        if (newEvent != null)
        {
            loadSceneOver -= newEvent;
        }
    }

    /// <summary>
    /// ' 加载场景
    /// </summary>
    public void LoadSceneByName(string sceneName, bool showLoading = true)
    {
        this.showLoading = showLoading;
        PanelManage.me.HideAll();
        if (showLoading)
        {
            PanelManage.me.getPanelById(PanelID.LoadingPanel).SetVisible(true);
        }
        StartCoroutine(_LoadingScene(sceneName));
    }

    bool showLoading = true;

    /// <summary>
    /// ' 加载场景协成
    /// </summary>
    IEnumerator _LoadingScene(string strNam)
    {
        Debuger.Log("_LoadingScene:" + strNam);
        SetUICameraClearFlags(CameraClearFlags.SolidColor);
        Uiloading uiLoading = PanelManage.me.GetPanel<Uiloading>(PanelID.LoadingPanel);
        if (showLoading)
        {
            uiLoading.Show();
        }
        yield return new WaitForSeconds(1);
        while (!Singleton<SceneResPreLoad>.me.IsEnd())
        {
            yield return new WaitForSeconds(0.1f);
        }
        AsyncOperation op = SceneManager.LoadSceneAsync(strNam);
        while (!op.isDone)
        {
            if (showLoading)
            {
                uiLoading.ShowLoading(op.progress);
            }
            yield return new WaitForEndOfFrame();
        }
        SetUICameraClearFlags(CameraClearFlags.Depth);
        if (showLoading)
        {
            uiLoading.ShowLoading(op.progress);
        }
        if (showLoading)
        {
            uiLoading.SetVisible(false);
        }
        if (loadSceneOver != null)
        {
            loadSceneOver();
        }
    }

    public delegate void BackDelegate();

    public BackDelegate OnCallbackHandle;

    public BackDelegate mOnCallBack;

    public delegate void BackDataDelegate();

    public BackDelegate OnCallbackDataHandle;

    /// <summary>
    /// mOnCallBack keeps only the latest callback, but each call starts its own coroutine, so
    /// earlier delayed callbacks still fire.
    /// </summary>
    public void InvokeFun(BackDelegate onCallBack, float time)
    {
        mOnCallBack = onCallBack;
        StartCoroutine(DelayFun(time, onCallBack));
    }
    public delegate void UpdateCD();

    /// <summary>
    /// Ticked once per second by InvokeDo while it has subscribers.
    /// </summary>
    public event UpdateCD UpdateCDTimeDo;

    IEnumerator DelayFun(float time, BackDelegate onCallBack)
    {
        yield return new WaitForSeconds(time);
        onCallBack();
    }

    /// <summary>
    /// Lets code outside this MonoBehaviour run coroutines hosted on this object.
    /// </summary>
    public Coroutine starupStartCoroutine(IEnumerator ienumerator)
    {
        return StartCoroutine(ienumerator);
    }

    private GameObject objRoleGroup;
    /// <summary>
    /// Result is cached. Unity's null check is true for a destroyed object, so after a scene change
    /// the name is looked up again.
    /// </summary>
    GameObject GetRoleGroupObject()
    {
        if (null == objRoleGroup)
        {
            objRoleGroup = GameObject.Find(ROLE_GROUP);
        }
        return objRoleGroup;
    }

    /// <summary>
    /// 改变UI摄像机的显示方式
    /// </summary>
    /// <param name="flagClear">Flag clear.</param>
    public void SetUICameraClearFlags(CameraClearFlags flagClear)
    {
        Camera camUI = UICamera.currentCamera;

        if (null != camUI)
        {
            camUI.clearFlags = flagClear;
        }
        else
        {
            GameObject objRoot = PanelManage.me.getRoot();
            if (null != objRoot)
            {
                GameObject objCamera = Utils.FindGameObjectInChildren("Camera", objRoot.transform);
                if (null != objCamera)
                {
                    camUI = objCamera.GetComponent<Camera>();
                    if (null != camUI)
                    {
                        camUI.clearFlags = flagClear;
                    }
                    else
                    {
                        Debug.LogWarning("camUI == null!");
                    }
                }
                else
                {
                    Debug.LogWarning("objCamera == null!");
                }
            }
            else
            {
                Debug.LogWarning("objRoot == null!");
            }
        }
    }

    public void StartLoadingPanel()
    {
        // The resource loading panel is skipped when a battle debug instance exists.
        if (BattleClient.BattleClientDebug.GetInstance() == null)
        {
            Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LoadingRes);
        }
        Torlero.LxPluginAnalytics.getInstance().startSession();
        if (Ins.eReleaseVersion == EReleaseVersion.CHINATAIWAN)
        {
            // In the CHINATAIWAN release, the StartTitles panel is released here.
            PanelManage.ReleaseSingle(UI.PanelID.StartTitles, UI.PanelManage.me.GetPanel<UiTitles>(UI.PanelID.StartTitles).Root);
        }
		Resources.UnloadUnusedAssets();
    }

    public bool isDoing=false;
    /// <summary>
    /// The isDoing guard stops a second InvokeRepeating from starting. InvokeDo is first called
    /// with no delay and then every second.
    /// </summary>
    public void InvokeRepet()
    {
        if (isDoing) return;
        InvokeRepeating("InvokeDo", 0.0f, 1.0f);
    }

    /// <summary>
    /// When no subscribers remain, the repeat is cancelled, so ticking stops once every listener
    /// has unsubscribed.
    /// </summary>
    public void InvokeDo()
    {
        if(UpdateCDTimeDo != null)
        {
            isDoing=true;
            UpdateCDTimeDo();
        }
        else
        {
            CancleInvokeDo();
        }
    }

    public void CancleInvokeDo()
    {
        isDoing = false;
        Debuger.Log("Close  InvokeRepeating Do");
        CancelInvoke("InvokeDo");
    }

    //加载副本时，主界面3d隐藏
    private GameObject mainCamera = null;
    /// <summary>
    /// The reference is cached because GameObject.Find only returns active objects; without the
    /// cache, a hidden CameraAnchor1 could not be found to show it again.
    /// </summary>
    public void SetMainSceneShow(bool bShow)
    {
        if (mainCamera == null)
        {
            mainCamera = GameObject.Find("CameraAnchor1");
        }
        if (mainCamera != null)
        {
            mainCamera.SetActive(bShow);
        }
    }
    private GameObject mSceneEffect = null;
    private GameObject mSceneObj = null;
    /// <summary>
    /// Both objects are cached for the same reason as in SetMainSceneShow, since Find cannot locate
    /// them once they are deactivated.
    /// </summary>
    public void SetSceneActive(bool isShow)
    {
        if (mSceneObj == null)
        {
            mSceneObj = GameObject.Find("Scene");
        }
        if (mSceneObj != null) 
        {
            mSceneObj.SetActive(isShow);
        }
        if (mSceneEffect == null)
        {
            mSceneEffect = GameObject.Find("SeawayEffects");
        }
        if (mSceneEffect != null)
        {
            mSceneEffect.SetActive(isShow);
        }
    }
}
