using UnityEngine;

namespace UI
{
    /// <summary>
    /// Identifiers for every screen and popup. Members with an explicit number keep it when lines
    /// are moved. Changing a number changes what any integer comparison or stored integer refers
    /// to. Two members given the same number compare equal and cannot be told apart at run time.
    /// </summary>
    public enum PanelID
    {
        /// <summary>
        /// Null is 0, so default(PanelID) and an unassigned field read as Null rather than as a
        /// real screen.
        /// </summary>
        Null = 0,
        LoadingPanel = 1,           // 登录前的loading界面
        MainPanel = 2,              // 主场景UI界面
        LoginPanel = 3,             // 登录界面
        FakeTextPanel = 4,          //画外音类界面
        SubtitlesPanel = 5,         //字幕loading界面

        EquipUpStar = 6,            // 装备升星
        EquipChangePanel = 7,       // 装备更改
		EquipResolve = 8,           // 装备分解
		
		EquipResolveInfo = 9,        // 装备分解信息
		EquipResolveFinish = 10,        // 装备分解信息

		EquipCheck = 11,            // 装备详情
		EquipQuery = 12,            // 装备图鉴
		EquipQueryDetail = 13,      // 装备图鉴详情

        HeroListPanel = 14,         //英雄卡牌收藏界面
        CardPanel = 15,             //卡牌升级界面

        CardQualityPanel = 16,      // 卡牌转化界面
       
        CardQualityTotalPanel = 17, // 卡牌符石转化面板
        CardAdvancedTips = 18,      // 卡牌转化提示面板

	
		UIChalengePanel = 19,
		PromptPanel = 20,
		PromptPanel2 = 21,
		PromptPanel3 = 22,
		PromptPanel4 = 23,
		promptPanelNew = 24,
		promptPanelQuit=25,
		BagPanel = 26,//原来背包界面
		BagSellPanel = 27,//背包出售
		LoveRewardPanel=28,
		LoveRewardTreasurePanel=29,  //宝匣物品内容查看界面
		DialogPanel = 30,            //剧情(战前)对话界面
		TaskPanel = 31,              // 日常任务
	    TaskRewardPanel = 32,        // 任务奖励

		InstancePanel = 33,					// 游历匣面板
		InstanceSweepPanel = 34,			// 扫荡界面
		InstanceDescPanel = 35,				// 关卡词条效果说明界面
		InstanceResetPanel = 36,			// 重置挑战次数面板

		GridEnemyCheck = 37,		// 查看敌方(99%废了)
		GridInstancePanel = 38,		// 一格 (界面属性界面)
		GridArenaDefendPanel = 39,	// 一格(竞技场防守小队界面)
		GridArenaAttackPanel = 40,	// 一格(竞技场进攻小队界面)
		GridCrusadePanel = 41,		// 一格(征伐界面)
		GridTrialPanel = 42,		// 一格(试炼)
		GridTrainPanel = 43,		// 一格(武魂仓)
		GridGodAnimalPanel = 44,	// 一格(神兽)
		GridEscortAttackLand = 45,	//一格(惊神录敌方陆)
		GridEscortAttackShip = 46,	//一格(惊神录敌方船)
        GridKofGrid = 47,           //宴飨殿 选人界面
		GridLabourInstance = 48,    //工会副本组队
		GridHeroTrain = 49,         //英雄武魂仓

	
        GridWorldBoss = 50,         // 一格 世界Boss界面
		GridWorldBossDefend = 51,	// 一格 世界Boss 防守队伍选择界面（华丽地淡出了游戏）
		GridQianCengTa = 52,        //千层塔界面

        BattlePanelClient = 53,     //原来战斗界面
        BattleKOFPanel = 54,
        BattleKOFPanelClient = 55,
        BattleWinPanel = 56,        //战斗胜利界面(占时废弃)
		BattleFailPanel = 57,		//战斗失败界面
		TrainWinPanel=58,	    //修炼石界面
		
		
      
        
		CallHeroPanel = 59,     //召唤英雄界面
		CallRewardPanel = 60,   //召唤宝匣面板

		
		GodPanel= 61,              //训练界面

