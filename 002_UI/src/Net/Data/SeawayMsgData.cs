/*
 * Plain data classes for the sea way: boats sailing with cargo, islands that produce and rob,
 * battle logs, guild guards, and the messages sent before a fight or with an island's prize. Boat
 * carries one BoatBuff and its BoatLog entries. Island and IslandInfo both describe an island by
 * ID and owner PID: Island holds its production and robbery figures, and IslandInfo the owner's
 * display fields. The message classes derive from NetMsg and pair a target with a PvpData, except
 * the island prize, which carries a full Island. Each class has a public parameterless constructor
 * and get/set properties, so it can be created empty and filled one property at a time.
 */
using System;
using System.Collections.Generic;

namespace Net.Data
{
    /* 海域：一条商船 */
    public class Boat
    {
        public Boat() { }
        public Int64 PID { get; set; }
        public string Nick { get; set; }
        public Int32 TeamLevel { get; set; }
        public string Labour { get; set; }
        public Int32 LabourID { get; set; }
        public Int32 Quality { get; set; }
        /// <summary>
        /// A BoatState number.
        /// </summary>
        public Int32 State { get; set; }
        /// <summary>
        /// The cargo (one count per kind) and what is left of it after robberies.
        /// </summary>
        public Int32[] Content { get; set; }
        public Int32[] Left { get; set; }
        /// <summary>
        /// The boat's single buff; its Value uses the scale described on BoatBuff.
        /// </summary>
        public BoatBuff Buff { get; set; }
        public Int32 RobTimes { get; set; }
        /// <summary>
        /// The guild guard escorting the boat; 0 when none.
        /// </summary>
        public Int64 GuardPID { get; set; }
        public Int64 SailTime { get; set; }
        /// <summary>
        /// The boat's history of robberies and escorts, one BoatLog per event.
        /// </summary>
        public BoatLog[] Log { get; set; }
    }

    public class BoatBuff
    {
        public BoatBuff() { }
        /// <summary>
        /// Worked example: a Value of 500 is 500 / 10000, that is 5%.
        /// </summary>
        public Int32 Type { get; set; }
        /// <summary>
        /// In 1/10000.
        /// </summary>
        public Int32 Value { get; set; }
    }

    /* 商船被抢/护送的记录 */
    public class BoatLog
    {
        public BoatLog() { }
        public Int32 LogType { get; set; }
        public string TargetNick { get; set; }
        public Int32 TargetLevel { get; set; }
    }

    /* 海岛（自己的或被查看的） */
    public class Island
    {
        /// <summary>
        /// The full view of an island, sent with an island prize (SeawayRobIslandReward); the map
        /// shows the lighter IslandInfo instead.
        /// </summary>
        public Island() { }
        public Int32 ID { get; set; }
        public Int64 PID { get; set; }
        public PvpData PVP { get; set; }
        public Int32 FP { get; set; }
        public Int32 ProduceCoin { get; set; }
        public Int32 ProduceDiamond { get; set; }
        public Int32 RobBoatTimes { get; set; }
        /// <summary>
        /// What the island has robbed, one count per kind.
        /// </summary>
        public Int32[] RobContent { get; set; }
        public Int32 Filter { get; set; }
        public Int64 TakeTime { get; set; }
        public Int64 LeaveTime { get; set; }
    }

    /* 海图上一座海岛的概要 */
    public class IslandInfo
    {
        public IslandInfo() { }
        public Int32 ID { get; set; }
        public Int32 Type { get; set; }
        public Int64 PID { get; set; }
        public string Nick { get; set; }
        public Int32 TeamLevel { get; set; }
        public Int32 HeadPort { get; set; }
        public Int32 Frame { get; set; }
        public string Labour { get; set; }
        /// <summary>
        /// The reward for taking the island, one count per kind.
        /// </summary>
        public Int32[] RobReward { get; set; }
    }

    /* 战报 */
    public class SeawayLog
    {
        public SeawayLog() { }
        public string TargetNick { get; set; }
        public Int32 TargetLevel { get; set; }
        public bool IsAttacker { get; set; }
        public bool IsWin { get; set; }
        public Int32 BattlePlace { get; set; }
        public Int32[] Content { get; set; }
        public Int64 Time { get; set; }
        /// <summary>
        /// The same BattleClient.PVPServerBattleData type that KofReady and KofFight carry for
        /// arena fights.
        /// </summary>
        public BattleClient.PVPServerBattleData PvpCache { get; set; }
    }

    /* 公会护送者 */
    public class SeawayGuard
    {
        public SeawayGuard() { }
        public Int64 PID { get; set; }
        public string Nick { get; set; }
        public Int32 HeadPort { get; set; }
        public Int32 TeamLevel { get; set; }
        public Int32 FP { get; set; }
        public Int32 State { get; set; }
        /// <summary>
        /// The nick of the player whose boat is being guarded.
        /// </summary>
        public string Target { get; set; }
        public Int32 WinTimes { get; set; }
        public Int32 LoseTimes { get; set; }
        public Int32 DailyGuard { get; set; }
    }

    /* 挑战海岛前：海岛和守方阵容 */
    public class SeawayIslandDefendmsg : NetMsg
    {
        public SeawayIslandDefendmsg() { }
        /// <summary>
        /// The island is sent as the map summary IslandInfo, not the full Island, next to the
        /// PvpData to be fought.
        /// </summary>
        public IslandInfo Island { get; set; }
        public PvpData PVP { get; set; }
    }

    /* 抢商船前：商船和守方阵容 */
    public class SeawayShipDefendmsg : NetMsg
    {
        public SeawayShipDefendmsg() { }
        /// <summary>
        /// The whole Boat, with its cargo, what is left and its log, next to the PvpData to be
        /// fought.
        /// </summary>
        public Boat Boat { get; set; }
        public PvpData PVP { get; set; }
    }

    /* 海岛大奖 */
    public class SeawayRobIslandReward : NetMsg
    {
        public SeawayRobIslandReward() { }
        public Island Island { get; set; }
    }
}
