/*
 * Declares the network message callback delegates, the MsgId enumeration of acknowledgement ids,
 * and the BattlePveType list of battle modes. The callbacks differ in what they are given: a list
 * of MsgData, a raw response string, or a single JSON string. MsgId members are numbered by
 * position from ACK_DEF at 0, and MAX is placed last, so its value equals the number of ids before
 * it.
 */
using System.Collections.Generic;
namespace Net
{
    /// <summary>
    /// Takes a List&lt;MsgData&gt;, so one call can carry several decoded messages instead of just
    /// one.
    /// </summary>
    public delegate void MsgCallBackHandler(List<MsgData> jsonList);
    /// <summary>
    /// Takes the response as an undecoded string, for handlers that parse it themselves.
    /// </summary>
    public delegate void MsgCallBackHandlerStr(string strResponse);
    /// <summary>
    /// Takes one message as a JSON string.
    /// </summary>
    public delegate void MsgDataTrigger(string json);
    /// <summary>
    /// Every member's number comes from its position. Adding, removing or reordering a member
    /// therefore shifts the number of each member after it, MAX included. Any code that compares
    /// these values with numbers from elsewhere depends on this order staying fixed.
    /// </summary>
    public enum MsgId
    {
        /// <summary>
        /// ACK_DEF is 0, the enum's default value, and the unbroken run from here to ACK_PUSH_ID
        /// covers 0 to 141.
        /// </summary>
        ACK_DEF,
        ACK_ERROR,
        ACK_LOGIN,
        ACK_USER,
        ACK_CHAT_WHISPER,
        ACK_WORLD_CHAT,
        ACK_INSTANCE,
        ACK_COIN,
        ACK_LEVEL_AND_EXP,
        ACK_DIAMOND,
        ACK_VIGOUR,
        ACK_MAILS,
        ACK_READ_MAIL,
        ACK_DEL_MAIL,
        ACK_GET_QUEST,
        ACK_FINISH_QUEST,
        ACK_CARDS,
        ACK_QUEST_STATE,
        ACK_ITEM,
        ACK_CARD_STAR,
        ACK_CARD,
        ACK_DIAMOND_COIN,
        ACK_DIAMOND_VIGOUR,
        ACK_MAIL,
        ACK_FRIEND_STATE,
        ACK_NEW_CARD,
        ACK_ROLL_CARD,
        ACK_SHOP_STATE,
        ACK_TEAM_LEVEL,
        ACK_VIP,
        ACK_NEW_MAIL,
        ACK_ROLL_CARD_STATE,
        ACK_ROLL_CARD_CD,
        ACK_DAILY_TIMES,
        ACK_READ_MAILS,
        ACK_DEL_MAILS,
        ACK_IDLE_TIME,
        ACK_LOVE_TASKS,
        ACK_LOVE_TASK_FINISHED,
        ACK_LP,
        ACK_START_INSTANCE,
        ACK_LABOUR,
        ACK_LOVE_START_INSTANCE,
        ACK_LOVE_FINISH_INSTANCE,
        ACK_RAND_NICK,
        ACK_NEW_EQUIP,
        ACK_DEL_EQUIP,
        ACK_LOVE_ROLL_TIMES,
        ACK_UNLOAD_EQUIP,
        ACK_ON_EQUIP,
        ACK_CHANGE_HEADPORT,
        ACK_FIGHT_INFO,
        ACK_EMBATTLE,
        ACK_ARENA_TOP50,
        ACK_ARENA_PVP,
        ACK_ARENA_RAND,
        ACK_ARENA_START,
        ACK_ARENA_FINISH,
        ACK_EXPD_START,
        ACK_EXPD_STOP,
        ACK_EXPD_GETCHEST,
        ACK_EXPD_INFO,
        ACK_LABOUR_APPLY,
        ACK_LABOUR_ADDMEM,
        ACK_LABOUR_DEL,
        ACK_LABOUR_LIST,
        ACK_LABOUR_SET,
        ACK_LABOUR_MANAGE,
        ACK_EXPD_EMBATTLE,
        ACK_ARENA_UPDATE,
        ACK_TRIAL_REFTIMES,
        ACK_EXPD_SHOP,
        ACK_ARENA_SHOP,
        ACK_EXPD_SCORE,
        ACK_LABOUR_QUIT,
        ACK_ARENA_LOG,
        ACK_LABOUR_CLAIM,
        ACK_OTHER_ITEM,
        ACK_LABOUR_CHAT,
        ACK_LOVE_POWER,
        ACK_LOVE_METTLE,
        ACK_LOVE_CULTIVATION,
        ACK_LOVE_KNOWLEDGE,
        ACK_LOVE_EVENT,
        ACK_LOVE_LEVEL,
        ACK_LOVE_HOUSE,
        ACK_LOVE_GLAMOUR,
        ACK_BAG_EMPTY,
        ACK_CHAPTER_OPEN,
        ACK_ARENA_SCORE,
        ACK_LABOUR_ADD,
        ACK_LABOUR_REFUSE,
        ACK_TALENT_UP,
        ACK_QUEST_NEW,
        ACK_EVENT_NOTIFY,
        ACK_GOLDANDEXP_REFTIMES,
        ACK_OFFSET_CHANGE,
        ACK_ARENA_BUYTIME,
        ACK_HIGH_INSTANCE_REFTIMES,
        ACK_REFTIME_CHANGE,
        ACK_LABOUR_WORSHIP,
        ACK_HIGH_INSTANCE_RESET_TIMES,
        ACK_TEAM_LEVEL_UP,
        ACK_ARENA_HISTORY_TOP,
        ACK_SERVER_NOTIFY,
        ACK_CARD_TRANSFORM,
        ACK_WORLD_CHAT_LIST,
        ACK_LABOUR_CHAT_LIST,
        ACK_SHARE_ARENA_LOG,
        ACK_DAILY_RESET,
        ACK_PRIVILEGE,
        ACK_REST_EXP,
        ACK_VIP_LEVEL,
        ACK_GUIDE,
        ACK_LABOUR_WORSHIP_TIMES,
        ACK_DIAMOND_SKILLPOINT,
        ACK_SKILLPOINT,
        ACK_EVENT_SEVEN,
        ACK_STAR_PRIZE,
        ACK_ONE_TIME,
        ACK_QUEST_VALUE_NEW,
        ACK_SWEEP_RESULT,
        ACK_EVENT_CHECKIN,
        ACK_EVENT_CHECKIN_INFO,
        ACK_ONLINE_REWARD,
        ACK_EVENT_GROWTHFUND,
        ACK_EVENT_FIRSTCHARGE_GIFTS,
        ACK_PRODUCTS,
        ACK_LABOUR_COIN,
        ACK_LABOUR_SHOP,
        ACK_LABOUR_EXP,
        ACK_LABOUR_SKILL_UP,
        ACK_LABOUR_SKILL,
        ACK_RELATION,
        ACK_COMBO,
        ACK_CARD_QUALITY,
        ACK_CARD_FP,
        ACK_EQUIP_AGG_LEVELS,
        ACK_EQUIP_ENCHANT_PREVIEW,
        ACK_LOGIN_DAYS,
        ACK_SOULBOX,
        ACK_PUSH_ID,

