/*
 * Opens the main-line quest tab of the task screen and reads its quest rows' labels. It then taps
 * the first quest to finish it and checks the reward screen, the player's coin and the count of
 * item 20001 in the bag.
 */
using System.Collections.Generic;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The task screen on the example's input: the quests of the player's record, finishing one (quest/finish).
    /// </summary>
    [Collection("example")]
    public class TaskJobTests
    {
        readonly ExampleClient client;

        public TaskJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void FinishingAQuestShowsItsRewardAndChangesTheBag()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/Buttonrenwu", "TaskPanel/ZhuXianButton");
            Dictionary<string, string> quests = client.Labels(PanelID.TaskPanel);
            Assert.Equal("Win five battles", quests["ScrollView_zhangjieSelect/ScrollView/Grid/item0/Name"]);
            Assert.Equal("3/10", quests["ScrollView_zhangjieSelect/ScrollView/Grid/item1/Progress"]);

            client.Tap("TaskPanel/ScrollView_zhangjieSelect/ScrollView/Grid/item0");

            Assert.True(Program.Visible(PanelID.MailRewardPanel));
            Assert.Contains("Exp Potion", client.Labels(PanelID.MailRewardPanel).Values);
            // Both checks compare absolute values, so they hold only if the coin and the bag count
            // before the tap are the ones the collection's other tests leave.
            Assert.Equal(51000, UserData.me.player.Coin);
            Assert.Equal(7, BagList.me.mBags.Find(i => i.item.Id == 20001).count);
        }
    }
}
