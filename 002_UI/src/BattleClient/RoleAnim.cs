namespace BattleClient
{
    /// <summary>
    /// Names of a role's animation clips.
    /// </summary>
    public class RoleAnim
    {
        public class RoleState
        {
            public const string win = "win";
        }
    }
}