        /// <summary>
        /// The KOF group carries on from 142, so ACK_KOF_FIGHT is 145.
        /// </summary>
        ACK_KOF_TOP,          //竞技场排行榜
        ACK_KOF_RAND,         //随机对手信息
        ACK_KOF_READY,        //准备对战
        ACK_KOF_FIGHT,        //获战果  

        /// <summary>
        /// The seaway ids run from 146 at ACK_SEAWAY_BOAT to 176 at ACK_SEAWAY_ISLAND_CHANGE.
        /// ACK_KOF_BUY_TIMES and the frame ids inside this run take numbers here too; for example,
        /// ACK_FRAME_NEW is 163.
        /// </summary>
        ACK_SEAWAY_BOAT,	//玩家当前目标
        ACK_SEAWAY_BOATS,	//周围玩家
        ACK_SEAWAY_BOAT_PVP,	//与玩家PK
        ACK_SEAWAY_ISLAND,  //更新海域岛屿信息
        ACK_SEAWAY_ISLANDMAP,   ///更新海图
        ACK_SEAWAY_LOG,      ///战报
        ACK_SEAWAY_LABOUR_GUARDS,   ///海盗守护者的队伍
        ACK_SEAWAY_LABOUR_GUARD_PVP,  //挑战海盗守护者
        ACK_SEAWAY_ROB_BOAT_START, //抢夺商船开始
        ACK_SEAWAY_ROB_BOAT_FINISH,  //抢夺商船结束
        ACK_SEAWAY_ISLAND_PVP_INFO, //玩家挑战海岛信息
        ACK_SEAWAY_ATTACK_ISLAND_START,  ///玩家挑战开始战斗
        ACK_SEAWAY_ATTACK_ISLAND_FINISH,
        ACK_SEAWAY_ISLAND_LEAVE,  ///玩家离开海岛
        ACK_SEAWAY_ISLAND_LOSE,  ///玩家被其他玩家攻下海岛
        ACK_SEAWAY_BOAT_ARRIVED,     ///被抢者商船到达目标
        ACK_KOF_BUY_TIMES,      //购买累计重置竞技场次数 
        ACK_FRAME_NEW,
        ACK_CHANGE_FRAME,
        ACK_KOF_RESULT,
        ACK_FRAME_EXPIRE,
        ACK_PURSUIT_SKILLS,
        ACK_EQUIP_UPSTAR,
        ACK_CARD_FPS,
        ACK_FRAME_USED,
        ACK_KOF_SELF_TOP,  ///查看自己排名
        ACK_SEAWAY_SHOP,    ///商店回应
        ACK_SEAWAY_COIN,    ///金币变化回应
        ACK_SEAWAY_CD_TIMES, ///CD和掠夺  
        ACK_SEAWAY_CAPTURE_ISLAND,//征讨岛屿 
        ACK_SEAWAY_ISLAND_CHANGE,  //海盗岛屿信息改变  

