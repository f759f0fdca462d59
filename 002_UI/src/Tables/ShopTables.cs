// Rows of the shop and VIP tables (Product, vip, VipLevel, SystemRefreshCost, Diamond2Coin, Diamond2Vigour, ...).
using System;

/// <summary>
/// Row classes for the shop and VIP tables, each public property set from its CSV column, with
/// int[] members read from '|' lists.
/// </summary>
[Serializable]
public class ProductData
{
    public int Id { get; set; }
    public int ProductType { get; set; }
    public int PlusDiamond { get; set; }
    public string ProductIcon { get; set; }
    public string ProductName { get; set; }
    public int Price { get; set; }
    public int FirstDiamond { get; set; }
}

[Serializable]
public class VipData
{
    /// <summary>
    /// VipData has no Id, so rows are looked up with GetByStrId(level, "Level"), which returns the
    /// first row holding that level.
    /// </summary>
    public int Level { get; set; }
    public int Labour { get; set; }
    public int Vigour { get; set; }
    public int SoulBox { get; set; }
    public int ShopVIP { get; set; }
    public int GoldHand { get; set; }
    public int Expd { get; set; }
    public int Animal { get; set; }
    public string Desc { get; set; }
    public int KOF { get; set; }
}

[Serializable]
public class VipLevelData
{
    public int Id { get; set; }
    public int VipExp { get; set; }
    public int[] Reward1 { get; set; }
    public int[] Reward2 { get; set; }
    public int[] Reward3 { get; set; }
    public int[] Reward4 { get; set; }
    public int[] Reward5 { get; set; }
    public int NeedDiamond { get; set; }
    public int Cost { get; set; }
}

/// <summary>
/// This class is empty, so every column of its table is skipped and no row can be found by id.
/// </summary>
[Serializable]
public class ShopRuleData
{
}

[Serializable]
public class ShopLabourData
{
}

[Serializable]
public class SystemRefreshCostData
{
    public int Id { get; set; }
    /// <summary>
    /// Read from one '|' cell. An empty item, such as the middle of 10||30, reads as 0.
    /// </summary>
    public int[] NeedMoney { get; set; }
}

[Serializable]
public class Vigour2CoinData
{
    public int Id { get; set; }
    public int Diamond { get; set; }
    public int Coin { get; set; }
}

[Serializable]
public class VigourData
{
    public int Id { get; set; }
    public int Diamond { get; set; }
}