		EmailPanel=62,		//邮件界面
		ExpedPanel = 63,        //惊神界面
		
		CrusadePanel=64,		//征掠界面
		CrusadeListPanel=65,	//征掠队伍列表界面
		CrusadeWinPanel=66,		//征掠战斗胜利界面
		CrusadeShopBuyPanel=67,	//征掠商店购买界面
		CrusadeShopRefPanel=68, //征掠商店刷新界面
		CrusadeRulePanel=69,    //征掠规则界面


		ShopPanel=70,           //商店界面
		ShopBuyPanel=71,        //商店购买界面
		ShopRefPanel=72,        //商店刷新界面
		VipShopPanel = 73,      //vip抢货界面
		ChangeToCoin=74,

		ChangeToVigour=75,
		VigourGoodsBuy=76,


		ChangeToSkillPoint=77,
		ChatPanel=78,
		BattleStartPanel=79,        //战斗开始面板
		TipsPanel=80,               //Tips

		LoadingRes = 81,            //资源加载的界面
		AccquireTalkPanel = 82,     //奇遇对话界面
		CallFailPanel = 83,         //唤魂失败界面

		StarSuccessPanel = 84,         //装备升星成功面板
		QualitySuccessPanel = 85,      //装备升级成功面板
		TeamInfoPanel = 86,         //阵容界面
		TeamNameRandomPanel = 87,   //阵容名字随机
		TeamNameHeadPanel = 88,     //阵容名补头
		TeamUpdatePanel = 89,       //阵容更新
		TeamExchangePanel = 90,     //阵容互换时确认页面
		RewardReceivePanel = 91,   //领奖界面


		ActivityPanel = 92,//活动界面
		ActivityDescPanel = 93,//活动副本玩法界面
		ActivityTipsPanel = 94,//活动副本次数提示界面
		ActivityMainScenePanel = 95,//活动场景
		ActivityTrainPanel = 96,//修炼石界面
		ActivityTrialPanel = 97,//英魂石界面
		ActivityGodAnimalPanel = 98, //神兽界面

		MailRewardPanel = 99,   //邮箱奖励面板
		InstanceBoxTips = 100, //关卡宝箱提示面板

		LabourPanel = 101,      //码头首页
		LabourMgrPanel = 102,   //会长页面
		LabourCreatPanel = 103,  //创建工会页面
		LabourLogPanel = 104,       //公会日志 
		LabourMgrApplyPanel = 105,   //审核申请列表
		LabourMgrPopPanel = 106,    //弹劾会长
		LabourMgrMemberPanel = 107,  //公会成员界面
		LabourMgrNoticePanel = 108, //工会宣言设置
		LabourMgrSetPanel = 109,        //工会设置
		LabourMgrIconPanel = 110, //图标设置面板
		LabourWorshipPanel = 111,    //膜拜界面
		LabourWorshipGetPanel = 112,   //膜拜获取奖励界面
		LabourSkillPanel = 113,     //码头技能界面
		LabourTreasurePanel = 114,//公会宝匣
		LabourTreasureCallReward = 115, //宝匣奖励界面
		LabourTreasureTips = 116, //宝匣说明界面
		LabourShopRefPanel = 117, //航海贸易商店刷新
		LabourShopBuyPanel = 118, //航海贸易商店购买二级弹出界面
		LabourInsMainPanel = 119,     //航海组队副本首页
		LabourInsChapter = 120,    //首页选择章节页面
		LabourInsBooty = 121,  //奖励界面
		LabourInsBootyDetail = 122, //奖励物品界面
		LabourInsDesc = 123,    //挑战说明界面
		LabourInsCount = 124,   //次数不足弹出页面
		LabourInsRank = 125,    //关卡排行界面
		LabourInsSupport = 126,  //助战列表
        LabourInsPersonalRew = 127,     //个人奖励
		LabourInsAllotRecordPanel = 128, //分配记录界面
        LabourInsBattleFinishPanel = 129,    //战斗结果界面
        LabourInsBattleFinishStatsPanel = 130,     //战报界面
        LabourInsRulePanel = 131,                   //奖励规则界面

