/*
 * Shows one hero's encyclopedia page for the card held in the shared HeroTuJianData: its model,
 * stars, class icon, description, stats and four skill slots. The left and right buttons step
 * through that data's card list, and each successful step redraws through UpdateUi. A card counts
 * as owned when its card.Id is nonzero. Owned cards show live stats and skill levels and a button
 * that jumps to the card panel. Unowned cards show table stats scaled by star and a button that
 * opens the gain panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UI;
using System;
using Client.Data;

namespace UI
{
public class UiHeroTuJianPanel : PanelBase
{
    private const PanelID id = PanelID.HeroTuJian;

    private global::UiCardModel mModel;
    UILabel name;
    /// <summary>
    /// Six star sprites, StarClone0 to StarClone5; UpdateStars lights the first n of them.
    /// </summary>
    UISprite[] stars = new UISprite[6];
    GameObject weiHuoDe;
    UISprite zhiyeIcon;
    GameObject leftBtn;
    GameObject rightBtn;

    #region 属性
    UILabel hp, attack, ddp, dmp, sudu, baoji, jianmian, mingzhong, shanbi,
        csHp, csPower, cshuifu;
    #endregion

    GameObject btn;
    UILabel btnLab;
    UILabel dingwei;
    UILabel miaoshu;
    /// <summary>
    /// Slots 0 and 1 show the active skills (big, then small) and slots 2 and 3 the two passive
    /// skills, as set by UpdateSkill.
    /// </summary>
    MSkillItem[] skillItem = new MSkillItem[4];

    public override PanelID GetPanelID()
    {
        return PanelID.HeroTuJian;
    }

    public override string GetResPath()
    {
        return string.Empty;
    }

    /// <summary>
    /// Widgets are found by fixed child paths under Root, so these paths must match the prefab.
    /// Each skill slot gets its MSkillItem added and initialised here, and UpdateShow needs that
    /// for its icon and label.
    /// </summary>
    protected override void Initimp(List<GameObject> prefabs)
    {
        mModel = PanelTools.Find<global::UiCardModel>(Root, "UiCardModel");

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = PanelTools.Find<UISprite>(Root, "Title/Star/StarClone" + i);
        }
        name = PanelTools.Find<UILabel>(Root, "Title/Label_Name");
        weiHuoDe = PanelTools.Find(Root, "ShangWeiHuoDe");
        zhiyeIcon = PanelTools.Find<UISprite>(Root, "Title/ZhiYe");
        leftBtn = PanelTools.Find(Root, "ButtonLeft");
        rightBtn = PanelTools.Find(Root, "ButtonRight");
        UIEventListener.Get(rightBtn).onClick = OnNextClick;
        UIEventListener.Get(leftBtn).onClick = OnPreClick;

        SetVisible(false);
        m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
        #region 属性
        hp = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/hp");
        attack = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/ap");
        ddp = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/dpp");
        dmp = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/dmp");
        mingzhong = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/tp");
        shanbi = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/dtp");
        baoji = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/cp");
        jianmian = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/dcp");
        sudu = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/sp");
        csHp = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/xl");
        cshuifu = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/nl");
        csPower = PanelTools.Find <UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/ShuXing/Labels/cs");
        #endregion
        btn = PanelTools.Find(Root, "HuoDeTuJing");
        btnLab = PanelTools.Find<UILabel>(Root, "HuoDeTuJing/Label");
        dingwei = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/DingWei/Sprite/DingWeiLabel");
        miaoshu = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/Grid/XinXi/MiaoShu/Sprite/MiaoShuLabel");
        for (int i = 0; i < 4; i++)
        {
            skillItem[i] = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid/XinXi/JiNeng/Skill" + (i + 1)).AddComponent<MSkillItem>();
            skillItem[i].Init();
            // Pressing a slot shows a tip for it and releasing hides the tip; see OnPressTips.
            UIEventListener.Get(skillItem[i].gameObject).onPress = OnPressTips;
        }
    }
    protected override void OnCloseBtnClick(GameObject go)
    {
        base.OnCloseBtnClick(go);
    }
    protected override void onHide()
    {
        base.onHide();
        // The flag is cleared on every hide, so it holds for only one showing of the panel.
        DataMgr.DataManager.getHeroTuJianData().IsFromHeroList = false;
    }
    protected override void onShow()
    {
        base.onShow();
        // Depth is set on the scroll view before the content is drawn.
        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"));
        UpdateUi();
    }
    void OnNextClick(GameObject go)
    {
        // The page redraws only when the index actually moved; at either end nothing happens.
        if (DataMgr.DataManager.getHeroTuJianData().NextOrPreData(true))
        {
            UpdateUi();
        }
    }
    void OnPreClick(GameObject go)
    {
        if (DataMgr.DataManager.getHeroTuJianData().NextOrPreData(false))
        {
            UpdateUi();
        }
    }

    private void UpdateBtnShow()
    {
            // Right is hidden on the last card and left on the first; with a single card both are
            // hidden.
            rightBtn.SetActive(!DataMgr.DataManager.getHeroTuJianData().IsMax(true));
            leftBtn.SetActive(!DataMgr.DataManager.getHeroTuJianData().IsMax(false));
    }
    #region 加成后
    /// <summary>
    /// Star bonus indexed by star count 0 to 5; a star outside that range throws when it is indexed
    /// in UpdateProperty.
    /// </summary>
    static float[] starParaArr = new float[]
    {
        0f,0.5f,1f,1.5f,2f,2.5f
    };
    #endregion
    void UpdateUi()
    {
        Card card = DataMgr.DataManager.getHeroTuJianData().showCard;
        mModel.UpdateUi(card.data);

        // Owned cards take stars from the player's card and bind the button to the card panel.
        // Unowned cards use the table's base stars, show the not-owned mark and bind the button to
        // the gain panel. Assigning onClick replaces the previous handler, so only one handler is
        // active after each refresh.
        if (card.card.Id != 0)
        {
            UpdateStars(card.card.Star);
            weiHuoDe.SetActive(false);
            UIEventListener.Get(btn).onClick = OnGoCardClcik;
            btnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name943);
            UpdateSkill(true);
        }
        else
        {
            UpdateStars(card.data.Star);
            weiHuoDe.SetActive(true);
            UIEventListener.Get(btn).onClick = OnHuoQuClick;
            btnLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name944);
            UpdateSkill(false);
        }
        name.text = card.data.CardName;
        zhiyeIcon.spriteName = "Occupation/" + card.data.CardProf;
        miaoshu.text = card.data.Desc;
        dingwei.text = card.data.Feature;
        UpdateBtnShow();
        UpdateProperty();
        // The model is placed at a fixed local position after mModel.UpdateUi on every refresh.
        mModel.gameObject.transform.localPosition = new Vector3(-313f, -184.7f, 0f);
    }

    /// <summary>
    /// Example: star 3 gives Xing03 on sprites 0 to 2 and Xing01 on 3 to 5; star 0 leaves all six
    /// at Xing01.
    /// </summary>
    void UpdateStars(int star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < star)
            {
                stars[i].spriteName = "FuBen/Xing03";
            }
            else
            {
                stars[i].spriteName = "FuBen/Xing01";
            }
        }
    }
    void OnHuoQuClick(GameObject go)
    {
        // Before the switch, the gain panel is given the hero id, type 0, the source type and the
        // shown card, so it opens on this hero.
        UIHeroGain mUIHeroGain = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        mUIHeroGain.m_GainHeroid = DataMgr.DataManager.getHeroTuJianData().showCard.data.Id;
        mUIHeroGain.m_GainTypeNum = 0;
        DataMgr.DataManager.getGainData().SetType(PanelFromType.HeroTuiJian);
        mUIHeroGain.m_CurrenCallHeroCard = DataMgr.DataManager.getHeroTuJianData().showCard;
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel,null,true);
    }

    void OnGoCardClcik(GameObject go)
    {
        // Finds the position in CardList whose card.card.Id equals the shown hero's data.Id; if
        // none matches, index stays 0 and the card panel opens on the first card.
        int index = 0;
        for (int i = 0; i < Singleton<Client.Data.CardList>.me.cards.Count; i++)
        {
            Card tmp = Singleton<Client.Data.CardList>.me.cards[i];
            if (tmp.card.Id == DataMgr.DataManager.getHeroTuJianData().showCard.data.Id)
            {
                index = Singleton<Client.Data.CardList>.me.cards.IndexOf(tmp);
                break;
            }
        }
        if (Singleton<UiCardData>.me.m_cardId != 0)
        {
            Singleton<UiCardData>.me.m_cardId = 0;
        }
        Singleton<UiCardData>.me.Init(index);
            
        // This panel hides and the back-jump state is cleared before switching to the card panel.
        SetVisible(false);
        Game.Ins.BackJumpInitNull();
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CardPanel,null,true);

    }

    /// <summary>
    /// Each slot gets a type (0 active, 1 passive), an id and a level. isHave decides whether these
    /// come from the player's card or from the table row.
    /// </summary>
    void UpdateSkill(bool isHave)
    {
        Card card = DataMgr.DataManager.getHeroTuJianData().showCard;
        skillItem[0].UpdateShow(0, getSkillId(false, 2, isHave), getSkillLevel(false, 2, isHave));
        skillItem[1].UpdateShow(0, getSkillId(false, 1, isHave), getSkillLevel(false, 1, isHave));
        skillItem[2].UpdateShow(1, getSkillId(true, 0, isHave), getSkillLevel(true, 0, isHave));
        skillItem[3].UpdateShow(1, getSkillId(true, 1, isHave), getSkillLevel(true, 1, isHave));
    }
    /// <summary>
    /// Owned cards read ids from card.Skills or card.PassSkills by index. Unowned cards map passive
    /// index 0 to PassSkill1 and any other index to PassSkill2, and active index 2 to BigSkill and
    /// 1 to SmallSkill; other active indexes return 0.
    /// </summary>
    public int getSkillId(bool isBeiDong, int index, bool isHave)
    {
        Card c = DataMgr.DataManager.getHeroTuJianData().showCard;
        if (isBeiDong)
        {
            if (isHave)
            {
                return c.card.PassSkills[index];
            }
            else
            {
                return index == 0 ? c.data.PassSkill1 : c.data.PassSkill2;
            }
        }
        else
        {
            if (isHave)
            {
                return c.card.Skills[index];
            }
            else
            {
                if (index == 2)
                {
                    return c.data.BigSkill;
                }
                else if (index == 1)
                {
                    return c.data.SmallSkill;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Level is the owned skill id minus the table's base id, plus one. This treats skill ids as
    /// rising by one per level, the same rule the tip handler uses to find the next level's text.
    /// Unowned cards and unmatched active indexes give level 1. Example: PassSkills[1] 2004 with
    /// PassSkill2 2001 gives 3 + 1 = 4.
    /// </summary>
    public int getSkillLevel(bool isBeiDong, int index, bool isHave)
    {
        int re = 0;
        Card c = DataMgr.DataManager.getHeroTuJianData().showCard;
        if (isBeiDong)
        {
            if (isHave)
            {
                if (index == 0)
                {
                    re = c.card.PassSkills[index] - c.data.PassSkill1;
                }
                else
                {
                    re = c.card.PassSkills[index] - c.data.PassSkill2;
                }
            }
        }
        else
        {
            if (isHave)
            {
                if (index == 1)
                {
                    re = c.card.Skills[index] - c.data.SmallSkill;
                }
                else if (index == 2)
                {
                    re = c.card.Skills[index] - c.data.BigSkill;
                }
            }
        }
        Debuger.Log(re);
        return re + 1;
    }
    UiSkillTips tips;
    /// <summary>
    /// On press, the tip is filled from whichever row the slot holds, with the active row checked
    /// first; on release the tip is hidden. A slot with neither row shows nothing on press.
    /// </summary>
    void OnPressTips(GameObject go, bool b)
    {
        tips = PanelManage.me.GetPanel<UiSkillTips>(PanelID.SkillTips);
        MSkillItem ii = go.GetComponent<MSkillItem>();
        if (b)
        {
            string next = null;
            if (ii.skillData != null)
            {
                // The next level's text comes from the row with Id + 1; when that row is missing,
                // an empty string is passed instead.
                if (Singleton<Table<SkillTableData>>.me.GetById(ii.skillData.Id + 1) != null)
                {
                    next = Singleton<Table<SkillTableData>>.me.GetById(ii.skillData.Id + 1).GetNewDesc();
                }
                else
                {
                    next = string.Empty;
                }
                tips.DisplayToCard(ii.skillData.Icon, ii.skillData.SkillName, ii.skillData.GetNewDesc(), next, ii.mLevel, b, go, 1);
            }
            else if (ii.passSkillData != null)
            {
                if (Singleton<Table<PassiveSkillTableData>>.me.GetById(ii.passSkillData.Id + 1) != null)
                {
                    next = Singleton<Table<PassiveSkillTableData>>.me.GetById(ii.passSkillData.Id + 1).GetNewDesc();
                }
                else
                {
                    next = string.Empty;
                }
                tips.DisplayToCard(ii.passSkillData.Icon, ii.passSkillData.SkillName, ii.passSkillData.GetNewDesc(), next, ii.mLevel, b, go, 1);
            }
        }
        else
        {
            tips.Hide();
        }
    }
    void UpdateProperty()
    {
        Card card = DataMgr.DataManager.getHeroTuJianData().showCard;
        if (card.card.Id != 0)//拥有
        {
            // UserData updates card through ref before the labels below read its final values.
            Singleton<UserData>.me.UpdateCardPropertyAndFP(ref card);
            hp.text = card.data.FinalHp.ToString();

            attack.text = card.data.FinalAttack.ToString();

            ddp.text = card.data.FinalPhysicalDefense.ToString();

            dmp.text = card.data.FinalMagicDefense.ToString();

            sudu.text = card.data.FinalSpeed.ToString();

            baoji.text = (card.data.FinalCrit).ToString("0.00") + "%";

            jianmian.text = (card.data.FinalCriteDefense).ToString("0.00") + "%";

            shanbi.text = card.data.FinalDodge.ToString();

            mingzhong.text = card.data.FinalRate.ToString();

            csPower.text = card.data.FinalInitEnergy.ToString();

            csHp.text = card.data.FinalBloodRecover.ToString();

            cshuifu.text = card.data.FinalEnergyRecover.ToString();
        }
        else//未拥有
        {
            // Unowned stats scale base values by 0.5 plus the star bonus and truncate to int; for
            // example, star 2 gives 0.4 + 1 + 0.1 = 1.5, so CardHp 1000 shows 1500. Speed and
            // recovery values are shown unscaled.
            hp.text = ((int)(card.data.CardHp * (0.4f + starParaArr[card.data.Star]+0.1f))).ToString();
            attack.text = ((int)(card.data.Ap * (0.4f + starParaArr[card.data.Star]+0.1f))).ToString();
            ddp.text = ((int)(card.data.Dpp * (0.4f + starParaArr[card.data.Star]+0.1f))).ToString();
            dmp.text = ((int)(card.data.Dmp * (0.4f + starParaArr[card.data.Star]+0.1f))).ToString();
            sudu.text = card.data.Sp.ToString();
            // Table crit values are divided by 100 and shown with two decimals, so Cp 550 shows
            // 5.50%.
            baoji.text = (card.data.Cp / 100f).ToString("0.00") + "%";
            jianmian.text = (card.data.Dcp / 100f).ToString("0.00") + "%";
            shanbi.text = ((int)(card.data.Dtp*(0.4f + starParaArr[card.data.Star] + 0.1f))).ToString();
            mingzhong.text = ((int)(card.data.Tp * (0.4f + starParaArr[card.data.Star] + 0.1f))).ToString();
            csPower.text = "0";
            csHp.text = card.data.Rhp.ToString();
            cshuifu.text = card.data.Rep.ToString();
        }
    }
}

/// <summary>
/// Skill slot component that holds the shown skill's row (active or passive) and its level; the
/// panel's press handler reads these for tips.
/// </summary>
public class MSkillItem : MonoBehaviour
{
    public UILabel level;
    public UISprite icon;

    public SkillTableData skillData;
    public PassiveSkillTableData passSkillData;
    public int mLevel;

    /// <summary>
    /// Must run before UpdateShow, which writes to the icon and label found here.
    /// </summary>
    public void Init()
    {
        icon = PanelTools.Find<UISprite>(gameObject, "Icon");
        level = PanelTools.Find<UILabel>(gameObject, "Label");
    }

    /// <summary>
    /// Both data fields are cleared first so the tip handler sees only this slot's current type.
    /// Type 0 is active, 1 passive; an empty passive slot (id 0, no row) keeps its icon.
    /// </summary>
    public void UpdateShow(int type, int skillid, int _level)
    {
        skillData = null;
        passSkillData = null;
        mLevel = 0;
        switch (type)
        {
            case 0:
                // Active ids passed here must exist in the skill table, since the row's Icon is
                // read directly.
                skillData = Singleton<Table<SkillTableData>>.me.GetById(skillid);
                icon.spriteName = skillData.Icon.ToString();
                break;
            case 1:
                passSkillData = Singleton<Table<PassiveSkillTableData>>.me.GetById(skillid);
                if (passSkillData != null)
                    icon.spriteName = passSkillData.Icon.ToString();
                break;
            default:
                break;
        }

        // mLevel is the level the tip handler shows.
        mLevel = _level;
        level.text = _level.ToString();

    }
}
}
