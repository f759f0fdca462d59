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

        public ExampleClient() : base(Replies)
        {
        }

        /// <summary>
        /// At the main screen with nothing over it: logs in the first time, else hides every other screen and shows it.
        /// </summary>
        public void ToMain()
        {
            Assert.True(AtMain());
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
