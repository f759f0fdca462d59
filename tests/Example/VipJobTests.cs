using System.Collections.Generic;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The VIP screen and a purchase on the example's input: the Lx SDK's stand-in answers unpaid, and only after the test's
    /// own TestPayNextPurchase is the order paid and its diamonds given (order/request, order/finish).
    /// </summary>
    [Collection("example")]
    public class VipJobTests
    {
        readonly ExampleClient client;

        public VipJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void APurchaseIsRefusedUnpaidAndGivesItsDiamondsOnlyWhenPaid()
        {
            client.ToMain();
            Net.Data.Player player = UserData.me.player;
            client.Tap("MainPanel/AnchorTopLeft/ChongZhi");
            Assert.Equal("VIP1", client.Labels(PanelID.VipPanel)["DangQianVip/VipDengJi"]);
            Assert.Contains(new KeyValuePair<string, string>("ScrollViewBody/ScrollView/Grid/UiVipMain_1/Name", "60 Diamonds"), Program.Labels(PanelID.VipPanel));

            client.Tap("VipPanel/ScrollViewBody/ScrollView/Grid/UiVipMain_1");
            UILabel tip = PanelManage.me.getPanelById(PanelID.PromptPanel).Root.transform.Find("Sprite/TipsLabel").GetComponent<UILabel>();
            Assert.Equal("kPayFail", tip.text);
            Assert.Equal(800, player.Diamond);

            Torlero.LxPluginIAP.TestPayNextPurchase();
            client.Tap("VipPanel/ScrollViewBody/ScrollView/Grid/UiVipMain_1");
            Assert.Equal(860, player.Diamond);
            Assert.Equal(2, player.Product[130001]);
        }
    }
}
