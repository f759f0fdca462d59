/// <summary>
/// Icon ids of the currencies shown as items (the ids CreateClientItem is given).
/// </summary>
public enum IconType
{
    Arena = 100000,         // 竞技场积分
    Diamond = 100001,       // 钻石
    Coin = 100002,          // 金币
    Guild = 100004,         // 公会币
    AwardScore = 100005,    // 战争积分
    NavyBattle = 100007,    // 航海币
}
