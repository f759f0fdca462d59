/// <summary>
/// Rows of the refresh cost table (SystemRefreshCostData) of the shops.
/// </summary>
public enum SystemRefreshEnum
{
    CRUSADESHOP = 3,    // 征伐商店刷新
    LABOURSHOP = 17,    // 公会商店刷新
}