		ArenaPanel = 132,           //竞技场界面
		ArenaTopPanel = 133,        //排行榜面板
		ArenaRulePanel = 134,       //竞技场规则界面
		ArenaRecordPanel = 135,     //竞技场战报页面
		
		ArenaPlayerInfoPanel = 136,  //玩家查看界面
		ArenaShopBuyPanel = 137,     //二级弹窗购买界面
		ArenaShopRefPanel = 138,    //刷新界面

		ArenaRewardPanel = 139, //赛季奖励界面

		ArenaWinPanel = 140,    //胜利界面
		ArenaRankRewardPanel = 141,     //排名奖励界面

		EffectCommonPanel = 142,       //通用的获取设置界面
		LoginSelectRolePanel = 143,             // 登录界面
		LoginSelectPanel = 144,		// 登录界面
		HeadTips = 145,         //头值说明提示
		ItemTips = 146,         //升级物品提示
		EquipTips = 147,         //装备提示
		LabelTips = 148,        //词条说明
		SkillTips = 149,         //英雄属性提示

		GainPanel = 150,    //满血奖励界面
		NoticePanel = 151,    //公告界面
		GetNewGodPanel = 152,    //获得新神灵界面
		
		GuidePanel = 153,       //诸神引导界面
		LoadingHttp = 154,       //等待提示符
		Login7Day = 155,       //7天奖励界面
		UnlockFunPanel = 156,       //解锁面板
		UnlockGodAnimal = 157,     //诸神兽解锁面板

		UISystemSetPanel=158,	//系统设置面板
		ShopSellPanel=159,      //闲水流森面板
		SelectServer = 160,      //选服务器界面
		UIQUIT = 161,
		UiStarRewardPanel=162,
		
		ReconnectionTipsPanel = 163, //重连提示面板
		VipPanel = 164,      //VIP面板
		TvPanel = 165,      //继续挑战面板
		SignPanel = 166,      //签到界面
		SignReward = 167,      //签到奖励界面
		OnlineRewardPanel = 168,   //在线领取奖励界面
        FirstRerchargePanel = 169,  //首次充值界面
		GrowthPanel = 170,      //成长基金

		LabourSkillChangePanel = 171,     //技能替换弹出页面
		LabourSkillUpPanel = 172,      //技能升级界面
		ComboPanel = 173,           //连击
		ActionPanel = 174,          //动作

		StartTitles = 175,   //开始界面背景字幕
        QuickMenu = 176,        //快捷系统名字表

		//大航海v11.8
		GreatRoute  = 177, //途经
		GreatMyIsland = 178, //我的岛屿
		GreatPlunder = 179, //攻掠
		GreatMyShip =180, //我的船
		GreatLuXian =181, //路线
		GreatZhenRongGrid = 182, //阵容养成页面
		GreatBoatDetail = 183, //船只情报界面
		GreatLabourConvoy = 184, //工会船队界面
		GreatMyBoatDefend = 185, //守船页
		GreatLog = 186, //战斗纪录页
		GreatRobIsland = 187, //掠夺别人
		GreatIslandRule = 188, //岛屿玩法界面
		GreatBoatRule = 189, //洗船玩法界面
		GreatNotice = 190, //航海告示界面
        GreatGetBoatReward = 191,    //获得新船标志界面
        GreatShopRefPanel = 192,    //刷新界面
        GreatShopBuyPanel = 193,    //二级弹窗购买界面
        GreatSelectWayTips = 194,   //二级弹窗选择路线界面
        GreatBattleWin = 195,   //战斗胜利界面

        //讨伐v11.8
        KOFMainPanel = 196,     //讨伐主界面
        KOFMatchingPanel = 197, //讨伐匹配界面
        KOFReadyPanel = 198,    //讨伐布阵准备界面
        KOFWinPanel = 199,      //讨伐战斗胜利界面
        KOFFailPanel = 200,     //讨伐战斗失败界面
        KOFRankPanel = 201,     //讨伐世界排行榜界面
        KOFRewardPanel = 202,   //讨伐奖励界面
        KOFRulePanel = 203,     //讨伐规则界面
        KOFDposLookPanel = 204, //敌方布阵查看界面
        KOFPromotionPanel = 205,    //讨伐晋级提示界面
        KOFPromotionBeforePanel = 206,      //讨伐晋级引导提示界面

