/// <summary>
/// State of a growth fund step: the fund not bought, the level not reached, claimable, claimed.
/// </summary>
public enum GrowthItemStatus
{
    HasNotBuy = 0,                  // 未购买
    CannotReceive,                  // 未达到
    CanReceive,                     // 可领取
    Receiveed,                      // 已领取
    HasReceived = Receiveed,
}
