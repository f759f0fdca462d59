namespace Client.Data
{
    /// <summary>
    /// Store of the VIP shop screen. Its goods live on the player (Player.VIPShop), so this store
    /// holds nothing of its own.
    /// </summary>
    public class UIVipShopData
    {
        public void Init()
        {
        }
    }
}
