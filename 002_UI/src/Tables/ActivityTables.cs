// Rows of the activity and event tables (Activity, Event, EventFP, LimitItem, EventSevenSign, OnlineReward, the
// reward tables, GrowthFund, CarnivalReward, roll items, Greet). Reward columns are {kind, id, count} lists (1|100002|500).
using System;

/// <summary>
/// These row classes hold values only and nothing in them checks or converts what they hold; an
/// int[] or string property that is never set stays null, so a reader has to test for null before
/// indexing a reward or item array.
/// </summary>
[Serializable]
public class ActivityData
{
    public int Id { get; set; }
    public int[] PreStartTime { get; set; }
    public int[] PreEndTime { get; set; }
    public int[] StartTime { get; set; }
}

[Serializable]
public class EventData
{
    public int Id { get; set; }
    /// <summary>
    /// Server-configured events carry 1000 here, a number that no ENUM_CONDITION member names, so a
    /// switch over the four members matches none of them for those rows.
    /// </summary>
    public ENUM_CONDITION Condition { get; set; }
    public string Desc { get; set; }
    public string Name { get; set; }
    public int Type { get; set; }
    public int DisplayOrder { get; set; }
    public int ImageId { get; set; }
    /// <summary>
    /// StartTime and EndTime change units with Condition: hour counts for BEIGN_LEVEL and
    /// REG_LEVEL, dates for DATE. The same int[] columns can therefore hold different kinds of
    /// value from one row to the next.
    /// </summary>
    public int[] StartTime { get; set; }
    public int[] EndTime { get; set; }
    public int Label { get; set; }
}

[Serializable]
public class EventFpData
{
    public int Id { get; set; }
    public int StartPoint { get; set; }
    public int EndPoint { get; set; }
    public int Type { get; set; }
    /// <summary>
    /// Each reward is read by position: for 1|100002|500, Reward1[0] is the kind 1, Reward1[1] the
    /// id 100002 and Reward1[2] the count 500.
    /// </summary>
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
}

[Serializable]
public class LimitData
{
    public int Id { get; set; }
    public int[] Item1 { get; set; }
    public int[] Item2 { get; set; }
    public int[] Item3 { get; set; }
    public int[] Item4 { get; set; }
    public int[] Item5 { get; set; }
    public int[] Item6 { get; set; }
}

[Serializable]
public class LimitVipData
{
    public int Id { get; set; }
    public int[] Item2 { get; set; }
    public int[] Item1 { get; set; }
}

[Serializable]
public class Login7DayData
{
    /// <summary>
    /// This table has no Id column, so Days is the only value that tells its rows apart.
    /// </summary>
    public int Days { get; set; }
    public int Coin { get; set; }
    public int Item { get; set; }
    public int ItemCount { get; set; }
    public int Card { get; set; }
    public int Diamond { get; set; }
}

[Serializable]
public class OnlineData
{
    /// <summary>
    /// This table has no Id either, and Online leads the row. The three item slots are ItemId1 to
    /// ItemId3 and ItemNum1 to ItemNum3, with an id and a count sharing the same digit.
    /// </summary>
    public int Online { get; set; }
    public int Coin { get; set; }
    public int Diamond { get; set; }
    public int ItemId1 { get; set; }
    public int ItemId2 { get; set; }
    public int ItemId3 { get; set; }
    public int GiftSeq { get; set; }
    public int ItemNum1 { get; set; }
    public int ItemNum2 { get; set; }
    public int ItemNum3 { get; set; }
}

[Serializable]
public class UseCoinRewardData
{
    public int Id { get; set; }
    public int NeedCoin { get; set; }
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
}

[Serializable]
public class UseDiamondRewardData
{
    public int Id { get; set; }
    public int NeedDiamond { get; set; }
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
}

[Serializable]
public class DiamondRollRewardData
{
    public int Id { get; set; }
    public int Count { get; set; }
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
}

[Serializable]
public class RechargeRewardData
{
    public int Id { get; set; }
    public int NeedDiamond { get; set; }
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
}

[Serializable]
public class RecommendRewardData
{
    /// <summary>
    /// This table also has no Id, so Diamond leads the row, followed by the Desc text and the five
    /// reward lists.
    /// </summary>
    public int Diamond { get; set; }
    public string Desc { get; set; }
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
}

[Serializable]
public class DailyPayRewardData
{
    public int Id { get; set; }
    public int Type { get; set; }
    public int Value { get; set; }
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
}

[Serializable]
public class CarnivalData
{
    public int Id { get; set; }
}

[Serializable]
public class UiGrowthData
{
    /// <summary>
    /// NeedLevel and Diamond make up the whole row, with no Id beside them.
    /// </summary>
    public int NeedLevel { get; set; }
    public int Diamond { get; set; }
}

[Serializable]
public class StarPrizeData
{
}

[Serializable]
public class RouletteData
{
}

[Serializable]
public class CoinRollItemData
{
    /// <summary>
    /// Only the roll id is kept from each row of this table.
    /// </summary>
    public int RollId { get; set; }
}

[Serializable]
public class DiamonRollItemData
{
    public int RollId { get; set; }
}

[Serializable]
public class GreetData
{
    public int Id { get; set; }
    /// <summary>
    /// The three texts are kept exactly as the table gives them. Unlike the Desc columns of the
    /// battle tables, no \n in them is turned into a line break.
    /// </summary>
    public string WinGreet { get; set; }
    public string HitGreet { get; set; }
    public string BeatenGreet { get; set; }
}

/// <summary>
/// When an Event row's activity is open (EventData.Condition): always; for a time after the
/// server opened (BEIGN_LEVEL) or after the player registered (REG_LEVEL), StartTime and EndTime
/// counting hours; or between two dates (DATE). Server-configured events use the number 1000.
/// </summary>
public enum ENUM_CONDITION
{
    /// <summary>
    /// Condition holds these numbers directly, so renumbering a member changes which rows match it.
    /// </summary>
    OPEN = 1,
    BEIGN_LEVEL = 2,
    REG_LEVEL = 3,
    DATE = 4,
}
