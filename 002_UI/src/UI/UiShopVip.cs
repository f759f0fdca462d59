/*
 * Shows the VIP shop as a three-column grid of item tiles built from the player's stored Shop.
 * Each show rebuilds the grid from UserData. The refresh button sends "shop/ref" with id 1, and
 * its handler writes the returned shop back to the player before rebuilding from it. Names and
 * icons come from the ItemData table by item id, while price and amount come from the shop entry
 * itself. The back button hides the panel through Game.Ins.SwitchPanel.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
//vip专属商城
public class UiShopVip : PanelBase
{
    private const PanelID id = PanelID.VipShopPanel;

    public UIDragScrollView ScrollGo;
    public UIScrollView ScrollView;
    public GameObject Grid;
    public UILabel ShuanxinLabell;
    public GameObject ItemPrefab;
    public List<GameObject> ShopItemArr;
    GameObject iconParent;

    public override string GetResPath()
    {
        return "UiShopMain.prefab";
    }

    public override PanelID GetPanelID()
    {
        return PanelID.VipShopPanel;
    }
    protected override void Initimp(List<GameObject> prefabs)
    {
        ItemPrefab = prefabs[1];
        iconParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
        ShopItemArr = new List<GameObject>();
        ScrollGo = PanelTools.FindChild(Root, "ScrollViewBody").GetComponent<UIDragScrollView>();
        ScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView").GetComponent<UIScrollView>();
        Grid = PanelTools.Find(Root, "Grid");
        UIEventListener.Get(PanelTools.FindChild(Root, "ShuanXin").gameObject).onClick = ShuanxinClick;
        UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/ButtonBack").gameObject).onClick = BackClick;

        SetVisible(false);
    }

    //显示
    protected override void onShow()
    {
        base.onShow();
        UpdateUi();
    }

    public void UpdateUi()
    {
        ClearItems();
        UpdateUiFromShop(Singleton<Client.Data.UserData>.me.player.Shop);
    }

    /// <summary>
    /// Clears the tiles and adds one per item of the shop.
    /// </summary>
    public void UpdateUiFromShop(Net.Data.Shop shop)
    {
        ClearItems();
        for (int i = 0; i < shop.Items.Length; i++)
        {
            // Every shop item id has to exist in the ItemData table for its name and icon to be
            // read.
            ItemData data = Singleton<Table<ItemData>>.me.GetById(shop.Items[i].Id);
            AddItem(i, data.Name, shop.Items[i].Money, data.Icon, shop.Items[i].Num);
        }
    }

    void ShuanxinClick(GameObject go)
    {
        Net.HttpMgr.me.SendMsg("shop/ref", OnShopRefHandler, false,
            Net.UrlParam.GenParams("id",1));
    }

    void OnShopRefHandler(List<Net.MsgData> listData)
    {
        // Only the first reply message is read. The stored shop and the grid change only when
        // deserialization yields an object.
        Shop jsonShop = Net.MsgJson.JsonDeserializeObject<Shop>(listData[0].Data);
        if (jsonShop!=null)
        {
            // Storing the shop on the player makes the next onShow rebuild from the refreshed data
            // instead of the old shop.
            Client.Data.UserData.me.player.Shop = jsonShop.shop;
            UpdateUiFromShop(jsonShop.shop);
        }
    }

    void BackClick(GameObject go)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.VipShopPanel);
    }

    /// <summary>
    /// The grid has three columns 370 apart and rows 250 down. Index 4 lands at (370, -250). The
    /// iconName parameter receives the item's name, not its icon.
    /// </summary>
    void AddItem(int index, string iconName, int money, string icon,int nums)
    {
        var go = PanelTools.AddChild(iconParent, ItemPrefab);
        ShopItemArr.Add(go);
        go.transform.localPosition = new Vector3(index % 3 * 370, 0 - (index / 3 * 250));
        ShopItem shopitem = go.GetComponent<ShopItem>();
        shopitem.nameLabel.text = iconName;
        shopitem.ValueLabel.text = money.ToString();
        shopitem.ItemIcon.spriteName = "" + icon;
        shopitem.numsLabel.text = nums.ToString();
    }

    void ClearItems()
    {
        for (int i = 0; i < ShopItemArr.Count; i++)
        {
            GameObject itemgo = ShopItemArr[i];
            MonoBehaviour.Destroy(itemgo);
        }
        ShopItemArr.Clear();
    }
    /// <summary>
    /// This is a wrapper whose single shop field receives the shop object nested in the refresh
    /// reply's JSON.
    /// </summary>
    class Shop
    {
        public Net.Data.Shop shop;
    }
}
}
