namespace Client.Data
{
    /// <summary>
    /// Store of the shop screen. The shop's goods live on the player (Player.Shop) and the screens
    /// read them there, so this store holds nothing of its own.
    /// </summary>
    public class UiShopData
    {
        public void Init()
        {
        }
    }
}
