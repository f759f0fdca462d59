using UnityEngine;

/// <summary>
/// 回顾模式
/// </summary>
public enum BackType
{
    select1,
    select2
}

#if DUPLICATE_DELEGATES // built from UiLabourInsBootyItem.cs and UI/UiLabourInsBootyDeItem.cs instead
/// <summary>
/// 点发送消息的委托
/// </summary>
public delegate void ClickSendMsg(int index);

public delegate void ClickXiangQing(int id, int index);
#endif

public enum ERenderEfficient
{
    High,
    Middle,
    Low,
}

/// <summary>
/// 新手的引导类型
/// </summary>
public enum GuideType
{
    ShowCard,
    MainCallCard,
    CallCardCoin,
    CallCardDiamond,
    MainInstance,
    InstanceIntoPass,
    InstanceDesc,
    GridSelectCard1,
    GridSelectCard2,
    GridStartBattle,
    GridRealStartBattle,
    WinBack,
    GridGuide1,
    GridGuide2,
    GridGuide3,
    GridGuide4,
    GridGuide5,
    InstanceLineupAdjustSecond,
    InstanceLineupSecond,
    WinBack1,
    InstanceBack2,
    MainHero1,
    HeroList1,
    CardSelectSkillTab,
    CardSkillup,
    CardSkillup2,
    CardSkillupBackListHero,
    CardSkillupBackInstance,
    InstanceLineupAdjust3,
    InstanceLineup3,
    InstanceQuickMenu,
    QuickMenuheroBtn,
    QuickMenuHeroList,
    CardQualityup,
    Talk1,
    CardQualityupBackListHero,
    CardQualityupBackInstance,
    InstanceBack3,
    MainTask,
    Task,
    TaskConFirm,
    TaskClose,
    QuickMenuHero2,
    MainHero2,
    HeroCall2,
    HeroCall2Talk,
    HeroCall2Talk1,
    HeroLevel1,
    HeroLevel2,
    HeroLevel3,
    GridSelectCard3,
    InstanceBack4,
    MainHero3,
    QuickMenuHeroList3,
    CardQualityup3,
    Talk2,
    CardQualityupBackListHero2,
    CardQualityupBackInstance2,
    InstanceBack5,
    MainHero4,
    QuickMenuHeroList4,
    Talk3,
    Talk4,
    InstanceBack6,
    MainGodAnimal,
    GodAnimalLevelup,
    GridInstanceSelectGodTab,
    GridInstanceSelectGod,
    GridInstanceBattleStart,
    InstanceElite,
    WinBackThird,
    /// <summary>
    /// Max marks the end of the list and gives the number of forced steps. New steps must go above
    /// it.
    /// </summary>
    Max
}

/// <summary>
/// 非强制引导类型
/// </summary>
public enum GuideNotForced
{
    /// <summary>
    /// None is 0, the default value, so it means no optional hint is active.
    /// </summary>
    None,
    Guide1,
    Guide2,
    Guide3,
    Guide4,
    Guide5,
    Guide6,
    Guide7,
    Guide8,
    Guide9,
    Guide10,
    Guide11,
    Guide12,
    Guide13,
    Guide14,
    FistCallAnimal,
    FistCallAnimal2,
    FistCallAnimal3,
    BattleAccelerate,
    BattleAccelerate1,
    BattleAccelerate2,
    BattleAccelerate3,
    BattleAccelerate4,
    BattleAccelerate5,
    BattleAccelerate6,
    BattleFail,
    Guide15,
    Guide16,
}

/// <summary>
/// 次级引导类型，用来辅助引导记录
/// </summary>
public enum GuideType2
{
    None,
    BattleFirst1,
    BattleFirst2
}

//看似不着边际的枚举
public enum PanelFromType
{
    Null,
    Card,
    Hero,
    GodAnimal,
    Bag,
    HeroTuiJian
}

/// <summary>
/// 队长状态机状态
/// </summary>
public enum CaptainState
{
    Idle,
    Run,
    Die
}
/// <summary>
/// 各个支付方式类型
/// </summary>
public enum PayType
{
    NormalPay,
    GooglePay,
    MolPay,
    MyCardPay,
    MolDPay
}

/// <summary>
/// 屏蔽玩家在一定操作内显示一些弹窗,参数用string，精度还可以，存档用string类型
/// </summary>
public enum PlayerPreName
{
    GridTrainLast1,
    GridTrainLast2,
    GridTrailLast1,
    GridTrailLast2,
    GridTrailLast3,
    GridInstancePutongLast,
    GridGodAnimalLast,
    GridArenaLast,
    SoundMusicBool,
    SoundEffectBool,    //声效的开与静音
    BattleSpeed,    //加速的切换
    BattleAuto, //自动战斗开关
    /// <summary>
    /// The trailing numbers in these comments match each entry's zero-based value.
    /// </summary>
    GridEscortLand,//陆地护送记录，12
    GridEscortShip, //海上护送记录，13
    GridFightKing,//玩家决斗，14
    GridLabourInstance,//秘境，15
    GridHeroTrainInstance,//英雄培养，16
    GridWorldBossAttack,//攻击世界BOSS，17
    GridWorldBossDefend,//过关斩将，18
}

// 元宝接口的错误码
public enum MESSBOX_FLAG
{
    /// <summary>
    /// These are distinct bits (1 and 16), so both can be combined in one int and tested
    /// separately.
    /// </summary>
    MB_CANCEL = 0x01,
    MB_CONFIRM = 0x10,
}

public interface IResource
{
    string URL { get; }
    /// <summary>
    /// WWW下载完成处理函数
    /// </summary>
    /// <param name="www"></param>
    void loadCompletedHandler(WWW www);

    /// <summary>
    /// 加载失败就调用这个函数
    /// </summary>
    void loadErrorHandler();
}

public enum ResourceLoadType
{
    Table,
    Text,
    Audio,
    Actor,
    Level,
    /// <summary>
    /// Max marks the end of the list and gives the number of load kinds. New kinds must go above
    /// it.
    /// </summary>
    Max,
}

/// <summary>
/// 渲染角度
/// </summary>
public enum RotationEnum
{
    Def,
    ToSin,
    ToCos
}

/// <summary>
/// 发布区
/// </summary>
public enum EReleaseVersion
{
    /// <summary>
    /// The order fixes each region's int value. Reordering changes any value already stored as an
    /// int.
    /// </summary>
    CHINA,	//简体
    MALAYSIA,	//繁体
    CHINATAIWAN,
    THAILAND,	//泰语
};


#region 英雄动作状态

public enum RabbitState
{
    IDLE, RUN
}

public enum DragonState
{
    IDLE, RUN
}

public enum CrowState
{
    IDLE, START, RUN, END
}
#endregion
