using System;
using System.Collections.Generic;

namespace Net.Data
{
    /* 竞技场（KOF）：玩家的段位数据 */
    public class Kof
    {
        public Kof() { }
        public KofTop Top { get; set; }
        /// <summary>
        /// The three cards set for the next fight (card ids, 0 for an empty slot).
        /// </summary>
        public int[] ReadyCards { get; set; }
        public int TodayTimes { get; set; }
        public int BuyTimes { get; set; }
    }

    /* 排行榜中的一名玩家 / 玩家自己的段位 */
    public class KofTop
    {
        public KofTop() { }
        public string Nick { get; set; }
        /// <summary>
        /// The rank (段位): 1 is the lowest.
        /// </summary>
        public int DPos { get; set; }
        public int Pos { get; set; }
        public int Score { get; set; }
        public int CurScore { get; set; }
        public int PlayTimes { get; set; }
        public int WinTimes { get; set; }
        public int ComboWinTimes { get; set; }
        public int ComboLoseTimes { get; set; }
        public int HistoryTopDPos { get; set; }
        public Bon Bon { get; set; }
        public PvpData Pvp { get; set; }
    }

    /* 晋级/保级赛 */
    public class Bon
    {
        public Bon() { }
        /// <summary>
        /// One entry per game of the series: 1 won, -1 lost, 0 not played.
        /// </summary>
        public int[] Result { get; set; }
        /// <summary>
        /// 1 promotion series, -1 relegation series, 0 none.
        /// </summary>
        public int Type { get; set; }
        public int Index { get; set; }
    }

    public class KofRand : NetMsg
    {
        public KofRand() { }
        public string Nick { get; set; }
        public int Level { get; set; }
        public int Head { get; set; }
        public int Frame { get; set; }
    }

    public class KofReady : NetMsg
    {
        public KofReady() { }
        public BattleClient.PVPServerBattleData PvpCache { get; set; }
        /// <summary>
        /// The opponent drawn for the fight.
        /// </summary>
        public KofRand Target { get; set; }
        public int TodayTimes { get; set; }
    }

    public class KofFightResult : NetMsg
    {
        public KofFightResult() { }
        public Bon Bon { get; set; }
        public int DPos { get; set; }
        public int Pos { get; set; }
        /// <summary>
        /// The score won or lost by this fight.
        /// </summary>
        public int Changed { get; set; }
        public int Score { get; set; }
        public int ComboWinTimes { get; set; }
        public int ComboLoseTimes { get; set; }
        public int PlayTimes { get; set; }
        public int WinTimes { get; set; }
        public int HistoryTopDPos { get; set; }
    }

    public class KofTopMsg : NetMsg
    {
        public KofTopMsg() { }
        public KofTop Top { get; set; }
        public int RewardCardId { get; set; }
    }

    public class KofRankmsg : NetMsg
    {
        public KofRankmsg() { }
        public KofTop[] Top { get; set; }
    }

    public class KofBuyTimesmsg : NetMsg
    {
        public KofBuyTimesmsg() { }
        public int TodayTimes { get; set; }
    }

    /* 竞技场战斗开始：战斗数据和要核对的结果 */
    public class KofFight : NetMsg
    {
        public KofFight() { }
        public BattleClient.PVPServerBattleData PvpStruct { get; set; }
        public BattleClient.PVPBattleResultData Result { get; set; }
    }
}
