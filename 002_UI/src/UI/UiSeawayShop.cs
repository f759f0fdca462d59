/*
 * Lists the goods of the player's seaway shop next to their seaway coins. onShow sets the title
 * and asks the seaway data to open the shop. UpdateUiFromShop then clears the old cells and adds
 * one cell for each shop slot, in slot order. A click on a cell that is still in stock hands that
 * cell's ShopItem to the buy panel and switches to it.
 */
using UnityEngine;
using Client.Data;
using DataMgr;

namespace UI
{
    /// <summary>
    /// The seaway (great route) shop page inside the shop manager: SeawayData.OpenGreatShop loads the goods into the
    /// player's Seaway.Shop, which the page lists against the seaway coins; a good is bought on GreatShopBuyPanel.
    /// </summary>
    public class UiSeawayShop : Shop
    {
        GameObject ItemPrefab;
        GameObject iconParent;
        GameObject JifenGo;
        UILabel Jifen;
        UILabel mTitleLabel;

        public override void Init(GameObject root, GameObject item)
        {
            Root = root;
            ItemPrefab = item;
            mBgType = ShopType.Seaway;
            // All lookups are relative to the root passed in, so Init must run before onShow or
            // UpdateUiFromShop touch these fields.
            mTitleLabel = PanelTools.Find<UILabel>(Root, "Bg/BeiJingZu/Name");
            iconParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            JifenGo = PanelTools.FindChild(Root, "JiFen");
            Jifen = PanelTools.Find<UILabel>(Root, "JiFen/JiFenShu");
        }

        public override void onShow()
        {
            base.onShow();
            mTitleLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name146);
            DataManager.getSeawayData().OpenGreatShop();
        }

        public override void UpdateUiFromShop()
        {
            ClearItems();
            JifenGo.SetActive(true);
            Jifen.text = Singleton<UserData>.me.player.Seaway.Coin.ToString();
            Net.Data.ShopItem[] items = Singleton<UserData>.me.player.Seaway.Shop.Items;
            for (int i = 0; i < items.Length; i++)
            {
                // The slot position i becomes the cell's index and fixes its place in the grid.
                AddItem(i, items[i].Num, items[i].Money, items[i].Currency, Singleton<Table<ItemData>>.me.GetById(items[i].Id));
            }
        }

        void AddItem(int index, int nums, int money, int currency, ItemData itemData)
        {
            GameObject go = PanelTools.AddChild(iconParent, ItemPrefab);
            go.name = "Item" + index;
            // The grid is three columns of 163-unit cells: index 4 is column 1, row 1, so x = 347
            // + 163 = 510 and y = 21 - 163 = -142.
            go.transform.localPosition = new Vector3(347 + (index % 3) * 163, 21 - (index / 3) * 163);
            ShopItemArr.Add(go);
            ShopItem item = go.GetComponent<ShopItem>();
            item.index = index;
            item.type = currency;
            item.mItemData = itemData;
            item.ItemIcon.spriteName = itemData.Icon;
            item.ValueLabel.text = money.ToString();
            item.nameLabel.text = itemData.Name;
            // A count of zero or less marks the good as sold out; only its magnitude is shown.
            item.numsLabel.text = Mathf.Abs(nums).ToString();
            // Sold-out goods get the tag and no click handler.
            item.mSellTag.SetActive(nums <= 0);
            if (nums > 0)
            {
                UIEventListener.Get(go).onClick = OnBuyClick;
            }
        }

        void OnBuyClick(GameObject go)
        {
            // The cell is handed over before the switch, so the buy panel already holds it when it
            // opens.
            PanelManage.me.GetPanel<UIGreatShopBuy>(PanelID.GreatShopBuyPanel).item = go.GetComponent<ShopItem>();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatShopBuyPanel, null, true);
        }
    }
}
