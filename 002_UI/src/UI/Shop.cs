using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// One page of the shop screen (UIShopManager). Every page works on the screen's own root:
    /// Init finds its parts there, onShow puts up the page's background and asks for its stock,
    /// UpdateUiFromShop lays the stock out as item cells, which ClearItems takes down again.
    /// </summary>
    public abstract class Shop
    {
        /// <summary>
        /// The shop screen's root, shared by all pages.
        /// </summary>
        public GameObject Root;

        /// <summary>
        /// Which shop this page is; picks the background picture (GameData.m_ShopBg).
        /// </summary>
        public ShopType mBgType = ShopType.Null;

        /// <summary>
        /// The item cells the page has added under its grid.
        /// </summary>
        public List<GameObject> ShopItemArr = new List<GameObject>();

        /// <summary>
        /// root is the shop screen's root, item the template of one item cell.
        /// </summary>
        public abstract void Init(GameObject root, GameObject item);

        /// <summary>
        /// Puts up the background picture of this shop; pages then ask for their stock.
        /// </summary>
        public virtual void onShow()
        {
            if (mBgType == ShopType.Null || (int)mBgType >= GameData.m_ShopBg.Length)
            {
                return;
            }
            Texture bg = Resources.Load<Texture>("UiBigPic/Shop/" + GameData.m_ShopBg[(int)mBgType]);
            UITexture tex = PanelTools.Find<UITexture>(Root, "PuTong");
            if (bg != null && tex != null)
            {
                tex.mainTexture = bg;
            }
        }

        /// <summary>
        /// Lays out the page from the stock the player data holds.
        /// </summary>
        public abstract void UpdateUiFromShop();

        public void ClearItems()
        {
            for (int i = 0; i < ShopItemArr.Count; i++)
            {
                Object.Destroy(ShopItemArr[i]);
            }
            ShopItemArr.Clear();
        }
    }
}
