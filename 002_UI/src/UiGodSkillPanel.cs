/*
 * Shows the shown god's talent slots in two scroll lists, along with its soul item count. UpdateUi
 * sets the depth of both lists' panels, refreshes the soul count, and asks GodData to rebuild its
 * left and right slot data. OnItemBack then binds each list row to a UiGodSkillItem.
 */
using Client;
using Common;
using Client.Data;
using System.Collections.Generic;
using DataMgr;
using UI;
using UnityEngine;

public class UiGodSkillPanel : UiCommon
{
    public UILabel mGodSoulNum;
    public GameObject skillItem;
    public UISprite mGodSoulTex;

    public OptimizeScroll gridLeft;
    public OptimizeScroll gridRight;
    public GameObject heroGrinBtn;

    private List<UiGodSkillItem> mSkillLeft = new List<UiGodSkillItem >();
    private List<UiGodSkillItem> mSkillRight = new List<UiGodSkillItem>();

    public override void Init()
    {
        UIEventListener.Get(heroGrinBtn).onClick = OnGainClcik;
    }

    public override void UpdateUi()
    {
        Singleton<GameUIManager>.me.SetUIPanelDepth(gridLeft.transform.parent.gameObject);
        Singleton<GameUIManager>.me.SetUIPanelDepth(gridRight.transform.parent.gameObject);
        UpdateGodSoul();
        UpdateList();
    }

    private void UpdateList()
    {
        // UpdateSkillData reloads mCardData first, so both lists reflect the card that CardList
        // holds now.
        DataManager.getGodData().UpdateSkillData();
        gridLeft.SetData<GodSkillItemData>(OnItemBack, DataManager.getGodData().m_GodSkillDatasLeft, skillItem);
        gridRight.SetData<GodSkillItemData>(OnItemBack, DataManager.getGodData().m_GodSkillDatasRight, skillItem);
    }

    void OnItemBack(GameObject go, int index, object obj)
    {
        UiGodSkillItem _skillItem = go.GetComponent<UiGodSkillItem>();
        _skillItem.UpdateSkill(obj as GodSkillItemData);
    }

    public void UpdateGodSoul()
    {
        int num = 0;
        // Uses the same id rule as GodData, so god 100003 uses item 5003.
        int item = 5000 + DataManager.getGodData().mCardData.data.Id % 100000;
        Singleton<UserData>.me.player.Bag.Item.TryGetValue(item, out num);
        mGodSoulNum.text = num.ToString();
        mGodSoulTex.spriteName = "00" + DataManager.getGodData().mCardData.data.Id % 100000;
    }

    private void OnGainClcik(GameObject go)
    {
        UIHeroGain _hero = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
        _hero.m_GainTypeNum = 1;
        DataManager.getGainData().SetType(PanelFromType.GodAnimal);
        // getItemId maps the three known god ids to 5001, 5002 and 5003 and any other id to 0. For
        // those three it matches 5000 + id % 100000.
        _hero.m_GainItemId = getItemId(DataManager.getGodData().mCardData.data.Id);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
    }

    private int getItemId(int godid)
    {
        switch (godid)
        {
            case 100001:
                return 5001;
            case 100002:
                return 5002;
            case 100003:
                return 5003;
        }
        return 0;
    }
}
