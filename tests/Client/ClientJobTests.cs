using System.Collections.Generic;
using System.IO;
using Client.Data;
using BattleClient;
using BattleInterface;
using ClientStart;
using GameServerStandIn;
using Net;
using UI;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// One test for each job the client's start runs, on the one started client (StartedClient).
    /// </summary>
    [Collection("client")]
    public class ClientJobTests
    {
        readonly StartedClient client;

        /// <summary>
        /// xunit passes the same instance to every test class in the collection, so this is shared
        /// state and not a fresh client.
        /// </summary>
        public ClientJobTests(StartedClient client)
        {
            this.client = client;
        }

        [Fact]
        public void TheStartShowsTitlesStoryAndLoadingThenTheLoginScreen()
        {
            Assert.True(client.reachedLogin);
            // Each entry is one change of Program.VisibleScreens; the last entry has two panels
            // that are visible together, joined with ", ".
            Assert.Equal(new[] { "StartTitles", "FakeTextPanel", "LoadingRes", "LoginPanel, NoticePanel" }, client.screensToLogin);
        }

        [Fact]
        public void LoggingInPlaysTheTutorialBattleAndReachesTheMainScreen()
        {
            // Later calls return the first login's outcome and do not log in again.
            Assert.True(client.AtMain());

            Assert.True(Program.Visible(PanelID.MainPanel));
            Assert.False(Program.Visible(PanelID.LoginPanel));
            Assert.Contains("BattlePanelClient", client.screensToMain);
            // global:: is needed because this namespace, Tests.Client, hides the top-level Client
            // namespace.
            Net.Data.User user = Singleton<global::Client.Data.UserData>.me.player.User;
            Assert.Equal("tester", user.Uid);
            Assert.Equal("tester", user.Nick);
            Assert.True(user.Pid > 0);
            Assert.Equal("tester", PlayerPrefs.GetString("UserLoginName"));
        }

        [Fact]
        public void TheLoadingScreenReadsEveryTableFromTheShippedData()
        {
            Assert.True(client.reachedLogin);

            // one progress event for each of the 84 tables TableManager.Init reads, then one completion
            Assert.Equal(84, client.progressAtComplete);
            // tableProgress is the listener's running count, and progressAtComplete is its value
            // when the completion event fired, so equal counts mean every progress event came
            // before completion.
            Assert.Equal(84, client.tableProgress);
            Assert.Equal(1, client.completes);
            Assert.True(Table<CardTableData>.me.hasLoaded);
            CardTableData warrior = Table<CardTableData>.me.GetById(10001);
            Assert.Equal("Warrior", warrior.CardName);
            // GetByKey finds a row by a named column's value rather than by Id.
            Assert.Equal(30003, Table<CardTableData>.me.GetByKey("CardName", "Ogre").Id);
            // MaxHp comes from CardHp, and the three skill slots come from the row.
            RoleData role = warrior.ToBattle();
            Assert.Equal(warrior.CardHp, role.MaxHp);
            Assert.Equal(new[] { 1001, 1002, 1003 }, new[] { role.Skill0, role.Skill1, role.Skill2 });
            // a table whose key differs from its type's name
            Assert.Equal(10001, Table<RoleGroupData>.me.GetById(1).Role0);
        }

        [Fact]
        public void PanelManageMakesEachScreenOnceAndSwitchPanelGoesBackThroughTheStack()
        {
            Assert.True(client.AtMain());
            Transform uiRoot = PanelManage.me.getRoot().transform;

            // A panel is not built until it is first asked for, so its object is not yet under the
            // UI root.
            Assert.Null(uiRoot.Find("TipsPanel"));
            PanelBase tips = PanelManage.me.getPanelById(PanelID.TipsPanel);
            Assert.IsType<UITips>(tips);
            Assert.Same(tips.Root, uiRoot.Find("TipsPanel").gameObject);
            Assert.False(tips.IsVisible());
            // A second lookup, by id or by type, returns the cached panel and does not build it
            // again.
            Assert.Same(tips, PanelManage.me.getPanelById(PanelID.TipsPanel));
            Assert.Same(tips, PanelManage.me.GetPanel<UITips>(PanelID.TipsPanel));

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BagPanel);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TaskPanel);
            Assert.True(Program.Visible(PanelID.TaskPanel));
            Assert.Equal(PanelID.TaskPanel, GameData.m_panelId);

            PanelManage.me.getPanelById(PanelID.BagPanel).SetVisible(false);
            PanelManage.me.getPanelById(PanelID.TaskPanel).SetVisible(false);
            // Both panels were hidden by hand first, so that reappearing can only come from
            // SwitchHidePanel going back from TaskPanel to the panel before it, BagPanel, and
            // showing it again.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TaskPanel, null, false);
            Assert.True(Program.Visible(PanelID.BagPanel));
            Assert.Equal(PanelID.BagPanel, GameData.m_panelId);
        }

        [Fact]
        public void AnArenaBattleComputedByTheLibraryPlaysToItsResult()
        {
            Assert.True(client.AtMain());
            BattleStartData start = new BattleStartData();
            start.battleType = BattleType.BattleType_Arena;
            start.pvpData = new PVPServerBattleData { Seed = 10, Self = Cards(10001, 10002, 10003), Target = Cards(30001, 30002, 30003) };
            start.pvpResultData = new PVPBattleResultData();
            List<BattleResultData> over = new List<BattleResultData>();

            // over.Add is the end-of-battle callback, so the run below stops once the battle has
            // handed back its result.
            BattleManageController.Instance.StartBattle(start, over.Add);
            Assert.True(client.Run(120, delegate { return over.Count > 0; }));

            BattleResult result = BattleManageController.Instance.GetPVEResultData();
            Assert.Equal(ErrorCode.Succeed, result.errorCode);
            Assert.Equal(result.winlose ? BattleResultType.BattleSucceed : BattleResultType.BattleFailed, over[0].battleResultType);
            Assert.Equal(BattleType.BattleType_Arena, over[0].battleData.battleType);
            // The client's step count equals the library's totalSteps, so it played every step the
            // library computed.
            Assert.Equal(result.totalSteps, Singleton<BattleClient.BattleClient>.me.step);
            PVPBattleResultData played = BattleManageController.Instance.GetPVPBattleResultData();
            Assert.Equal(result.winlose, played.WinBattle);
            Assert.Equal(new[] { 10001, 10002, 10003 }, played.Self.ConvertAll(c => c.Id));
            // Winning means every target card ended at 0 Hp.
            Assert.Equal(result.winlose, played.Target.TrueForAll(c => c.Hp == 0));
        }

        // The line-up the server sends for an arena fight: each card as the card table has it.
        static List<BattleServerCard> Cards(params int[] ids)
        {
            List<BattleServerCard> cards = new List<BattleServerCard>();
            foreach (int id in ids)
            {
                CardTableData row = Table<CardTableData>.me.GetById(id);
                // Each card starts at level, star and quality 1 with full Hp, takes its stats and
                // skills from the card table, and has both pursuit skills set to 0.
                cards.Add(new BattleServerCard
                {
                    Id = id, Type = row.Type, Level = 1, Star = 1, Quality = 1, Hp = row.CardHp, MaxHp = row.CardHp, Mp = row.MP,
                    Ap = row.Ap, Dpp = row.Dpp, Dmp = row.Dmp, Sp = row.Sp, Tp = row.Tp, Dtp = row.Dtp, Cp = row.Cp, Dcp = row.Dcp,
                    Skills = new List<int> { row.NormalSkill, row.SmallSkill, row.BigSkill },
                    PassSkills = new List<int> { row.PassSkill1, row.PassSkill2 }, PursuitSkills = new List<int> { 0, 0 },
                });
            }
            return cards;
        }

        [Fact]
        public void HttpMgrHandsBackTheRepliesAndResendsARequestThatFailed()
        {
            // This waits for the loading indicator left from earlier requests to go, so the
            // visibility check after SendMsg reflects this request.
            Assert.True(client.Run(10, delegate { return !Program.Visible(PanelID.LoadingHttp); }));
            List<MsgData> reply = null;
            HttpMgr.me.SendMsg("login", delegate (List<MsgData> r) { reply = r; }, false,
                UrlParam.GenParams("uid", "tester"), UrlParam.GenParams("nick", "tester"));
            // The indicator shows while the request is pending and hides once the reply has been
            // handed back.
            Assert.True(Program.Visible(PanelID.LoadingHttp));
            Assert.True(client.Run(10, delegate { return reply != null; }));
            Assert.False(Program.Visible(PanelID.LoadingHttp));
            // The login reply holds one ACK_LOGIN message whose Data is the player's JSON.
            Assert.Equal(Net.Convert.MsgId2Int(MsgId.ACK_LOGIN), Assert.Single(reply).MsgId);
            Assert.Equal("tester", MsgJson.JsonDeserializeObject<Net.Data.Player>(reply[0].Data).User.Nick);

            // a server that is not there: the reconnect prompt, whose button sends the request again
            int port = Program.FreePort();
            string hostUrl = GameData.Ins.hostURL;
            GameData.Ins.hostURL = "http://127.0.0.1:" + port + "/api/";
            reply = null;
            try
            {
                HttpMgr.me.SendMsg("mail/get", delegate (List<MsgData> r) { reply = r; });
            }
            finally
            {
                GameData.Ins.hostURL = hostUrl;
            }
            Assert.True(client.Run(10, delegate { return Program.Visible(PanelID.ReconnectionTipsPanel); }));
            // A failed request shows the reconnect prompt and does not call the callback.
            Assert.Null(reply);

            GameServer second = GameServer.Start(port);
            try
            {
                GameObject button = PanelManage.me.getPanelById(PanelID.ReconnectionTipsPanel).Root.transform.Find("ButtonChongLian").gameObject;
                // This simulates a tap through NGUI's event dispatch, the same path a real click
                // takes.
                UICamera.Notify(button, "OnClick", null);
                Assert.False(Program.Visible(PanelID.ReconnectionTipsPanel));
                Assert.True(client.Run(10, delegate { return reply != null; }));
                // The resend's reply reaches the callback from the first send.
                Assert.Empty(reply);
            }
            finally
            {
                // Stopping it in finally keeps the second server from outliving a failed test.
                second.Stop();
            }
        }
    
        [Fact]
        public void TheMessagesOfAReplyChangeThePlayersCardsBagAndEquipment()
        {
            Assert.True(client.AtMain());

            Reply("test/equip", Message(MsgId.ACK_NEW_EQUIP, "{\"Equip\": {\"Id\": 2001, \"EquipId\": 30101, \"Level\": 1}}"));
            Assert.Contains(EquipList.me.mBagEquip, e => ((Equip)e).equip.Id == 2001);

            // One reply carries three messages, handled in turn: a new card, an item count of 7,
            // and the deletion of equipment 2001, which was added just above.
            Reply("test/gifts", Message(MsgId.ACK_NEW_CARD, "{\"Card\": {\"Id\": 30001, \"Type\": 3, \"Level\": 1, "
                + "\"Skills\": [1001, 1002, 1003], \"PassSkills\": [0, 0], \"PursuitSkills\": [0, 0], \"Equips\": [0, 0, 0, 0, 0, 0]}}")
                + "," + Message(MsgId.ACK_ITEM, "{\"Id\": 20001, \"Value\": 7, \"Changed\": 7}")
                + "," + Message(MsgId.ACK_DEL_EQUIP, "{\"Ids\": [2001]}"));

            Assert.Contains(CardList.me.mGodCards, c => c.card.Id == 30001);
            Assert.True(Singleton<UserData>.me.player.Cards.ContainsKey(30001));
            Assert.Equal(7, BagList.me.mBags.Find(i => i.item.Id == 20001).count);
            Assert.DoesNotContain(EquipList.me.mEquips, e => e.equip.Id == 2001);
            Assert.DoesNotContain(EquipList.me.mBagEquip, e => ((Equip)e).equip.Id == 2001);
        }

        static string Message(MsgId id, string data)
        {
            // data is spliced in unquoted, so the body is a JSON object; MsgId is the number that
            // MsgId2Int gives.
            return "{\"MsgId\": " + Net.Convert.MsgId2Int(id) + ", \"Data\": " + data + "}";
        }

        // The client sends the route, and the server stand-in answers these messages from a replies folder of the test's.
        void Reply(string route, string messages)
        {
            // A new folder per call keeps one test's replies from leaking into another's.
            string folder = Path.Combine(Path.GetTempPath(), "replies-" + System.Guid.NewGuid().ToString("N"));
            // A route such as "test/gifts" holds a slash, so its subfolder "test" is created first
            // and the file becomes test/gifts.json under the folder.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, route)));
            File.WriteAllText(Path.Combine(folder, route + ".json"), "[" + messages + "]");
            client.server.Replies = folder;
            bool answered = false;
            try
            {
                HttpMgr.me.SendMsg(route, delegate { answered = true; });
                Assert.True(client.Run(5, delegate { return answered; }));
            }
            finally
            {
                client.server.Replies = null;
                Directory.Delete(folder, true);
            }
        }
    }
}
