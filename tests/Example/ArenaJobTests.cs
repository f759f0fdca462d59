using System.Collections.Generic;
using BattleClient;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The arena, KOF and expedition jobs on the example's input: each battle played on the library to its end screen.
    /// </summary>
    [Collection("example")]
    public class ArenaJobTests
    {
        readonly ExampleClient client;

        public ArenaJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void AChallengeInTheArenaPlaysTheServersBattleToTheWinScreen()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/JingJiChangBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton");
            Dictionary<string, string> arena = client.Labels(PanelID.ArenaPanel);
            Assert.Equal("Rival One", arena["DuiZhanXinXi/WanJiaXinXi/WanJiaXinXi1/WanJiaMingZi"]);
            Assert.Equal("500", arena["JiFen/DangQianJiFen"]);

            string grid = "GridArenaAttackPanel/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_";
            client.Tap("ArenaPanel/DuiZhanXinXi/WanJiaXinXi/WanJiaXinXi1/TiaoZhan", grid + "10001", grid + "10002", grid + "10003",
                "GridArenaAttackPanel/StartBattle", "GridEnemyCheck/StartBattle", "ArenaWinPanel");

            // the client's battle agreed with the server's Result, and arena/finish moved the player to the rival's place
            Assert.True(BattleManageController.Instance.GetPVPServerResultData().WinBattle);
            Assert.Equal(27, Singleton<BattleClient.BattleClient>.me.step);
            Assert.Equal(38, Singleton<UserData>.me.player.Arena.TopData.Position);
            Dictionary<string, string> win = client.Labels(PanelID.ArenaWinPanel);
            Assert.Equal("39", win["Up/Rank"]);
            Assert.Equal("Rival One", win["Down/Name"]);

            // a new best rank (ACK_ARENA_HISTORY_TOP) shows its reward when the arena opens again
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/JingJiChangBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "ArenaRewardPanel");
            Assert.Equal("30", client.Labels(PanelID.ArenaRewardPanel)["ZuanShiShu"]);

            // a rival's details (his head), the record of fights (arena/log) and a buy in the arena shop (arena/openshop)
            client.Tap("ArenaPanel/DuiZhanXinXi/WanJiaXinXi/WanJiaXinXi1/TouXiangXinXi");
            Assert.Equal("Rival One", client.Labels(PanelID.ArenaPlayerInfoPanel)["MingZi"]);
            client.Tap("ArenaPanel/PaiMingTiao/DuiZhanJiLu");
            Assert.Contains(new KeyValuePair<string, string>("ScrollViewBody/ScrollView/Grid/UiArenaRecord_1/DengJi/MingZi", "Rival One"), Program.Labels(PanelID.ArenaRecordPanel));
            client.Tap("ArenaPanel/PaiMingTiao/DuiHuanJiangLi", "ShopSellPanel/ButtonBack", "ShopPanel/ScrollViewBody/ScrollView/Grid/UiShopMain_1");
            Assert.Equal("Exp Potion", client.Labels(PanelID.ArenaShopBuyPanel)["WuPinTu/MingCheng"]);

            // a rank reward with a hero card (arena/arenaposreward): closing the reward screen shows the hero
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/JingJiChangBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "ArenaPanel/PaiMingTiao/PaiMingJiangLi",
                "ArenaRankRewardPanel/ScrollViewList/Grid/UiArenaRankAward_1/ButtonLingQu", "MailRewardPanel/bgClick");
            Assert.Equal("Archer", client.Labels(PanelID.AccquireTalkPanel)["MingZi/Label"]);
        }

        [Fact]
        public void AKofFightPlaysTheServersThreeOnThreeBattleToTheWinScreen()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/KOFBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton");
            Assert.Equal("30", client.Labels(PanelID.KOFMainPanel)["DangQianJiFen/JiFen"]);

            client.Tap("KOFMainPanel/PaiHangButton");
            Assert.Equal("Rival One", client.Labels(PanelID.KOFRankPanel)["ScrollViewBody/ScrollView/Grid/000/Name"]);
            client.Tap("KOFRankPanel/AnchorTopLeft/ButtonBack");

            // matching (kof/rand) shows the rival and goes on to the ready screen (kof/ready) by itself; the fight is kof/fight's battle
            client.Tap("KOFMainPanel/PiPeiButton");
            Assert.Equal("Rival One", PanelManage.me.getPanelById(PanelID.KOFMatchingPanel).Root.transform.Find("ZhaoDaoDuiShou/Name").GetComponent<UILabel>().text);
            client.Tap("KOFReadyPanel/KaiShiButton", "KOFWinPanel");

            Assert.Equal(46, Singleton<BattleClient.BattleClient>.me.step);
            Assert.Equal(45, Singleton<UserData>.me.player.Kof.Top.Score);
            Assert.StartsWith("15", client.Labels(PanelID.KOFWinPanel)["winGroup/JiFen"]);
        }
    }
}
