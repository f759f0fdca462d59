/*
 * Checks the data rules the client jobs depend on, using the one client that the "client"
 * collection shares. The checks cover: reading a login record into a fresh UserData, filling the
 * event data from a server message, passing reply messages through DataTrigger, looking up and
 * reloading a Table, filling battle roles from a role group, and comparing two battle results.
 * Most tests first assert that the shared client reached the screen they need, because
 * StartedClient gets there once and the collection reuses it. Tests that swap shared state (the
 * UserData singleton, a saved line-up, a table's rows) put it back, so later tests see the client
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using BattleClient;
using RoleData = BattleInterface.RoleData;
using Client.Data;
using ClientStart;
using Net;
using UI;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The rules the client jobs rest on, on the started client: the player data read from the login record, the
    /// screen data filled from the server's messages, the battle tables and the check of a battle's result.
    /// </summary>
    [Collection("client")]
    public class ClientDataRuleTests
    {
        /// <summary>
        /// The collection fixture: its screens, logged-in player and singletons carry over from one
        /// test to the next.
        /// </summary>
        readonly StartedClient client;

        public ClientDataRuleTests(StartedClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Builds a base64 bit set: the bit count as a long, then each 64-bit word, all written
        /// little-endian by BinaryWriter. For example, Bits(70, 5, 2) is 24 bytes: the count 70,
        /// then the words 5 and 2.
        /// </summary>
        static string Bits(long count, params long[] words)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(count);
            foreach (long word in words) writer.Write(word);
            return System.Convert.ToBase64String(stream.ToArray());
        }

        [Fact]
        public void TheLoginRecordFillsThePlayerWithItsBitSetsTheSavedLineUpAndEmptyCollections()
        {
            Assert.True(client.reachedLogin);
            string reply = null;
            HttpMgr.me.SendMsgStr(client.server.HostUrl + "login", delegate (string text) { reply = text; }, true, "post",
                UrlParam.GenParams("uid", "rec"), UrlParam.GenParams("nick", "rec"));
            // Runs up to 10 seconds of frames, stopping as soon as the callback has stored the
            // reply.
            Assert.True(client.Run(10, delegate { return reply != null; }));
            // The reply is a list of messages. The first message's Data is serialised and parsed
            // again into a detached node, so it can be edited and written out on its own.
            JsonNode record = JsonNode.Parse(JsonNode.Parse(reply)[0]["Data"].ToJsonString());
            record["Sid"] = "s-1";
            // Word 5 sets bits 0 and 2. Word 2 sets bit 1 of the second word, which is bit 64 + 1
            // = 65. The asserts below check exactly these bits.
            record["Battle"]["ComboLog"] = Bits(70, 5, 2);
            // One word of -1 sets all 64 bits.
            record["Achievements"]["UsedFrames"] = Bits(64, -1);
            record["Guide"]["Sequeue"] = Singleton<GuideManager>.me.stepCount;
            // With Event removed, the check below shows that a missing section still gives a
            // non-null player.Event.
            record.AsObject().Remove("Event");
            // a piece missing from Equipment.csv comes before a known one
            record["Bag"]["Equip"] = JsonNode.Parse("{\"1\": {\"Id\": 1, \"EquipId\": 99999, \"Level\": 1}, \"2\": {\"Id\": 2, \"EquipId\": 30101, \"Level\": 1}}");
            // Seven slots, with cards in slots 0 and 2. It is saved locally before reading, so the
            // check on player.Embattle shows the line-up comes from this local save.
            int[] lineUp = { 10001, 0, 10002, 0, 0, 0, 0 };
            // Remembered so that the finally block deletes the key only when this test created it.
            bool hadLineUp = Singleton<PlayerPrefabManager>.me.HasKey(PlayerPreName.GridInstancePutongLast);
            Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridInstancePutongLast, lineUp);
            // The logged-in UserData is set aside and an empty one installed, so initialize fills
            // a fresh instance. The finally block puts the original back for later tests.
            UserData loggedIn = Singleton<UserData>.me;
            Singleton<UserData>.me = new UserData();
            try
            {
                // initialize is an iterator. Draining it with MoveNext runs every step at once,
                // with no frames in between and any yielded values ignored.
                System.Collections.IEnumerator reading = Singleton<UserData>.me.initialize(record.ToJsonString());
                while (reading.MoveNext()) { }
                Net.Data.Player player = Singleton<UserData>.me.player;

                Assert.Equal("s-1", Singleton<UserData>.me.sid);
                Assert.Equal(new long[] { 5, 2 }, player.Battle.BattleBytes.bits);
                Assert.True(player.Battle.BattleBytes.Get(0) && player.Battle.BattleBytes.Get(2) && player.Battle.BattleBytes.Get(65));
                Assert.False(player.Battle.BattleBytes.Get(1));
                Assert.Equal(new long[] { -1 }, player.Achievements.UsedFramesBit.bits);
                Assert.Equal(lineUp, player.Embattle);
                Assert.NotNull(player.Event);
                // Sections the record does not fill come out empty, not null: no instances, no
                // daily times, and three zeroed Kof ready cards.
                Assert.Empty(player.Instance.Instances);
                Assert.Empty(player.Instance.DailyInstanceTimes);
                Assert.Equal(new int[3], player.Kof.ReadyCards);
                // The piece with Id 2 is still found even though the unknown EquipId 99999 came
                // before it in the bag.
                Assert.Equal(2, Singleton<EquipList>.me.GetSingleEquip(2).equip.Id);
                Assert.Equal(record["ServerTime"].GetValue<long>(), Singleton<ServerTime>.me.serverTime);
            }
            finally
            {
                Singleton<UserData>.me = loggedIn;
                if (!hadLineUp) PlayerPrefs.DeleteKey(PlayerPreName.GridInstancePutongLast.ToString());
            }
        }

        [Fact]
        public void TheEventConfigMessageOpensTheEventsRunningNowOnTheMainScreen()
        {
            // The main screen has to exist, because the test reads MainPanel's children after the
            // message.
            Assert.True(client.AtMain());
            long now = Singleton<ServerTime>.me.serverTime;
            // Windows are set relative to the client's server time. "open" started 60 s ago and
            // ends in 3600 s. "over" ran from 7200 s ago to 3600 s ago.
            string open = "{\"StartTime\":" + (now - 60) + ",\"EndTime\":" + (now + 3600) + "}";
            string over = "{\"StartTime\":" + (now - 7200) + ",\"EndTime\":" + (now - 3600) + "}";
            UiNewActivityData events = DataMgr.DataManager.getNewActivityData();

            // ECoin and ESister get the open window and EDiam the closed one. EDropRate names two
            // ids, one open and one closed.
            events.CallInfoBack(new List<MsgData>
            {
                new MsgData { MsgId = 219, Data = "{\"ECoin\":" + open + ",\"EDiam\":" + over + ",\"ESister\":" + open
                    + ",\"EDropRate\":{\"20315\":" + open + ",\"30001\":" + over + "}}" },
            });

            // Only the open coin event gets a panel and an acIds entry. The closed diamond event
            // is still recorded in activityIds but has no panel. The recharge event, which the
            // message does not name, is in neither.
            Assert.Equal(PanelID.CfCoinRewardPanel, events.activityPanels[ActivityType.CfCoinUse]);
            Assert.Contains(events.acIds, e => e.mData.Type == (int)ActivityType.CfCoinUse);
            Assert.True(events.activityIds.ContainsKey((int)ActivityType.CfDiamondUse));
            Assert.False(events.activityPanels.ContainsKey(ActivityType.CfDiamondUse));
            Assert.False(events.activityIds.ContainsKey((int)ActivityType.CfRecharge));
            Transform main = PanelManage.me.getPanelById(PanelID.MainPanel).Root.transform;
            Assert.True(main.Find("AnchorTopLeft/XiMeiFuLiButton").gameObject.activeSelf);
            Assert.True(main.Find("DuoBeiJiangLi1").gameObject.activeSelf);
            Assert.False(main.Find("DuoBeiJiangLi2").gameObject.activeSelf);
        }

        [Fact]
        public void EachReplyMessageGoesToItsClientWideHandler()
        {
            Assert.True(client.AtMain());
            Net.Data.Player player = Singleton<UserData>.me.player;

            // MsgId2Int turns each MsgId into the integer that a message carries, which is the
            // number DataTrigger.Trigger receives.
            DataTrigger.Trigger(new MsgData { MsgId = Net.Convert.MsgId2Int(MsgId.ACK_COIN), Data = "{\"Value\":1234,\"Changed\":34}" });
            DataTrigger.Trigger(new MsgData { MsgId = Net.Convert.MsgId2Int(MsgId.ACK_DIAMOND), Data = "{\"Value\":56,\"Changed\":6}" });
            // A mails reply that is not JSON comes between the two money checks. It must not
            // throw, and it must not undo the coin and diamond updates.
            DataTrigger.Trigger(new MsgData { MsgId = Net.Convert.MsgId2Int(MsgId.ACK_MAILS), Data = "not json" });
            // The player takes Value, not Changed: 1234 coins and 56 diamonds.
            Assert.Equal(1234, player.Coin);
            Assert.Equal(56, player.Diamond);

            DataTrigger.Trigger(new MsgData { MsgId = Net.Convert.MsgId2Int(MsgId.ACK_ERROR), Data = "{\"Id\":-1,\"Desc\":\"no such thing\"}" });
            Transform tip = PanelManage.me.getPanelById(PanelID.PromptPanel).Root.transform;
            // The prompt's label is polled over up to one second of frames until it shows the
            // error's Desc.
            Assert.True(client.Run(1, delegate { return tip.Find("Sprite/TipsLabel").GetComponent<UILabel>().text == "no such thing"; }));
            Assert.True(Program.Visible(PanelID.PromptPanel));
        }

        [Fact]
        public void TablesAreFoundByIdOrColumnAndReadAgainOnlyWhenAsked()
        {
            Assert.True(client.reachedLogin);
            Table<FakeBattleConfigData> table = Singleton<Table<FakeBattleConfigData>>.me;
            // Loading with true replaces the rows, so the lookups below see FakeBattleConfig
            // whatever an earlier test left in this singleton table.
            table.LoadDirectly("Csv/FakeBattleConfig", true);

            // GetByKey matches a named column and returns the row: BossPos 2 is in the row with Id
            // 3. An unknown column gives null, and GetById(2) is null because no row has Id 2.
            Assert.Equal(3, table.GetByKey("BossPos", 2).Id);
            Assert.Null(table.GetByKey("NoSuchColumn", 2));
            Assert.Null(table.GetById(2));
            Assert.Equal(30002, table.GetByStrId(30002, "Role1").Role1);
            // Without the flag, the loaded rows stay (count 2). A missing file leaves them as
            // well, even when forced. Forcing rolegroup replaces them with its single row, Id 1.
            table.LoadDirectly("Csv/rolegroup", false);
            Assert.Equal(2, table.count);
            table.LoadDirectly("Csv/NoSuchTable", true);
            Assert.Equal(2, table.count);
            table.LoadDirectly("Csv/rolegroup", true);
            Assert.Equal(new[] { 1 }, Array.ConvertAll(table.datas, r => r.Id));
            // Puts FakeBattleConfig back, because the table is a singleton that later tests and
            // the client share.
            table.LoadDirectly("Csv/FakeBattleConfig", true);
        }

        [Fact]
        public void ARoleGroupFillsItsSlotsFromTheCardTableAtQualitySeven()
        {
            Assert.True(client.reachedLogin);
            FakeBattleConfigData group = new FakeBattleConfigData { Role0 = 10001, Role2 = 30003, Animal0 = 10003 };
            RoleData[] roles = new RoleData[7];

            // Role0 and Role2 fill slots 0 and 2, and Animal0 fills the last slot, 6. Fields left
            // at 0 leave their slots null.
            BattleManageController.FillRolesByRoleGroup(ref roles, group);

            Assert.Equal(new[] { 10001, 0, 30003, 0, 0, 0, 10003 }, Array.ConvertAll(roles, r => r == null ? 0 : r.Id));
            // Only the role slots get quality 7; the animal slot does not. Hp comes from the card
            // table's CardHp for that id.
            Assert.Equal(7, roles[0].Quality);
            Assert.Equal(7, roles[2].Quality);
            Assert.NotEqual(7, roles[6].Quality);
            Assert.Equal(Table<CardTableData>.me.GetById(30003).CardHp, roles[2].Hp);
        }

        /// <summary>
        /// Fixes rounds, star and a single target card, so the pairs compared below differ only in
        /// win, steps and the self cards.
        /// </summary>
        static PVPBattleResultData Result(bool win, int steps, params CardResultData[] self)
        {
            PVPBattleResultData result = new PVPBattleResultData { WinBattle = win, TotalSteps = steps, TotalRounds = 3, Star = 2 };
            result.Self.AddRange(self);
            result.Target.Add(new CardResultData { Id = 30001 });
            return result;
        }

        [Fact]
        public void APlayedBattleMatchesTheServersOnlyWithTheSameTotalsAndCardsInOrder()
        {
            CardResultData a = new CardResultData { Id = 10001, Hp = 500, Mp = 100 };
            CardResultData b = new CardResultData { Id = 10002, Hp = 0, Mp = 300 };
            CardResultData a2 = new CardResultData { Id = 10001, Hp = 500, Mp = 100 };
            CardResultData b2 = new CardResultData { Id = 10002, Hp = 0, Mp = 300 };

            // Null entries are skipped, so (a, null, b) matches (a2, b2, null). Cards are compared
            // by value, since a and a2 are separate objects. A different step count, a different
            // win, a different order, a missing card or one changed Hp each breaks the match.
            Assert.True(PVPBattleResultData.IsEqual(Result(true, 20, a, null, b), Result(true, 20, a2, b2, null)));
            Assert.False(PVPBattleResultData.IsEqual(Result(true, 20, a, b), Result(true, 21, a2, b2)));
            Assert.False(PVPBattleResultData.IsEqual(Result(true, 20, a, b), Result(false, 20, a2, b2)));
            Assert.False(PVPBattleResultData.IsEqual(Result(true, 20, a, b), Result(true, 20, b2, a2)));
            Assert.False(PVPBattleResultData.IsEqual(Result(true, 20, a, b), Result(true, 20, a2)));
            Assert.False(PVPBattleResultData.IsEqual(Result(true, 20, a, b), Result(true, 20, a2, new CardResultData { Id = 10002, Hp = 1, Mp = 300 })));
        }
    }
}
