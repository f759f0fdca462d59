/// <summary>
/// Kind of a notice: a plain information, or a sea-route event (island level, island lost, boat
/// arrived).
/// </summary>
public enum NoticeType
{
    Info = 0,       // 普通提示
    IslandLevel,    // 岛屿升级
    IslandLose,     // 岛屿失守
    BoatArr,        // 船只到达
}
