using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The shops on the example's input: the shop screen from the main screen, refreshing the VIP shop (shop/ref) and
    /// selling from the shop (item/groceries). No control opens the VIP shop (UiMain.shopVipClick is wired to none) or
    /// the sell screen outside the arena and crusade pages, so the test opens them as their code does.
    /// </summary>
    [Collection("example")]
    public class ShopJobTests
    {
        readonly ExampleClient client;

        public ShopJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void TheVipShopRefreshesAndSellingGivesTheCoins()
        {
            client.ToMain();
            long coin = UserData.me.player.Coin;
            try
            {
                client.Tap("MainPanel/AnchorBottomLeft/ButtonShop");
                Assert.True(Program.Visible(PanelID.ShopPanel));

                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipShopPanel);
                client.Tap("VipShopPanel/ShuanXin");
                Assert.Equal(new[] { 20001, 20002 }, System.Array.ConvertAll(UserData.me.player.Shop.Items, i => i.Id));

                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopSellPanel, null, true);
                Assert.Equal("400", client.Labels(PanelID.ShopSellPanel)["XinXi/JinQian"]);
                client.Tap("ShopSellPanel/ButtonQueDing");
                Assert.Equal(50400, UserData.me.player.Coin);
                Assert.DoesNotContain(BagList.me.mBags, i => i.item.Id == 20003);
            }
            finally
            {
                UserData.me.player.Coin = coin;
                BagList.me.UpdateCountOrAddOrDel(20003, 2);
            }
        }
    }
}
