/// <summary>
/// Kind of a card (CardTableData.Type): heroes are 1, god animals 2 (the second tab of a
/// line-up), mounts 5.
/// </summary>
public enum CardType
{
    HeroCard = 1,       // 英雄
    GodCard = 2,        // 神兽
    God = GodCard,
    Mount = 5,          // 坐骑
}
