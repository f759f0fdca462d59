/*
 * Opens the summon screen from the main screen and checks these in order: the soul box's card, the
 * VIP draw page's hero and price, the refusal prompt of a diamond ten-draw, and a coin draw's
 * drops, new card and bag count.
 */
using Client.Data;
using DataMgr;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// The summon screen on the example's input: the soul box (card/getsoulbox), a coin draw (card/roll) and a draw with too
    /// few diamonds.
    /// </summary>
    [Collection("example")]
    public class SummonJobTests
    {
        readonly ExampleClient client;

        public SummonJobTests(ExampleClient client)
        {
            this.client = client;
        }

        [Fact]
        public void ACoinDrawGivesTheDrawnCardAndItem()
        {
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonZhaoHuan");
            Assert.Equal(10001, DataManager.getCallRewardData().m_souBoxData.CardID);

            client.Tap("CallHeroPanel/VipDraw/BenZhou/TuBiao");
            Assert.Equal("Warrior", client.Labels(UI.PanelID.UIVipDrawPanel)["Title/Label_Name"]);
            Assert.Equal("300", client.Labels(UI.PanelID.UIVipDrawPanel)["ZuanShiZhaoHuan/diamondName"]);
            // Going back to the main screen and opening the summon screen again leaves the VIP
            // draw page before the diamond and coin draws are tapped.
            client.ToMain();
            client.Tap("MainPanel/AnchorBottomRight/ButtonZhaoHuan");

            client.Tap("CallHeroPanel/DiamondDraw/ZuanShiShiLianZhao");
            UILabel tip = UI.PanelManage.me.getPanelById(UI.PanelID.PromptPanel).Root.transform.Find("Sprite/TipsLabel").GetComponent<UILabel>();
            // The diamond draw is refused for too few diamonds, and the prompt shows the string
            // table's Name17 entry.
            Assert.Equal(StringManager.me.GetById(StringIndex.Name17), tip.text);

            client.Tap("CallHeroPanel/GoldDraw/JinBiZhaoHuan");
            Assert.Equal(new[] { "Exp Potion", "Archer" }, DataManager.getCallRewardData().mDropItem.ConvertAll(i => i.item.Name).ToArray());
            Assert.Contains(CardList.me.cards, c => c.card.Id == 130001);
            Assert.Equal(6, BagList.me.mBags.Find(i => i.item.Id == 20001).count);
        }
    }
}
