namespace BattleClient
{
    /// <summary>
    /// How a client bullet travels (the script's track word, by name or number: 0 line, 1 arc).
    /// </summary>
    public enum BulletTrackType
    {
        Line = 0,           // 直线发射
        Parabola = 1,       // 抛物线
    }

    /// <summary>
    /// A bullet aimed at one target, or one bomb aimed at the middle of all its targets.
    /// </summary>
    public enum BulletType
    {
        Single = 0,         // 子弹
        Bomb = 1,           // 炸弹
    }
}
