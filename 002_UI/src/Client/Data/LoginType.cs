namespace Client.Data
{
    /// <summary>
    /// How the player signed in.
    /// </summary>
    public enum LoginType
    {
        NORMAL,
    }
}
