using System.Collections.Generic;
using Client.Data;
using ClientStart;
using DataMgr;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The client's jobs on the example's input: the server's answers from examples/Client/replies, the player's taps.
    /// </summary>
    [Collection("example")]
    public class ExampleJobTests
    {
        readonly ExampleClient client;

        public ExampleJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void TheRepliesGiveTheExamplePlayerAndAnswerTheirRoutes()
        {
            client.ToMain();

            // login.json laid over the record built from the request: the request's uid and nick, the file's cards and bag
            Net.Data.Player player = Singleton<UserData>.me.player;
            Assert.Equal("tester", player.User.Nick);
            Assert.Equal(new[] { 10001, 10002, 10003 }, CardList.me.cards.ConvertAll(c => c.card.Id).ToArray());
            Assert.Equal(5, player.Bag.Item[20001]);
            Assert.DoesNotContain("BattlePanelClient", client.screensToMain);
            // event/cfgeventinfo.json answered the main screen's request
            Assert.True(DataManager.getNewActivityData().dropRateConf.ContainsKey(10101));
        }

        [Fact]
        public void TappingTheBagButtonOpensTheBagListingTheItems()
        {
            client.ToMain();

            client.Tap("MainPanel/AnchorBottomLeft/ButtonBag");

            Assert.True(Program.Visible(PanelID.BagPanel));
            Dictionary<string, string> labels = client.Labels(PanelID.BagPanel);
            List<string> counts = new List<string>();
            for (int i = 0; i < 4; i++) counts.Add(labels["ScrollViewList/grid/00" + i + "/Num"]);
            counts.Sort();
            Assert.Equal(new[] { "2", "3", "4", "5" }, counts);
        }
    }
}
