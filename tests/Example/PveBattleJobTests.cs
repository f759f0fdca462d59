using System.Collections.Generic;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The campaign and the PVE battles from their screens, played on the battle library from the start reply's seed.
    /// </summary>
    [Collection("example")]
    public class PveBattleJobTests
    {
        readonly ExampleClient client;

        public PveBattleJobTests(ExampleClient client)
        {
            this.client = client;
        }

        const string Cards = "GridInstancePanel/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_";

        // From the stage's screen: its formation (the three cards), the team check, the battle, to its end screen.
        void PlayToEnd(PanelID grid, PanelID end)
        {
            string cards = grid + "/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_";
            client.Tap("InstanceDescPanel/StartBattle", cards + "10001", cards + "10002", cards + "10003",
                grid + "/StartBattle", "GridEnemyCheck/StartBattle");
            Assert.True(client.Run(300, delegate { return Program.Visible(end) || Program.Visible(PanelID.BattleFailPanel); }));
            Assert.True(Program.Visible(end));
            client.Run(5, delegate { return false; });
        }

        [Fact]
        public void ACampaignBattlePlaysToTheWinScreenAndRecordsTheStage()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/Items/InstanceItem101/Mission2");
            Assert.Equal("Wolf Den", client.Labels(PanelID.InstanceDescPanel)["Title"]);
            client.Tap("InstanceDescPanel/StartBattle", Cards + "10001", Cards + "10002", Cards + "10003",
                "GridInstancePanel/StartBattle", "GridEnemyCheck/StartBattle");

            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.BattleWinPanel) || Program.Visible(PanelID.BattleFailPanel); }));
            client.Run(5, delegate { return false; });
            Assert.True(Program.Visible(PanelID.BattleWinPanel));
            Assert.Equal(3, Singleton<UserData>.me.player.Instance.Instances[10102]);
            Assert.Equal("400", client.Labels(PanelID.BattleWinPanel)["Atrribute/Gold/Label"]);
            Restore();
        }

        [Fact]
        public void TrainingAndGodAnimalBattlesPlayToTheirWinScreens()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/XiuXingZhiDiBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "ActivityTrainPanel/HaiZeiBaoZang/YiJi/Tu", "ActivityTrainPanel/HaiZeiBaoZang/ErJi/NanDu1");
            PlayToEnd(PanelID.GridTrainPanel, PanelID.TrainWinPanel);
            Assert.Equal("100%", client.Labels(PanelID.TrainWinPanel)["Atrribute/WanChengJinDu/Label"]);

            client.ToMain();
            const string Lair = "ActivityGodAnimalPanel/ScrollViewBody/ScrollView/Grid/ShenShou0/";
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/ShenYuanLaoLongBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", Lair + "YiJiJieMian/Tu", Lair + "ErJiJieMian/ScrollViewBody/ScrollView/Grid/UiInsItem/NanDu1");
            PlayToEnd(PanelID.GridGodAnimalPanel, PanelID.BattleWinPanel);
            Assert.Equal(3, Singleton<UserData>.me.player.Instance.Instances[80101]);
            Singleton<UserData>.me.player.Instance.Instances.Remove(80101);
            Singleton<UserData>.me.player.Instance.Instances.Remove(70101);
            Singleton<UserData>.me.player.Coin = 50000;
        }

        // The example player as the other tests expect it: the stage record, the coins and the bag before the reply's drops.
        void Restore()
        {
            Net.Data.Player player = Singleton<UserData>.me.player;
            player.Instance.Instances.Remove(10102);
            player.Coin = 50000;
            BagList.me.UpdateCountOrAddOrDel(20001, 5);
        }

        [Fact]
        public void AWorldBossBattleEndsOnItsFinishScreenWithTheServersResult()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorTopLeft/WorldBoss");
            Dictionary<string, string> boss = client.Labels(PanelID.WorldBossMain);
            Assert.Equal("Ogre", boss["Title/Label_Name"]);
            Assert.EndsWith("3", boss["ShengYuCiShu"]);
            const string Cards = "GridWorldBoss/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_";
            client.Tap("WorldBossMain/KaiShiTiaoZhan", Cards + "10001", Cards + "10002", Cards + "10003", "GridWorldBoss/StartBattle", "GridEnemyCheck/StartBattle");
            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.WorldBossFinishPanel); }));

            // the client's own result is the one the reply carries (the library's Server host for this battle)
            BattleClient.PVEBattleResultData played = new BattleClient.PVEBattleResultData();
            Singleton<BattleClient.BattleClient>.me.FillPVEBattleResult(ref played);
            string reply = System.IO.File.ReadAllText(System.IO.Path.Combine(ExampleClient.Replies, "worldboss", "finish.json"));
            Net.Data.PVEBattleClientFinishMsg server = Net.MsgJson.JsonDeserializeObject<Net.Data.PVEBattleClientFinishMsg>(
                System.Text.Json.JsonDocument.Parse(reply).RootElement[0].GetProperty("Data").GetRawText());
            Assert.True(BattleClient.PVEBattleResultData.IsEqual(played, server.Result));
            Assert.Equal("2", client.Labels(PanelID.WorldBossFinishPanel)["Up/Rank"]);
            Singleton<UserData>.me.player.Coin = 50000;
        }
    }
}