        /// <summary>
        /// Blank lines and comments do not affect numbering: ACK_VIP_SHOP is 177 and
        /// ACK_LABOUR_INSTANCE is 184.
        /// </summary>
        ACK_VIP_SHOP,   //永久商店
        ACK_LABOUR_DIG_TIMES, //挖矿次数	 
        ACK_LABOUR_BUY_DIG_TIMES, //购买挖矿次数	 
        ACK_LABOUR_GET_TREASURE,//挖宝  
        ACK_LABOUR_FOUND_TREASURE,	  ///宝藏发掘队列 
        ACK_LABOUR_TREASURE,     		   ///宝藏发掘队列 
        ACK_LABOUR_CD_TIMES,            //炼火CD和剩余次数 
        ACK_LABOUR_INSTANCE,         ///本期副本

        /// <summary>
        /// ACK_LABOUR_INSTANCE_CHAPTER is 185, even though blank lines surround it, and
        /// ACK_LABOUR_INSTANCE_FINISH further down is 191.
        /// </summary>
        ACK_LABOUR_INSTANCE_CHAPTER,       ///副本排名

        ACK_LABOUR_INSTANCE_LOOTS_LOG,   ///战报

        ACK_LABOUR_LITE_INSTANCE,   ///小副本

        ACK_EVENT_EXT_TIMES,    //更改可挑战次数
        ACK_LABOUR_INSTANCE_LOOTS_ORDER,      ///   刷新奖励

        ACK_LABOUR_INSTANCE_EMBATTLE,///返回阵型
        ACK_LABOUR_INSTANCE_FINISH,	//本期结算

        ACK_ARENA_FIGHT_SCORE,      //战力改变

        ACK_EVENT_VIPPKG,
        ACK_MONTH_CARD,

        ACK_EVENT_USECOIN,//金币消耗记录
        ACK_EVENT_USEDIAMOND,//钻石消耗记录
        ACK_EVENT_DIAMONDROLL,//钻石抽将记录

        /// <summary>
        /// ACK_CARNIVAL is 198, and ACK_EVENT_LIMITVIPCOUNTS at the end of this block is 208.
        /// </summary>
        ACK_CARNIVAL,       //嘉年华活动
        ACK_DAILYCHARGE,    /// 每日充值
        ACK_EVENT_LIMITDISCOUNT, /// 限时折扣
        ACK_FP_EVENT,       /// 战况历史；战力末位
        ACK_HISTORY_FP,     /// 历史最高战力
        ACK_FP_EVENT_TOP_LIST,  /// 战斗指数排行榜
        ACK_ORDER_REQUEST,   //黑市订单
        ACK_ARENA_POS,       //位置竞技场 0（没排名）1.2.3（冠亚军）
        ACK_CHEAT,           //作弊
        ACK_EVENT_LIMITVIPDISCOUNT,  //Vip限时折扣（迭代告示面额更改）
        ACK_EVENT_LIMITVIPCOUNTS,  //可领取的Vip限时折扣

