using System;
using System.Collections.Generic;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The VIP screen and a purchase on the example's input: the Lx SDK's stand-in answers unpaid, and only after the test's
    /// own TestPayNextPurchase is the order paid and its diamonds given (order/request, order/finish); the VIP
    /// level's gift (event/vippackage).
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

            // the level's gift (event/vippackage) on the screen's detail page
            client.Tap("VipPanel/Button", "VipPanel/Detail/LiBao/BuyButton");
            Assert.True(Program.Visible(PanelID.MailRewardPanel));
            Assert.Equal(60000, player.Coin);

            // the month card's and the pay-back's activity tabs (the tabs share one name, so the tap is on the tab's object)
            client.ToMain();
            client.Tap("MainPanel/AnchorTopLeft/HuoDongBUtton");
            Action<ActivityType> tapTab = delegate (ActivityType type)
            {
                SingleActivityData tab = Array.Find(PanelManage.me.getPanelById(PanelID.ActionPanel).Root.GetComponentsInChildren<SingleActivityData>(), t => t.id == (int)type);
                UICamera.Notify(tab.gameObject, "OnClick", null);
                client.Run(2f, delegate { return false; });
            };
            tapTab(ActivityType.PayBack);
            Assert.Equal("100Name173", client.Labels(PanelID.PayBack)["DangQianChongZhi/ChongZhiShu"]);
            tapTab(ActivityType.MonthCard);
            Assert.Equal("Name42", client.Labels(PanelID.MonthCardPanel)["YueKa1/Button/Button3/Label"]);
            tip.text = string.Empty;
            client.Tap("MonthCardPanel/YueKa1/Button/Button3");
            Assert.Equal("kPayFail", tip.text);
        }
    }
}
