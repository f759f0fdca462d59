namespace BattleClient
{
    /// <summary>
    /// How a played battle ended, as BattleManageController.EndBattle reports it in
    /// BattleResultData.battleResultType.
    /// </summary>
    public enum BattleResultType
    {
        BattleSucceed,      // 战斗胜利
        BattleFailed,       // 战斗失败
        BattleBreak,        // 中途退出
        BattleSkip,         // 跳过战斗，结果以服务器为准
    }
}
