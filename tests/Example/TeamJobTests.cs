/*
 * Walks the team screen reached from the main screen's portrait. It checks the level, experience
 * and id labels, a random rename answered by changenick, a portrait choice answered by
 * changeheadport, and the level-up screen after a quest's reward. The test body lives in Play so
 * the outer method can put the login's user back in a finally block whatever Play throws. The coin
 * and item 20001 count changed by the quest are restored right after its tap.
 */
using System.Collections.Generic;
using Client.Data;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The team: the team screen's level, experience (Level.csv's row of level 30), ids and nick; renaming with a random
    /// name (changenick) and choosing a portrait (changeheadport) show the replies' values; the level-up screen shows
    /// ACK_TEAM_LEVEL_UP's levels and stamina.
    /// </summary>
    [Collection("example")]
    public class TeamJobTests
    {
        readonly ExampleClient client;

        public TeamJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void TheTeamScreenShowsTheTeamAndRenamingAndThePortraitShowTheReplies()
        {
            client.ToMain();
            Net.Data.User before = UserData.me.player.User;
            try
            {
                Play();
            }
            finally
            {
                // the other tests read the login's user
                UserData.me.player.User = before;
            }
        }

        void Play()
        {
            client.Tap("MainPanel/AnchorTopLeft/HeadCover/HeadSprite");
            Dictionary<string, string> labels = client.Labels(PanelID.TeamInfoPanel);
            Assert.Equal("30", labels["Info/lvLabel"]);
            Assert.Equal("1200/3000", labels["Info/expLabel"]);
            Assert.Equal("300", labels["Info/lvLimtLabel"]);
            Assert.Equal(UserData.me.player.User.Pid.ToString(), labels["Info/uIdLabel"]);

            // Button1 opens the rename panel, and its Button3 fills the input with a random name,
            // which must differ from the current nick.
            client.Tap("TeamInfoPanel/TeamInfoButtons/Button1", "TeamNameRandomPanel/ModifyTeamBT/Button3");
            string random = PanelManage.me.getPanelById(PanelID.TeamNameRandomPanel).Root.transform.Find("Input/Label").GetComponent<UILabel>().text;
            Assert.Contains("Brave", System.IO.File.ReadAllText(System.IO.Path.Combine(Program.FindResources(), "Csv", "RandNick.csv")));
            Assert.NotEqual(UserData.me.player.User.Nick, random);
            client.Tap("TeamNameRandomPanel/ModifyTeamBT/Button1", "PromptPanel2/Sprite/ButtonConfirm");
            Assert.True(client.Run(30, delegate { return !Program.Visible(PanelID.TeamNameRandomPanel); }));
            // Both labels, on the team screen and on the main screen's head, show the reply's nick
            // rather than the random name typed in the input.
            Assert.Equal("BraveStormrider", client.Labels(PanelID.TeamInfoPanel)["TextureNick/nickLabel"]);
            Assert.Equal("BraveStormrider", client.Labels(PanelID.MainPanel)["AnchorTopLeft/HeadCover/Label"]);

            client.Tap("TeamInfoPanel/TeamInfoButtons/Button2", "TeamNameHeadPanel/ScrollViewBody/ScrollView/Grid/UiModifyIcon_1");
            Assert.True(client.Run(30, delegate { return !Program.Visible(PanelID.TeamNameHeadPanel); }));
            Assert.Equal(10002, UserData.me.player.User.HeadPort);
            Assert.Equal(Utils.GetHead2DName(10002), PanelManage.me.getPanelById(PanelID.TeamInfoPanel).Root.transform.Find("GridUpItem/TouXiang").GetComponent<UISprite>().spriteName);

            // a quest's reward brings ACK_TEAM_LEVEL_UP (29 -> 30, 3 stamina to 60): the level-up screen, as the win
            // screens open it, shows the reply's levels and Level.csv's caps of both
            client.ToMain();
            long coin = UserData.me.player.Coin;
            try
            {
                // Finishing the first main-line quest again is what brings the level-up reply, and
                // its coin and bag changes are undone in the finally below.
                client.Tap("MainPanel/AnchorBottomLeft/Buttonrenwu", "TaskPanel/ZhuXianButton", "TaskPanel/ScrollView_zhangjieSelect/ScrollView/Grid/item0");
            }
            finally
            {
                UserData.me.player.Coin = coin;
                BagList.me.UpdateCountOrAddOrDel(20001, 5);
            }
            // The level-up panel is opened directly and then polled until its current-level label
            // reads 29, so its labels come from the reply before they are compared.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TeamUpdatePanel);
            Assert.True(client.Run(30, delegate { return client.Labels(PanelID.TeamUpdatePanel)["XinXi/Dengji"] == "29"; }));
            Dictionary<string, string> up = client.Labels(PanelID.TeamUpdatePanel);
            // The labels are read in pairs of now and next: Dengji 29 to 30, TiLi 89 to 90,
            // TiLiHuiFu 57 to 60, and YingXiongDengJiShangXian 290 to 300.
            Assert.Equal(new[] { "29", "30", "89", "90", "57", "60", "290", "300" }, new[] { up["XinXi/Dengji"], up["XinXi/NextDengji"],
                up["XinXi/TiLi"], up["XinXi/NextTiLi"], up["XinXi/TiLiHuiFu"], up["XinXi/NextTiLiHuiFu"],
                up["XinXi/YingXiongDengJiShangXian"], up["XinXi/NextYingXiongDengJiShangXian"] });
            client.Tap("TeamUpdatePanel/ButtonQueDing");
            Assert.False(Program.Visible(PanelID.TeamUpdatePanel));
        }
    }
}
