/*
 * Client data model for a player's saved state and the messages that update it. Player is the root
 * object, holding currencies, levels and one sub-object or dictionary per feature. Many NetMsg
 * types below carry the same members as one of those sub-objects: ArenaUpdate repeats fields of
 * Arena and TopData, and ResetCDTimes carries Player's DailyCDS and DailyTimes types. Some types,
 * such as Event, Other and ArenaPosReward, derive from NetMsg yet are also held inside Player or
 * Arena, so one shape serves as both stored state and message. A second namespace block adds login
 * and channel records, several marked [Serializable], some using public fields instead of
 * properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BattleClient;
namespace Net.Data
{
    /// <summary>
    /// Nothing here creates the nested objects. The empty constructor leaves every reference-typed
    /// property null and every number 0 or false until a caller or deserializer assigns it, so code
    /// reading, say, Player.Arena.Shop must expect nulls on a fresh instance.
    /// </summary>
    public class Player
    {
        public Player() { }
        public string Uid { get; set; }
        public string Sid { get; set; }
        public string Version { get; set; }
        public string PushId { get; set; }
        public User User { get; set; }
        public Vigour Vigour { get; set; }
        public SkillPoint SkillPoint { get; set; }
        /// <summary>
        /// Coin is long while Diamond and the experience values are int, so a coin total above
        /// 2,147,483,647 fits but a diamond count that large would not.
        /// </summary>
        public long Coin { get; set; }
        public int Diamond { get; set; }
        public int HistoryFp { get; set; }
        public int Vip { get; set; }
        public int VipExp { get; set; }
        public int VipGMExp { get; set; }
        public int TeamExp { get; set; }
        public int TeamLevel { get; set; }
        public int TeamPreLevel { get; set; }
        /// <summary>
        /// Friends is keyed by string, whereas Cards and Product are keyed by int.
        /// </summary>
        public Dictionary<string, Friend> Friends { get; set; }
        public Instance Instance { get; set; }
        public Quest Quest { get; set; }
        public Bag Bag { get; set; }
        public long LastLoginTime { get; set; }
        public Dictionary<int, Card> Cards { get; set; }
        public DailyTimes DailyTimes { get; set; }
        public DailyCDS DailyCDS { get; set; }
        /// <summary>
        /// A plain int array; Arena.DefenseEmbattle and Expd.Embattle are separate properties of
        /// the same int array type.
        /// </summary>
        public int[] Embattle { get; set; }
        /// <summary>
        /// Shop, VIPShop and ExpdShop are three properties of one Shop type, and Arena, Labour and
        /// Seaway each hold a further Shop of their own.
        /// </summary>
        public Shop Shop { get; set; }
        public Shop VIPShop { get; set; }
        public long ServerTime { get; set; }
        public Love Love { get; set; }
        public Labour Labour { get; set; }
        public Mail Mail { get; set; }
        public Expd Expd { get; set; }
        public Arena Arena { get; set; }
        public Shop ExpdShop { get; set; }
        public int ExpdScore { get; set; }
        public Privilege Privilege { get; set; }
        public GuideData Guide { get; set; }
        public Event Event { get; set; }
        public Other Other { get; set; }
        public OneTime OneTime { get; set; }
        public Dictionary<int, int> Product { get; set; }
        public BattleDataClient Battle { get; set; }
        public Kof Kof { get; set; }
        public Achievement Achievements { get; set; }
        public Seaway Seaway { get; set; }
        public Ext Ext { get; set; }
        public int OpenTime { get; set; }
        public Tower Tower { get; set; }
    }

    /// <summary>
    /// Public fields rather than properties. On a new instance the ints are 0 and the three arrays
    /// are null, and no length is enforced between Value, TempValue and Times.
    /// </summary>
    public class CardFoster
    {
        public int Level;
        public int[] Value;
        public int[] TempValue;
        public int[] Times;
        public int Item;
        public int Coin;
        public int Diamond;
    }

    /// <summary>
    /// Public fields pairing a Netcode value with an int id and an int array.
    /// </summary>
    public class FostValues
    {
        public Netcode NetCode;
        public int Id;
        public int[] Values;
    }

    public class Ext
    {
        public Ext() { }

        /// <summary>
        /// Maps an int key to an int value; LabourTreasure and LabourChapter sit beside it as a
        /// plain flag and number.
        /// </summary>
        public Dictionary<int, int> ExtTimes { get; set; }

        public bool LabourTreasure { get; set; }

        public int LabourChapter { get; set; }

        /// <summary>
        /// Open and close times share the Int64 type, so they can be compared or subtracted without
        /// conversion.
        /// </summary>
        public Int64 WorldBossOpenTime { get; set; }
		public Int64 WorldBossCloseTime { get; set; }

    }

    public class Achievement
    {
        public Achievement() { }
        //头相框：key-头相框ID，value-获取时间
        public Dictionary<int, long> Frames { get; set; }
        //已使用的头像框数量！历史遗留问题，起到streamcontent作用！不删除了
        public string UsedFrames { get; set; }
        /// <summary>
        /// Sits beside the string UsedFrames as a separate property, and neither is derived from
        /// the other in this code.
        /// </summary>
        public Bit.BitSet UsedFramesBit { get; set; }
    }

    public class Privilege
    {
        public Privilege()
        {
        }

        public MonthCard MonthCard { get; set; }
    }

    /// <summary>
    /// Stored arena state: counters and cooldown at the top level, the player's own ranking row in
    /// TopData, and its own Shop and position reward.
    /// </summary>
    public class Arena
    {
        public Arena()
        {
        }

        public Int32 AddValue { get; set; }	// 玩家当前积分
        public Int32[] DefenseEmbattle { get; set; }	// 防守阵容
        public Int32 DailyTimes { get; set; }	// 每日免费挑战次数
        public Int32 BuyTimes { get; set; }		// 购买次数游戏币
        public Int64 FailCD { get; set; }	// 挑战失败CD
        public Int32 Value { get; set; }			//排名积分
        public TopData TopData { get; set; }
        public Shop Shop { get; set; }
        public ArenaPosReward Reward { get; set; }

       
    }

    /// <summary>
    /// Derives from NetMsg yet is also held in Arena.Reward, so the same shape is both a stored
    /// field and a message.
    /// </summary>
    public class ArenaPosReward : NetMsg
    {
      public ArenaPosReward() { }
      public int CoinCount { get; set; }
      public int DiamondCount {get;set;}
      public UInt32 Bit { get; set; }    
    }

    /// <summary>
    /// LastPosTime, WinTimes, HistoryTop, LastTop, Position and LastGainValue match TopData by name
    /// and type. FailCD, DailyTimes, Value, DefenseEmbattle and BuyTimes match Arena, so one
    /// message carries fields for both objects.
    /// </summary>
    public class ArenaUpdate : NetMsg
    {
        public ArenaUpdate() { }
        public int LastPosTime { get; set; }
        public int WinTimes { get; set; }
        public int HistoryTop { get; set; }
        public Int64 FailCD { get; set; }
        public int LastTop { get; set; }
        public int Position { get; set; }
        public int DailyTimes { get; set; }
        public int Value { get; set; }
		public Int32 LastGainValue { get; set; }
        public int[] DefenseEmbattle { get; set; }
        public int BuyTimes { get; set; }
    }

    public class ArenaLog : NetMsg
    {
        public ArenaLog() { }
        /// <summary>
        /// A List rather than an array, unlike the other arena messages, so entries can be added or
        /// removed in place.
        /// </summary>
        public List<ArenaLogItem> Logs { get; set; }
    }

    /// <summary>
    /// Carries only the two Arena counters of the same names, DailyTimes and BuyTimes.
    /// </summary>
    public class ArenaAddTimes : NetMsg
    {
        public ArenaAddTimes() { }
        public int DailyTimes { get; set; }
        public int BuyTimes { get; set; }
    }

    /// <summary>
    /// Each entry stores both sides' display data flat, with Self and Target copies of nick, head,
    /// sex and level, and keeps the battle record in PvpCache. IsWin and IsAttacker are separate
    /// flags, so a won defence is IsWin true with IsAttacker false.
    /// </summary>
    public class ArenaLogItem
    {
        public ArenaLogItem() { }
        public long Time { get; set; }
        public PVPServerBattleData PvpCache { get; set; }
        public bool IsWin { get; set; }
        
        public string SelfNick { get; set; }
        public int SelfHead { get; set; }
        public int SelfSex { get; set; }
        public int SelfLevel { get; set; }
        public string TargetNick { get; set; }
        public int TargetHead { get; set; }
        public int TargetSex { get; set; }
        public int TargetLevel { get; set; }
        public int DiffPos { get; set; }
        public bool IsAttacker { get; set; }
    }

    /// <summary>
    /// Expedition state. CardsInfo maps an int key to one ExpdCardsInfo, while EnemyCardsInfo is an
    /// array of such maps, a separate dictionary for each array element, kept next to the
    /// EnemyCards array.
    /// </summary>
    public class Expd
    {
        public Expd()
        {
        }
        //当前进度
        public Int32 Progress { get; set; }
        //卡片信息
        public Dictionary<int, ExpdCardsInfo> CardsInfo { get; set; }
        //敌方卡片
        public ExpdEnemyCards[] EnemyCards { get; set; }

        //敌方阵容卡片信息
        public Dictionary<int, ExpdCardsInfo>[] EnemyCardsInfo { get; set; }
        //上阵卡片
        public Int32[] Embattle { get; set; }
        //是否为困难模式
		public bool HardMode {
			get;
			set;
		}
    }
    public class ExpdCardsInfo
    {
        public ExpdCardsInfo() { }
        //上次战斗之后的血和蓝
        public Int32 Hp { get; set; }
        public Int32 Mp { get; set; }
    }

    /// <summary>
    /// Has the same eight properties with the same types as PvpData, yet is a distinct class, so a
    /// PvpData value cannot be assigned to it and must be copied member by member.
    /// </summary>
    public class ExpdEnemyCards
    {
        public ExpdEnemyCards() { }
        public int Pid { get; set; }
        public int Head { get; set; }
        public int Frame { get; set; }
        public int Sex { get; set; }
        public String Nick { get; set; }
        public int TeamLevel { get; set; }
        public String Labour { get; set; }
        public Card[] Cards { get; set; }
    }
    //重置远征
    public class ExpdResetmsg : NetMsg
    {
        /// <summary>
        /// Wraps a whole Expd, the same type as Player.Expd.
        /// </summary>
        public ExpdResetmsg() { }
        public Expd Expd { get; set; }
    }

    public class PVEBattleClientFinishMsg : NetMsg
    {
        public PVEBattleClientFinishMsg() { }
        public int InstanceId { get; set; }
        public PVEBattleResultData Result { get; set; }
    }

    /// <summary>
    /// PvpStruct uses PVPServerBattleData, the same type that ArenaLogItem stores as PvpCache.
    /// </summary>
    public class PVPBattleClientStartMsg : NetMsg
    {
        public PVPBattleClientStartMsg() { }
        public PVPServerBattleData PvpStruct { get; set; }
        public PVPBattleResultData Result { get; set; }
    }

    public class ExpdBattleFinishMsg : NetMsg
	{
		public ExpdBattleFinishMsg() {}
		/// <summary>
		/// Winbattle is spelled differently from BattleWin in ArenaBattleFinish, so the two result
		/// flags don't share a name.
		/// </summary>
		public Boolean Winbattle { get; set; }	// 是否胜利
		public int Progress { get; set; }	
        
	}

    /// <summary>
    /// Members is keyed by long and Applyers by int; Coin is Int64, the same width Player uses for
    /// its coins.
    /// </summary>
    public class Labour
    {
        public Labour()
        {
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int DailyWorship { get; set; }
        public int WorshipIncome { get; set; }
        public int MaxLimit { get; set; }
        public LabourLog[] Log { get; set; }
        public string Claim { get; set; }
        public Dictionary<long, LabourMember> Members { get; set; }
        public Dictionary<int, LabourApplyer> Applyers { get; set; }
        public Int64 CreateDate { get; set; }
        public Int32 Icon { get; set; }
        public Int32 LvlLimit { get; set; }
        /// <summary>
        /// A Byte, so it only holds 0 to 255.
        /// </summary>
        public Byte Require { get; set; }
        public Int64 Coin { get; set; }
        public Int32 Exp { get; set; }
        public Int32 Level { get; set; }
        public Shop Shop { get; set; }
        //下面的东西是用于军团修炼相关的服务器使用的字段，客户端不直接接触
        public Int32 LabourSkill { get; set; }
        public Int32 DailySkillChangeTimes { get; set; }
        public Int32 DailySkillDevTimes { get; set; }
        public Dictionary<Int32, Int32> Skills { get; set; }
        public Dictionary<Int32, Int32> SkillsExp { get; set; }
        public LabourTreasure Treasure { get; set; }	// 军团宝藏
        public Int32 DailyDigTimes { get; set; }		// 每日挖出已有宝藏次数
        public Int32 DailyDigBuyTimes { get; set; }		// 每日购买挖宝次数
        public bool IsGetTreasure { get; set;}
        
        /// <summary>
        /// Instance and InstanceData are separate properties of different types, LabourInstance and
        /// LabourLiteInstance.
        /// </summary>
        public LabourInstance Instance {get;set;}   //军团副本

        public LabourLiteInstance InstanceData { get; set; }
        public Int32[] TreasureDigLog {get;set;}
        
        public int CurrentChapter { get; set; } //当前章节
    }

    // 增加军团经验
    public class LabourExp : NetMsg
    {
        public LabourExp() { }
        public int Value { get; set; }
    }

    // 创建军团
    public class LabourAdd : NetMsg
    {
        public LabourAdd() { }
        public int Id { get; set; }
        public string Name { get; set; }
    }

    //军团技能改变
    public class LabourSkillChange : NetMsg
    {
        /// <summary>
        /// Same Id, Value and Value2 shape as VipMsg and QualityValue.
        /// </summary>
        public LabourSkillChange() { }
        public int Id { get; set; }
        public int Value { get; set; }
        public int Value2 { get; set; }
    }

    //军团技能升级
    public class LabourSkillUp : NetMsg
    {
        public LabourSkillUp() { }
        public int Value { get; set; }
        public int Value2 { get; set; }
    }

    //军团技能开放
    public class LabourSkillOpen : NetMsg
    {
        public LabourSkillOpen() { }
        /// <summary>
        /// IDs and Exps use the same int-to-int map type as Labour.Skills and Labour.SkillsExp.
        /// </summary>
        public Dictionary<int, int> IDs { get; set; }
        public Dictionary<int, int> Exps { get; set; }
    }

    //随机名称
    public class RandNick : NetMsg
    {
        public RandNick() { }
        public string Nick { get; set; }
    }

    //免费金币召唤
    public class FreeGoldRoll : NetMsg
    {
        public FreeGoldRoll() { }
        /// <summary>
        /// FreeDiamondRoll carries the same Int64 CDTime but no Times count.
        /// </summary>
        public Int64 CDTime { get; set; }
        public int Times { get;set ;}
    }

    //免费钻石召唤
    public class FreeDiamondRoll : NetMsg
    {
        public FreeDiamondRoll() { }
        public Int64 CDTime { get; set; }
    }

    /// <summary>
    /// Declares no members, so it carries only what BaseNetData carries; InstanceStarMsg does the
    /// same.
    /// </summary>
    public class Diamond : BaseNetData
    {

    }

    public class NetLabourTreasure : NetMsg
    {
        public NetLabourTreasure() { }
        /// <summary>
        /// The same LabourTreasure type as Labour.Treasure.
        /// </summary>
        public LabourTreasure Treasure { get; set; }
    }

    public class TaskNew : NetMsg
    {
        public TaskNew() { }
        public Int32[] Value { get; set; }
    }

    public class InstanceResetTime : NetMsg
    {
        public InstanceResetTime(){}
        public int Value{get;set;}  //下次重置副本时间
    }

    /// <summary>
    /// Old and new team level travel together, so a jump from 5 to 7 arrives as OldTeamLevel 5 and
    /// NewTeamLevel 7 in one message. AddVigour and CurVigour are separate ints beside them.
    /// </summary>
    public class TeamUpdate : NetMsg
    {
        public TeamUpdate() { }
        public Int32 OldTeamLevel { get; set; }
        public Int32 NewTeamLevel { get; set; }
        public Int32 AddVigour { get; set; }
        public Int32 CurVigour { get; set; }
    }

    public class ArenaHistoryTop : NetMsg
    {
        public ArenaHistoryTop() { }
        public Int32 CurPos { get; set; }
        public Int32 Diff { get; set; }
        public Int32 Diamond { get; set; }
    }
	
	public class ChatBaseData : NetMsg
    {
		/// <summary>
		/// A public field, not a property, unlike most message members in this file.
		/// </summary>
		public ChatData[] ChatList;
		public ChatBaseData() {}
	}
	
	/// <summary>
	/// All public fields; ID and PID are Int64, while Frame and the lowercase type are int.
	/// </summary>
	public class ChatData {
		public Int64 ID;
		public Int64 PID;
		public Int32 Sex;
		public String Nick;
		public Int32 HeadPort;
		public Int32 TeamLevel;
		public Int32 Vip;
		public Byte Professtion;
		public Int64 Timestamp;
		public String Content;
        public int Frame;
		public int type;
	}
    public class GmPribilege : NetMsg
    {
        public GmPribilege() { }
        public Privilege Privilege { get; set; }
    }

    /// <summary>
    /// Has no members of its own, so it carries only what NetMsg carries.
    /// </summary>
    public class DailyReset : NetMsg
    {
        public DailyReset() { }
    }

    /// <summary>
    /// Bundles the same DailyCDS and DailyTimes types that Player holds.
    /// </summary>
    public class ResetCDTimes : NetMsg
    {
        public ResetCDTimes() { }
        public DailyCDS CD { get; set; }
        public DailyTimes Times { get; set; }
    }

    public class ReturnRemainExp : NetMsg
    {
        public ReturnRemainExp() { }
        public Int32 Exp { get; set; }
    }

    public class GuideData
    {
        public GuideData() { }
        public Int32 Sequeue { get; set; }
        public Int32 Separate { get; set; }
        public Int32 OpenFunc { get; set; }
        public Int32 ClickFunc { get; set; }
    }

    public class GuideMsg : NetMsg
    {
        public GuideMsg() { }
        public GuideData Guide { get; set; }
    }

    /// <summary>
    /// Derives from NetMsg while also held in Player.Event. The RewardRecord properties share one
    /// Count plus Bit shape, and the DailRewardRecord ones add Num and RetTime. LimitItemCount is
    /// two-level: an outer int key picks an inner int-to-int map.
    /// </summary>
    public class Event : NetMsg
    {
        public Event() { }
        public Int32 SevenLogin { get; set; }
        public UInt32 MonthCheckIn { get; set; }
        public OnlineReward OnlineReward { get; set; }
        public Roulette Roulette { get; set; }
        //定时礼包数据
        public UInt32 GrowthFund { get; set; }
        public UInt32 VipGift { get; set; }
        public Dictionary<int, int> Carnivals { get; set; }
        
        //通用奖励数据
        public RewardRecord UseCoin { get; set; }
        public RewardRecord AllCharge { get; set; }
        public RewardRecord UseDiam { get; set; }
        public RewardRecord DiamRoll { get; set; }
        //官网摇奖奖励
        public RewardRecord CnfUseCoin { get; set; }
        public RewardRecord CnfUseDiamond { get; set; }
        public RewardRecord CnfRecharge { get; set; }
        public RewardRecord CnfDiamondRoll { get; set; }
        //天降美女
        public Int32 CnfFineSister { get; set; }
        //充值送元宝
        public DailRewardRecord DailyReward { get; set; }
        //官网每日充值
        public DailRewardRecord CnfDailyRecharge { get; set; }
        //通用数据
        public Dictionary<int, Dictionary<int, int>> LimitItemCount { get; set; }
        public Int32 LimitItemDay { get; set; }
        public Dictionary<int, int> FPRewards { get; set; }
        public Dictionary<int, int> LimitItemVIPCount { get; set; }
    }

    public class RewardRecord
    {
        public RewardRecord() { }
        public Int32 Count { get; set; }
        public UInt32 Bit { get; set; }
    }

    public class DailRewardRecord
    {
        public DailRewardRecord() { }
        public Int32 Count { get; set; }
        public Int32 Num { get; set; }
        public UInt32 Bit { get; set; }
        public Int64 RetTime { get; set; }
    }

    /// <summary>
    /// Same Count, Num and Bit members as DailRewardRecord, without RetTime.
    /// </summary>
    public class DailyPayData : NetMsg
    {
        public DailyPayData() { }
        public int Count { get; set; }
        public int Num { get; set; }
        public UInt32 Bit { get; set; }
    }

    // 月卡
    public class NetMonthCard : NetMsg
    {
        public NetMonthCard() { }
        public MonthCard Month { get; set; }
    }

    /// <summary>
    /// Two parallel tiers, Normal and High, each with its own got flag, start time and end time;
    /// all times are Int64.
    /// </summary>
    public class MonthCard
    {
        public MonthCard() { }
        public Boolean IsNormalGot { get; set; }
        public Boolean IsHighGot { get; set; }
        public Int64 NormalStartTime { get; set; }
        public Int64 HighStartTime { get; set; }
        public Int64 NormalEndTime { get; set; }
        public Int64 HighEndTime { get; set; }
    }

    public class Other : NetMsg
    {
        public Other() { }
        public int LoginDays { get; set; }
        public Int64 LastLogoutTime { get; set; }
    }

    public class InstanceStarMsg : BaseNetData 
    {
        public InstanceStarMsg() { }
    }

    /// <summary>
    /// Derives from BaseNetData rather than NetMsg, unlike most wrappers here, while wrapping the
    /// same OneTime type that Player holds.
    /// </summary>
    public class OneTimeMsg : BaseNetData
    {
        public OneTimeMsg() { }
        public OneTime OneTime { get; set; }
    }
    public class OneTime
    {
        public Boolean FirstPayRollDone { get; set; }
		public Boolean FirstPayRollTenDone { get; set; }
        public Boolean FirstChargeDone { get; set; }
        /// <summary>
        /// Unsigned, so it cannot go below 0; the Boolean flags beside it all start false.
        /// </summary>
        public uint RollDiamondOnceCardStepLeft { get; set; }
        public Boolean GuideSelectRollDone { get; set; }
        public Boolean FirstSoulBoxTenDone { get; set; }
        
        //远征boss
        public Boolean DefeatExpdBoss { get; set; }
        //远征困难boss
        public Boolean DefeatExpdHardBoss { get; set; }
    }

    public class Product : NetMsg
    {
        public Product() { }
        public Dictionary<int, int> Products { get; set; }
    }

    public class VipMsg : NetMsg
    {
        public VipMsg() { }
        public int Id { get; set; }
        public int Value { get; set; }
        public int Value2 { get; set; }
    }

    /// <summary>
    /// Maps an int key to one SweepResultSingle.
    /// </summary>
    public class SweepResult : NetMsg
    {
        public SweepResult() { }
        public Dictionary<int, SweepResultSingle> Result { get; set; }
    }

    /// <summary>
    /// Property names are lowercase, unlike those of SweepResult and most other types here.
    /// </summary>
    public class SweepResultSingle
    {
        public SweepResultSingle() { }
        public int coin { get; set; }
        public int exp { get; set; }
        public Dictionary<int, int> item { get; set; }
        public Equip[] equip { get; set; }
    }

    public class SignDayMsg : NetMsg
    {
        public SignDayMsg() { }
        public SignDayData[] CheckInfo { get; set; }
    }

    public class SignDayData
    {
        public SignDayData() { }
        public Int32 Mon { get; set; }
        public Int32 Day { get; set; }
        public Int32 Type { get; set; }
        public Int32 ItemId { get; set; }
        public Int32 Count { get; set; }
        public Int32 DoubleLevel { get; set; }
    }

    public class OnlineReward
    {
        public OnlineReward() { }
        //在线开始时刻
        public Int64 BeginTime { get; set; }
        //在线总时刻，每日重置
        public Int64 OnlineTime { get; set; }
        //当日已领取
        public Int32 Step { get; set; }

    }

    public class Roulette
    {
        public Roulette() { }
        public Int32 Index { get; set; }
    }

    /// <summary>
    /// Adds Times to the single Index that Roulette carries.
    /// </summary>
    public class RouletteId
    {
        public RouletteId() { }
        public Int32 Index { get; set; }
        public Int32 Times { get; set; }
    }

	/// <summary>
	/// Three display strings per entry; RoulItemInfoNet sends them as an array.
	/// </summary>
	public class RoulItemInfo
	{
		public RoulItemInfo() {}
		public string ItemName{get;set;}
		public string IconGroup{get;set;}
		public string Icon{get;set;}

	}
    public class RoulItemInfoNet : NetMsg
    {
        public RoulItemInfoNet() { }
        public RoulItemInfo[] Info { get; set; }
    }

    public class OnlineRewardMsg : NetMsg
    {
        public OnlineRewardMsg() { }
        public OnlineReward OnlineReward { get; set; }
    }

    public class GrowthData : NetMsg
    {
        public GrowthData() { }
        public UInt32 Value { get; set; }
    }

    public class SevenDayData : NetMsg
    {
        public SevenDayData() { }
        public UInt32 Id { get; set; }
    }
    public class FirstCharge : NetMsg
    {
        public FirstCharge() { }
        public GiftsFirstCharge[] Gifts { get; set; }
    }

    public class GiftsFirstCharge
    {
        public GiftsFirstCharge() { }
        public Int32 Type { get; set; }
        public Int32 ItemId { get; set; }
        public Int32 Count { get; set; }
    }

    /// <summary>
    /// Held by Player.Battle, pairing a string ComboLog with a Bit.BitSet.
    /// </summary>
    public class BattleDataClient
    {
        public BattleDataClient() { }
        public string ComboLog { get; set; }
        public Bit.BitSet BattleBytes { get; set; }
    }

    /// 头相框获取在线检测
    public class QualityValue : NetMsg
    {
        public QualityValue() { }
        public Int32 Id { get; set; }
        public Int32 Value { get; set; }
        public Int32 Value2 { get; set; }
    }
}

//网络通讯通知
            
namespace Net.Data
{
	
	/// <summary>
	/// Auto-properties under [Serializable]; State is an int and IsPay a Boolean, both 0 or false
	/// until set.
	/// </summary>
	[Serializable]
	public class ChannelInfo{
		public String ID{get;set;}
		public String Name{get;set;}
		public String Address{get;set;}
		public Int32 State{get;set;}
		public int MinAPKVer{get;set;}//最小版本，低于这个版本需要强制更新
		public String APKAddress{get;set;}	//指定版本apk下载地址
		public Boolean IsPay  { get; set; }
	}
	//UC登陆
	[Serializable]
	public class LoginInfo
	{
		/// <summary>
		/// Public fields rather than properties, nesting a StateCodeInfo and a DataInfo.
		/// </summary>
		public int id;
		public StateCodeInfo state;
		public DataInfo data;
	}

	[Serializable]
	public class StateCodeInfo
	{
		public int code;
		public string msg;
	}

	public class DataInfo
	{
		public string accountId;
		public string nickName;
		public string creator;
		public string ext;
	}

    [Serializable]
	public class StateInfo
	{
		public String	ID;
		public Int32	HeadPort;	// 头像
		public String	Nick;
		public Int32	Level;
		public Int32	Vip;
        public int Frame;
		public Int64 LastLoginTime;
		
		/// <summary>
		/// Joins four fields with labels but no separators, so Nick A, HeadPort 3, Level 10 and Vip
		/// 2 give Nick:AHeadPort:3Level:10Vip:2. A null Nick adds nothing, and ID, Frame and
		/// LastLoginTime are left out.
		/// </summary>
		public override String ToString()
		{
			return "Nick:"+Nick+"HeadPort:"+HeadPort+"Level:"+Level+"Vip:"+Vip;
		}
	}

    /// 登录相关的对象
    [Serializable]
    public class ExtInfoTest
    {
        public String ext {get;set;}
    }

    [Serializable]
    public class ExtInfo
    {
        public String keysum { get; set; }
        public String state { get; set; }
        public String timestamp { get; set; }
        public String uid { get; set; }
        /// <summary>
        /// With keysum k, state s, timestamp t and uid u the result is keysum: k: state:s
        /// timestamp:t uid:u, and a null member adds nothing to the concatenation.
        /// </summary>
        public override string ToString()
        {
            return "keysum: "+ keysum + ": state:" +state + " timestamp:"+ timestamp + " uid:"+ uid;
        }

    }

}
