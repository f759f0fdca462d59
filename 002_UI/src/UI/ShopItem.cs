using UnityEngine;

namespace UI
{
    /// <summary>
    /// One item cell of a shop page (also used by the sell and VIP shop panels): the parts of the
    /// cell and what it was filled with, which the buy click reads back.
    /// </summary>
    public class ShopItem : UiCommon
    {
        /// <summary>
        /// The slot of the item in the shop; sent to the server when buying.
        /// </summary>
        public int index;

        /// <summary>
        /// The currency the item is paid in.
        /// </summary>
        public int type;

        /// <summary>
        /// How many the sell panel sells of this item.
        /// </summary>
        public int m_SellNum;

        public ItemData mItemData;

        public UISprite BgBox;
        public UISprite ItemIcon;
        public UISprite Di;
        public UISprite MoneyIcon;
        public UILabel ValueLabel;
        public UILabel numsLabel;
        public UILabel nameLabel;
        public GameObject suiPian;

        /// <summary>
        /// The sold-out tag.
        /// </summary>
        public GameObject mSellTag;

        public override void Init()
        {
            BgBox = PanelTools.Find<UISprite>(gameObject, "WuPinTu/TuPian/Kuang");
            ItemIcon = PanelTools.Find<UISprite>(gameObject, "WuPinTu/TuPian/Tu");
            Di = PanelTools.Find<UISprite>(gameObject, "WuPinTu/TuPian/Di");
            numsLabel = PanelTools.Find<UILabel>(gameObject, "WuPinTu/TuPian/ItemNum");
            suiPian = PanelTools.Find(gameObject, "WuPinTu/TuPian/SuiPian");
            ValueLabel = PanelTools.Find<UILabel>(gameObject, "WuPinTu/JiaGe/JiaGe");
            MoneyIcon = PanelTools.Find<UISprite>(gameObject, "WuPinTu/JiaGe/JinQianBiao");
            nameLabel = PanelTools.Find<UILabel>(gameObject, "WuPinTu/MingCheng");
            mSellTag = PanelTools.Find(gameObject, "WuPinTu/ShouWan");
        }
    }
}
