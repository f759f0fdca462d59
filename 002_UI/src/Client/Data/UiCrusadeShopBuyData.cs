namespace Client.Data
{
    /// <summary>
    /// Passes the expedition shop item the player clicked to the buy dialog; the shop overwrites
    /// every field on each click. pos is the shop slot sent to the server, value the price, nums
    /// the stack size.
    /// </summary>
    public class UiCrusadeShopBuyData : Singleton<UiCrusadeShopBuyData>
    {
        public int mId;
        public int pos;
        public int type;
        public string name;
        public string iconName;
        public string moneyIconName;
        public int value;
        public string desc;
        public string haveCount;
        public string buyCount;
        public int nums;
        public ItemData m_itemData;
        public string KuangQuality;
        public string Di;
    }
}
