using System.Collections.Generic;
using System.Text.Json.Nodes;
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
        public void APromptAfterBuyingArenaChallengesOrResettingTheCooldownSendsNoMore()
        {
            client.ToMain();
            // today's five challenges used: the arena offers to buy more (arena/buytimes)
            Singleton<UserData>.me.player.Arena.DailyTimes = 5;
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/JingJiChangBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "ArenaPanel/DuiZhanXinXi/TiaoZhanCiShu/ZengJiaButton", "PromptPanel2/Sprite/ButtonConfirm");
            Assert.Equal("5/5", client.Labels(PanelID.ArenaPanel)["DuiZhanXinXi/TiaoZhanCiShu/CiShu"]);
            Assert.Equal(1, Singleton<UserData>.me.player.Arena.BuyTimes);

            // the cooldown's reset prompt (arena/resetcd): a second arena/buytimes would be answered with a second purchase
            Singleton<UserData>.me.player.Arena.FailCD = Singleton<ServerTime>.me.serverTime + 600;
            JsonArray again = ExampleClient.Reply("arena/buytimes");
            again[0]["Data"]["BuyTimes"] = 2;
            client.WithReply("arena/buytimes", again, delegate { client.Tap("ArenaPanel/DuiZhanXinXi/Cd/ChongZhiButton", "PromptPanel2/Sprite/ButtonConfirm"); });
            Assert.Equal(1, Singleton<UserData>.me.player.Arena.BuyTimes);

            // after the reset, a later question's OK sends no second arena/resetcd (whose reply carries the buys too)
            client.WithReply("arena/resetcd", again, delegate
            {
                PanelManage.me.ShowCommonTips_2("", ErrorID.Def);
                client.Tap("PromptPanel2/Sprite/ButtonConfirm");
            });
            Assert.Equal(1, Singleton<UserData>.me.player.Arena.BuyTimes);
        }

        [Fact]
        public void TheKofScreenShowsThePromotionScore()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/KOFBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton");
            // the player's tier (kof/self's DPos 1, KofReward.csv's Bronze) ends at 99 points
            Assert.Equal("99", client.Labels(PanelID.KOFMainPanel)["JinJiJiFen/JiFen"]);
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

        // A lost fight: the example's kof/fight.json is the win (a route answers one file), so this fight is answered
        // from the win's reply with a rival three times as strong, the Result the library's Server host gives for
        // that battle, and the loss's KOF record.
        [Fact]
        public void ALostKofFightShowsTheFailScreen()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/KOFBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "KOFMainPanel/PiPeiButton");
            Assert.True(client.Run(20, delegate { return Program.Visible(PanelID.KOFReadyPanel); }));
            JsonArray reply = ExampleClient.Reply("kof/fight");
            foreach (JsonNode card in (JsonArray)reply[0]["Data"]["PvpStruct"]["Target"]) card["Ap"] = card["Ap"].GetValue<int>() * 3;
            reply[0]["Data"]["Result"] = JsonNode.Parse("{\"Self\": [{\"Id\": 10001, \"Hp\": 0, \"Mp\": 1000}, {\"Id\": 10002, \"Hp\": 0, \"Mp\": 1000}, " +
                "{\"Id\": 10003, \"Hp\": 0, \"Mp\": 1000}], \"Target\": [{\"Id\": 30001, \"Hp\": 421, \"Mp\": 300}, {\"Id\": 30002, \"Hp\": 1200, " +
                "\"Mp\": 0}, {\"Id\": 30003, \"Hp\": 2400, \"Mp\": 0}], \"WinBattle\": false, \"TotalSteps\": 14, \"Star\": 0, \"TotalRounds\": 2}");
            foreach (var field in new[] { ("Pos", 12), ("Changed", -15), ("Score", 15), ("ComboWinTimes", 0), ("ComboLoseTimes", 1), ("WinTimes", 2) })
                reply[1]["Data"][field.Item1] = field.Item2;
            client.WithReply("kof/fight", reply, delegate { client.Tap("KOFReadyPanel/KaiShiButton"); });
            Assert.True(client.Run(60, delegate { return Program.Visible(PanelID.KOFFailPanel); }));

            // the client lost the battle the Result describes, so it sent no battle/verify
            Assert.True(PVPBattleResultData.IsEqual(BattleManageController.Instance.GetPVPBattleResultData(), BattleManageController.Instance.GetPVPServerResultData()));
            Assert.False(BattleManageController.Instance.GetPVPServerResultData().WinBattle);
            Assert.Equal(14, Singleton<BattleClient.BattleClient>.me.step);
            Dictionary<string, string> fail = client.Labels(PanelID.KOFFailPanel);
            Assert.Equal("1", fail["failGroup/ChangShu"]);
            Assert.Equal("15", fail["failGroup/JiFen"]);
            client.Tap("KOFFailPanel/ButtonNext");
            Assert.True(client.Run(20, delegate { return Program.Visible(PanelID.KOFMainPanel); }));
        }
    }
}
