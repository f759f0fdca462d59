/*
 * Fills the card profile header from UiCardData.me.card: portrait and quality frame, level exp
 * bar, profession text and icon, name with quality colours, power value and star row. Init must
 * run before UpdateUi because it finds the head icon, frame and slider label that UpdateUi writes
 * to. ToGetItem and ToGetHeroFrag set an item or hero id on the gain panel, then open it.
 */
using UnityEngine;
using Net;
using Client.Data;
using UI;
#pragma warning disable 612,618
#pragma warning disable 0108
#pragma warning disable 0114
public class UiCardProfile : UiCommon
{
    public UILabel lbLevelName;
    public UILabel lbProfession;
    public UILabel lbCardName;
    public UILabel lbBattle;
    public UISprite mQualitySprite;
    public UISprite mCccupation;
    public UILabel mZhiYeLabel;
    public GameObject[] goStars;
    Card card;
    public UISlider m_slider;
    private UILabel m_sliderLabel;

    public GameObject m_head;
    private UISprite m_headIcon;
    private UISprite m_headBox;

    ClassesData mClassData = new ClassesData();

    public override void Init()
    {
        m_headIcon = PanelTools.FindChild<UISprite>(m_head, "Icon");
        m_headBox = PanelTools.FindChild<UISprite>(m_head, "Kuang");
        m_sliderLabel = PanelTools.FindChild<UILabel>(m_slider.gameObject, "Label");
    }

    void ToGetItem(GameObject go)
    {
        UIHeroGain uiGain = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        uiGain.m_GainTypeNum = 1;
        // The index is the single character at position 9 of the clicked object's name. That
        // character must be a digit that is a valid needItems index; for example, a tenth
        // character of "2" selects needItems[2].
        int index = int.Parse(go.name.Substring(9, 1));
        uiGain.m_GainItemId = UiCardData.me.qualityArea.needItems[index].item.item.Id;
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel, null, true);
    }

    void ToGetHeroFrag(GameObject go)
    {
        if (!UiCardData.me.isCanClick)
        {
            return;
        }
        UIHeroGain uiGain = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        Card card = UiCardData.me.card;
        // The star table row for the card's id supplies NeedItemId as the gain hero id. Type 0
        // here separates this path from ToGetItem's type 1.
        uiGain.m_GainHeroid = Table<CardStarData>.me.GetById(card.card.Id).NeedItemId;
        uiGain.m_GainTypeNum = 0;
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel, null, true);
    }

    public override void UpdateUi()
    {
        card = UiCardData.me.card;
        m_headIcon.spriteName = card.GetCard2DFigurelName();
        // Qualities below 10 get one extra zero so the number keeps two digits: quality 7 gives
        // kapaipinzhi_0007, and quality 12 gives kapaipinzhi_0012.
        string backName = card.card.Quality < 10 ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";
        m_headBox.spriteName = backName + card.card.Quality;

        m_sliderLabel.text = UiCardData.me.mainPanel.levelExp + "/" + UiCardData.me.mainPanel.levelMaxExp;
        // For example, levelExp 40 and levelMaxExp 200 show "40/200" and a slider at 0.2.
        m_slider.value = (float)(UiCardData.me.mainPanel.levelExp) / (float)(UiCardData.me.mainPanel.levelMaxExp);
        // Professions 1 to 4 set both labels; other values leave them unchanged. mZhiYeLabel is
        // written again below when a class row is found.
        switch (card.data.CardProf)
        {
            case 1: lbProfession.text = StringManager.me.GetById(StringIndex.Name186); 
                mZhiYeLabel.text = StringManager.me.GetById(StringIndex.Name186); break;
            case 2: lbProfession.text = StringManager.me.GetById(StringIndex.Name187); 
                mZhiYeLabel.text = StringManager.me.GetById(StringIndex.Name187); break;
            case 3: lbProfession.text = StringManager.me.GetById(StringIndex.Name188); 
                mZhiYeLabel.text = StringManager.me.GetById(StringIndex.Name188); break;
            case 4: lbProfession.text = StringManager.me.GetById(StringIndex.Name189); 
                mZhiYeLabel.text = StringManager.me.GetById(StringIndex.Name189); break;
            default:
                break;
        }

        lbLevelName.text = card.card.Level.ToString();
        lbCardName.text = card.data.CardName + UiCardData.me.JinjieNum();
        Color[] colors = UiCardData.me.GetColorsByQuality(card.card.Quality);
        lbCardName.gradientTop = colors[0];
        lbCardName.gradientBottom = colors[1];
        lbCardName.effectColor = colors[2];
        lbBattle.text = card.card.Fp.ToString();
        // Quality is mapped to a CardQualityProf index. Quality 1 gives -1, which uses CardProf
        // directly. Qualities 2-3 give 0, 4-6 give 1, 7-10 give 2, and 11 or more give 11, which
        // reads index 2. Quality below 1 keeps 0.
        int cardType = 0;
        if (UiCardData.me.card.card.Quality >= 1 && UiCardData.me.card.card.Quality < 2)
        {
            cardType = -1;
        }
        else if (UiCardData.me.card.card.Quality >= 2 && UiCardData.me.card.card.Quality < 4)
        {
            cardType = 0;
        }
        else if (UiCardData.me.card.card.Quality >= 4 && UiCardData.me.card.card.Quality < 7)
        {
            cardType = 1;
        }
        else if (UiCardData.me.card.card.Quality >= 7 && UiCardData.me.card.card.Quality < 11)
        {
            cardType = 2;
        }
        else if (UiCardData.me.card.card.Quality >= 11)
        {
            cardType = 11;
        }

        if (cardType == -1)
        {
            mClassData = Table<ClassesData>.me.GetById(UiCardData.me.card.data.CardProf);
        }
        else if (cardType == 11)
        {
            mClassData = Table<ClassesData>.me.GetById(card.data.CardQualityProf[2]);
        }
        else
        {
            mClassData = Table<ClassesData>.me.GetById(card.data.CardQualityProf[cardType]);
        }
        // If no class row is found, the icon keeps its previous sprite and the label keeps the
        // text set by the switch.
        if (mClassData != null)
        {
            mCccupation.spriteName = Utils.StringAdd("Occupation/" , mClassData.Icon.ToString());
            mZhiYeLabel.text = mClassData.Name;
        }

        for (int i = 0; i < goStars.Length; ++i)
        {
            GameObject furGo = goStars[i];
            // The first Star objects get one sprite and the rest the other; for example, Star 3
            // with five objects marks indices 0 to 2.
            if (i < card.card.Star)
            {
                furGo.GetComponent<UISprite>().spriteName = "FuBen/Xing03";
            }
            else
            {
                furGo.GetComponent<UISprite>().spriteName = "FuBen/Xing04";
            }
        }
    }
}
