namespace BattleClient
{
    /// <summary>
    /// Play or pause; the value is a factor of Time.timeScale (BattleClient.SetPlayPause), so
    /// Pause is 0 and Play is 1.
    /// </summary>
    public enum BattlePlayPause
    {
        Pause = 0,
        Play = 1,
    }

    /// <summary>
    /// The speed tier; the value indexes BattleClient.accelerateArray, and the battle panel cycles
    /// through the tiers with % 2 or % 3.
    /// </summary>
    public enum BattleAccelerate
    {
        BattleAccelerate_First = 0,
        BattleAccelerate_Double = 1,
        BattleAccelerate_Triple = 2,
    }

    /// <summary>
    /// Whether a god animal has taken the stage (its own scene dressing and visibility rules).
    /// </summary>
    public enum BattleModeType
    {
        NormalBattle,
        GodAnimalBattle,
    }

    /// <summary>
    /// The camera view of a battle; the instance table's ViewType holds its value.
    /// </summary>
    public enum BattleCameraType
    {
        CameraMain = 0,
    }
}
