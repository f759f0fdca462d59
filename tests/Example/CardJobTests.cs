using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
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
            Assert.Equal("+1", card["UiCardMain/UiCardEquipGroup/Equip1/EquipItem/Level"]);
            client.Tap("CardPanel/ButtonRight", "CardPanel/UiCardMain/ButtonChallenge");
            Assert.Equal("Advance Stone", client.Labels(PanelID.UIChalengePanel)["TiaoZhan/UiBagItem/NameLabel"]);

            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonZhaoHuanShou");
            Dictionary<string, string> god = Shown(PanelID.GodPanel);
            Assert.Equal("A god animal", god["UiAnchorLeft/ShuXing/MingZi/MiaoShu"]);
        }

        [Fact]
        public void RaisingACardSendsItsRouteAndTheReplyChangesTheCardScreen()
        {
            client.ToMain();
            KeepingTheWarrior(delegate
            {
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
                client.Tap("StarSuccessPanel/ButtonBack");

                // the level-up items' screen: a potion spent (item/use) answers level 5
                client.Tap("CardPanel/UiCardMain/ButtonLevelPanel");
                Assert.Equal("Small Exp Potion", Shown(PanelID.CardLevelUpPanel)["XiaoJinYanYao/Name"]);
                client.Tap("CardLevelUpPanel/XiaoJinYanYao/Button");
                Assert.Equal("Lv.5", Shown(PanelID.CardLevelUpPanel)["DengJi"]);
                client.Tap("CardLevelUpPanel/CloseButton");

                // quality up (card/upstep answers quality 2): the result screen over the card screen
                client.Tap("CardPanel/UiCardMain/ButtonUpgradeUp");
                Shown(PanelID.QualitySuccessPanel);
                Assert.Equal(2, global::Client.Data.CardList.me.GetSingleCard(10001).card.Quality);

                // a skill raised with a skill point: card/upskill answers ACK_SKILLPOINT, 9 left, and the skill's level-up line shows under it
                client.Tap("QualitySuccessPanel/ButtonBack", "CardPanel/UiCardTab/ButtonSkill", "CardPanel/UiCardSkill/UiCardSkillItem0/ShengJiButton");
                Assert.Equal(9, global::Client.Data.UserData.me.player.SkillPoint.Value);
                Assert.StartsWith(StringManager.me.GetById(StringIndex.Name219) + "9", Shown(PanelID.CardPanel)["UiCardSkill/SkillPoint/CiShu"]);
                Assert.Equal("Fireball deals more damage", Shown(PanelID.CardPanel)["UiCardSkill/UiCardSkillItem0/ShengJiWenZi"]);
            });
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
            RestoreBag();
            Assert.Equal("Lv.5", Shown(PanelID.GodLevelUpPanel)["DengJi"]);
            client.Tap("GodLevelUpPanel/CloseButton");

            // the star tab: the break-through (card/break fills the star experience), then the star-up (card/upanimalstar)
            client.Tap("GodPanel/BottomButtin/ShengXingButton", "GodPanel/UpLevelAndStar/ShengXing/Button");
            Shown(PanelID.GodTuPoPanel);
            // too few coins for the coin break-through: the question to change diamonds for coins, nothing sent
            global::Client.Data.UserData.me.player.Coin = 10;
            client.Tap("GodTuPoPanel/JinBiButton");
            global::Client.Data.UserData.me.player.Coin = 50000;
            Assert.True(Program.Visible(PanelID.PromptPanel3));
            Assert.Equal(0, gods.mCardData.card.ExpStar);
            client.Tap("PromptPanel3/ButtonBack");
            client.Tap("GodTuPoPanel/JinBiButton");
            Assert.Equal(100, gods.mCardData.card.ExpStar);
            client.Tap("GodTuPoPanel/CloseButton", "GodPanel/UpLevelAndStar/ShengXing/Button");
            Shown(PanelID.GodUpStarPanel);
            Assert.Equal(2, gods.mCardData.card.Star);
        }

        [Fact]
        public void TheTalentRefreshSendsItsRouteAndTheCardScreenShowsTheNewTalents()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)", "CardPanel/UiCardTab/ButtonSkill");
            // the Warrior (level 3) is below the talents' level (SystemUnlock row 19, 13): the tip, nothing opened or sent
            client.Tap("CardPanel/UiCardSkill/TianFuButton");
            Assert.Equal(StringManager.me.GetById(StringIndex.Name810), PanelManage.me.getPanelById(PanelID.PromptPanel).Root.transform.Find("Sprite/TipsLabel").GetComponent<UILabel>().text);
            Assert.False(Program.Visible(PanelID.SkillTalentRefreshPanel));

            // at level 13: card/rollpursuit answers ACK_PURSUIT_SKILLS, talents 3001 and 3002, on both screens
            global::Client.Data.UiCardData.me.card.card.Level = 13;
            client.Tap("CardPanel/UiCardSkill/TianFuButton", "SkillTalentRefreshPanel/XiLianButton");
            Assert.Equal("Swift Pursuit", Shown(PanelID.SkillTalentRefreshPanel)["DangQianNew/Skill1/Name"]);
            client.Tap("SkillTalentRefreshPanel/AnchorTopLeft/ButtonBack");
            Assert.Equal("Iron Pursuit", Shown(PanelID.CardPanel)["UiCardSkill/TianFu/Skill2/Name"]);
            // the card screen's card lists them as its talents (UiCardData.UpgradeFactorSkill, which UI.UiCardMain's skill tab reads)
            Assert.Equal(new[] { 3001, 3002 }, global::Client.Data.UiCardData.me.UpgradeFactorSkill.Select(t => t.Id));
        }

        [Fact]
        public void AFirstWinInTheGodInstancesChapterShowsTheGodAnimalsUnlock()
        {
            // the god instance opens with stage 10103 (SystemUnlock row 8): winning 10102 the first time shows the egg at 20%
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonJuQing", "InstancePanel/Items/InstanceItem101/Mission2", "InstanceDescPanel/StartBattle");
            foreach (int id in new[] { 10001, 10002, 10003 })
                if (System.Array.IndexOf(GameData.Ins.m_gridTempArr, id) < 0) client.Tap("GridInstancePanel/ContentList/ScrollViewList/Scroll View/grid/UiGridItem_" + id);
            client.Tap("GridInstancePanel/StartBattle", "GridEnemyCheck/StartBattle");
            Assert.True(client.Run(300, delegate { return Program.Visible(PanelID.UnlockGodAnimal); }));
            Assert.Equal(StringManager.me.GetById(StringIndex.Name178) + "20%", Shown(PanelID.UnlockGodAnimal)["pPanel/WenZi"]);
            client.Tap("UnlockGodAnimal/pPanel/Bg");
            Assert.False(Program.Visible(PanelID.UnlockGodAnimal));
        }

        [Fact]
        public void TooFewAdvanceStonesForTheQualityStepsShowTheTipAndSendNothing()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)", "CardPanel/UiCardTab/ButtonChengZhang");
            // each quality step takes 2 Advance Stones (CardQualityLevel); the player is left with 1
            global::Client.Data.UserData.me.player.Bag.Item[20004] = 1;
            client.Tap("CardPanel/UiCardProperty/ScrollViewBody/ScrollView/Grid/UiCardAdvanced/JinJieButton");
            Assert.Equal(StringManager.me.GetById(StringIndex.Name808), PanelManage.me.getPanelById(PanelID.PromptPanel).Root.transform.Find("Sprite/TipsLabel").GetComponent<UILabel>().text);
            Assert.Equal(1, global::Client.Data.CardList.me.GetSingleCard(10001).card.Quality);
            Assert.False(Program.Visible(PanelID.QualitySuccessPanel));
        }

        // The example's bag, coins and vigour back for the other jobs (item/use and item/sell change them).
        static void RestoreBag()
        {
            global::Client.Data.BagList.me.UpdateCountOrAddOrDel(20003, 2);
            global::Client.Data.BagList.me.UpdateCountOrAddOrDel(20002, 3);
            global::Client.Data.BagList.me.UpdateCountOrAddOrDel(20004, 4);
            global::Client.Data.UserData.me.player.Coin = 50000;
            global::Client.Data.UserData.me.player.Vigour.Value = 60;
            global::Client.Data.UserData.me.player.SkillPoint.Value = 10;
        }

        // Runs act, then puts the Warrior, his Iron Sword, the Leather Armour and the bag back as the login left them (the
        // card and equipment jobs change them).
        static void KeepingTheWarrior(System.Action act)
        {
            string card = Net.MsgJson.JsonSerializeObject(global::Client.Data.UserData.me.player.Cards[10001]);
            string sword = Net.MsgJson.JsonSerializeObject(global::Client.Data.EquipList.me.GetSingleEquip(1001).equip);
            string armour = Net.MsgJson.JsonSerializeObject(global::Client.Data.EquipList.me.GetSingleEquip(1002).equip);
            try
            {
                act();
            }
            finally
            {
                global::Client.Data.UserData.me.player.Cards[10001] = Net.MsgJson.JsonDeserializeObject<Net.Data.Card>(card);
                global::Client.Data.UserData.me.UpdateSingleCard(global::Client.Data.UserData.me.player.Cards[10001]);
                global::Client.Data.EquipList.me.UpdateEquip(Net.MsgJson.JsonDeserializeObject<Net.Data.EquipOn>("{\"CardId\":10001,\"EquipId\":1001}"));
                global::Client.Data.EquipList.me.UpdateEquip(Net.MsgJson.JsonDeserializeObject<Net.Data.Equip>(sword));
                global::Client.Data.EquipList.me.UpdateEquip(Net.MsgJson.JsonDeserializeObject<Net.Data.Equip>(armour));
                RestoreBag();
            }
        }

        [Fact]
        public void EquipmentIsStrengthenedStarredTakenOffAndPutOnByTheReplies()
        {
            client.ToMain();
            KeepingTheWarrior(delegate
            {
                // the Leather Armour (1002) resolved from the bag: equip/disenchant answers 300 coins and an Advance Stone
                client.Tap("MainPanel/AnchorBottomLeft/ButtonBag", "BagPanel/ScrollViewList/grid/004");
                Assert.Equal("Leather Armour", Shown(PanelID.BagPanel)["DetailPanel/ItemName"]);
                // strengthened with 5 Star Stones, of which the normal breakdown gives back 60%: 3
                global::Client.Data.EquipList.me.GetSingleEquip(1002).equip.Items = new Dictionary<int, int> { { 20003, 5 } };
                client.Tap("BagPanel/DetailPanel/SellBtn");
                Shown(PanelID.EquipResolveInfo);
                Assert.Contains(new KeyValuePair<string, string>("ScollViewBody/Scroll View/FenJieHuoDe/Grid/UiEquipResolveInfo_1/Num", "3"),
                    Program.Labels(PanelID.EquipResolveInfo));
                client.Tap("EquipResolveInfo/QueDingButton");
                Assert.Equal("300", Shown(PanelID.EquipResolveFinish)["JinBi/Label"]);
                Assert.Null(global::Client.Data.EquipList.me.GetSingleEquip(1002));
                client.ToMain();

                TakeTheEquipmentJob();
                client.ToMain();
                client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)");
                PutOnTheArmour();
            });
        }

        void TakeTheEquipmentJob()
        {
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)");
            // the Warrior's first slot holds the Iron Sword (1001): its panel on the card screen
            client.Tap("CardPanel/UiCardMain/UiCardEquipGroup/ZhuangBeiBg0");
            Assert.Equal("Iron Sword", Shown(PanelID.CardPanel)["UiCardEquip2/Name"]);

            // strengthen: equip/agg answers the piece at level 2
            client.Tap("CardPanel/UiCardEquip2/ScrollViewBody/ScrollView/Grid/QiangHua/QiangHuaButton");
            Shown(PanelID.EquipUpStar);
            client.Tap("EquipUpStar/UiEquipStrength/QiangHuaButton");
            Assert.Equal(2, global::Client.Data.EquipList.me.GetSingleEquip(1001).equip.Level);
            client.Tap("EquipUpStar/AnchorTopLeft/ButtonBack");

            // star up: equip/upstar answers the piece at star 10
            client.Tap("CardPanel/UiCardEquip2/ScrollViewBody/ScrollView/Grid/ShengXing/ShengXing");
            Shown(PanelID.EquipUpStar);
            client.Tap("EquipUpStar/UiCommonEquipUpStar/ShowPanel/ShengXingButton");
            Assert.Equal(10, global::Client.Data.EquipList.me.GetSingleEquip(1001).equip.Star);
            client.Tap("EquipUpStar/AnchorTopLeft/ButtonBack");

            // take off: equip/on answers the piece in the bag and the card without it
            client.Tap("CardPanel/UiCardEquip2/XieXiaButton");
            Assert.Equal(0, global::Client.Data.EquipList.me.GetSingleEquip(1001).equip.CardId);
            Assert.DoesNotContain("UiCardMain/UiCardEquipGroup/Equip1/EquipItem/Level", Shown(PanelID.CardPanel).Keys);
        }

        // put on: the Leather Armour (1002) chosen for the Warrior's empty armour slot. The example's equip/on.json is the
        // take-off's answer (a route answers one file), so this put-on is answered from a reply of the test's.
        void PutOnTheArmour()
        {
            client.Tap("CardPanel/UiCardMain/UiCardEquipGroup/ZhuangBeiBg1", "CardPanel/UiCardEquipMain/ScrollView/Grid/ItemTemplate");
            Assert.Equal("Leather Armour", Shown(PanelID.CardPanel)["UiCardEquip2/Name"]);
            JsonArray reply = ExampleClient.Reply("equip/on");
            reply[0] = JsonNode.Parse("{\"MsgId\": " + Net.Convert.MsgId2Int(Net.MsgId.ACK_ON_EQUIP) + ", \"Data\": {\"CardId\": 10001, \"Addr\": 2, \"EquipId\": 1002}}");
            reply[1]["Data"]["Equips"] = new JsonArray(1001, 1002, 0, 0);
            client.WithReply("equip/on", reply, delegate { client.Tap("CardPanel/UiCardEquip2/XieXiaButton"); });
            // the piece on the card, out of the bag
            Assert.Equal(10001, global::Client.Data.EquipList.me.GetSingleEquip(1002).equip.CardId);
            Assert.DoesNotContain(global::Client.Data.EquipList.me.mBagEquip, e => ((global::Client.Data.Equip)e).equip.Id == 1002);
            Assert.Equal("+1", Shown(PanelID.CardPanel)["UiCardMain/UiCardEquipGroup/Equip2/EquipItem/Level"]);
        }

        const string Defence = "UiCardShuXing/ScrollViewBody/ScrollView/Grid/ShuXing/physicalDefense";

        [Fact]
        public void TheHerosStatsAddUpEveryPieceHeWears()
        {
            client.ToMain();
            KeepingTheWarrior(delegate
            {
                // the Iron Sword at star 10 gives physical defence (its second star stat, 10 x 10 + 10)
                global::Client.Data.EquipList.me.GetSingleEquip(1001).equip.Star = 10;
                client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)", "CardPanel/UiCardTab/ButtonShuXing");
                int swordOnly = int.Parse(Shown(PanelID.CardPanel)[Defence]);
                // the Leather Armour's base physical defence, 80, adds to it
                PutOnTheArmour();
                client.Tap("CardPanel/UiCardTab/ButtonShuXing");
                Assert.Equal(swordOnly + 80, int.Parse(Shown(PanelID.CardPanel)[Defence]));
            });
        }

        [Fact]
        public void TheSwapGearListShowsTheBagsPiecesForTheSlot()
        {
            // the swap screen of the Warrior's armour slot (nothing in the client opens it: the test does, as the slot would)
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)");
            DataMgr.DataManager.getEquipStrengthData().EquipPos = 2;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipChangePanel);
            Assert.Contains("Leather Armour", Texts(PanelID.EquipChangePanel));
        }

        [Fact]
        public void AfterABreakdownALaterPromptSendsNothing()
        {
            client.ToMain();
            EquipmentData row = Singleton<Table<EquipmentData>>.me.GetById(30102);
            string armour = Net.MsgJson.JsonSerializeObject(global::Client.Data.EquipList.me.GetSingleEquip(1002).equip);
            try
            {
                // a piece above blue (the armour's row at quality 4) asks first: its OK sends equip/disenchant
                client.Tap("MainPanel/AnchorBottomLeft/ButtonBag", "BagPanel/ScrollViewList/grid/004");
                row.Quality = 4;
                client.Tap("BagPanel/DetailPanel/SellBtn", "EquipResolveInfo/QueDingButton", "PromptPanel2/Sprite/ButtonConfirm");
                Assert.True(Program.Visible(PanelID.EquipResolveFinish));
                client.Tap("EquipResolveFinish/ButtonOk");

                // a later question's OK (another screen's) sends no breakdown again
                PanelManage.me.ShowCommonTips_2("", ErrorID.Def);
                client.Tap("PromptPanel2/Sprite/ButtonConfirm");
                Assert.False(Program.Visible(PanelID.EquipResolveFinish));
            }
            finally
            {
                row.Quality = 2;
                global::Client.Data.EquipList.me.UpdateEquip(Net.MsgJson.JsonDeserializeObject<Net.Data.Equip>(armour));
                RestoreBag();
            }
        }

        [Fact]
        public void TheStrengthenScreenShowsTheStarValueOfEveryTierReached()
        {
            client.ToMain();
            KeepingTheWarrior(delegate
            {
                // the Iron Sword at star 20: attack 10 x 20 and both tiers' bonuses, 10 + 20
                global::Client.Data.EquipList.me.GetSingleEquip(1001).equip.Star = 20;
                client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)",
                    "CardPanel/UiCardMain/UiCardEquipGroup/ZhuangBeiBg0", "CardPanel/UiCardEquip2/ScrollViewBody/ScrollView/Grid/QiangHua/QiangHuaButton");
                Assert.EndsWith("230", Shown(PanelID.EquipUpStar)["UiEquipStrength/XinXi/ShuXing/ShuXing3"]);
            });
        }

        [Fact]
        public void ALevel9CardOpensItsScreen()
        {
            client.ToMain();
            JsonArray login = ExampleClient.Reply("login");
            login[0]["Data"]["Cards"]["10001"]["Level"] = 9;
            client.WithReply("login", login, delegate { client.ToMain(); });
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)");
            Assert.Equal("Lv.9", Shown(PanelID.CardPanel)["UiCardMain/DengJi"]);
        }

        [Fact]
        public void SellingACountOf0SendsNothing()
        {
            client.ToMain();
            try
            {
                // the Star Stones' row with none left: the sell screen's max is 0, and selling it sends no item/sell
                client.Tap("MainPanel/AnchorBottomLeft/ButtonBag");
                global::Client.Data.BagList.me.mBags.Find(i => i.item.Id == 20003).count = 0;
                client.Tap("BagPanel/DetailPanel/SellBtn", "BagSellPanel/MaxBtn", "BagSellPanel/SaleBtn");
                Assert.Equal(50000, global::Client.Data.UserData.me.player.Coin);
            }
            finally
            {
                RestoreBag();
            }
        }

        static int Count(int item)
        {
            return global::Client.Data.BagList.me.mBags.Find(i => i.item.Id == item).count;
        }

        [Fact]
        public void TheBagSellsAndUsesItemsByTheReplies()
        {
            client.ToMain();
            Net.Data.Player player = global::Client.Data.UserData.me.player;
            try
            {
                client.Tap("MainPanel/AnchorBottomLeft/ButtonBag");
                // the first row, the Star Stones (2), is on show: selling one (item/sell) leaves 1 and 200 more coins
                Assert.Equal("Star Stone", Shown(PanelID.BagPanel)["DetailPanel/ItemName"]);
                client.Tap("BagPanel/DetailPanel/SellBtn");
                Shown(PanelID.BagSellPanel);
                client.Tap("BagSellPanel/SaleBtn");
                Assert.Equal(1, Count(20003));
                Assert.Equal(50200, player.Coin);

                // a vigour potion used (item/use): 2 left, vigour 90
                client.Tap("BagPanel/ScrollViewList/grid/003");
                Assert.Equal("Vigour Potion", Shown(PanelID.BagPanel)["DetailPanel/ItemName"]);
                client.Tap("BagPanel/DetailPanel/SellBtn");
                Shown(PanelID.VigourGoodsUsePanel);
                client.Tap("VigourGoodsUsePanel/ShiYongBtn");
                Assert.Equal(2, Count(20002));
                Assert.Equal(90, player.Vigour.Value);
                Assert.Contains("2", Texts(PanelID.BagPanel));
            }
            finally
            {
                RestoreBag();
            }
        }

        [Fact]
        public void CombosAndWhereToGetShowTheirRows()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/ButtonGroup/ComboButton");
            // the combos (Combo.csv): the first is selected, its parts named from their descriptions
            Dictionary<string, string> combos = Shown(PanelID.ComboPanel);
            Assert.Equal("Shield Wall", combos["ZuHe/ZuHeMingZi"]);
            Assert.Equal("Warrior", combos["ZuHe/Item1/Label"]);

            // the hero gallery, from the Warrior's head on the hero list (his second passive slot is empty, 0)
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonCard", "HeroListPanel/List/ScrollView/Grid/UiListHero_1(Clone)/UiHeadItemGird");
            Assert.Equal("Warrior", Shown(PanelID.HeroTuJian)["Title/Label_Name"]);

            // where to get the Star Stones, from the bag
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomLeft/ButtonBag", "BagPanel/DetailPanel/GetBtn");
            Assert.Equal("Star Stone", Shown(PanelID.GainPanel)["UiItemGain/Item/MingZi"]);
        }
    }
}
