/*
 * Soul box and Seaway data. Seaway is the stored state with its counters, cooldowns, shop and
 * guard, and the NetMsg types carry pieces of it: cooldown counters, boats, islands, logs, guards
 * and gifts. Two of them attach a PvpData lineup to a boat or a guard, reusing the arena's player
 * detail record.
 */
using System;
using System.Collections.Generic;

namespace Net.Data
{
    public class SoulBoxMsg : NetMsg
    {
        public SoulBoxMsg() { }
        public SoulBox SoulBox { get; set; }
    }

    public class SoulBox
    {
        public SoulBox() { }
        public Int32 NeedDiamond { get; set; }
        public Int32 CardID { get; set; }
        public Int32[] SoulsID { get; set; }
    }

    public class Seaway
    {
        public Seaway() { }
        /// <summary>
        /// Coin is Int64 here, as in Player, while the run counters below are Int32.
        /// </summary>
        public Int64 Coin { get; set; }
        public Int64 CaptureIslandTime { get; set; }
        public Int32 SailTimes { get; set; }
        public Int32 RobTimes { get; set; }
        public Int32 RollBoatTimes { get; set; }
        public Int32 ResetRobCDTimes { get; set; }
        public Int32 ResetAttackIslandCDTimes { get; set; }
        public Int64 RobIslandCD { get; set; }
        public Int64 RobBoatCD { get; set; }
        /// <summary>
        /// The same Shop type that Player uses for its shops.
        /// </summary>
        public Shop Shop { get; set; }
        public SeawayGuard GuardInfo { get; set; }
    }

    /// <summary>
    /// Same counter and cooldown properties as Seaway, without Coin, Shop and GuardInfo.
    /// </summary>
    public class SeawayCDTimes : NetMsg
    {
        public SeawayCDTimes() { }
        public Int64 CaptureIslandTime { get; set; }
        public Int32 SailTimes { get; set; }
        public Int32 RobTimes { get; set; }
        public Int32 RollBoatTimes { get; set; }
        public Int32 ResetRobCDTimes { get; set; }
        public Int32 ResetAttackIslandCDTimes { get; set; }
        public Int64 RobIslandCD { get; set; }
        public Int64 RobBoatCD { get; set; }
    }

    public class BoatMsg : NetMsg
    {
        public BoatMsg() { }
        public Boat Boat { get; set; }
    }

    public class BoatsMsg : NetMsg
    {
        public BoatsMsg() { }
        /// <summary>
        /// An array of Boat records, where BoatMsg carries just one.
        /// </summary>
        public Boat[] Boats { get; set; }
    }

    /// <summary>
    /// Pairs a Boat with a PvpData lineup, the pattern that SeawayLabourGuardPvpMsg repeats for a
    /// guard.
    /// </summary>
    public class BoatPvpMsg : NetMsg
    {
        public BoatPvpMsg() { }
        public Boat Boat { get; set; }
        public PvpData PVP { get; set; }
    }

    public class IslandMsg : NetMsg
    {
        public IslandMsg() { }
        public Island Island { get; set; }
    }

    public class IslandMapMsg : NetMsg
    {
        public IslandMapMsg() { }
        /// <summary>
        /// Keyed by byte, so it can hold at most 256 distinct keys.
        /// </summary>
        public Dictionary<byte, IslandInfo> Island { get; set; }
    }

    public class SeawayLogMsg : NetMsg
    {
        public SeawayLogMsg() { }
        public SeawayLog[] Log { get; set; }
    }

    public class SeawayLabourGuardsMsg : NetMsg
    {
        public SeawayLabourGuardsMsg() { }
        public SeawayGuard[] Guards { get; set; }
    }

    public class SeawayLabourGuardPvpMsg : NetMsg
    {
        public SeawayLabourGuardPvpMsg() { }
        public SeawayGuard Guard { get; set; }
        public PvpData PVP { get; set; }
    }

    public class SeawayGiftsMsg : NetMsg
    {
        public SeawayGiftsMsg() { }
        public Int32[] Content { get; set; }
    }
}
