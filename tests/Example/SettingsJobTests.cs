using ClientStart;
using GameServerStandIn;
using UI;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// Settings: the switches are saved (PlayerPrefs) and a settings screen made afresh reads them; the quit prompt
    /// opens and closes; the reconnect prompt shows when the server is away and its button sends the request again.
    /// </summary>
    [Collection("example")]
    public class SettingsJobTests
    {
        readonly ExampleClient client;

        public SettingsJobTests(ExampleClient client)
        {
            this.client = client;
        }

        static GameObject Part(PanelID id, string path)
        {
            return PanelManage.me.getPanelById(id).Root.transform.Find(path).gameObject;
        }

        [Fact]
        public void TheSwitchesAreKeptAndTheQuitAndReconnectPromptsOpenAndClose()
        {
            client.ToMain();

            client.Tap("MainPanel/AnchorTopLeft/HeadCover/HeadSprite", "TeamInfoPanel/TeamInfoButtons/SheZhiButton",
                "UISystemSetPanel/Music/MusicButton");
            Assert.False(GameData.Ins.canMusicPlay);
            Assert.True(Part(PanelID.UISystemSetPanel, "Music/Guan").activeSelf);
            Assert.False(Singleton<PlayerPrefabManager>.me.GetFromLocalBool(PlayerPreName.SoundMusicBool, true));
            client.Tap("UISystemSetPanel/CloseButton");
            PanelManage.ReleaseSingle(PanelID.UISystemSetPanel, PanelManage.me.getPanelById(PanelID.UISystemSetPanel).Root);
            client.Tap("TeamInfoPanel/TeamInfoButtons/SheZhiButton");
            Assert.True(Part(PanelID.UISystemSetPanel, "Music/Guan").activeSelf);
            Assert.False(Part(PanelID.UISystemSetPanel, "Music/Kai").activeSelf);
            client.Tap("UISystemSetPanel/Music/MusicButton", "UISystemSetPanel/CloseButton");
            Assert.True(Singleton<PlayerPrefabManager>.me.GetFromLocalBool(PlayerPreName.SoundMusicBool, false));

            // the quit prompt, as the back key opens it
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UIQUIT);
            Assert.True(Program.Visible(PanelID.UIQUIT));
            client.Tap("UIQUIT/QuXiaoButton");
            Assert.False(Program.Visible(PanelID.UIQUIT));

            // the server away: the request fails and the prompt shows; back again, its button sends the request again
            client.ToMain();
            client.server.Stop();
            GameServer again = null;
            try
            {
                client.Tap("MainPanel/AnchorBottomLeft/LiaoTian/ButtonChat");
                Assert.True(client.Run(30, delegate { return Program.Visible(PanelID.ReconnectionTipsPanel); }));
                client.server = again = GameServer.Start(client.server.Port, ExampleClient.Replies);
                client.Tap("ReconnectionTipsPanel/ButtonChongLian");
                // the request sent again is answered: the prompt stays away
                Assert.False(client.Run(5, delegate { return Program.Visible(PanelID.ReconnectionTipsPanel); }));
            }
            finally
            {
                if (again == null) client.server = GameServer.Start(client.server.Port, ExampleClient.Replies);
            }
        }
    }
}
