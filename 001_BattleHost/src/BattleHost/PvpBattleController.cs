namespace BattleHost
{
    /// <summary>
    /// PVP
    /// </summary>
    class PvpBattleController : BattleFlowController
    {
    }
}
