/*
 * Drives the guild screens through the shared example client, starting each test from the main
 * screen and following a chain of panel/object paths. Each test then checks either a screen's
 * labels or the player's Labour record. The tests change the shared singleton player: they leave
 * the guild, accept a member, spend and gain coins, and buy from the shop. Four tests end with
 * RestoreLabour, and two also reset Coin to 50000, so that tests run later in the "example"
 * collection see the login's values. One test replaces the labour/iopen answer for a single tap
 * through WithReply.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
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
        /// <summary>
        /// Injected by xUnit for the "example" collection; the UserData and BagList singletons it
        /// drives keep their state from test to test, which is why tests undo what they change.
        /// </summary>
        readonly ExampleClient client;

        public LabourJobTests(ExampleClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Path to the first row of the hall's member list; the appoint step taps the row itself to
        /// open LabourMgrPopPanel, and the worship test taps its MoBaiButton child.
        /// </summary>
        const string Members = "LabourPanel/GongHuiChengYuan/ScrollViewBody/ScrollView/Grid/UiLabourMain_1";

        [Fact]
        public void TheGuildShowsItsMembersAndLogAndAPlayerInNoneCreatesOne()
        {
            // Every tap path below starts at MainPanel, so the client is first brought back there
            // from wherever the previous test left it.
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourMainNew/DaTing");
            var hall = client.Labels(PanelID.LabourPanel);
            Assert.Equal("Iron Tide", hall["GongHuiMingZi/MingZi/GongHuiName"]);
            Assert.Equal("3/30", hall["GongHuiMingZi/MingZi/GongHuiMeberShu"]);
            Assert.Equal("Fight the bosses every day", hall["GongHuiXuanYan/XuanYanNeiRong/NeiRong"]);
            client.Tap("LabourPanel/BtnGongHuiLog");
            Assert.Contains("Rowan joined the guild", client.Labels(PanelID.LabourLogPanel)["ScrollViewBody/ScrollView/Log"]);

            client.ToMain();
            // With a guild id of 0 the guild button leads to LabourCreatPanel instead of
            // LabourMainNew, which is the screen the next tap expects.
            Singleton<UserData>.me.player.Labour.Id = 0;
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourCreatPanel/ChuangJian");
            // The argument carries the input's path and, after '=', the text typed into it.
            Assert.True(Program.Type("LabourCreatPanel/ChuangJianGongNengQu/MingCheng/ShuRuKuang/Input=SeaWolves"));
            client.Tap("LabourCreatPanel/ChuangJianGongNengQu/CreateGonghuiBtn");
            Assert.True(Program.Visible(PanelID.LabourMainNew));
            // The asserted name differs from the typed "SeaWolves", so the value checked is the
            // record the client holds after the create, not the input's text.
            Assert.Equal("Sea Wolves", Singleton<UserData>.me.player.Labour.Name);
            // Undoes the zeroed id and the created guild so later tests find the login's guild
            // again.
            RestoreLabour();
        }

        [Fact]
        public void TheMasterAcceptsAnApplicantAppointsAMemberAndSetsTheNotice()
        {
            client.ToMain();
            // Guild, hall, management screen, then its applications list.
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourMainNew/DaTing", "LabourPanel/BtnGongHuiGuanLi", "LabourMgrPanel/ButtonApply");
            Assert.Equal("Kestrel", client.Labels(PanelID.LabourMgrApplyPanel)["ScrollViewBody/ScrollView/Grid/UiLabourMgrApply_1/Name"]);
            client.Tap("LabourMgrApplyPanel/ScrollViewBody/ScrollView/Grid/UiLabourMgrApply_1/AgreeButton");
            Assert.True(Singleton<UserData>.me.player.Labour.Members.ContainsKey(4));
            Assert.Empty(Singleton<UserData>.me.player.Labour.Applyers);

            client.Tap("LabourMgrPanel/ButtonNotice", "LabourMgrNoticePanel/Button");
            Assert.False(Program.Visible(PanelID.LabourMgrNoticePanel));
            Assert.Equal("Bosses at nine, every day", Singleton<UserData>.me.player.Labour.Claim);

            // The member row opens the pop-up whose appoint button changes member 3's Profession
            // to 1.
            client.Tap(Members, "LabourMgrPopPanel/ButtonAppoint");
            Assert.Equal(1, Singleton<UserData>.me.player.Labour.Members[3].Profession);
            RestoreLabour();
        }

        [Fact]
        public void WorshipSkillsAndTheTreasureDig()
        {
            client.ToMain();
            // Worship from the first member row, then claim; DailyWorship counts one worship.
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourMainNew/DaTing", Members + "/MoBaiButton", "LabourWorshipGetPanel/LingQuButton");
            Assert.Equal(1, Singleton<UserData>.me.player.Labour.DailyWorship);
            client.Tap("LabourPanel/MoBaiButton");
            Assert.Equal("120", client.Labels(PanelID.LabourWorshipPanel)["JinBIShuLiang"]);
            client.Tap("LabourWorshipPanel/LingQuButton");
            // The 120 shown on the worship panel is added to the login's 50000 coins: 50000 + 120
            // = 50120.
            Assert.Equal(50120, Singleton<UserData>.me.player.Coin);

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourMainNew/KeJi",
                "LabourSkillPanel/ScrollViewBody/ScrollView/Grid/UiLabourSkill_1(Clone)/ChangeButton", "LabourSkillChangePanel/Button");
            Assert.Equal(1, Singleton<UserData>.me.player.Labour.LabourSkill);
            client.Tap("LabourSkillPanel/ScrollViewBody/ScrollView/Grid/UiLabourSkill_1(Clone)/ShengJiButton", "LabourSkillUpPanel/YanFa1/Button");
            Assert.Equal("Sharp Blades  Lv2", client.Labels(PanelID.LabourSkillUpPanel)["BeiJingZu/Title/Label"]);

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourMainNew/BaoXiang");
            Assert.Equal("40%", client.Labels(PanelID.LabourTreasurePanel)["JinDu/Label"]);
            client.Tap("LabourTreasurePanel/ButtonDig");
            Assert.Equal("60%", client.Labels(PanelID.LabourTreasurePanel)["JinDu/Label"]);
            // Puts back the coins the worship added.
            Singleton<UserData>.me.player.Coin = 50000;
            RestoreLabour();
        }

        [Fact]
        public void TheGuildShopListsBuysAndRefreshes()
        {
            client.ToMain();
            // The guild shop is reached from the bag: the item detail's get button opens the gain
            // list, whose labourshangdian entry opens ShopPanel.
            client.Tap("MainPanel/AnchorBottomLeft/ButtonBag", "BagPanel/DetailPanel/GetBtn", "GainPanel/UiItemGain/ScrollViewBody/ScrollView/Grid/labourshangdian");
            Assert.Equal("900", client.Labels(PanelID.ShopPanel)["JiFen/JiFenShu"]);
            Assert.Equal(20001, Singleton<UserData>.me.player.Labour.Shop.Items[0].Id);
            client.Tap("ShopPanel/ScrollViewBody/ScrollView/Grid/UiShopMain_1", "LabourShopBuyPanel/Button");
            Assert.Equal("800", client.Labels(PanelID.ShopPanel)["JiFen/JiFenShu"]);
            // Item 20001 starts at 5 in the bag; the purchase brings it to 10, while the points
            // drop from 900 to 800.
            Assert.Equal(10, BagList.me.mBags.Find(delegate(Item i) { return i.item.Id == 20001; }).count);
            client.Tap("ShopPanel/ShuanXin", "LabourShopRefPanel/Button");
            Assert.Equal("880", client.Labels(PanelID.ShopPanel)["JiFen/JiFenShu"]);
            Assert.Equal(20002, Singleton<UserData>.me.player.Labour.Shop.Items[0].Id);
            // Returns item 20001 to the 5 the other tests expect.
            BagList.me.UpdateCountOrAddOrDel(20001, 5);
            // Sets the shop type back to the ordinary shop so a later shop screen does not open as
            // the guild's.
            UIShopManager.mType = ShopType.PuTong;
            RestoreLabour();
        }

        [Fact]
        public void AGuildInstanceBattlePlaysToItsFinishAndStatistics()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui", "LabourMainNew/FuBen",
                "LabourInsMainPanel/ScrollViewBody/ScrollView/Grid/301/TiaoZhanButton", "LabourInsChapter/ChaKanButton");
            Assert.Equal("10000", client.Labels(PanelID.LabourInsPersonalRew)["Reward6/ShangHai"]);
            client.Tap("LabourInsPersonalRew/ButtonClose", "LabourInsChapter/ShenQingButton", "LabourInsBooty/ScrollViewBody/ScrollView/Grid/UiLabourInstanceBooty_1/XiangQingButton");
            Assert.Contains(new KeyValuePair<string, string>("ScrollViewBody/ScrollView/Grid/UiLabourInstanceBootyDetails_1/Name", "Rowan"), Program.Labels(PanelID.LabourInsBootyDetail));
            client.Tap("LabourInsBootyDetail/ButtonClose", "LabourInsBooty/ButtonClose", "LabourInsChapter/1");
            Assert.Equal("Goblin Chief", client.Labels(PanelID.LabourInsDesc)["FuBenMingCheng"]);
            client.Tap("LabourInsDesc/ZhanDouButton", "GridLabourInstance/OneNum", "GridLabourInstance/StartBattle", "GridEnemyCheck/StartBattle");

            // Run steps the client until the condition holds or its limit of 300 runs out, and
            // reports whether it held.
            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.LabourInsBattleFinishPanel); }));
            Assert.Equal("2278", client.Labels(PanelID.LabourInsBattleFinishPanel)["DanCiShangHai"]);
            // The cumulative damage less this battle's single hit (3778 - 2278 = 1500) is what the
            // record held before the fight.
            Assert.Equal("3778", client.Labels(PanelID.LabourInsBattleFinishPanel)["LeiJiShangHai"]);
            client.Tap("LabourInsBattleFinishPanel/Button");
            Assert.Equal("1121", client.Labels(PanelID.LabourInsBattleFinishStatsPanel)["JiFang/1/ShangHai/Label"]);
            // Puts back the coins the battle's rewards changed.
            Singleton<UserData>.me.player.Coin = 50000;
        }

        [Fact]
        public void AClearedGuildChapterShowsCleared()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonGongHui");
            // labour/iopen holds chapter 301 cleared (ChapterClear is keyed by the chapter id less 300)
            JsonArray instance = ExampleClient.Reply("labour/iopen");
            // Reply gives the parsed labour/iopen answer; only its ChapterClear entry is changed
            // before it is handed to WithReply around the tap that fetches it.
            instance[0]["Data"]["LabourInstance"]["ChapterClear"]["1"] = true;
            client.WithReply("labour/iopen", instance, delegate { client.Tap("LabourMainNew/FuBen"); });
            // The cleared button shows on chapter 301's row only because of the edited reply;
            // tapping it opens the chapter screen.
            client.Tap("LabourInsMainPanel/ScrollViewBody/ScrollView/Grid/301/YiTongGuanButton");
            Assert.True(Program.Visible(PanelID.LabourInsChapter));
        }

        // The example player's guild record as the login gave it.
        static void RestoreLabour()
        {
            // Re-reads login.json and deserializes element 0's Data.Labour, so the player gets a
            // fresh guild record rather than the one the tests changed.
            JsonNode login = JsonNode.Parse(File.ReadAllText(Path.Combine(ExampleClient.Replies, "login.json")));
            Singleton<UserData>.me.player.Labour = Net.MsgJson.JsonDeserializeObject<Net.Data.Labour>(login[0]["Data"]["Labour"].ToJsonString());
        }
    }
}
