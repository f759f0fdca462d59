/// <summary>
/// Numbers shared with the server's protocol.
/// </summary>
public static class ProtoInt
{
    /// <summary>
    /// Item types of the currencies (ItemData.ItemType).
    /// </summary>
    public enum ItemType
    {
        JINBI_TYPE = 10000,     // 金币
        ZUANSHI_TYPE = 10001,   // 钻石
    }
}
