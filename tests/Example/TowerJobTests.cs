/*
 * Enters the tower from the activity screen and checks the floor label, the sweep panel's buff
 * text, the ranking panel and a buff bought for hero 10002. It then enters again and fights the
 * first enemy until a result screen shows. The buff map is cleared between the two parts so the
 * buff set up in the first part is not left in the player's tower data.
 */
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The thousand-layer tower from the activity screen: its floor, the sweep's buffs, the ranking, a buff for one hero, and a floor's fight played on
    /// the battle library from the start reply to the server's verdict.
    /// </summary>
    [Collection("example")]
    public class TowerJobTests
    {
        readonly ExampleClient client;

        public TowerJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void ATowerFloorIsFoughtToTheWinScreenAfterABuffForOneHero()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/QianCengTaBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton");
            Assert.Equal("4", client.Labels(PanelID.QianCengTaPanel)["CengShu"]);
            client.Tap("QianCengTaPanel/SaoDangButton");
            Assert.Equal("Team attack +15%", client.Labels(PanelID.QCTSaoDang)["BuffBuy/Button1/Item/ShuoMing"]);
            client.Tap("QCTSaoDang/BuffBuy/Button", "QCTSaoDang/ButtonClose", "QianCengTaPanel/TopButton");
            Assert.True(Program.Visible(PanelID.QCTTop));
            client.Tap("QCTTop/ButtonClose", "QianCengTaPanel/BuffButton", "QianCengTaBuffPanel/Button2", "QCTHeroList/ScrollView/Grid/Hero10002/XuanZeiButton");
            // The chosen hero's entry in CardsBuffMp holds 500 after the buff panel's Button2 and
            // the hero's select button are tapped.
            Assert.Equal(500, Singleton<UserData>.me.player.Tower.CardsBuffMp[10002]);
            Singleton<UserData>.me.player.Tower.CardsBuffMp.Clear();

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/QianCengTaBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "QianCengTaPanel/Enemy1", "GridQianCengTa/StartBattle",
                "GridEnemyCheck/StartBattle");
            // Waits up to Run's limit of 300 for either result screen, and the next line then
            // requires the win.
            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.BattleWinPanel) || Program.Visible(PanelID.BattleFailPanel); }));
            Assert.True(Program.Visible(PanelID.BattleWinPanel));
        }
    }
}
