using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The guild's jobs on the example player, who is in a guild (login record's Labour).
    /// </summary>
    [Collection("example")]
    public class LabourJobTests
    {
        readonly ExampleClient client;

        public LabourJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void AGuildInstanceBattlePlaysToItsFinishAndStatistics()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourMainNew/FuBen",
                "LabourInsMainPanel/ScrollViewBody/ScrollView/Grid/301/TiaoZhanButton", "LabourInsChapter/1");
            Assert.Equal("Goblin Chief", client.Labels(PanelID.LabourInsDesc)["FuBenMingCheng"]);
            client.Tap("LabourInsDesc/ZhanDouButton", "GridLabourInstance/OneNum", "GridLabourInstance/StartBattle", "GridEnemyCheck/StartBattle");

            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.LabourInsBattleFinishPanel); }));
            Assert.Equal("2278", client.Labels(PanelID.LabourInsBattleFinishPanel)["DanCiShangHai"]);
            Assert.Equal("3778", client.Labels(PanelID.LabourInsBattleFinishPanel)["LeiJiShangHai"]);
            client.Tap("LabourInsBattleFinishPanel/Button");
            Assert.Equal("1121", client.Labels(PanelID.LabourInsBattleFinishStatsPanel)["JiFang/1/ShangHai/Label"]);
            Singleton<UserData>.me.player.Coin = 50000;
        }
    }
}
