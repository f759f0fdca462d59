using System.Collections.Generic;
using System.IO;
using ClientStart;
using UI;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The client started as the README starts it with the example's input (--replies examples/Client/replies): the
    /// example's player, logged in on the first call of AtMain. Tap plays the player's finger as --tap does.
    /// </summary>
    public class ExampleClient : StartedClient
    {
        public static readonly string Replies = Path.Combine(Path.GetDirectoryName(Program.FindResources()), "..", "examples", "Client", "replies");

        bool mAtMain;

        public ExampleClient() : base(Replies)
        {
        }

        /// <summary>
        /// At the main screen with nothing over it and the example player's data as the login gives it: logs in the
        /// first time, else logs in again, auto battle off (the login request, whose record the client takes as at the
        /// start: a test's changes to the player's cards, bag or totals are gone), hides every other screen and shows it.
        /// </summary>
        public void ToMain()
        {
            if (mAtMain)
            {
                // the battle's auto as a player new to it has it (the choice is saved on the device)
                Singleton<PlayerPrefabManager>.me.SetToLocalBoolNomal(PlayerPreName.BattleAuto, false);
                bool answered = false;
                Net.HttpMgr.me.SendMsg("login", delegate { answered = true; }, false, Net.UrlParam.GenParams("uid", "tester"),
                    Net.UrlParam.GenParams("keysum", "123"), Net.UrlParam.GenParams("sex", 1), Net.UrlParam.GenParams("nick", "tester"));
                Assert.True(Run(10, delegate { return answered; }));
            }
            Assert.True(mAtMain = AtMain());
            foreach (PanelID id in System.Enum.GetValues(typeof(PanelID)))
                if (id != PanelID.MainPanel && Program.Visible(id)) PanelManage.me.getPanelById(id).SetVisible(false);
            if (!Program.Visible(PanelID.MainPanel)) PanelManage.me.getPanelById(PanelID.MainPanel).SetVisible(true);
            Run(0.5f, delegate { return false; });
            Assert.True(Program.Visible(PanelID.MainPanel));
        }

        /// <summary>
        /// Taps each control in turn ("PanelID/child/path"), as examples/Client's --tap does; each must be there.
        /// </summary>
        public void Tap(params string[] controls)
        {
            foreach (string control in controls) Assert.True(Program.Tap(control), "no control " + control);
        }

        /// <summary>
        /// The example's reply to a route ("kof/fight"), to change for one test.
        /// </summary>
        public static System.Text.Json.Nodes.JsonArray Reply(string route)
        {
            return (System.Text.Json.Nodes.JsonArray)System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(Replies, route + ".json")));
        }

        /// <summary>
        /// Runs act while the server stand-in answers only the route, with reply, from a folder of the test's own (a
        /// route answers one file, the example's one job): every other route answers nothing meanwhile.
        /// </summary>
        public void WithReply(string route, System.Text.Json.Nodes.JsonNode reply, System.Action act)
        {
            string folder = Path.Combine(Path.GetTempPath(), "replies-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, route)));
            File.WriteAllText(Path.Combine(folder, route + ".json"), reply.ToJsonString());
            string replies = server.Replies;
            server.Replies = folder;
            try
            {
                act();
            }
            finally
            {
                server.Replies = replies;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The texts of the screen's active labels, by their path under its root.
        /// </summary>
        public Dictionary<string, string> Labels(PanelID id)
        {
            Dictionary<string, string> labels = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> label in Program.Labels(id)) labels[label.Key] = label.Value;
            return labels;
        }
    }

    [CollectionDefinition("example")]
    public class ExampleCollection : ICollectionFixture<ExampleClient>
    {
    }
}
