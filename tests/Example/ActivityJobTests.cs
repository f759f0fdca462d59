/*
 * Drives the activity and event screens of the shared example client the way a player would: it
 * taps buttons by path, taps activity tabs and reads labels. It then checks the player's coins,
 * diamonds, event records and the reward pop-up against the example's replies. Keeping snapshots
 * the numbers a claim changes and restores them in a finally block, so tests in the "example"
 * collection, which share one client and one player, keep the player as they found it. Every test
 * starts with ToMain, and tests that claim several rewards call it again before each screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Data;
using ClientStart;
using DataMgr;
using UI;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The activity and event screens on the example's input. Each test puts back the player's numbers it changed.
    /// </summary>
    [Collection("example")]
    public class ActivityJobTests
    {
        /// <summary>
        /// The collection fixture, shared by every test here together with its player and open
        /// screens.
        /// </summary>
        readonly ExampleClient client;

        public ActivityJobTests(ExampleClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Looked up on each use, so it always reads whichever UserData the singleton holds at that
        /// moment.
        /// </summary>
        Net.Data.Player Player { get { return Singleton<UserData>.me.player; } }

        // The activity screen's tabs, by the activity each one opens.
        List<SingleActivityData> Tabs()
        {
            // Collects every tab component under the activity panel. Each tab's id is an
            // ActivityType cast to int, which is how TapTab picks one.
            return PanelManage.me.getPanelById(PanelID.ActionPanel).Root.GetComponentsInChildren<SingleActivityData>().ToList();
        }

        // The player's tap on the tab of an activity (the tabs share one name, so --tap's path can't tell them apart).
        void TapTab(ActivityType type)
        {
            // First throws when no tab carries that id, so a missing tab fails the test at the
            // tap.
            GameObject tab = Tabs().First(t => t.id == (int)type).gameObject;
            // Sends OnClick to the tab object directly. The two-second run has a condition that is
            // never met, which gives the opened screen time to show.
            UICamera.Notify(tab, "OnClick", null);
            client.Run(2f, delegate { return false; });
        }

        // The reward pop-up shows, its list holding the reward of that amount.
        static void AssertRewardListed(int count)
        {
            // Matches the reward by its count in the mail data's item list, not by which item it
            // is.
            Assert.Contains(DataManager.getMailData().mItemList, i => i.count == count);
            Assert.True(Program.Visible(PanelID.MailRewardPanel));
        }

        // Runs the job, then puts back the coins, diamonds, bag counts and event records its replies change.
        void Keeping(Action job)
        {
            // The snapshot is taken before the job runs. The bag is copied into a dictionary of
            // item id to count, because the live bag entries change as the replies arrive.
            long coin = Player.Coin;
            int diamond = Player.Diamond;
            Dictionary<int, int> bag = BagList.me.mBags.ToDictionary(i => i.item.Id, i => i.count);
            int seven = Player.Event.SevenLogin;
            Net.Data.OnlineReward online = Player.Event.OnlineReward;
            try { job(); }
            finally
            {
                Player.Coin = coin;
                Player.Diamond = diamond;
                // Each snapshotted item's count is written back by its id.
                foreach (KeyValuePair<int, int> item in bag) BagList.me.UpdateCountOrAddOrDel(item.Key, item.Value);
                Player.Event.SevenLogin = seven;
                Player.Event.OnlineReward = online;
            }
        }

        [Fact]
        public void TheActivityScreenListsTheOpenActivities()
        {
            client.ToMain();

            client.Tap("MainPanel/AnchorTopLeft/HuoDongBUtton");

            Assert.True(Program.Visible(PanelID.ActionPanel));
            // Only membership is checked below, so the order of the tabs does not matter.
            List<int> ids = Tabs().ConvertAll(t => t.id);
            foreach (int id in new[] { 100, 101, 102, 105, 106, 107, 108, 109, 114, 115, 2000, 3000, 4000, 6000, 6001, 6002 }) Assert.Contains(id, ids);
            // the ones the main screen opens have no tab
            foreach (int id in new[] { 103, 111, 112, 113, 116, 5000 }) Assert.DoesNotContain(id, ids);
            // the first tab shows: the configured welfare event of event/cfgeventinfo
            Assert.True(Program.Visible(PanelID.CfGwelfare));
            Assert.Equal("Welfare for every player during the event", client.Labels(PanelID.CfGwelfare)["MiaoShu/MiaoShuWenZi"]);
            // a configured event without a screen of its own shows on its twin's
            TapTab(ActivityType.CfDailyPay);
            Assert.True(Program.Visible(PanelID.DailyPayPanel));
        }

        [Fact]
        public void SigningInShowsTheMonthAndGivesTodaysReward()
        {
            client.ToMain();
            Keeping(delegate
            {
                client.Tap("MainPanel/AnchorTopLeft/MeiRiQianDao");

                Assert.True(Program.Visible(PanelID.SignPanel));
                List<KeyValuePair<string, string>> labels = Program.Labels(PanelID.SignPanel);
                // The month grid has 30 day labels. The first Count label shows the reward for the
                // day being claimed.
                Assert.Equal(30, labels.Count(l => l.Key.EndsWith("/Day")));
                Assert.Equal("X2000", labels.First(l => l.Key.EndsWith("/Count")).Value);

                client.Tap("SignPanel/ScrollViewBody/ScrollView/Grid/UISign_1");

                Assert.Equal(52000, Player.Coin);
                AssertRewardListed(2000);
            });
        }

        [Fact]
        public void TheSevenDayGiftsTheGrowthFundTheOnlineRewardAndTheFirstRechargeGiveTheirRewards()
        {
            client.ToMain();
            Keeping(delegate
            {
                client.Tap("MainPanel/AnchorTopLeft/QiRiLiBao");
                Assert.True(Program.Visible(PanelID.Login7Day));
                Assert.Equal(7, Program.Labels(PanelID.Login7Day).Count(l => l.Key.EndsWith("BiaoQian/TianShu")));
                client.Tap("Login7Day/ScrollViewBody/ScrollView/Grid/UiEvents_1/KeLingQu");
                Assert.Equal(51000, Player.Coin);
                // SevenLogin moves on to 2 after the first day's gift is claimed.
                Assert.Equal(2, Player.Event.SevenLogin);
                AssertRewardListed(1000);

                client.ToMain();
                client.Tap("MainPanel/AnchorTopRight/ButtonGrowth");
                Assert.Equal("3600", client.Labels(PanelID.GrowthPanel)["Bg/Shu"]);
                uint fund = Player.Event.GrowthFund;
                client.Tap("GrowthPanel/ScrollViewBody/ScrollView/Grid/UiGrowthFund_1(Clone)/LingQuButton");
                Assert.Equal(900, Player.Diamond);
                Assert.Equal(3u, Player.Event.GrowthFund);
                // GrowthFund is put back here, because Keeping restores only coins, diamonds, the
                // bag, SevenLogin and OnlineReward.
                Player.Event.GrowthFund = fund;

                client.ToMain();
                client.Tap("MainPanel/AnchorTopLeft/OnlineButton");
                Assert.Equal("Exp Potion", client.Labels(PanelID.OnlineRewardPanel)["ScrollViewBody/UiBagItem/Name"]);
                client.Tap("OnlineRewardPanel/Button");
                Assert.Equal(820, Player.Diamond);
                // The online reward's Step moves on to 1 after the claim. Keeping puts the saved
                // OnlineReward object back afterwards.
                Assert.Equal(1, Player.Event.OnlineReward.Step);
                AssertRewardListed(20);

                // the example player has recharged (a product) and not taken the first recharge's gifts
                client.ToMain();
                client.Tap("MainPanel/AnchorTopLeft/FirstPayButton");
                Assert.Contains("Star Stone", Program.Labels(PanelID.FirstRerchargePanel).Select(l => l.Value));
                client.Tap("FirstRerchargePanel/Button");
                Assert.Equal(70000, Player.Coin);
                AssertRewardListed(20000);
            });
        }

        [Fact]
        public void TheSpendingAndRechargeRewardsListTheirTiersAndGiveTheReachedOne()
        {
            client.ToMain();
            Keeping(delegate
            {
                client.Tap("MainPanel/AnchorTopLeft/HuoDongBUtton");
                // progress against each tier, from the player's Event record
                var expected = new[]
                {
                    Tuple.Create(ActivityType.DiamondRewards, PanelID.DiamondCallReward, "300/1000"),
                    Tuple.Create(ActivityType.CoinRewards, PanelID.CoinCallReward, "12000/50000"),
                    Tuple.Create(ActivityType.DiamondCallRewards, PanelID.DiamondReward, "5/20"),
                    Tuple.Create(ActivityType.RechargeTotal, PanelID.DiamondRechargeTotal, "100/300"),
                    Tuple.Create(ActivityType.CfCoinUse, PanelID.CfCoinRewardPanel, "12000/50000"),
                    Tuple.Create(ActivityType.CfRecharge, PanelID.CfRechargePanel, "100/300"),
                };
                // For each activity, its tab must show its panel and one of the panel's labels
                // must hold the progress text. The panel id is passed as the assert message, so a
                // failure names the screen.
                foreach (var e in expected)
                {
                    TapTab(e.Item1);
                    Assert.True(Program.Visible(e.Item2), e.Item2.ToString());
                    Assert.Contains(e.Item3, Program.Labels(e.Item2).Select(l => l.Value));
                }
                TapTab(ActivityType.DailyPay);
                // The daily pay task shows its progress as full, 60 of 60.
                Assert.Equal("60/60", client.Labels(PanelID.DailyPayPanel)["Task1/JinDu"]);

                // the reached tier's button claims it
                TapTab(ActivityType.DiamondRewards);
                client.Tap("DiamondCallReward/ScrollViewBody/ScrollView/Grid/UiDiamondCallReward_1/Button");
                Assert.Equal(51000, Player.Coin);
                AssertRewardListed(1000);
            });
        }

        [Fact]
        public void ThePowerRankingListsTheRanksOfTheReply()
        {
            client.ToMain();

            client.Tap("MainPanel/AnchorTopLeft/ZhanLiBiPin");

            Assert.True(Program.Visible(PanelID.ZhanLiBiPin));
            Dictionary<string, string> labels = client.Labels(PanelID.ZhanLiBiPin);
            string[] names = { "Ann", "Bo", "Cy", "tester" };
            // Rows are named by index with two leading zeros, so the i-th name is under "00" + i.
            // This gives 000 to 003 here and holds only while there are fewer than ten rows.
            for (int i = 0; i < names.Length; i++)
                Assert.Equal(names[i], labels["HuoDongPaiMing/ScrollView/Grid/00" + i + "/Name"]);
            Assert.Equal("9800", labels["HuoDongPaiMing/ScrollView/Grid/000/Fp"]);
            // mPos is 4 while tester is in row 003, so the player's position counts from one.
            Assert.Equal(4, DataManager.getNewActivityData().mPos);
            Assert.Equal("1500", labels["WoDePaiMing/Fp"]);
            // Tapping a rank row opens its tips panel, which shows that row's name and power.
            client.Tap("ZhanLiBiPin/HuoDongPaiMing/ScrollView/Grid/000");
            Assert.Equal("Ann", client.Labels(PanelID.ZhanLiBiPinTips)["MingZi"]);
            Assert.Equal("9800", client.Labels(PanelID.ZhanLiBiPinTips)["ZhanDouLi/ZhanDouLi"]);

            // the power rewards: the player's best power 1500 reaches the 1000 tier, whose claim shows its reward
            Keeping(delegate
            {
                // Both paths are tapped in order: first the rewards tab, then the claim button
                // inside it.
                client.Tap("ZhanLiBiPin/BiaoQian/ZhanLiJiangLi", "ZhanLiBiPin/ZhanLiJiangLi/ScrollView/Grid/Item/Button");
                Assert.Equal(55000, Player.Coin);
                AssertRewardListed(5000);
            });
        }

        [Fact]
        public void TheDiscountPacksListTodaysOffersAndBuyingOneSendsItsRoute()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorTopLeft/HuoDongBUtton");
            TapTab(ActivityType.DiscountGift);

            Assert.True(Program.Visible(PanelID.XianShiPanel));
            Dictionary<string, string> labels = client.Labels(PanelID.XianShiPanel);
            Assert.Equal("Exp Potion", labels["ScrollViewBody/ScrollView/Grid/UiXianShiRewardItem1/UiBagItem/Name"]);
            Assert.Equal("3/3", labels["ScrollViewBody/ScrollView/Grid/UiXianShiRewardItem1/XianGouCiShu/CiShu"]);
            // The fourth offer row exists but stays inactive.
            Assert.False(PanelTools.Find(PanelManage.me.getPanelById(PanelID.XianShiPanel).Root, "ScrollViewBody/ScrollView/Grid/UiXianShiRewardItem4").activeSelf);

            client.Tap("XianShiPanel/ScrollViewBody/ScrollView/Grid/UiXianShiRewardItem1");
            Assert.Equal("50", client.Labels(PanelID.XianShiBuyPanel)["WuPinTu/JiaGe/JiaGe"]);
            client.Tap("XianShiBuyPanel/Button");
            // the reply is not read: the buying screen closes
            Assert.False(Program.Visible(PanelID.XianShiBuyPanel));

            // the VIP discounts (event/limititemvipcounts gives each good's stock): buying one sends event/limititemvip
            Keeping(delegate
            {
                client.ToMain();
                client.Tap("MainPanel/AnchorTopLeft/HuoDongBUtton");
                TapTab(ActivityType.XianShiZeKou);
                Assert.True(Program.Visible(PanelID.LimitVipPanel));
                // LimitVIPCount holds the stock that event/limititemvipcounts gives, 10 for key
                // 100.
                Assert.Equal(10, DataManager.getNewActivityData().LimitVIPCount[100]);
                Assert.Equal("Exp Potion", client.Labels(PanelID.LimitVipPanel)["DaoJu1/Name"]);
                client.Tap("LimitVipPanel/DaoJu1/Button");
                Assert.Equal(750, Player.Diamond);
                AssertRewardListed(5);
            });
        }

        [Fact]
        public void TheRouletteAndTheXiMeiRollShowThePrizeTheReplyNames()
        {
            client.ToMain();
            // These three counters are saved outside Keeping, which does not restore them. They
            // are written back after it, at the end of the test.
            int index = Player.Event.Roulette.Index, luck = Player.DailyTimes.LuckDraw, rolls = Player.Event.CnfFineSister;
            Keeping(delegate
            {
                client.Tap("MainPanel/AnchorTopLeft/DialButton");
                Assert.Equal("Star Stone", client.Labels(PanelID.DialMain)["ZhuanPan/Item3/Label"]);
                // a spin whose reply names no prize gives the back button back when it stops
                client.WithReply("event/roulette", System.Text.Json.Nodes.JsonNode.Parse("[{\"MsgId\": 214, \"Data\": {\"Index\": 5, \"Times\": " + luck + "}}]"), delegate
                {
                    client.Tap("DialMain/GaoJiXuYuan");
                    // Six seconds of frames let the wheel stop before the back button's collider
                    // is checked.
                    client.Run(6f, delegate { return false; });
                });
                Assert.True(PanelManage.me.getPanelById(PanelID.DialMain).Root.transform.Find("AnchorTopLeft/Button_Back").GetComponent<BoxCollider>().enabled);
                client.Tap("DialMain/PuTongXuYuan");
                // The normal spin waits up to five seconds for the reward panel to show.
                client.Run(5f, delegate { return Program.Visible(PanelID.RewardBase); });
                Assert.Equal(3, Player.Event.Roulette.Index);
                // The remaining-times label reads 0 after the spin.
                Assert.Equal("0", client.Labels(PanelID.DialMain)["ShengCiShu/Times"]);
                Assert.True(Program.Visible(PanelID.RewardBase));

                client.ToMain();
                client.Tap("MainPanel/AnchorTopLeft/XiMeiFuLiButton");
                Assert.Equal("20", client.Labels(PanelID.XiMeiFuLi)["JieMianXinXi/XinXi/NeedNum"]);
                client.Tap("XiMeiFuLi/JieMianXinXi/Button");
                // Three seconds of frames let the roll finish before the diamonds and the roll
                // count are read.
                client.Run(3f, delegate { return false; });
                Assert.Equal(805, Player.Diamond);
                Assert.Equal(1, Player.Event.CnfFineSister);
                AssertRewardListed(25);
            });
            Player.Event.Roulette.Index = index;
            Player.DailyTimes.LuckDraw = luck;
            Player.Event.CnfFineSister = rolls;
        }
    }
}