        /// <summary>
        /// Single ids separated by blank lines still count on: ACK_CARD_ANIMALSTAR is 209,
        /// ACK_EVENT_RECHARGE 210, ACK_LABOUR_SKILLS 211 and ACK_VIP_SHOP_TRIGGER 212.
        /// </summary>
        ACK_CARD_ANIMALSTAR,  //圣童突破

        ACK_EVENT_RECHARGE, //限时充值

        ACK_LABOUR_SKILLS, //军团技能

        ACK_VIP_SHOP_TRIGGER, //vip商店购买触发信息

        /// <summary>
        /// The lucky-draw ids are 213 to 215.
        /// </summary>
        ACK_EVENT_LUCKDRAWINFO, //幸运抽奖信息
        ACK_EVENT_LUCKDRAW, //幸运抽奖记录
        ACK_EVENT_LUCKDRAWITEM, //某人幸运抽奖获奖

        /// <summary>
        /// The cnf event ids run from 216 to 222, ending with ACK_EVENT_CFGEVENTNOTIFY.
        /// </summary>
        ACK_EVENT_CNFUSECOIN, //cnf：金币消耗记录
        ACK_EVENT_CNFUSEDIAMOND, //cnf：钻石消耗记录
        ACK_EVENT_CNFRECHARGE, //cnf：累计充值
        ACK_EVENT_CFGEVENTINFO, //录制活动开启
        ACK_EVENT_FINESISTERINFO, //同人福利同人数据
        ACK_EVENT_FINESISTER, //同人福利
        ACK_EVENT_CFGEVENTNOTIFY,

        ACK_EQUIP_UPSTAR_NEED_DIAMOND, //装备升星需要钻石

        ACK_LOOP_NOTIFY,
        ACK_EVENT_OPENCFGEVENTACTIVE,
        ACK_EVENT_CFGLIMITITEM,
        ACK_EVENT_CFGDIAMONDROLL,

        /// <summary>
        /// ACK_EVENT_CFGDAILYRECHARGE is 228 and ACK_DROP_RATE is 231, just before the tower block.
        /// </summary>
        ACK_EVENT_CFGDAILYRECHARGE,
        ACK_CARD_FOSTER, //伙伴培养
        ACK_WORLD_BOSS_INFO,
        ACK_DROP_RATE, //掉率加成

        /// <summary>
        /// The tower and world boss ids run from 232 to 247, ending with ACK_TOWER_RANKREWARD.
        /// </summary>
        ACK_TOWER_INFO, //千层塔信息
        ACK_TOWER_START, //千层塔开始战斗
        ACK_TOWER_STOP, //千层塔退出战斗
        ACK_TOWER_EMBATTLE, //千层塔阵容
        ACK_TOWER_TOPDATA,  //千层塔排行榜
        ACK_TOWER_BOX,  //千层塔宝箱
        ACK_TOWER_BUFF,  //千层塔BUFF
        ACK_TOWER_BUFFCANCEL,  //千层塔BUFF替换
        ACK_TOWER_BUFFINFO,  //千层塔BUFF
        ACK_TOWER_SWEEPDONE,
        ACK_TOWER_SWEEPBOXDONE,
        ACK_TOWER_SWEEPBUFFDONE,
        ACK_WORLD_BOSS_INSTANCE_FINISH,  //世界boss打完了
        ACK_NEW_TOWER,       
        ACK_WORLD_BOSS_RANK_CHANGE,
        ACK_TOWER_RANKREWARD,  //千层塔排行榜领奖

        /// <summary>
        /// MAX equals 248, one past ACK_TOWER_RANKREWARD. Because the numbering has no gaps, every
        /// integer from 0 to 247 is a declared id, so MAX can size an array indexed by MsgId.
        /// </summary>
        MAX,
    }


    /// <summary>
    /// Numbered 0 to 8 by position, so DefType is the default value and GodAnimalType is 8.
    /// </summary>
    public enum BattlePveType
    {
        DefType,
        InstanceType,
        InstanceHighType,
        LoveType,
        ArenaType,
        CrusadeType, //依旧征途
        TrialType,//勇者试炼
        CoinAndExpType,//英雄训练
        GodAnimalType,//神兽战功
    }
}
