using Client.Data;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The exchanges on the example's input: diamonds to coins and to vigour (item/exchange) from the main screen's plus buttons, and to skill
    /// points from the hero's skill page.
    /// </summary>
    [Collection("example")]
    public class ExchangeJobTests
    {
        readonly ExampleClient client;

        public ExchangeJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void ExchangingDiamondsShowsTheNewTotals()
        {
            client.ToMain();
            Net.Data.Player player = UserData.me.player;
            client.Tap("MainPanel/AnchorTop/TopArea/CoinSprite/JiaSprite");
            Assert.Equal("13000", client.Labels(PanelID.ChangeToCoin)["Body/CoinIcon/Label"]);

            client.Tap("ChangeToCoin/Body/UseBtn");
            Assert.Equal(1, player.DailyTimes.Diamond2Coin);
            Assert.Equal("15000", client.Labels(PanelID.ChangeToCoin)["Body/CoinIcon/Label"]);
            Assert.Equal("63000", client.Labels(PanelID.MainPanel)["AnchorTop/TopArea/CoinSprite/BgSprite/Label"]);
            Assert.Equal("750", client.Labels(PanelID.MainPanel)["AnchorTop/TopArea/DiamoadSprite/BgSprite/Label"]);

            client.Tap("ChangeToCoin/ButtonBack", "MainPanel/AnchorTop/TopArea/VigourSprite/JiaSprite", "ChangeToVigour/Button1");
            Assert.Equal("180/63", client.Labels(PanelID.MainPanel)["AnchorTop/TopArea/VigourSprite/BgSprite/Label"]);

            // the vigour goods screen, as the campaign's stage screen opens it when vigour is short: its buy button goes to the exchange
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy);
            Assert.Equal("0", client.Labels(PanelID.VigourGoodsBuy)["6001/Label"]);
            client.Tap("VigourGoodsBuy/GouMaiButton");
            Assert.True(ClientStart.Program.Visible(PanelID.ChangeToVigour));

            // the skill points' buy button shows when none are left
            client.ToMain();
            player = UserData.me.player;
            player.SkillPoint = new Net.Data.SkillPoint();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)",
                "CardPanel/UiCardTab/ButtonSkill", "CardPanel/UiCardSkill/SkillPoint/Button", "ChangeToSkillPoint/Button1");
            Assert.Equal(30, player.SkillPoint.Value);
        }
    }
}
