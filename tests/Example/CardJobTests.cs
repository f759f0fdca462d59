using System.Collections.Generic;
using System.Linq;
using ClientStart;
using UI;
using Xunit;
using Xunit.Abstractions;

namespace Tests.Client
{
    /// <summary>
    /// The jobs of the heroes, cards, god animals, equipment and bag screens on the example's input.
    /// </summary>
    [Collection("example")]
    public class CardJobTests
    {
        readonly ExampleClient client;
        readonly ITestOutputHelper output;

        public CardJobTests(ExampleClient client, ITestOutputHelper output)
        {
            this.client = client;
            this.output = output;
        }

        // The screen's label texts by path (the first of paths that repeat), each written to the test's output.
        Dictionary<string, string> Shown(PanelID id)
        {
            Assert.True(Program.Visible(id), id + " not visible; visible: " + Program.VisibleScreens());
            Dictionary<string, string> labels = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> l in Program.Labels(id))
            {
                output.WriteLine(id + " " + l.Key + ": " + l.Value);
                if (!labels.ContainsKey(l.Key)) labels[l.Key] = l.Value;
            }
            return labels;
        }

        List<string> Texts(PanelID id)
        {
            return Program.Labels(id).Select(l => l.Value).ToList();
        }

        [Fact]
        public void TheHeroListCardAndGodScreensShowThePlayersCardsAndAnimals()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard");
            Shown(PanelID.HeroListPanel);
            Assert.Contains("Mage", Texts(PanelID.HeroListPanel));

            // a hero of the list opens its card screen: name, level and the equipment on it
            client.Tap("HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)");
            Dictionary<string, string> card = Shown(PanelID.CardPanel);
            Assert.Equal("Warrior", card["UiCardProfile/Name"]);
            Assert.StartsWith("Lv.", card["UiCardMain/DengJi"]);
            Assert.Equal("+1", card["UiCardMain/UiCardEquipGroup/Equip1/Level"]);

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonZhaoHuanShou");
            Dictionary<string, string> god = Shown(PanelID.GodPanel);
            Assert.Equal("A god animal", god["UiAnchorLeft/ShuXing/MingZi/MiaoShu"]);
        }

        [Fact]
        public void RaisingACardSendsItsRouteAndTheReplyChangesTheCardScreen()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)");
            Assert.Equal("Warrior", Shown(PanelID.CardPanel)["UiCardProfile/Name"]);

            // card/uplevel answers ACK_CARD: the card is level 4
            client.Tap("CardPanel/UiCardMain/ButtonUpgradeLevel");
            Assert.Equal("Lv.4", Shown(PanelID.CardPanel)["UiCardMain/DengJi"]);
            Assert.Equal(4, global::Client.Data.UserData.me.player.Cards[10001].Level);

            // card/upstar answers ACK_CARD_STAR: the star-up result shows over the card screen, the card has two stars
            client.Tap("CardPanel/UiCardMain/ButtonUpgradeStar");
            Shown(PanelID.StarSuccessPanel);
            Assert.Equal(2, global::Client.Data.CardList.me.GetSingleCard(10001).card.Star);
        }

        [Fact]
        public void TheGodAnimalLevelsUpBreaksThroughAndStarsUp()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonZhaoHuanShou");
            Shown(PanelID.GodPanel);
            global::Client.Data.GodData gods = DataMgr.DataManager.getGodData();

            // card/uplevel answers the god animal's ACK_CARD: level 4
            client.Tap("GodPanel/UpLevelAndStar/ShengJi/Button");
            Assert.Equal("Azure Dragon", Shown(PanelID.GodPanel)["UpLevelAndStar/Name"]);
            Assert.Equal(4, gods.mCardData.card.Level);

            // the experience items' screen: item/use answers level 5
            client.Tap("GodPanel/UpLevelAndStar/ShengJi/JiaButton");
            Assert.Equal("Beast Exp", Shown(PanelID.GodLevelUpPanel)["Item2/Name"]);
            client.Tap("GodLevelUpPanel/Item1/Button");
            Assert.Equal("Lv.5", Shown(PanelID.GodLevelUpPanel)["DengJi"]);
            client.Tap("GodLevelUpPanel/CloseButton");

            // the star tab: the break-through (card/break fills the star experience), then the star-up (card/upanimalstar)
            client.Tap("GodPanel/BottomButtin/ShengXingButton", "GodPanel/UpLevelAndStar/ShengJi/Button", "GodPanel/UpLevelAndStar/ShengXing/Button");
            Shown(PanelID.GodTuPoPanel);
            client.Tap("GodTuPoPanel/JinBiButton");
            Assert.Equal(100, gods.mCardData.card.ExpStar);
            client.Tap("GodTuPoPanel/CloseButton", "GodPanel/UpLevelAndStar/ShengXing/Button");
            Shown(PanelID.GodUpStarPanel);
            Assert.Equal(2, gods.mCardData.card.Star);
        }
    }
}
