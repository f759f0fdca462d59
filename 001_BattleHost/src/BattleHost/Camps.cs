namespace BattleHost
{
    /// <summary>
    /// 两个阵营在 Battle.camps 中的序号：我方 0（站位 0-8），敌方 1（站位 9-17）
    /// </summary>
    enum Camps
    {
        our = 0,
        animy = 1,
    }
}
