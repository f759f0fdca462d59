/*
 * Drives the skill tab of the card screen. Init wraps the four skill slot objects in UI.SkillItem
 * instances and wires the skill point, one-key upgrade and talent refresh buttons. UpdateUi
 * redraws the slots, the tab red point and the two pursuit skills from UiCardData.me.card. A slot
 * click sends a single "card/upskill" request through OnSelectClick. UpgradeCallBack then reloads
 * the card and queues one floating label per level-up line. Update reveals those labels one at a
 * time, and OnDisable destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Client.Data;
using UI;
using Net;
using Net.Data;

//天赋技能
public class UiCardSkill : UiCommon
{
    //综合
    public UISprite skill1Icon;
    public UISprite skill2Icon;
    public UILabel skill1Name;
    public UILabel skill2Name;
    public UISprite skillKuang1;
    public UISprite skillKuang2;
    public UILabel open1Level;
    public UILabel open2Level;
    public UILabel skill1Desc;
    public UILabel skill2Desc;
    //默认
    public GameObject m_gSkillDefault;

    // 刷新技能
    GameObject m_gTalentRefreshBtn;

    /// <summary>
    /// The card screen tab this panel is shown under; the tab bar lights it when the skill tab
    /// opens.
    /// </summary>
    public UiCardData.Tab type = UiCardData.Tab.SkillArea;

    /// <summary>
    /// Position (1 to 4 in card.skills) of the current card's first unlocked skill that can still
    /// go up a level, judged as UiCardData.CheckSkillPointMax does but without the skill points;
    /// 0 when none can.
    /// </summary>
    public int NextLevelSkillType
    {
        get
        {
            // Positions 1 and 2 are checked against skill.data, and 3 and 4 against
            // skill.passData. The first position that passes wins, so a lower position takes
            // priority over a higher one.
            Client.Data.Card c = UiCardData.me.card;
            for (int i = 1; i < 5; i++)
            {
                Skill s = c.skills[i];
                if (s == null || c.card.Quality < UiCardData.me.mSkillQualityArray[i - 1])
                {
                    continue;
                }
                // Passive slots need a card level above the skill level plus 20 for slot 3, or
                // plus 40 for slot 4. For example, passive level 10 in slot 3 passes at card level
                // 31 (10 + 20 = 30 < 31) but not at card level 30.
                if (i < 3 ? s.data != null && s.data.Level < c.card.Level && s.data.Level < UiCardData.me.SkillMaxLevel[i - 1]
                          : s.passData != null && s.passData.Level + 20 * (i - 2) < c.card.Level && s.passData.Level < UiCardData.me.SkillMaxLevel[i - 1])
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Fills the two pursuit skill slots from card.PursuitSkills[0] and [1], looking each id up in
    /// the PursuitSkillData table.
    /// </summary>
    public void UpdateTianFu ()
    {
        int cardId = UiCardData.me.card.data.Id;
        // An id of 0 in the first entry leaves every slot-1 widget as it was last drawn.
        if(UiCardData.me.card.card.PursuitSkills [0] != 0)
        {
            PursuitSkillData skillData = Table<PursuitSkillData>.me.GetById(UiCardData.me.card.card.PursuitSkills[0]);
            skill1Icon.spriteName = skillData.SkillIcon.ToString();
            skill1Name.text = skillData.SkillName;
            skill1Desc.text = skillData.Desc;
            // Qualities 1 to 3 pick both the name colour and the frame sprite. Any other value
            // keeps whatever colour and frame the slot already had.
            if (skillData.SkillQuality == 1)
            {
                skill1Name.color = new Color(0.10196f, 0.87843f, 0.12548f);
                skillKuang1.spriteName = "itemquality/pinzhi_0002";   //绿色
            }
            else if (skillData.SkillQuality == 2)
            {
                skill1Name.color = new Color(0.33725f, 0.73725f, 1.0f);
                skillKuang1.spriteName = "itemquality/pinzhi_0003";   //蓝色
            }
            else if (skillData.SkillQuality == 3)
            {
                skill1Name.color = new Color(0.96862f, 0.41176f, 0.90980f);
                skillKuang1.spriteName = "itemquality/pinzhi_0004";   //紫色
            }

            // The open-level hint only shows while the card is below the skill's OpenLevel. For
            // OpenLevel 30 it reads "(30" + the Name455 text + ")".
            if (UiCardData.me.card.card.Level < skillData.OpenLevel)
            {
                open1Level.text = "(" + skillData.OpenLevel.ToString() + Singleton<StringManager>.me.GetById(StringIndex.Name455) + ")";
                open1Level.gameObject.SetActive(true);
            }
            else
            {
                open1Level.gameObject.SetActive(false);
            }
        }
        // The second slot also switches between its real widgets (the parent of skill2Name) and
        // the m_gSkillDefault placeholder, depending on whether its id is 0.
        if(UiCardData.me.card.card.PursuitSkills [1] != 0)
        {
            m_gSkillDefault.SetActive(false);
            skill2Name.transform.parent.gameObject.SetActive(true);
            PursuitSkillData skillData = Table<PursuitSkillData>.me.GetById(UiCardData.me.card.card.PursuitSkills[1]);
            skill2Icon.spriteName = skillData.SkillIcon.ToString();
            skill2Name.text = skillData.SkillName;
            skill2Desc.text = skillData.Desc;
            if (skillData.SkillQuality == 1)
            {
                skill2Name.color = new Color(0.10196f, 0.87843f, 0.12548f);
                skillKuang2.spriteName = "itemquality/pinzhi_0002"; //绿色
            }
            else if (skillData.SkillQuality == 2)
            {
                skill2Name.color = new Color(0.33725f, 0.73725f, 1.0f);
                skillKuang2.spriteName = "itemquality/pinzhi_0003";  //蓝色
            }
            else if (skillData.SkillQuality == 3)
            {
                skill2Name.color = new Color(0.96862f, 0.41176f, 0.90980f);
                skillKuang2.spriteName = "itemquality/pinzhi_0004";  //紫色
            }

            if (UiCardData.me.card.card.Level < skillData.OpenLevel)
            {
                open2Level.text = "(" + skillData.OpenLevel.ToString() + Singleton<StringManager>.me.GetById(StringIndex.Name455) + ")";
                open2Level.gameObject.SetActive(true);
            }
            else
            {
                open2Level.gameObject.SetActive(false);
            }
        }
        else
        {
            m_gSkillDefault.SetActive(true);
            skill2Name.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The talent refresh panel opens only after two checks: the CardTalent system unlock, and the
    /// card's own level against NeedLevel of SystemUnlockData row 19. When it opens, the card panel
    /// is hidden.
    /// </summary>
    private void onOpenTalentPanel(GameObject go)
    {
		if(!SystemUnlockShowData.me.CanOpen(SystemUnlockType.CardTalent,true))
		{
			return;
		}

        var data =  Table<SystemUnlockData>.me.GetById(19);

        if (UiCardData.me.card.card.Level < data.NeedLevel)
        {
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name810), ErrorID.Def);
            return;
        }
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.SkillTalentRefreshPanel, null, true);
        PanelManage.me.getPanelById(PanelID.CardPanel).SetVisible(false);
    }

    /// <summary>
    /// Resets the first slot, then tries the three guides in order. Because of short-circuiting, at
    /// most one of them is started.
    /// </summary>
    public void GuideClick()
    {
        skillItems[0].DefInit();
        if (Singleton<GuideManager>.me.StartGuide(GuideType.CardSkillup) ||
            Singleton<GuideManager>.me.StartGuide(GuideType.CardSkillup2) ||
            Singleton<GuideManager>.me.StartGuide(GuideType.CardSkillupBackListHero))
        {
            return;
        }
    }
    /// <summary>
    /// The guide points at the upgrade button of the first slot, which Init builds from
    /// "UiCardSkillItem0".
    /// </summary>
    public GameObject guideGetGameObj()
    {
        return skillItems[0].m_upgradBtn;
    }
    //英雄技能位置id
    int[] mSkillArray = { 2, 1, 3, 4 };

    //技能品质
    int[] mSkillQualityArray = { 0, 2, 4, 7 };

    //技能组件列表
    List<UI.SkillItem> skillItems;

    /// <summary>
    /// Text that RefreshSkillPointTime writes with the point count and the recovery countdown.
    /// </summary>
    UILabel mSkillPoint;
    GameObject SkillPointButton;
    GameObject SkillRedPoint;   //提示红点
    //技能提示
    UiSkillTips tips;

    /// <summary>
    /// The slot whose upgrade request is in flight. UpgradeCallBack reads it to decide where the
    /// level-up labels go and which skill data they describe.
    /// </summary>
    UI.SkillItem m_curSkillGo;
    public GameObject m_effectGo;
    /// <summary>
    /// Every label created by UpgradeCallBack, kept so that OnDisable can destroy them. It grows
    /// with each upgrade until the panel is disabled.
    /// </summary>
    List<GameObject> m_effects;
    /// <summary>
    /// Labels that are created but still hidden. Update shows one per 0.2 s.
    /// </summary>
    Queue<GameObject> m_qEffects;

    /// <summary>
    /// Slot i takes minimum quality mSkillQualityArray[i] and position mSkillArray[i]. For example,
    /// slot 0 gets quality 0 and position 2, and slot 3 gets quality 7 and position 4.
    /// </summary>
    public override void Init()
    {
        base.Init();

        skillItems = new List<UI.SkillItem>();
        m_effects = new List<GameObject>();
        m_qEffects = new Queue<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            var go = PanelTools.Find(gameObject, "UiCardSkillItem" + i);
            
            var skillItem = new UI.SkillItem(go, mSkillQualityArray[i], mSkillArray[i], OnSelectClick, i, OnPressTips);

            skillItems.Add(skillItem);
        }
        mSkillPoint = PanelTools.Find<UILabel>(gameObject, "SkillPoint/CiShu");
        SkillPointButton = PanelTools.Find(gameObject, "SkillPoint/Button");
        // The red point is looked up under this panel's parent, so the tab bar must be a sibling
        // named "UiCardTab".
        SkillRedPoint = PanelTools.Find(gameObject.transform.parent.gameObject, "UiCardTab/ButtonSkill/RedPoint");
        UIEventListener.Get(SkillPointButton).onClick = BuySkillPoint;

        oneKeyUpskillBtn = PanelTools.Find(gameObject, "ComboButton");
        UIEventListener.Get(oneKeyUpskillBtn).onClick = onOpenComboHandler;

        // 天赋技能刷新
        m_gTalentRefreshBtn = PanelTools.FindChild(gameObject, "TianFuButton");
        UIEventListener.Get(m_gTalentRefreshBtn).onClick = onOpenTalentPanel;
    }

    /// <summary>
    /// The combo button appears from Vip 9 in UpdateUi, but this handler sends "card/onekeyupskill"
    /// only at Vip 10 or above. Below that it shows the Name970 tip.
    /// </summary>
    void onOpenComboHandler(GameObject go)
    {
		if(UserData.me.player.Vip < 10 )
		{
			PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name970),ErrorID.Def);
			return;
		}

		HttpMgr.me.SendMsg("card/onekeyupskill",OneUpSkillBack,false,UrlParam.GenParams("id",UiCardData.me.card.card.Id));
    }

	/// <summary>
	/// Reloads the card into UiCardData and redraws the tab. Unlike UpgradeCallBack, it creates no
	/// level-up labels.
	/// </summary>
	void OneUpSkillBack(List<MsgData> data)
	{
		Debuger.Log("----------------------");
        UiCardData.me.UpdateCard();        
		UpdateUi();
    }



    void BuySkillPoint(GameObject go)
    {
        Game.Ins.SwitchPanel (SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToSkillPoint, null, true);
    }

    /// <summary>
    /// Pressing shows the tip for the slot and releasing hides it. The tips panel is fetched again
    /// on every call.
    /// </summary>
    void OnPressTips(bool b, UI.SkillItem self, int skillId, int index)
    {
        tips = PanelManage.me.GetPanel<UiSkillTips>(PanelID.SkillTips);
        if (b)
        {
            string next = null;
            if (self.skill.data != null)
            {
                // The next-level text comes from the table row skillId + 1. When that row is
                // missing, the tip gets an empty string, which serves as the maximum-level case.
                if (Table<SkillTableData>.me.GetById(self.skill.skillId + 1) != null)
                    next = Table<SkillTableData>.me.GetById(self.skill.skillId + 1).GetNewDesc();
                else
                    next = string.Empty;
                tips.DisplayToCard(self.skill.data.Icon, self.skill.data.SkillName, self.skill.data.GetNewDesc(), next, self.m_level, b, self.m_root, index);
            }
            else if (self.skill.passData != null)
            {
                if (Table<PassiveSkillTableData>.me.GetById(self.skill.skillId + 1) != null)
                    next = Table<PassiveSkillTableData>.me.GetById(self.skill.skillId + 1).GetNewDesc();
                else
                    next = string.Empty;
                tips.DisplayToCard(self.skill.passData.Icon, self.skill.passData.SkillName, self.skill.passData.GetNewDesc(), next, self.m_level, b, self.m_root, index);
            }
        }
        else
        {
            tips.Hide();
        }
    }

    /// <summary>
    /// isSendMsg blocks repeat upgrade clicks. Update clears it whenever its 0.5 s timer wraps, so
    /// a block lasts at most about 0.5 s whether or not the reply has arrived.
    /// </summary>
    bool isSendMsg = false;
    float fAddTime = 0;
    float m_fEffectPlayTime = 0;
    /// <summary>
    /// The send-lock timer runs on scaled time. The label timer runs on unscaled time, so labels
    /// keep appearing while the game is paused.
    /// </summary>
    void Update()
    {
        fAddTime += Time.deltaTime;
        if (fAddTime > 0.5f)
        {
            isSendMsg = false;
            fAddTime = 0;
        }

        m_fEffectPlayTime += Time.unscaledDeltaTime;

        // Resetting the timer at each reveal spaces the labels 0.2 s apart. The first queued label
        // can appear at once if the timer already passed 0.2 s.
        if (m_qEffects.Count > 0 && m_fEffectPlayTime > 0.2f)
        {
            m_fEffectPlayTime = 0;
            m_qEffects.Dequeue().SetActive(true);
            
        }
    }
    // based on click signal to do
    private void OnSelectClick(UI.SkillItem self, int skillId, int mNeedCoin, int SkillType, int IsPassiveSkill, int index)
    {
        // A second click inside the lock window is dropped without any feedback.
        if (isSendMsg)
        {
            return;
        }

        // The lock and m_curSkillGo are set before sending, so the callback knows which slot was
        // upgraded.
        isSendMsg = true;

        m_curSkillGo = self;
        HttpMgr.me.SendMsg("card/upskill", UpgradeCallBack, false, UrlParam.GenParams("id", UiCardData.me.card.card.Id), UrlParam.GenParams("type", SkillType), UrlParam.GenParams("pass", IsPassiveSkill), UrlParam.GenParams("times", 1));
    }

    #region override behavior
    /// <summary>
    /// Redraws the combo button, the tab red point, the four slots and the pursuit skills.
    /// skillItems is null until Init runs.
    /// </summary>
    public override void UpdateUi()
    {
        oneKeyUpskillBtn.SetActive(UserData.me.player.Vip >= 9 ? true : false);
        UpdateRedPoint(SkillRedPoint, UiCardData.me.CheckSkillPointMax(UiCardData.me.card));
        if (skillItems != null)
        {       
            for (int i = 0; i < skillItems.Count; i++)
            {
                var item = skillItems[i];
                item.UpdateUi();
            }
        }
        UpdateTianFu();
    }

    private void UpdateRedPoint(GameObject pRedObj, bool p)
    {
        if (pRedObj != null)
        {
            pRedObj.SetActive(p);
        }
    }

    /// <summary>
    /// 升级回调
    /// </summary>
    /// <param name="allData"></param>
    void UpgradeCallBack(List<MsgData> allData)
    {
        // After an upgrade, the card data is reloaded first so that the profile and the slots read
        // the new levels. Each ACK_REST_EXP message shows its remaining Exp between the Name215
        // and Name216 strings.
        AudioManager.me.Play("Audios/ui/U_0019", AudioManager.ChannelName.Sound);

        UiCardData.me.UpdateCard();

        UiCard uicard = PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel);
        uicard.uiCardProfile.UpdateUi();

        for (int i = 0; i < allData.Count; i++)
        {
            if (allData[i].MsgId == Convert.ToInt32(MsgId.ACK_REST_EXP))
            {
                var returnRemainExp = MsgJson.JsonDeserializeObject<ReturnRemainExp>(allData [i].Data);

                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name215) + returnRemainExp.Exp 
                                                + Singleton<StringManager>.me.GetById(StringIndex.Name216), ErrorID.Def);
            }
        }

        // Positions 3 and 4 are passive skills and use passData. Positions 1 and 2 use data. Each
        // line of LevelUpDesc becomes one hidden label at (0, -25) under the slot's root.
        if (m_curSkillGo.mPos > 2)
        {
            for (int i = 0; i < m_curSkillGo.skill.passData.LevelUpDesc.Length; i++)
            {
                GameObject go = PanelTools.AddChild(m_curSkillGo.m_root, m_effectGo);
                go.transform.localPosition = new Vector3(0, -25, 0);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.GetComponent<UILabel>().text = m_curSkillGo.skill.passData.GetLevelUpDesc(i);
                go.SetActive(false);
                m_effects.Add(go);

                m_qEffects.Enqueue(go);
            }

            
        }
        else
        {
            for (int i = 0; i < m_curSkillGo.skill.data.LevelUpDesc.Length; i++)
            {

                GameObject go = PanelTools.AddChild(m_curSkillGo.m_root, m_effectGo);
                go.transform.localPosition = new Vector3(0, -25, 0);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.GetComponent<UILabel>().text = m_curSkillGo.skill.data.GetLevelUpDesc(i);
                go.SetActive(false);
                m_effects.Add(go);

                m_qEffects.Enqueue(go);
                
            }
        }
        UpdateUi();
    }
    #endregion

    GameObject oneKeyUpskillBtn;
    /// <summary>
    /// Hides the tip, then destroys all level-up labels. Clearing the queue afterwards stops Update
    /// from activating destroyed objects.
    /// </summary>
    void OnDisable()
    {
        if (tips != null)
            tips.SetVisible(false); 

        PanelTools.DestroyGameObject(m_effects);
        m_effects.Clear();
        m_qEffects.Clear();
        
    }
    #region Auto SkillPoint
    long reTime;
    string nextRecoverTime;
    int maxSkillPoint;
    long waitTime;
    /// <summary>
    /// Sets the skill point text and the buy button. The point cap is 20.
    /// </summary>
    public void RefreshSkillPointTime()
    {
        maxSkillPoint = 20;
        // The recovery wait is 300 normally, 60 from Vip 3, and 5 from Vip 9.
        waitTime = UserData.me.player.Vip >= 3 ? 60 : 300;
        waitTime = UserData.me.player.Vip >= 9 ? 5 : waitTime; 
        if (UserData.me.player.SkillPoint.Value == maxSkillPoint)
        {
            mSkillPoint.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name217), maxSkillPoint);
            SkillPointButton.SetActive(false);
        }
        else
        {
            // The wait minus the time since the last recovery, both taken from server time. For
            // example, a wait of 60 with 20 elapsed gives 40.
            reTime = waitTime - (ServerTime.me.serverTime - UserData.me.player.SkillPoint.LastReTime);
            nextRecoverTime = Utils.GetTimeDiffFormatStringChina(reTime).ToString();

            if (UserData.me.player.SkillPoint.Value == 0)
            {
                mSkillPoint.text = nextRecoverTime + Singleton<StringManager>.me.GetById(StringIndex.Name218);

                if (!SkillPointButton.activeSelf)
                {
                    SkillPointButton.SetActive(true);
                }
            }
            else
            {
                mSkillPoint.text = Singleton<StringManager>.me.GetById(StringIndex.Name219) + UserData.me.player.SkillPoint.Value + Singleton<StringManager>.me.GetById(StringIndex.Name7)
                                                                            + nextRecoverTime + Singleton<StringManager>.me.GetById(StringIndex.Name8);
                
                if (SkillPointButton.activeSelf)
                {
                    SkillPointButton.SetActive(false);
                }
            }
        }
    }
    #endregion
}
