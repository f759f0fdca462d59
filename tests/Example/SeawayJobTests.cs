using Client.Data;
using ClientStart;
using DataMgr;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The great route (seaway) from the activity screen: the islands and boats of the map, escorting the player's boat on
    /// a chosen way with its defence saved (a way's island and the guild's guards shown), and the battle log's replay played on the battle library to the win screen.
    /// </summary>
    [Collection("example")]
    public class SeawayJobTests
    {
        readonly ExampleClient client;

        public SeawayJobTests(ExampleClient client)
        {
            this.client = client;
        }

        const string Enter = "ActivityMainScenePanel/gotoArea/JinRuButton";
        const string Cards = "GreatMyBoatDefend/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_";

        [Fact]
        public void ABoatIsEscortedOnAWayAndTheLogsBattleIsReplayed()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/WeiDaHangLuBtn", Enter);
            Assert.Equal("Island Lord", client.Labels(PanelID.GreatRoute)["IslandItems/UiSeawayInfo2/Name"]);
            Assert.Equal("Sea Trader", DataManager.getSeawayData().GetBoatByPid(2).boat.Nick);

            client.Tap("GreatRoute/YunSongButton", "GreatMyShip/StartButton", "GreatLuXian/Dao/2");
            Assert.Equal("Island Lord", client.Labels(PanelID.GreatSelectWayTips)["Name"]);
            client.Tap("GreatSelectWayTips/clickbg", "GreatLuXian/GongHuiButton");
            Assert.Equal("Old Salt", client.Labels(PanelID.GreatLabourConvoy)["ScrollViewBody/ScrollView/Grid/000/Name"]);

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/WeiDaHangLuBtn", Enter,
                "GreatRoute/YunSongButton", "GreatMyShip/StartButton", "GreatLuXian/SelectWay/Zhong", "GreatLuXian/ZiJiButton",
                Cards + "10001", "GreatMyBoatDefend/AnchorTopLeft/Button_Back");
            // closed without saving: the defence stays as it was
            Assert.Equal(new int[7], DataManager.getSeawayData().boatdefend);
            // saved with two of the three heroes: the prompt's OK saves it
            client.Tap("GreatLuXian/ZiJiButton", Cards + "10001", Cards + "10002", "GreatMyBoatDefend/QueDingButton", "PromptPanel3/Button1");
            Assert.Equal((int)BoatState.QUICK_MATCH, DataManager.getSeawayData().myBoat.boat.State);
            Assert.Equal(new[] { 10001, 10002, 0, 0, 0, 0, 0 }, DataManager.getSeawayData().boatdefend);
            System.Array.Clear(DataManager.getSeawayData().boatdefend);

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/WeiDaHangLuBtn", Enter,
                "GreatRoute/JiLuButton", "GreatLog/ScrollViewBody/ScrollView/Grid/000/HuiFangButton");
            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.GreatBattleWin) || Program.Visible(PanelID.BattleFailPanel); }));
            Assert.True(Program.Visible(PanelID.GreatBattleWin));
        }
    }
}
