namespace Deploy
{
    /// <summary>
    /// Currencies: DIAMOND is the item type of diamonds (10001); ARENA_PLAFORM is the row of the
    /// arena shop's refresh cost (SystemRefreshCostData).
    /// </summary>
    public enum MoneyType
    {
        ARENA_PLAFORM = 2,  // 竞技场商店刷新
        DIAMOND = 10001,    // 钻石
    }

    /// <summary>
    /// Item types of the item table (ItemData.ItemType) the shops tell apart; the numbers of
    /// ENUM_ITEMTYPE's EquipPicec and Equip.
    /// </summary>
    public enum ItemType
    {
        Debris = 9,         // 装备碎片
        Equip = 101,        // 装备
    }
}
