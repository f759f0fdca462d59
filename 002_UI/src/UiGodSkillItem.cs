/*
 * Shows one talent slot of the shown god and handles its upgrade button and press tooltip.
 * UpdateSkill fills labels and icons from a GodSkillItemData and hides the button for slots above
 * the card's star. OnBtnClick checks the soul item count and the level cap before calling
 * GodData.GetCardTalentUp, and the reply comes back through BackDo. A half-second lock kept by
 * Update blocks repeated sends.
 */
using UnityEngine;
using Client.Data;
using DataMgr;
using UI;

public class UiGodSkillItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel soulNum;
    public UILabel level;
    public UISprite skillIcon;
    public UISprite soulIcon;
    public UISprite btnSpr;


    public GameObject btn;
    public GameObject goldObj;
    public UILabel OpenTiaoJian;

    private GodSkillItemData mData;

    /// <summary>
    /// Seconds counted since the last send; reset when the lock opens.
    /// </summary>
    private float net ;
    private UiSkillTips tips;
    private bool isCanClick = true;

    void Awake()
    {
        UIEventListener.Get(btn).onClick = OnBtnClick;
        UIEventListener.Get(gameObject).onPress = OnPressTips;
    }

    public void BackDo(int id)
    {
        mData.UpdateData(id);
        UpdateSkill(mData);
    }

    public void UpdateSkill(GodSkillItemData data)
    {
        mData = data;
        Name.text = data.skillData.Name;
        // Levels are capped at 50, and the cap is written back into data.
        if (data.level >= 50)
        {
            data.level = 50;
        }
        level.text = data.level == 0 ? string.Empty : data.level.ToString();
        // The upgrade cost is read from the next row (id + 1); no next row shows "Max".
        TalentUpData nextData = Singleton<Table<TalentUpData>>.me.GetById(data.skillData.Id + 1);
        soulNum.text = nextData == null ? "Max" : nextData.Num.ToString();

        // The soul icon name is "00" plus the last five digits of the god id, so 100002 gives
        // "002".
        soulIcon.spriteName = "00" + DataMgr.DataManager.getGodData().mCardData.data.Id%100000;
        skillIcon.spriteName = data.skillData.Icon.ToString();

        if (DataMgr.DataManager.getGodData().mCardData.card.Star >= data.OpenStar)
        {
            skillIcon.atlas = Game.Ins.atlasSkill;
            btn.SetActive(true);
            goldObj.SetActive(true);
            OpenTiaoJian.gameObject.SetActive(false);
        }
        else
        {
            skillIcon.atlas = Game.Ins.atlasSkillGrey;
            btn.SetActive(false);
            goldObj.SetActive(false);
            OpenTiaoJian.gameObject.SetActive(true);
            OpenTiaoJian.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name913), data.OpenStar);
        }
    }

    private void OnBtnClick(GameObject go)
    {
        //升级
        int Num = 0;
        int item = 5000 + DataMgr.DataManager.getGodData().mCardData.data.Id % 100000;
        Singleton<UserData>.me.player.Bag.Item.TryGetValue(item, out Num);
        TalentUpData nextData = Singleton<Table<TalentUpData>>.me.GetById(mData.skillData.Id + 1);
        // The price is the next row's Num, or the current row's Num when there is no next row.
        // With too few souls, the gain panel opens for the skill's item instead.
        if (Num < (nextData == null ? mData.skillData.Num : nextData.Num))
        {
            UIHeroGain _hero = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
            _hero.m_GainTypeNum = 1;
            DataManager.getGainData().SetType(PanelFromType.GodAnimal);
            _hero.m_GainItemId = mData.skillData.Item;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
        }
        else if(DataManager.getGodData().mCardData.card.Level <= mData.level)
        {
            // A slot cannot go past the card's level, so the tip names the level needed, Level +
            // 1.
            GameData.Ins.ShowTips(string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name911), DataManager.getGodData().mCardData.card.Level + 1), 2);
        }
        else
        {
            if (!isCanClick)
            {
                return;
            }
            // Sends the slot position and locks the button until Update releases it.
            DataManager.getGodData().GetCardTalentUp(this, mData.index);
            isCanClick = false;
        }
       
    }

    private void Update()
    {
        if (!isCanClick)
        {
            net += Time.deltaTime;
            // Reopens the button once more than 0.5 seconds have accumulated.
            if (net > .5f)
            {
                Debuger.Log("Can Up God Skill Level");
                isCanClick = true;
                net = 0;
            }
        }
    }

    void OnPressTips(GameObject go, bool b)
    {
        tips = PanelManage.me.GetPanel<UiSkillTips>(PanelID.SkillTips);

        // For a level-0 slot, the next-level text comes from the current row; otherwise it comes
        // from row id + 1. When there is no row, a fixed string is used.
        TalentUpData upskillData = mData.level == 0 ? mData.skillData : Singleton<Table<TalentUpData>>.me.GetById(mData.skillData.Id + 1);
        string upDesc = string.Empty;
        Vector3 pos;

        // Left-list slots (skillType 0) put the tip at x 115, and right-list slots put it at x
        // -210.
        if (mData.skillType == 0)
        {
            pos = new Vector3(115, 0, 0);
        }
        else
        {
            pos = new Vector3(-210, 0, 0);
        }

        if (upskillData != null)
        {
            upDesc = upskillData.GetNewDesc();
        }
        else
        {
            upDesc = Singleton<StringManager>.me.GetById(StringIndex.Name93);
        }

        // Pressing shows the tip and releasing hides it.
        if (b)
        {
            tips.DisplayToCard(mData.skillData.Icon.ToString(), mData.skillData.Name, mData.level == 0 ? Singleton<StringManager>.me.GetById(StringIndex.Name93) : mData.skillData.GetNewDesc(), upDesc, mData.level, b, pos);
        }
        else
        {
            tips.Hide();
        }
        
    }
}
