/*
 * Declares the network message and payload shapes the client works with, along with a lookup
 * helper. Most messages derive from NetMsg and so carry a Netcode with a message id and a request
 * URL. The BaseNetData family adds the common Id, Value and Changed trio, and several types reuse
 * it without adding members. The other classes are nested payloads such as guild, shop, love and
 * card data that messages hold as properties. Tools.GetSingleData finds a message by id in a list.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine;
 
using BattleClient;

namespace Net.Data
{
    #region 基础数据
    public class Tools : Singleton<Tools>
    {
        /// <summary>
        /// Linear search that returns the first entry whose MsgId matches, or null for no match or
        /// an empty list.
        /// </summary>
        public MsgData GetSingleData(int msgId, List<MsgData> allData)
        {
            for (int i = 0; i < allData.Count; i++)
            {
                if (allData[i].MsgId == msgId)
                {
                    return allData[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Base of most message types; the one Netcode field is how a message carries its id and URL.
    /// </summary>
    public class NetMsg
    {
        public Netcode Netcode;
    }
    /// <summary>
    /// Marked Serializable, which makes it visible to Unity's serializer, for example in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class Netcode
    {
        public int MsgId;
        public string ReqURL;
    }
    //阵容
    public class Embattle : NetMsg
    {
        public int[] Value { get; set; }
    }

    //创建公会
    public class LabourOpen : NetMsg
    {
        public Labour Labour { get; set; }
    }
    //加入公会
    public class LabourApply : NetMsg
    {
        public LabourMember Mem { get; set; }
    }

    //公会列表
    public class LabourList : NetMsg
    {
        /// <summary>
        /// Paging for the guild list: Labours holds the entries of page CurPage out of PageCount.
        /// </summary>
        public int PageCount { get; set; }
        public int CurPage { get; set; }

        public List<LabourListItem> Labours { get; set; }
    }

    //离开公会
    public class LabourChangemem : NetMsg
    {
        public int State { get; set; }
    }

    /// <summary>
    /// Adds no members; it carries the inherited Id, Value and Changed plus the Netcode. TalentUp,
    /// Item, Worship, TeamAndLevel and LP follow the same pattern.
    /// </summary>
    public class LabourSet : BaseNetData
    {

    }
    public class TalentUp : BaseNetData
    {

    }

    /// <summary>
    /// One guild row in a list page; Members and MaxLimit are the current and the capped member
    /// counts.
    /// </summary>
    public class LabourListItem
    {
        public int ID { get; set; }
        public int Members { get; set; }
        public int MaxLimit { get; set; }
        public string Name { get; set; }
        public int Icon { get; set; }
        public byte Sign { get; set; }
        public byte Require { get; set; }
        public int Lvllimit { get; set; }
        public int Level { get; set; }
    }

    public class LabourLog
    {
        public string Text { get; set; }
        public long Date { get; set; }
    }

    /// <summary>
    /// A guild member entry. JoinTime and LastOnlineTime are long timestamps, and TeamLevel and
    /// DailyExp are plain ints.
    /// </summary>
    public class LabourMember
    {
        public long Pid { get; set; }
        public string Nick { get; set; }
        public byte Profession { get; set; }
        public byte OnlineState { get; set; }
        public long JoinTime { get; set; }
        public int HeadPort { get; set; }
        public int Frame { get; set; }
        public int Sex { get; set; }
        public int TeamLevel { get; set; }

        public long LastOnlineTime { get; set; }

        public int DailyExp { get; set; }
    }

    public class LabourApplyer
    {
        public string Nick { get; set; }
        public int TeamLevel { get; set; }
        public int HeadPort { get; set; }
        public int Sex { get; set; }
        public int Vip { get; set; }
    }

    //删除工会
    public class LabourDel : NetMsg
    {
        public int State { get; set; }
    }

    //开除会长
    public class LabourQuit : NetMsg
    {
        public int State { get; set; }
    }

    //拒绝申请
    public class LabourRefuse : NetMsg
    {
        public int Id { get; set; }
    }

    public class LabourWorship : NetMsg
    {
        public int DailyWorship { get; set; }
        public int WorshipIncome { get; set; }
    }

    /// <summary>
    /// The shared Id/Value/Changed trio. It is inherited by Item, Card, Worship, TeamAndLevel, LP,
    /// LabourSet and TalentUp.
    /// </summary>
    public class BaseNetData : NetMsg
    {
        public int Id { get; set; }
        public int Value { get; set; }
        public int Changed { get; set; }
    }

    public class OrderRequestData : NetMsg
    {
        public Dictionary<string, string> Order { get; set; }
    }

    /// <summary>
    /// The same as BaseNetData without Id.
    /// </summary>
    public class BaseNetData2 : NetMsg
    {
        public int Value { get; set; }
        public int Changed { get; set; }
    }


    public class NetBool : NetMsg
    {
        public bool State { get; set; }
    }

    /// <summary>
    /// Same shape as BaseNetData2 except that Value is a long.
    /// </summary>
    public class Coin : NetMsg
    {
        public long Value { get; set; }
        public int Changed { get; set; }
    }

    public class FrameNewMsg : NetMsg
    {
        public int Id { get; set; }
        public long Value { get; set; }
    }

    public class NotifyServer : NetMsg
    {
        public int Type { get; set; }
        public string Content { get; set; }
    }
    //次数更改
    public class RefTimesChange : NetMsg
    {
        /// <summary>
        /// Plain public fields rather than properties. InstanceReset carries the same RefId/Value
        /// pair as properties.
        /// </summary>
        public int RefId;
        public int Value;
    }


    //错误信息
    public class Error : NetMsg
    {
        /// <summary>
        /// Error message with a main Id, a SubId, a Type and a text Desc.
        /// </summary>
        public int Id { get; set; }
        public int SubId { get; set; }
        public int Type { get; set; }
        public string Desc { get; set; }
    }

    //用户信息
    public class User
    {
        public string Uid { get; set; }
        public long Pid { get; set; }
        public int Sex { get; set; }
        public string Nick { get; set; }
        public int HeadPort { get; set; }
        public int Frame { get; set; }
        public long CreateTime { get; set; }
        public long NickLastChangeTime { get; set; }
    }

    //物品
    public class Item : BaseNetData
    {
    }

    //体力
    public class VigourChange : NetMsg
    {
        /// <summary>
        /// Wraps the full Vigour state together with a Changed amount.
        /// </summary>
        public Vigour Vigour { get; set; }
        public int Changed { get; set; }
    }

    /// <summary>
    /// Current and maximum vigour, a long last-recovery time and a purchase count.
    /// </summary>
    public class Vigour
    {
        public int Value { get; set; }
        public int MaxValue { get; set; }
        public long LastReTime { get; set; }
        public int BuyTimes { get; set; }
    }

    //技能点
    public class SkillPointChange : NetMsg
    {
        public SkillPoint SkillPoint { get; set; }
    }

    /// <summary>
    /// Same layout as Vigour but without MaxValue.
    /// </summary>
    public class SkillPoint
    {
        public int Value { get; set; }
        public long LastReTime { get; set; }
        public int BuyTimes { get; set; }
    }

    //卡牌膜拜
    public class Worship : BaseNetData
    {
    }

    //队伍经验等级
    public class TeamAndLevel : BaseNetData
    {
    }

    //精力值 cp值
    public class LP : BaseNetData
    {
    }

    public class Idle : NetMsg
    {
        public long Id { get; set; }
    }

    //任务
    public class QuestFinish : NetMsg
    {
        public int Value { get; set; }
    }

    /// <summary>
    /// Quests and DailyQuests map int keys to int values. FinishedQuests is a plain int array.
    /// </summary>
    public class Quest : NetMsg
    {
        public Dictionary<int, int> Quests { get; set; }
        public Dictionary<int, int> DailyQuests { get; set; }
        public int[] FinishedQuests { get; set; }
    }

    //英雄经验
    public class CardLevelAndExp : NetMsg
    {
        /// <summary>
        /// Carries both the new Exp and Level and the deltas AddExp and LevelChange;
        /// Client.Data.LevelAndExp pairs it with a card table row.
        /// </summary>
        public int CardId { get; set; }
        public int Exp { get; set; }
        public int AddExp { get; set; }
        public int Level { get; set; }
        public int LevelChange { get; set; }
        public int Changed { get; set; }
    }

    public class UpStar : NetMsg
    {
        public int Id { get; set; }
        public int Value { get; set; }
    }

    public class InstanceFinish : NetMsg
    {
        public int InstanceId { get; set; }
        public int Star { get; set; }
    }

    public class InstanceReset : NetMsg
    {
        public int RefId { get; set; }
        public int Value { get; set; }
    }
    /// <summary>
    /// One bond target of a card: the card TargetId, whose quality picks the bonus from
    /// TargetValues (type TargetType), in the bond group Name. FriendShipManager fills these from
    /// the friendship table.
    /// </summary>
    public class Friend : NetMsg
    {
        public string Name { get; set; }
        public int TargetId { get; set; }
        public int TargetType { get; set; }
        public int[] TargetValues { get; set; }
        public bool FriendShipIsOpen { get; set; }
    }

    public class QuestState : NetMsg
    {
        public int Id { get; set; }
        public int Value { get; set; }
    }

    /// <summary>
    /// Start message for a PVE battle: the instance id, the server battle data and the drop packs.
    /// </summary>
    public class PVEBattleClientStartMsg : NetMsg
    {
        public int InstanceId { get; set; }
        public BattleClient.PVEServerBattleData PveStruct { get; set; }
        public BattleClient.BattleDropPacks DropPacks { get; set; }
    }

    public class Instance : NetMsg
    {
        /// <summary>
        /// Instances and StarPrize map int keys to int values, DailyInstanceTimes uses byte
        /// counters, and Chapter and HighChapter are int arrays.
        /// </summary>
        public Dictionary<int, int> Instances { get; set; }
        public int[] Chapter { get; set; }
        public int[] HighChapter { get; set; }
        public Dictionary<int, byte> DailyInstanceTimes { get; set; }
        public Dictionary<int, int> HighInstanceResetTimes { get; set; }
        public Dictionary<int, int> StarPrize { get; set; }
    }


    //卡牌
    public class Card : BaseNetData
    {
        /// <summary>
        /// Card inherits Id, Value and Changed from BaseNetData. Equips holds 64-bit ids, and
        /// Foster and State are nested types.
        /// </summary>
        public byte Type { get; set; }
        public Int64[] Equips { get; set; }

        public int[] Skills { get; set; }
        public int[] PassSkills { get; set; }
        public int[] PursuitSkills { get; set; }
        public int Quality { get; set; }

        /// <summary>
        /// A list of dictionaries from int to RelationProperty.
        /// </summary>
        public List<Dictionary<int, RelationProperty>> Relations { get; set; }
        public int Star { get; set; }
        public int Level { get; set; }
        public int[] Talent { get; set; }
        public int Exp { get; set; }
        public int Lp { get; set; }
        public int LpLevel { get; set; }
        public int Mettle { get; set; }
        public int Cultivation { get; set; }
        public int Knowledge { get; set; }
        public int Fp { get; set; }
        public long CreateTime { get; set; }
        public int Step { get; set; }
        public int ExpStar { get; set; }
        public long UpStarTime { get; set; }
        public CardFoster Foster { get; set; }
        public Shared.CardState State { get; set; }
    }

    public class RelationData : NetMsg
    {
        /// <summary>
        /// Names a card, a GroupIndex and a TargetId together with one RelationProperty, which is a
        /// Type and Value pair.
        /// </summary>
        public int CardId { get; set; }
        public int GroupIndex { get; set; }
        public int TargetId { get; set; }
        public RelationProperty Relation { get; set; }
    }

    public class RelationProperty
    {
        public int Type { get; set; }
        public int Value { get; set; }
    }

    public class NewCard : NetMsg
    {
        /// <summary>
        /// Wraps one full Card.
        /// </summary>
        public Card Card { get; set; }
    }

    /// <summary>
    /// Per-day usage counters, all ints.
    /// </summary>
    public class DailyTimes
    {
        public int Diamond2Coin { get; set; }
        public int RollCard { get; set; }
        public int WorldChat { get; set; }
        public int LabourJoinTimes { get; set; }
        public int LuckDraw { get; set; }
        public int RollPursuitSkillsTimes { get; set; }
        public int CoinBreak { get; set; }
        public int DiamondBreak { get; set; }
    }

    /// <summary>
    /// Per-day cooldowns, all stored as longs.
    /// </summary>
    public class DailyCDS
    {
        public long RollCardCD { get; set; }
        public long RollCardByDiamondCD { get; set; }
        public long WorldChatCD { get; set; }
        //VIP商店刷新CD
        public long VIPShopTriggerCD { get; set; }
    }

    public class ShopMsg : NetMsg
    {
        public Shop Shop { get; set; }
    }

    /// <summary>
    /// Derives from Netcode itself rather than NetMsg, so MsgId and ReqURL sit directly on the
    /// object instead of inside a nested Netcode.
    /// </summary>
    public class HighShopMsg : Netcode
    {
        public Int64 Id { get; set; }
    }

    public class Shop
    {
        /// <summary>
        /// Shop contents, its last refresh time and a refresh count.
        /// </summary>
        public ShopItem[] Items { get; set; }
        public long LastRefTime { get; set; }
        public int RefNum { get; set; }
    }

    public class ShopItem
    {
        public int Id { get; set; }
        public int Num { get; set; }
        /// <summary>
        /// Currency is a byte code and Money the price in that currency.
        /// </summary>
        public byte Currency { get; set; }
        public int Money { get; set; }
    }

    public class LoveTask
    {
        public int CardId { get; set; }
        public int GroupId { get; set; }
        public int TaskId { get; set; }
        public int Star { get; set; }
        public byte State { get; set; }
        public byte Type { get; set; }
        public byte IconType { get; set; }
    }

    /// <summary>
    /// Love system state: three LoveHouse slots, Notes mapping an int to a list of ints, and Tasks
    /// keyed by int.
    /// </summary>
    public class Love
    {
        public int Glamour { get; set; }
        public int Power { get; set; }
        public Dictionary<int, List<int>> Notes { get; set; }
        public long LastRefTime { get; set; }
        public int DayRefTimes { get; set; }
        public LoveHouse CoffeeHouse { get; set; }
        public LoveHouse GoldHouse { get; set; }
        public LoveHouse GemHouse { get; set; }
        public int RollTimes { get; set; }
        public Dictionary<int, LoveTask> Tasks { get; set; }
    }

    public class LabourCD : NetMsg
    {
        /// <summary>
        /// Per-day guild counters. DailyWorship is a byte here, while LabourWorship carries it as
        /// an int.
        /// </summary>
        public byte DailyWorship { get; set; }
        public int DailySkillChangeTimes { get; set; }
        public int DailySkillDevTimes { get; set; }
        public int DailyDigTimes { get; set; }
        public int DailyDigBuyTimes { get; set; }
        public bool IsGetTreasure { get; set; }
        public int ShopRefNum { get; set; }
        public int[] TreasureDigLog { get; set; }
        public Dictionary<int, int> InstanceDailyTimes { get; set; }
    }

    public class LoveHouse
    {
        public long LastSettleTime { get; set; }
        /// <summary>
        /// A house's last settle time and the list of card ids placed in it.
        /// </summary>
        public List<loveHouseCard> Cards { get; set; }
    }

    public class loveHouseCard
    {
        public int CardId { get; set; }
    }


    public class LoveRefresh : NetMsg
    {
        public Love Love { get; set; }
    }

    public class LoveRoll : NetMsg
    {
        public int State { get; set; }
    }

    public class LoveNoteFinish : NetMsg
    {
        public int State { get; set; }
    }
    #endregion
}
