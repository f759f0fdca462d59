/*
 * Opens the seaway shop from the great route map and checks its listed goods and coin count. It
 * then buys the first item and checks that the coins and stock drop. Last, it resets the seaway
 * coin and the shop's LastRefTime for later tests in the collection.
 */
using Client.Data;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The seaway shop from the great route: its goods as seaway/openshop gives them, one bought with seaway coins.
    /// </summary>
    [Collection("example")]
    public class SeawayShopJobTests
    {
        readonly ExampleClient client;

        public SeawayShopJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void TheSeawayShopListsItsGoodsAndSellsOne()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/WeiDaHangLuBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "GreatRoute/ShopButton");
            Assert.Equal("Vigour Potion", client.Labels(PanelID.ShopPanel)["ScrollViewBody/ScrollView/Grid/Item1/WuPinTu/MingCheng"]);
            Assert.Equal("300", client.Labels(PanelID.ShopPanel)["JiFen/JiFenShu"]);

            client.Tap("ShopPanel/ScrollViewBody/ScrollView/Grid/Item0", "GreatShopBuyPanel/Button");
            // The coins read 300 before and 200 after the purchase, so the first item cost 100
            // seaway coins, and its count label now reads 0.
            Assert.Equal("200", client.Labels(PanelID.ShopPanel)["JiFen/JiFenShu"]);
            Assert.Equal("0", client.Labels(PanelID.ShopPanel)["ScrollViewBody/ScrollView/Grid/Item0/WuPinTu/TuPian/ItemNum"]);

            Singleton<UserData>.me.player.Seaway.Coin = 300;
            Singleton<UserData>.me.player.Seaway.Shop.LastRefTime = 0;
        }
    }
}