		//v12.2
        SkillTalentRefreshPanel = 207, //英雄技能天赋刷新界面
        FrameTeamPanel = 208,       //英雄技能天赋刷新界面
    
		//12.5 
        CardBagLevelUpPanel = 209,
        CardLevelUpPanel = 210,
        GodLevelUpPanel = 211,

		//v13.0 
		VigourGoodsUsePanel = 212,


		//v13.3 
		VipShopBuyPanel = 213,
		VipShopRefPanel = 214,
		DiamondCallReward = 215,			//钻石召唤奖励宝箱
		CoinCallReward = 216,				//金币召唤奖励宝箱

		DiamondReward = 217,			//钻石奖励领取

		//C端福利面板
		CfDiamondRewardPanel = 218,			//钻石领取
		CfCoinRewardPanel = 219,			//铜钱无限领取
		CfRechargePanel = 220,			//充值
		DiamondRechargeTotal = 221,           //累计充值
		PayBack = 222,      //立即返还

        //狂欢大礼包相关面板
        CarnivalPanel = 223,  //狂欢
        CarnivalFinalRewardPanel = 224, //狂欢总奖励面板
        ZhanLiBiPin = 225, //战力比拼
        ZhanLiBiPinTips = 226,   //战力比拼tips显示


        MonthCardPanel = 227,		//月卡面板
		DailyPayPanel = 228,			//每日充值任务
        //超值礼包
        XianShiPanel = 229, //限时活动面板
        XianShiBuyPanel = 230, //购买界面
        
        FuLiReward = 231,

        ChooseHeroPanel = 232, //选择奖励英雄面板

        OpenSystemPanel = 233, //系统开启面板

        LimitVipPanel = 234, //限时VIP礼包面板
        GodTuPoPanel = 235, //突破面板
        GodUpStarPanel = 236, //神灵升星界面
        VipTishiPanel = 237,
        VipUpPanel=238,
        DialMain=239,
        
        // 转盘
        RewardBase = 240,   //通用奖励获取界面
        UIVipDrawPanel = 241, //vip周免奖励领取面板

        UIHighShopTip = 242, //王权商店按钮二级弹窗tips

        // 台湾登录主面板
        TwLoginMain = 243,
        // 台湾账户管理主面板
        TwAccountManager= 244,
        // 台湾账户绑定主面板
        TwAccountBind= 245,
        // 台湾绑定成功面板
        TwBindInfo= 246,
        // 台湾忘记密码面板
        TwForgetPwd= 247,
        // 台湾游戏内授权面板
        TwGameAgree= 248,
        // 台湾新用户注册面板
        TwRegister= 249,

        HeroTuJian = 250,//英雄图鉴界面
        ChatSelect = 251,
        LabourMainNew = 252,
        PaySelectPanel = 253,
        MlLoginMain= 254,
        XiMeiFuLi = 255,
        /// <summary>
        /// These three take their numbers from the member before them: CfGwelfare = 256,
        /// CfDiamondCall = 257, DuiHuan = 258. ThaiLoginMain is pinned to 259, so adding a member
        /// here without renumbering gives two names the same value, and removing one leaves a gap.
        /// </summary>
        CfGwelfare,
        CfDiamondCall,
        DuiHuan,
		ThaiLoginMain = 259,
		ThaiPaySelectPanel = 260,
        /// <summary>
        /// From here to the end the numbering is implicit and continues from ThaiPaySelectPanel =
        /// 260. For example, CfDailyPayPanel = 261, QianCengTaPanel = 262, CrusadeModeSelectPanel =
        /// 264, WorldBossMain = 266 and QCTRule = 274. Inserting a member anywhere in this run
        /// shifts every later value by one, so new members keep existing values only when added at
        /// the end.
        /// </summary>
        CfDailyPayPanel,
        QianCengTaPanel,              //千层塔主界面
        QianCengTaListPanel,          //千层塔查看上周排名界面
		CrusadeModeSelectPanel, 
        QianCengTaBuffPanel,
        WorldBossMain,                //世界Boss主界面
        WorldBossFinishPanel,         //世界Boss界面（整合了奖励+一些条件）
        QianCengTaGetReward,          //千层塔奖励界面
        QCTBuyReward,                 //购买千层塔奖励
        QCTHeroList,                  //千层塔英雄单能列表
        QCTSaoDang,                   //千层塔扫荡
        QCTSweepBuyBox,               //扫荡购买宝箱
        QCTTop,                       //千层塔Top
        QCTRule,                      //千层塔规则说明
    };

