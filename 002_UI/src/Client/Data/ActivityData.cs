namespace Client.Data
{

    public enum ActivityType
    {
        Null = 0,
        DailyCheck = 100,
        /// <summary>
        /// Members after GrowthPlan count up by one from 101, so SevenBags is 102 and Dial is 116;
        /// inserting a member in the middle shifts every later value.
        /// </summary>
        GrowthPlan = 101,
        SevenBags,
        FirstGiftBag,
        PayBack,
        DiamondRewards,
        CoinRewards,
        DailyPay,
        DiamondCallRewards,
        DiscountGift,
        MonthCard,
        OnlineRewards,
        OpenDressCarnival,//开服装备嘉年华活动
        ForcsRewards,//福利签到
        XianShiZeKou,//限时折扣
        RechargeTotal,//累计充值
        Dial,//钻石转盘

        //给sdk的数据
        CfDiamondUse = 2000,
        /// <summary>
        /// These SDK-facing values are set explicitly, so they stay fixed when in-game activity
        /// types are added above.
        /// </summary>
        CfCoinUse = 3000,
        CfRecharge = 4000,
        CfXiMei = 5000,
        CfGwelfareInfo = 6000,
        CfDiamondCall = 6001,
        CfDailyPay = 6002,

    }

    //嘉年华活动 任务类型
    public enum CarnivalTaskType
    {
        TeamLevel = 1,
        NormalInstance = 2,
        HardInstance = 3,
        CardStar = 4,
        CardQuality = 5,
        EquipGet = 6,
        CardLevel = 7,
        EquipStar = 8,
        EquipStrength = 9,
        GodTalent = 10,
        ArenaScore = 11,
        KOFRank = 12,
    }

    public enum CarnivalFinishType
    {
        CanFinish,      //可完成
        NotFinish,      //未完成
        HadFinish,      //已完成
    }

}
