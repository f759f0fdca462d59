/// <summary>
/// Kind of a table reward {kind, item id, amount}. 1 to 4 and 7 are the kinds the sign-in and
/// guild damage rewards use (item, diamonds, card, coins, guild coins).
/// </summary>
public enum AwardType
{
    Material = 1,           // 物品
    Diamond = 2,            // 钻石
    Card = 3,               // 卡牌
    Coin = 4,               // 金币
    Equip = 5,              // 装备
    Arena = 6,              // 竞技场积分
    GuildScore = 7,         // 公会币
    AwardScore = 8,         // 战争积分
    NavyBattleScore = 9,    // 航海币
    Alchemy = 10,           // 炼金
}
