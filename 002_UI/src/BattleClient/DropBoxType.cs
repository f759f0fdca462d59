namespace BattleClient
{
    /// <summary>
    /// What a drop left by a dead monster is: nothing, a box for the item packs, or coins.
    /// </summary>
    public enum DropBoxType
    {
        DropBoxType_None,
        DropBoxType_Box,            // 宝箱
        DropBoxType_GoldAndExp,     // 金币
    }
}
