using System;
using System.Collections.Generic;

namespace Net.Data
{
    /* 服务器配置的活动 */
    public class ConfEvent
    {
        public ConfEvent() { }
        public Int64 StartTime { get; set; }
        public Int64 EndTime { get; set; }
        public string Desc { get; set; }
        /// <summary>
        /// The reward tiers by tier id.
        /// </summary>
        public Dictionary<int, ConsumGift> Reward { get; set; }
        /// <summary>
        /// The price of each roll (by roll number) of the fine-sister event.
        /// </summary>
        public Dictionary<int, ConfRollPrice> Reward2 { get; set; }
        /// <summary>
        /// The price of one roll of the roulette.
        /// </summary>
        public Int32 NeedDiamond { get; set; }
    }

    /* 一档奖励：达到 Count 可领 */
    public class ConsumGift
    {
        public ConsumGift() { }
        public Int32 Id { get; set; }
        public Int32 Count { get; set; }
        /// <summary>
        /// The rewards, each {kind, id, count}.
        /// </summary>
        public Int32[][] Reward { get; set; }
    }

    public class ConfRollPrice
    {
        public ConfRollPrice() { }
        /// <summary>
        /// The diamonds a roll needs, and the most it can give.
        /// </summary>
        public Int32 NDiamond { get; set; }
        public Int32 MDiamond { get; set; }
    }

    /* 活动配置信息 */
    public class CFEventInfo : NetMsg
    {
        public CFEventInfo() { }
        public ConfEvent EChag { get; set; }
        public ConfEvent ECoin { get; set; }
        public ConfEvent EDiam { get; set; }
        public ConfEvent ESister { get; set; }
        public ConfEvent EWelfare { get; set; }
        public ConfEvent EDiamondRoll { get; set; }
        public ConfEvent EDailyRecharge { get; set; }
        public ConfEvent ERoulette { get; set; }
        public Dictionary<int, DropRate> EDropRate { get; set; }
    }

    /* 战斗指数排行中的一名玩家 */
    public class EventFp
    {
        public EventFp() { }
        public PvpData Player { get; set; }
        public Int32 FP { get; set; }
    }

    public class EventFpListData : NetMsg
    {
        public EventFpListData() { }
        public Int32 FPPos { get; set; }
        public EventFp[] FPList { get; set; }
    }

    /* 滚动公告 */
    public class LoopNotify
    {
        public LoopNotify() { }
        public Int64 StartTime { get; set; }
        public Int64 EndTime { get; set; }
        /// <summary>
        /// Minutes between showings.
        /// </summary>
        public Int32 Interval { get; set; }
        public string Content { get; set; }
    }

    /* 头像框改变后各卡的战力 */
    public class FrameChangedFb : NetMsg
    {
        public FrameChangedFb() { }
        public Dictionary<int, int> FPs { get; set; }
    }

    /* 神兽突破 */
    public class GodTuPoMsg : NetMsg
    {
        public GodTuPoMsg() { }
        public Int32 Exp { get; set; }
        public Int64 BTime { get; set; }
    }
}
