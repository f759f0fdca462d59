/*
 * Checks the mail list, reading one mail and taking all attachments, against the example's
 * mail/get, mail/read and mail/go answers. Taking attachments changes the shared player's bag and
 * coins. Where the server's state has to differ from the files, a test edits a parsed reply and
 * supplies it through WithReply around the tap that requests it.
 */
using System.Text.Json.Nodes;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The mail screen on the example's input: the mails (mail/get), reading one and taking the attachments (mail/read, mail/go).
    /// </summary>
    [Collection("example")]
    public class MailJobTests
    {
        readonly ExampleClient client;

        public MailJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void ReadingAMailAndTakingAllShowTheRewardAndChangeTheBag()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorTopRight/ButtonEmail");
            // List rows are named "Mail" followed by the mail id.
            Assert.Equal("Welcome gift", client.Labels(PanelID.EmailPanel)["ScrollViewBody/ScrollView/Grid/Mail130001/Title"]);

            client.Tap("EmailPanel/ScrollViewBody/ScrollView/Grid/Mail130001");
            Assert.True(Program.Visible(PanelID.MailRewardPanel));
            Assert.Contains("Exp Potion", client.Labels(PanelID.MailRewardPanel).Values);
            // Item 20001 starts at 5, so reading this mail adds its two potions (5 + 2 = 7).
            Assert.Equal(7, BagList.me.mBags.Find(i => i.item.Id == 20001).count);

            // Closing the reward panel with bgClick first lets the take-all button on EmailPanel
            // receive the tap.
            client.Tap("MailRewardPanel/bgClick", "EmailPanel/ButtonGetAll");
            Assert.True(Program.Visible(PanelID.MailRewardPanel));
            Assert.Contains("1000", client.Labels(PanelID.MailRewardPanel).Values);
            // The login's 50000 coins plus the 1000 from the attachments give 51000.
            Assert.Equal(51000, UserData.me.player.Coin);
            Assert.Equal(1, UserData.me.player.Mail.Mails[130002].IsRead);

            // a mail that came after the last fetch is taken too
            JsonArray go = ExampleClient.Reply("mail/go");
            // The reply now names mail 130009, which the list never fetched, and its third message
            // sets the coin value to 52000.
            go[0]["Data"]["Ids"] = new JsonArray(130009);
            go[2]["Data"]["Value"] = 52000;
            client.Tap("MailRewardPanel/bgClick");
            client.WithReply("mail/go", go, delegate { client.Tap("EmailPanel/ButtonGetAll"); });
            Assert.True(Program.Visible(PanelID.MailRewardPanel));
            Assert.Equal(52000, UserData.me.player.Coin);
        }

        [Fact]
        public void AReadPlainMailShowsRead()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorTopRight/ButtonEmail");
            // the server now holds the plain mail read (its mail/read answers nothing the client reads)
            JsonArray mails = ExampleClient.Reply("mail/get");
            // Marks mail 130003 read in the list answer that the tap on that mail fetches.
            mails[0]["Data"]["Mails"]["130003"]["IsRead"] = 1;
            client.WithReply("mail/get", mails, delegate { client.Tap("EmailPanel/ScrollViewBody/ScrollView/Grid/Mail130003"); });
            // The YiDu child on the mail's row is the read marker; being active means the list
            // shows the mail as read.
            Assert.True(PanelManage.me.getPanelById(PanelID.EmailPanel).Root.transform.Find("ScrollViewBody/ScrollView/Grid/Mail130003/YiDu").gameObject.activeSelf);
        }
    }
}
