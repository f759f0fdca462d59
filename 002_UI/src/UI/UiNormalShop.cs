using System.Collections.Generic;
using Client.Data;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The normal and the high shop's page of the shop screen (ShopType.PuTong, GaoJi): the goods of the player's Shop
    /// record, which shop/ref refreshes as in UiShopVip. The code names no route that buys them, so a good takes no click.
    /// </summary>
    public class UiNormalShop : Shop
    {
        GameObject ItemPrefab;
        GameObject iconParent;
        UILabel mTitleLabel;

        public UiNormalShop(ShopType type)
        {
            mBgType = type;
        }

        public override void Init(GameObject root, GameObject item)
        {
            Root = root;
            ItemPrefab = item;
            mTitleLabel = PanelTools.Find<UILabel>(Root, "Bg/BeiJingZu/Name");
            iconParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
        }

        public override void onShow()
        {
            base.onShow();
            mTitleLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name146);
            UIEventListener.Get(PanelTools.FindChild(Root, "ShuanXin")).onClick = ShuanxinClick;
            UpdateUiFromShop();
        }

        public override void UpdateUiFromShop()
        {
            ClearItems();
            Net.Data.ShopItem[] items = UserData.me.player.Shop.Items;
            for (int i = 0; i < items.Length; i++)
            {
                AddItem(i, items[i], Singleton<Table<ItemData>>.me.GetById(items[i].Id));
            }
        }

        void AddItem(int index, Net.Data.ShopItem good, ItemData itemData)
        {
            GameObject go = PanelTools.AddChild(iconParent, ItemPrefab);
            go.transform.localPosition = new Vector3(347 + (index % 3) * 163, 21 - (index / 3) * 163);
            ShopItemArr.Add(go);
            ShopItem item = go.GetComponent<ShopItem>();
            item.index = index;
            item.type = good.Currency;
            item.mItemData = itemData;
            item.ItemIcon.spriteName = itemData.Icon;
            item.ValueLabel.text = good.Money.ToString();
            item.nameLabel.text = itemData.Name;
            item.numsLabel.text = Mathf.Abs(good.Num).ToString();
            item.mSellTag.SetActive(good.Num <= 0);
        }

        void ShuanxinClick(GameObject go)
        {
            Net.HttpMgr.me.SendMsg("shop/ref", OnShopRefHandler, false, Net.UrlParam.GenParams("id", 1));
        }

        void OnShopRefHandler(List<Net.MsgData> listData)
        {
            ShopRef jsonShop = Net.MsgJson.JsonDeserializeObject<ShopRef>(listData[0].Data);
            if (jsonShop != null)
            {
                UserData.me.player.Shop = jsonShop.shop;
                UpdateUiFromShop();
            }
        }

        /// <summary>
        /// The reply's wrapper around the shop, as UiShopVip reads it.
        /// </summary>
        class ShopRef
        {
            public Net.Data.Shop shop;
        }
    }
}
