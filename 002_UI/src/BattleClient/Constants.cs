namespace BattleClient
{
    /// <summary>
    /// Sizes of the two sides: each camp lines up six roles and its god animal.
    /// </summary>
    public enum Constants
    {
        CAMP_OURS = 0,
        CAMP_THEIRS = 1,
        CAMP_COUNT = 2,
        TEAM_COUNT = 7,
    }
}
