/*
 * Drives the seaway map's two battles through the shared example client. ToRoute walks from the
 * main screen into the map, and the map panel's model-click handlers are called directly to open a
 * boat's or an island's detail. FightToTheEnd then puts three heroes in the attack grid, starts
 * the fight and waits for a result screen. At the end the player's coin is set back to 50000 for
 * the later tests in the collection.
 */
using Client.Data;
using ClientStart;
using DataMgr;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The seaway's battles: robbing a boat and attacking an island (their models on the map tapped as the scene's touch
    /// does), played on the battle library to the end and won as the start reply's Result says.
    /// </summary>
    [Collection("example")]
    public class SeawayBattleJobTests
    {
        readonly ExampleClient client;

        public SeawayBattleJobTests(ExampleClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Prefix of a hero tile's path in the given grid, with the card id appended after it, so
        /// Cards("GridEscortAttackShip") + "10001" ends in "UiGridItem_10001".
        /// </summary>
        static string Cards(string grid) { return grid + "/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_"; }

        void ToRoute()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/WeiDaHangLuBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton");
        }

        void FightToTheEnd(string grid)
        {
            client.Tap(Cards(grid) + "10001", Cards(grid) + "10002", Cards(grid) + "10003", grid + "/StartBattle", "GridEnemyCheck/StartBattle");
            // Waits for either result screen, so a loss shows up as the next assertion failing
            // (with the visible screens as its message) instead of as a timeout.
            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.GreatBattleWin) || Program.Visible(PanelID.BattleFailPanel); }));
            Assert.True(Program.Visible(PanelID.GreatBattleWin), Program.VisibleScreens());
            Assert.False(ParameterDef.s_bIsBattleCheat);
            // The condition never holds, so this lets the client run for Run's whole limit of 3
            // before the win screen's labels are read.
            client.Run(3, delegate { return false; });
            Assert.Equal("20", client.Labels(PanelID.GreatBattleWin)["Atrribute/HangHaiBi/Label"]);
        }

        [Fact]
        public void ABoatIsRobbedAndAnIslandAttackedToTheWinScreen()
        {
            ToRoute();
            PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).OnShipModelClick("2");
            // The detail panel is not checked until the client has run for 2, since the click
            // handler is called directly instead of through a tap.
            client.Run(2, delegate { return false; });
            Assert.Equal("Sea Trader", client.Labels(PanelID.GreatBoatDetail)["Name"]);
            client.Tap("GreatBoatDetail/QiangDuoButton");
            FightToTheEnd("GridEscortAttackShip");

            ToRoute();
            PanelManage.me.GetPanel<UIGreatRoutePanel>(PanelID.GreatRoute).OnIslandModelClick("2");
            client.Run(2, delegate { return false; });
            Assert.Equal("Island Lord", client.Labels(PanelID.GreatRobIsland)["Name"]);
            client.Tap("GreatRobIsland/QiangDuoButton");
            FightToTheEnd("GridEscortAttackLand");
            Singleton<UserData>.me.player.Coin = 50000;
        }
    }
}