    /// <summary>
    /// Callback for a panel that has finished opening. user_data is typed as object, so a handler
    /// has to cast it back to whatever type the caller passed in.
    /// </summary>
    public delegate void PanelInitEnd(PanelBase panel, object user_data);

	/// <summary>
	/// Kind of reward, numbered 0 to 4. default(rewardType) is gold because gold is 0.
	/// </summary>
	public enum rewardType
	{
		gold=0,//金币
		exp = 1,//经验
		diamond = 2,//钻石
		wupin = 3,//物品
		tili = 4,//体力
	}

	/// <summary>
	/// Features unlocked during progression. Each value is explicit, so its meaning does not depend
	/// on its position.
	/// </summary>
	public enum SystemUnlockType
	{
		/// <summary>
		/// None is 0, so an unassigned field reads as no feature.
		/// </summary>
		None = 0,
		GodSystemOpen = 1,//神灵系统
		BagOpen = 2,//背包
		ActivityOpen = 3,//活动
		ArenaOpen = 4,//竞技场
		HighInstanceOpen = 5,//精英副本
		TrainOpen = 6,//领悟
		GodSrtengthOpen = 7,//神灵强化
		GodInstanceOpen = 8,
		ShopOpen = 9,
		TrialOpen = 10,
		LabourOpen = 11,
		ExpedOpen = 12,
		EquipOpen = 13,
		SeawayInstanceOpen = 14,
		KOFOpen = 15,
		EquipStarOpen = 16,
		EquipDecomposeOpen = 17,
		AutoBattleOpen = 18,
		CardTalent = 19,//神灵天赋
        WorldBoss = 20,
        QianCengT = 21,    // 千层塔
    }

	/// <summary>
	/// Kind of condition that unlocks a feature. None is 0, so an unassigned condition reads as
	/// None.
	/// </summary>
	public enum UnlockType
	{
		None = 0,
		Level = 1,						// 解锁达到等级
		Instance = 2,					// 解锁达到试炼
		/// <summary>
		/// LvAndIns requires both the level and the trial to be reached. Its value 3 equals Level |
		/// Instance numerically, though the enum is not marked Flags.
		/// </summary>
		LvAndIns = 3,					// 既需要到达等级也要到达试炼
	}


    /// <summary>
    /// Kind of equipment upgrade. The numbering is implicit, with Strength = 0 and UpStar = 1. So
    /// default(UpEquipType) is Strength, and inserting a member before UpStar changes UpStar's
    /// value.
    /// </summary>
    public enum UpEquipType
    {
        Strength,
        UpStar,
    }
   
}

#region 商店类型
namespace UI
{
    /// <summary>
    /// 商店类型
    /// </summary>
    public enum ShopType
    {
        /// <summary>
        /// 普通商店
        /// </summary>
        PuTong = 0,
        /// <summary>
        /// 竞技场
        /// </summary>
        JingJiChang = 1,
        /// <summary>
        /// 公会
        /// </summary>
        GongHui,
        /// <summary>
        /// 乙级征伐
        /// </summary>
        YiJi,
        /// <summary>
        /// 惊神录
        /// </summary>
        Seaway,
        /// <summary>
        /// 讨伐
        /// </summary>
        GaoJi,
        /// <summary>
        /// Null is numbered implicitly after GaoJi, which makes it 6. It is not the default:
        /// default(ShopType) is PuTong (0). Adding a shop type before Null moves Null to 7, and
        /// GongHui through GaoJi likewise depend on their position after JingJiChang = 1.
        /// </summary>
        Null,
    }
}
#endregion
