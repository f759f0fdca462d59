/*
 * Singleton holding the values of the arena shop slot last clicked:
 * UIArenaShop.OnArenaShopBuyHandler writes them and UIArenaShopBuy.onShow reads them, so the buy
 * panel shows whatever was written most recently.
 */
using UnityEngine;
using DataMgr;
using UI;


namespace Client.Data
{
    public class UIArenaShopBuyData : Singleton<UIArenaShopBuyData>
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
        public UIButton sureBtn;
        public ItemData m_itemData;
        public string KuangQuality;
        public string DiQuality;

        public UIArenaShopBuyData()
        {

        }
    }
}
