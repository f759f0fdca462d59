using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The other releases' logins: their sign-in, account and server-list addresses are settings the start points at
    /// the stand-in (none names the fixed addresses); the TW account screen, as the TW start shows it, signs in there and
    /// shows the sign-in service's refusal.
    /// </summary>
    [Collection("example")]
    public class ReleaseLoginJobTests
    {
        readonly ExampleClient client;

        public ReleaseLoginJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void TheTwSignInGoesToTheStandInAndShowsItsRefusal()
        {
            client.ToMain();
            string standIn = "http://127.0.0.1:" + client.server.Port + "/";
            foreach (string address in new[] { UITwAccountManager.AccountsAddress, UITwAccountManager.TokenAddress,
                UITwRegister.RegisterAddress, DownloadManager.TWNotifyAddress, UITwLoginMain.ServerListAddress,
                UIMlLoginMain.ServerListAddress, UIThaiLoginMain.ServerListAddress })
                Assert.StartsWith(standIn, address);

            // as the TW start opens it (UiLoadingRes)
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TwAccountManager, null, true);
            client.Tap("TwAccountManager/LoginBtn");
            UILabel tip = PanelManage.me.getPanelById(PanelID.PromptPanel).Root.transform.Find("Sprite/TipsLabel").GetComponent<UILabel>();
            Assert.True(client.Run(30, delegate { return tip.text == "Sign-in refused"; }));
            Assert.True(Program.Visible(PanelID.TwAccountManager));
            Assert.False(Program.Visible(PanelID.TwLoginMain));
        }

        [Fact]
        public void ASignUpThatSucceedsKeepsTheNameButNoPasswordOnTheDevice()
        {
            client.ToMain();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TwAccountManager, null, true);
            client.WithReply("mobile/user/passport.register.action.php",
                System.Text.Json.Nodes.JsonNode.Parse("{\"result\": \"1001\", \"msg\": \"Signed up\", \"guid\": \"g1\", \"token\": \"t1\"}"), delegate
                {
                    client.Tap("TwAccountManager/AnchiorBottomLeft/RegisterButton");
                    Assert.True(Program.Type("TwRegister/Login Input=newplayer") && Program.Type("TwRegister/Password Input=123456")
                        && Program.Type("TwRegister/Password Repeat Input=123456"));
                    client.Tap("TwRegister/Button");
                });
            Assert.Equal("newplayer", UnityEngine.PlayerPrefs.GetString("userName"));
            Assert.False(UnityEngine.PlayerPrefs.HasKey("userPwd"));
            UnityEngine.PlayerPrefs.DeleteKey("userName");
            UnityEngine.PlayerPrefs.DeleteKey("prevSelectLoginType");
        }

        [Fact]
        public void TheLoginScreensShowTheStandInsServerList()
        {
            foreach (PanelID id in new[] { PanelID.TwLoginMain, PanelID.MlLoginMain, PanelID.ThaiLoginMain })
            {
                client.ToMain();
                // as the TW sign-in and the ML and Thai starts open them; the list's server is the stand-in itself
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, id, null, true);
                Assert.True(client.Run(10, delegate { return client.Labels(id)["XinXi/Label"].Contains("Stand-in"); }));
                client.Tap(id + "/XinXi/Sprite");
                Assert.StartsWith("1Name735Stand-in", client.Labels(id)["List/SeverContentList/Grid/000/Qu"]);
                Assert.Equal(client.server.HostUrl, GameData.Ins.hostURL);
                Assert.False(Program.Visible(PanelID.promptPanelNew));
            }
        }
    }
}
