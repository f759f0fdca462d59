using System.Collections.Generic;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The shops on the example's input: the shop screen from the main screen, refreshing the VIP shop (shop/ref) and
    /// the crusade page's goods
    /// (expd/openshop) and selling from the shop (item/groceries). No control opens the VIP shop (UiMain.shopVipClick is
    /// wired to none), and the crusade page is the expedition screen's, so the test opens them as their code does.
    /// </summary>
    [Collection("example")]
    public class ShopJobTests
    {
        readonly ExampleClient client;

        public ShopJobTests(ExampleClient client)
        {
            this.client = client;
        }

        // The names on the screen's goods tiles, in order.
        static string[] Goods(PanelID id)
        {
            return Program.Labels(id).FindAll(l => l.Key.EndsWith("WuPinTu/MingCheng")).ConvertAll(l => l.Value).ToArray();
        }

        [Fact]
        public void TheMainScreensShopListsThePlayersShop()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonShop");
            // login.json's Shop record
            Assert.Equal(new[] { "Star Stone", "Advance Stone" }, Goods(PanelID.ShopPanel));
        }

        [Fact]
        public void TheVipShopShowsItsGoodsAfterARefresh()
        {
            client.ToMain();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipShopPanel);
            client.Tap("VipShopPanel/ShuanXin");
            // shop/ref.json's shop
            Assert.Equal(new[] { "Exp Potion", "Vigour Potion" }, Goods(PanelID.VipShopPanel));
        }

        [Fact]
        public void TheVipShopRefreshesAndSellingGivesTheCoins()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonShop");
            Assert.True(Program.Visible(PanelID.ShopPanel));

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipShopPanel);
            client.Tap("VipShopPanel/ShuanXin");
            Assert.Equal(new[] { 20001, 20002 }, System.Array.ConvertAll(UserData.me.player.Shop.Items, i => i.Id));

            // the crusade page, as the expedition screen's button opens it: its goods, and the sell screen over it
            UIShopManager.mType = ShopType.YiJi;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel, null);
            client.Run(2f, delegate { return false; });
            Assert.Contains(new KeyValuePair<string, string>("ScrollViewBody/ScrollView/Grid/UiShopMain_1/WuPinTu/MingCheng", "Advance Stone"), Program.Labels(PanelID.ShopPanel));
            Assert.True(Program.Visible(PanelID.ShopSellPanel));
            Assert.Equal("400", client.Labels(PanelID.ShopSellPanel)["XinXi/JinQian"]);
            client.Tap("ShopSellPanel/ButtonQueDing");
            Assert.Equal(50400, UserData.me.player.Coin);
            Assert.DoesNotContain(BagList.me.mBags, i => i.item.Id == 20003);
        }
    }
}
