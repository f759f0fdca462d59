using System.Collections.Generic;
using System.Text.Json.Nodes;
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

        // The formation with the three cards: taps those not on the team yet (a formation keeps its last team).
        void Team(PanelID grid)
        {
            foreach (int id in new[] { 10001, 10002, 10003 })
                if (System.Array.IndexOf(GameData.Ins.m_gridTempArr, id) < 0)
                    client.Tap(grid + "/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_" + id);
        }

        // From the stage's screen: its formation, the team check, the battle, to its end screen.
        void PlayToEnd(PanelID grid, PanelID end)
        {
            client.Tap("InstanceDescPanel/StartBattle");
            Team(grid);
            client.Tap(grid + "/StartBattle", "GridEnemyCheck/StartBattle");
            Assert.True(client.Run(300, delegate { return Program.Visible(end) || Program.Visible(PanelID.BattleFailPanel); }));
            Assert.True(Program.Visible(end));
            client.Run(5, delegate { return false; });
        }

        [Fact]
        public void AStagesDropRateShowsTheMainScreensInstanceBadge()
        {
            client.ToMain();
            // event/cfgeventinfo.json raises stage 10101's drops now: the campaign's badge shows, not the adventure's
            UnityEngine.Transform main = PanelManage.me.getPanelById(PanelID.MainPanel).Root.transform;
            Assert.True(main.Find("DuoBeiJiangLi1").gameObject.activeSelf);
            Assert.False(main.Find("DuoBeiJiangLi2").gameObject.activeSelf);
        }

        [Fact]
        public void ACampaignBattlePlaysToTheWinScreenAndRecordsTheStage()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/Items/InstanceItem101/Mission2");
            Assert.Equal("Wolf Den", client.Labels(PanelID.InstanceDescPanel)["Title"]);
            client.Tap("InstanceDescPanel/StartBattle");
            Team(PanelID.GridInstancePanel);
            client.Tap("GridInstancePanel/StartBattle", "GridEnemyCheck/StartBattle");

            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.BattleWinPanel) || Program.Visible(PanelID.BattleFailPanel); }));
            client.Run(5, delegate { return false; });
            Assert.True(Program.Visible(PanelID.BattleWinPanel));
            Assert.Equal(3, Singleton<UserData>.me.player.Instance.Instances[10102]);
            Assert.Equal("400", client.Labels(PanelID.BattleWinPanel)["Atrribute/Gold/Label"]);
            Restore();

            // sweeping the won first stage, and resetting the elite stage's tries
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/Items/InstanceItem101/Mission1", "InstanceDescPanel/SaoDang/ButtonSaoDang");
            Assert.True(client.Run(10, delegate { return client.Labels(PanelID.InstanceSweepPanel).ContainsValue("300"); }));
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/BtnGroup/Button_jingYing", "InstancePanel/Items/InstanceItem201/Mission1");
            Assert.Equal("0/3", client.Labels(PanelID.InstanceDescPanel)["JingYing/CiShu"]);
            client.Tap("InstanceDescPanel/JingYing/GouMaiButton", "InstanceResetPanel/ButtonReset");
            Assert.Equal("3/3", client.Labels(PanelID.InstanceDescPanel)["JingYing/CiShu"]);
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/BtnGroup/Button_Normal");
            Singleton<UserData>.me.player.Instance.DailyInstanceTimes[20101] = 3;
            Restore();
        }

        // The team check's counter hints: a hero dragged there lights each enemy slot by profession, Bg where he counters
        // it, BgBk where it counters him. The stage's three enemies are Warriors (profession 1): the Mage counters them,
        // they counter the Priest. Each hero is dropped back on his own slot; then the check is closed.
        [Fact]
        public void DraggingAHeroOnTheTeamCheckLightsTheEnemySlotsHeMeets()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/Items/InstanceItem101/Mission2", "InstanceDescPanel/StartBattle");
            Team(PanelID.GridInstancePanel);
            client.Tap("GridInstancePanel/StartBattle");
            UnityEngine.Transform root = PanelManage.me.getPanelById(PanelID.GridEnemyCheck).Root.transform;
            System.Func<int, string> drag = delegate (int card)
            {
                UnityEngine.GameObject hero = root.Find("ContentList1/checkTeam" + System.Array.IndexOf(GameData.Ins.m_gridTempArr, card)).gameObject;
                UICamera.currentTouch = new UICamera.MouseOrTouch();
                UICamera.hoveredObject = hero;
                UICamera.Notify(hero, "OnPress", true);
                UICamera.Notify(hero, "OnDragStart", null);
                string lit = "";
                for (int i = 0; i < 6; i++)
                    lit += root.Find("ContentList2/GridUpItem" + i + "/Bg").gameObject.activeSelf ? "+"
                        : root.Find("ContentList2/GridUpItem" + i + "/BgBk").gameObject.activeSelf ? "-" : "0";
                UICamera.Notify(UICamera.currentTouch.dragged, "OnDragEnd", null);
                return lit;
            };
            Assert.Equal("+++000", drag(10002));
            Assert.Equal("---000", drag(10003));
            client.Tap("GridEnemyCheck/AnchorTopLeft/Button_Back");
        }

        // A lost campaign battle. The stand-in answers one file a route, so this start is the test's own: the example's
        // with the three heroes at a tenth of their Hp; the loss's instance/finish, with no file there, answers nothing.
        [Fact]
        public void ALostCampaignBattleShowsTheFailScreenAndLeavesTheStageUnwon()
        {
            client.ToMain();
            JsonNode reply = ExampleClient.Reply("instance/start");
            for (int i = 0; i < 3; i++)
                foreach (string hp in new[] { "MaxHp", "Hp" }) reply[0]["Data"]["PveStruct"]["Self"][i][hp] = 400;
            client.WithReply("instance/start", reply, delegate
            {
                client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/Items/InstanceItem101/Mission2");
                PlayToEnd(PanelID.GridInstancePanel, PanelID.BattleFailPanel);
            });
            Assert.False(PanelManage.me.getPanelById(PanelID.BattleFailPanel).Root.transform.Find("CountButton").gameObject.activeSelf);
            Assert.False(Singleton<UserData>.me.player.Instance.Instances.ContainsKey(10102));
            Assert.Equal(50000, Singleton<UserData>.me.player.Coin);
        }

        [Fact]
        public void TrialTrainingAndGodAnimalBattlesPlayToTheirWinScreens()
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

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonActive", "ActivityMainScenePanel/scrollView/Select/YongZheShiLianBtn",
                "ActivityMainScenePanel/gotoArea/JinRuButton", "ActivityTrialPanel/SiWangMuDi/YiJi/Tu", "ActivityTrialPanel/UiYongZheShiLianMain_1/NanDu1/Bg");
            PlayToEnd(PanelID.GridTrialPanel, PanelID.BattleWinPanel);
            Assert.Equal(3, Singleton<UserData>.me.player.Instance.Instances[60111]);
            Singleton<UserData>.me.player.Instance.Instances.Remove(60111);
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
            client.Tap("WorldBossMain/KaiShiTiaoZhan");
            Team(PanelID.GridWorldBoss);
            client.Tap("GridWorldBoss/StartBattle", "GridEnemyCheck/StartBattle");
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

        [Fact]
        public void TheBattleScreensControlsPauseAutoSpeedABigSkillByHandAndTheGodAnimal()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/Items/InstanceItem101/Mission2", "InstanceDescPanel/StartBattle");
            Team(PanelID.GridInstancePanel);
            // the god tab opens once stage 10210 is cleared (so in this test only): the god takes the team's slot 6
            Singleton<UserData>.me.player.Instance.Instances[10210] = 3;
            client.Tap("GridInstancePanel/Tab/ShenShou");
            if (GameData.Ins.m_gridTempArr[6] != 100001)
                client.Tap("GridInstancePanel/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_100001");
            Assert.Equal(100001, GameData.Ins.m_gridTempArr[6]);
            client.Tap("GridInstancePanel/StartBattle", "GridEnemyCheck/StartBattle");
            BattleClient.BattleClient battle = Singleton<BattleClient.BattleClient>.me;

            client.Tap("BattlePanelClient/Content/ZhanTing");
            Assert.Equal(BattleClient.BattlePlayPause.Pause, battle.playpause);
            client.Tap("BattlePanelClient/Content/UiBattlePause/JiXuButton");
            Assert.Equal(BattleClient.BattlePlayPause.Play, battle.playpause);
            // the Warrior's big skill by hand: it starts with full Mp (the start reply's)
            Assert.Equal(battle.roles[0].data.MaxMp, battle.roles[0].data.Mp);
            client.Tap("BattlePanelClient/Content/RoleIcons/Content/RoleIcon2"); // three heroes take the right-hand slots 2-4
            // with auto off only the hand fires a big skill, and it spends the full Mp
            Assert.True(client.Run(10, delegate { return battle.roles[0].data.Mp < battle.roles[0].data.MaxMp; }));
            client.Tap("BattlePanelClient/Content/ButtonAuto");
            Assert.True(battle.IsAutoBattle);
            client.Tap("BattlePanelClient/Content/ButtonAuto");
            Assert.False(battle.IsAutoBattle);
            // the speed-up opens with stage 10105, which the example player has not cleared: a tip says so
            client.Tap("BattlePanelClient/Content/ButtonAccelerate");
            // the god animal (the start reply's slot 6) gathers Efb from the enemies' deaths; when full, a tap calls it in
            Assert.True(client.Run(120, delegate { return battle.roles[6].data.Efb >= 6000; }));
            client.Tap("BattlePanelClient/Content/AnimalContent/BottomLeft/Content/ButtonCollectting");
            Assert.True(client.Run(30, delegate { return battle.roles[6].isHadInBattle; }));

            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.BattleWinPanel) || Program.Visible(PanelID.BattleFailPanel); }));
            Assert.True(Program.Visible(PanelID.BattleWinPanel));
            client.Run(5, delegate { return false; });
            Restore();
        }
    }
}
