/*
 * Checks the chat job on the shared example client: the chat screen from the main screen shows the
 * example's lines, a send with an empty input is refused, a typed line appears after sending, and
 * the world channel choice toggles and is saved. ToMain runs first so earlier tests' screens and
 * data don't carry over.
 */
using System.Collections.Generic;
using ClientStart;
using UI;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// Chat: chat/new's lines on the chat screen, sending (chat/world), the empty message refused, the channel choice.
    /// </summary>
    [Collection("example")]
    public class ChatJobTests
    {
        readonly ExampleClient client;

        public ChatJobTests(ExampleClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Label values in screen order, repeats kept, unlike a dictionary keyed by path.
        /// </summary>
        static List<string> Texts(PanelID id)
        {
            return Program.Labels(id).ConvertAll(l => l.Value);
        }

        [Fact]
        public void TheChatShowsTheNewLinesSendsOneRefusesAnEmptyOneAndSavesTheChannelChoice()
        {
            client.ToMain();

            client.Tap("MainPanel/AnchorBottomLeft/LiaoTian/ButtonChat");
            Assert.Contains("[91520DFF]Hello from Alice[-]", Texts(PanelID.ChatPanel));
            Assert.Contains("Bob", Texts(PanelID.ChatPanel));

            client.Tap("ChatPanel/ShuRuKuang/FaSong");
            // the code's own check: its tip (string 291) shows, faded out by now; nothing is sent
            Assert.Equal("Name291", PanelManage.me.getPanelById(PanelID.PromptPanel).Root.transform.Find("Sprite/TipsLabel").GetComponent<UILabel>().text);
            // Checking before any text is typed means the line found later can only come from the
            // second send.
            Assert.DoesNotContain("[91520DFF]Hi all[-]", Texts(PanelID.ChatPanel));

            Assert.True(Program.Type("ChatPanel/ShuRuKuang/Input=Hi all"));
            client.Tap("ChatPanel/ShuRuKuang/FaSong");
            // The sent line may not show at once, so Run repeats the check up to its limit of 30.
            Assert.True(client.Run(30, delegate { return Texts(PanelID.ChatPanel).Contains("[91520DFF]Hi all[-]"); }));

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/LiaoTian/ButtonSet", "ChatSelect/ShiJie");
            // The first tap saves 0 and hides the tick; the second tap below sets the saved value
            // back to 1.
            Assert.Equal(0, PlayerPrefs.GetInt("world"));
            Assert.False(PanelManage.me.getPanelById(PanelID.ChatSelect).Root.transform.Find("ShiJie/DuiGou").gameObject.activeSelf);
            client.Tap("ChatSelect/ShiJie");
            Assert.Equal(1, PlayerPrefs.GetInt("world"));
        }
    }
}
