namespace Client.Data
{
    /// <summary>
    /// Store of the guild treasure dig replies. The treasure state lives on the player
    /// (Labour.Treasure), so this store holds nothing of its own.
    /// </summary>
    public class UiLabourTreasureCallData
    {
        public void Init()
        {
        }
    }
}
