/*
 * Drives one skill slot of a card. UpdateUi reads the skill at index pos of
 * UiCardData.me.card.skills, and SkillType and IsPassiveSkill select the skill in the upgrade
 * request. Slots below position 3 show an active skill with its upgrade coin cost, and the others
 * show a passive skill. The upgrade button sends a single "card/upskill" request, and the reply
 * reloads the card and redraws this slot. Pressing and holding for 0.8 s reveals the description
 * object until release.
 */
using Client.Data;
using Net;
using Net.Data;
using System.Collections.Generic;
using UI;
using UnityEngine;
//技能单项控制
public class UiCardSkillItem : UiCommon
{
    public UISprite spIcon;
    public UILabel lbName;
    public UILabel lbLevel;
    public UILabel lbNeedCoin;
    public UIButton btnUpgrad;
    public GameObject lbSkllDesc;
    public UILabel lbskillDesc;
    public GameObject skillUp;
    public int pos;     //技能位置 cardskill
    public int quality;     //品质
    public int SkillType;   //技能类型 cardskill
    public int IsPassiveSkill;  //是否为天赋技能 

    public void Awake()
    {
        // The upgrade button is wired in Awake, so btnUpgrad must be assigned in the scene before
        // the object wakes.
        UIEventListener.Get(btnUpgrad.gameObject).onClick = OnButtonUpgradClick;
    }

    

    public void OnButtonUpgradClick(GameObject go)
    {
        HttpMgr.me.SendMsg("card/upskill", UpgradeCallBack, false, UrlParam.GenParams("id", UiCardData.me.card.card.Id), UrlParam.GenParams("type", SkillType), UrlParam.GenParams("pass", IsPassiveSkill), UrlParam.GenParams("times", 1));
    }

    /// <summary>
    /// 根据当前卡牌信息更新界面
    /// </summary>
    public override void UpdateUi() {
        // A null skill leaves every widget unchanged.
        var skill = UiCardData.me.card.skills[pos];
        if (skill != null)
        {

            if (pos < 3)
            {
                lbName.text = skill.data.SkillName;
                // Takes the first SkillUpCoinData row matching the skill's level and type. With no
                // match, the coin label keeps its previous text.
                var allData = Table<SkillUpCoinData>.me.GetAllData();
                for (int i = 0; i < allData.Count; i++)
                {
                    SkillUpCoinData item = allData[i] as SkillUpCoinData;
                    if (item.SkillLvl == skill.data.Level && item.SkillType == skill.data.Type)
                    {
                        lbNeedCoin.text = item.NeedCoin.ToString();
                        break;
                    }
                }
                // A card below the slot's quality still shows the icon and upgrade object, but the
                // level text is replaced by the locked Name220 string.
                if (UiCardData.me.card.card.Quality >= quality)
                {
                    lbLevel.text = "LV : " + skill.data.Level.ToString();
                    skillUp.SetActive(true);

                    spIcon.spriteName = skill.data.Icon;
                }
                else
                {
                    lbLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name220);
                    skillUp.SetActive(true);

                    spIcon.spriteName = skill.data.Icon;
                }

                lbskillDesc.text = skill.data.GetNewDesc();
            }
            else
            {
                lbName.text = skill.passData.SkillName;
                spIcon.spriteName = skill.passData.Icon;
                if (UiCardData.me.card.card.Quality >= quality)
                {
                    lbLevel.text = "LV : " + skill.passData.Level.ToString();
                    skillUp.SetActive(true);
                }
                else {
                    skillUp.SetActive(true);
                    // For a locked passive slot, quality 2 gets the Name221 text and any other
                    // quality gets Name222.
                    if (quality == 2)
                    {
                        lbLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name221);
                    }
                    else {
                        lbLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name222);
                    }
                }
                lbskillDesc.text = skill.passData.GetNewDesc();
            }
        }
    }

    /// <summary>
    /// 升级回调
    /// </summary>
    /// <param name="allData"></param>
    void UpgradeCallBack(List<MsgData> allData)
    {
        foreach (var item in allData)
        {
            // Only messages with id 20 trigger the refresh. The card is reloaded before the
            // property panel and this slot redraw.
            if (item.MsgId == 20)
            {
                UiCardData.me.UpdateCard();

                UiCard uicard = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
                uicard.uiCardProperty.UpdateUi();
                UpdateUi();
            }
        }
    }

    private bool Desstar;
    private float currtTime;
    void Update()
    {
        // The description appears once 0.8 s have passed since the press and the press is still
        // held.
        if (Time.time > currtTime && Desstar)
        {
            lbSkllDesc.SetActive(true);
        }
    }
    /// <summary>
    /// Release hides the description and cancels the pending reveal.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            Desstar = true;
            currtTime = Time.time + 0.8f;
        }
        else {
            lbSkllDesc.SetActive(false);
            Desstar = false;
        }
    }
}
