/*
 * Shapes of the world boss JSON bodies: WorldBossInfoMsg wraps a TWorldBossInfo with the current
 * boss, the player's remaining and bought attempts, an optional booked fight, the damage ranking
 * and the player's own ranking row; WorldBossRankChange pairs two ranking rows after a fight.
 */
using System;
using System.Collections.Generic;

namespace Net.Data
{
    /* 世界Boss：本期 Boss 的信息 */
    public class TWorldBossInfo
    {
        public TWorldBossInfo() { }
        /// <summary>
        /// The boss's stage (an Instance table id).
        /// </summary>
        public Int32 BossID { get; set; }
        public Int32 LeftTimes { get; set; }
        public Int32 BuyTimes { get; set; }
        /// <summary>
        /// The player's booking of an automatic fight; null when none.
        /// </summary>
        public WorldBossAppointment Appointment { get; set; }
        public WorldBossRank[] Top { get; set; }
        /// <summary>
        /// The player's own row uses the same WorldBossRank shape as each entry of Top.
        /// </summary>
        public WorldBossRank SelfDamage { get; set; }
    }

    public class WorldBossAppointment
    {
        public WorldBossAppointment() { }
        public bool AutoBuy { get; set; }
        public Int32[] Embattle { get; set; }
    }

    /* 伤害排行中的一名玩家 */
    public class WorldBossRank
    {
        public WorldBossRank() { }
        public Int32 Rank { get; set; }
        public string Nick { get; set; }
        public Int32 Head { get; set; }
        /// <summary>
        /// Damage is 64-bit, so totals above Int32.MaxValue still fit.
        /// </summary>
        public Int64 Damage { get; set; }
    }

    public class WorldBossInfoMsg : NetMsg
    {
        public WorldBossInfoMsg() { }
        public TWorldBossInfo WorldBoss { get; set; }
    }

    /* 打完之后自己和前一名的排名 */
    public class WorldBossRankChange : NetMsg
    {
        public WorldBossRankChange() { }
        public WorldBossRank Self { get; set; }
        public WorldBossRank Target { get; set; }
    }
}
