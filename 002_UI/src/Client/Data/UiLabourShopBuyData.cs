/*
 * Holds what one labour shop purchase panel shows and sends. A caller fills the shared instance
 * before the panel opens. The panel then reads the display strings, the price, the stack count and
 * the item data from it, and sends pos as the slot in the buy request.
 */
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using UI;
using UnityEngine;

namespace Client.Data
{
    public class UiLabourShopBuyData : Singleton<UiLabourShopBuyData>
    {
        public int mId;
        /// <summary>
        /// Shop slot index, sent as the addr parameter of labour/buyitem.
        /// </summary>
        public int pos;
        public int type;
        public string name;
        public string iconName;
        public string moneyIconName;
        public int value;
        public string desc;
        public string haveCount;
        public string buyCount;
        /// <summary>
        /// Stack size; the panel shows a count only when this is above 1.
        /// </summary>
        public int nums;
        public UIButton sureBtn;

        public ItemData m_itemData;
        public string KuangQuality;
        public string DiQuality;
    }

    public class UIGreatShopBuyData : Singleton<UiLabourShopBuyData>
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
        public string DiQuality;
        public ItemData m_itemData;
        public string KuangQuality;
    }
}
