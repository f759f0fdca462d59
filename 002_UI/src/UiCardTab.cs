/*
 * Controls the tab bar of the card screen. OnTabClick clears the "Select" highlight and "JianTou"
 * arrow on all five buttons, marks the clicked one, and tells UiCardData which area to show. The
 * card panel's right side is then redrawn and any pending guide is started. InitTab(int) and
 * resTab set the highlight from code. ShowGuide decides, after a short delay, whether the
 * special-trait tip marker is shown.
 */
using Client.Data;
using UI;
using UnityEngine;

//船员文字点击控制
public class UiCardTab : MonoBehaviour
{
    public GameObject cardSkill;
    public GameObject cardGrowup;
    public GameObject cardEquip;
    public GameObject cardTeZhi;
    public GameObject m_gBtnProperty;

    GameObject[] m_goBtn;

    public GameObject mTeZhiTip;

    void Awake()
    {
        UIEventListener.Get(cardSkill).onClick = OnTabClick;
        UIEventListener.Get(cardGrowup).onClick = OnTabClick;
        UIEventListener.Get(cardEquip).onClick = OnTabClick;
        UIEventListener.Get(m_gBtnProperty).onClick = OnTabClick;
        UIEventListener.Get(cardTeZhi).onClick = OnTabClick;

        // Index order used by InitTab(int): growup 0, skill 1, equip 2, tezhi 3, property 4.
        m_goBtn = new GameObject[] { cardGrowup, cardSkill, cardEquip, cardTeZhi, m_gBtnProperty };
    }

    /// <summary>
    /// 船员文字点击控制
    /// </summary>
    public void OnTabClick(GameObject go)
    {

        // Clicks are ignored while UiCardData.me.isCanClick is false. The equip tab also needs the
        // EquipOpen unlock.
        if (!UiCardData.me.isCanClick)
        {

            return;
        }

		if (go == cardEquip) {

			if(!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen,true))
			{
				return;
			}
		}

        // Any tab change sets isBreakOneKeyStep on UiCardData.
        UiCardData.me.isBreakOneKeyStep = true;

        // Every arrow and highlight is cleared first, so exactly one tab is marked afterwards.
        PanelTools.FindChild(cardSkill, "JianTou").SetActive(false);
        PanelTools.FindChild(m_gBtnProperty, "JianTou").SetActive(false);
        PanelTools.FindChild(cardGrowup, "JianTou").SetActive(false);
        PanelTools.FindChild(cardEquip, "JianTou").SetActive(false);
        PanelTools.FindChild(cardTeZhi, "JianTou").SetActive(false);

        InitTab(cardGrowup, false);
        InitTab(m_gBtnProperty, false);
        InitTab(cardSkill, false);
        InitTab(cardEquip, false);
        InitTab(cardTeZhi, false);

        PanelTools.FindChild(go, "JianTou").SetActive(true);
        InitTab(go, true);

        if (go == cardSkill)
        {
            UiCardData.me.SetTab(UiCardData.Tab.SkillArea);
        }
        else if (go == cardGrowup)
        {
            UiCardData.me.SetTab(UiCardData.Tab.GrowUpArea);
        }
        else if (go == cardTeZhi)
        {
            UiCardData.me.SetTab(UiCardData.Tab.TeZhiArea);
            //显示卡牌的新特性
            if (mTeZhiTip.activeSelf)
            {
                mTeZhiTip.SetActive(false);
                // The first visit to the special-trait tab hides the tip marker, sets guide flag
                // 19 in ClickFunc and saves it to the server. After that, onDelayFun keeps the
                // marker hidden.
                UserData.me.player.Guide.ClickFunc = Utils.setGuideCommonValue(19, UserData.me.player.Guide.ClickFunc);
                Singleton<GuideManager>.me.SendToSeverSave();
            }
        }
        else if (go == m_gBtnProperty)
        {
            UiCardData.me.SetTab(UiCardData.Tab.PropertyShowArea);
        }
        else
        {
            // Any button not matched above is treated as the equip tab. It resets equipIndex to -1
            // and the equip view to show type 0.
            UiCardData.me.mainPanel.equipIndex = -1;
            UiCardData.me.SetTab(UiCardData.Tab.EquipArea);
            (PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel)).uiCardEquip.SetShowType(0);
        }
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdataRightUI();

        // The guides are tried in order, and at most one starts.
        if (Singleton<GuideManager>.me.StartGuide(GuideType.CardSkillup) ||
			Singleton<GuideManager>.me.StartGuide(GuideType.CardSkillup2)||
			Singleton<GuideManager>.me.StartEquipGuide())
        {
            return;
        }

    }

    /// <summary>
    /// Index 4 is remapped to 2 (equip) and index 5 to 3 (special trait). For example, InitTab(5)
    /// highlights cardTeZhi. Any other index outside 0 to 4 after remapping is out of range for
    /// m_goBtn.
    /// </summary>
    public void InitTab(int tabIndex)
    {
        if(tabIndex == 4)
        {
            tabIndex = 2;
        }

        InitTab(cardGrowup, false);
        InitTab(m_gBtnProperty, false);
        InitTab(cardSkill, false);
        InitTab(cardTeZhi, false);
        InitTab(cardEquip, false);
        if(tabIndex == 5)
        {
            tabIndex = 3;
        }
        // Highlights one tab and moves the arrow to it without calling SetTab, so the displayed
        // area is not changed here.
        InitTab(m_goBtn[tabIndex], true);




        PanelTools.FindChild(cardSkill, "JianTou").SetActive(false);
        PanelTools.FindChild(cardGrowup, "JianTou").SetActive(false);
        PanelTools.FindChild(m_gBtnProperty, "JianTou").SetActive(false);
        PanelTools.FindChild(cardEquip, "JianTou").SetActive(false);
        PanelTools.FindChild(cardTeZhi, "JianTou").SetActive(false);
        PanelTools.FindChild(m_goBtn[tabIndex], "JianTou").SetActive(true);
    }

    void InitTab(GameObject go, bool b)
    {
        PanelTools.Find(go, "Select").SetActive(b);
    }

    /// <summary>
    /// 便于新手引导状态类点 选进阶
    /// </summary>
    public void resTab()
    {

        PanelTools.FindChild(cardSkill, "JianTou").SetActive(false);
        PanelTools.FindChild(cardGrowup, "JianTou").SetActive(true);
        PanelTools.FindChild(m_gBtnProperty, "JianTou").SetActive(false);
        PanelTools.FindChild(cardEquip, "JianTou").SetActive(false);
        PanelTools.FindChild(cardTeZhi, "JianTou").SetActive(false);


        InitTab(cardGrowup, true);
        InitTab(m_gBtnProperty, false);
        InitTab(cardSkill, false);
        InitTab(cardEquip, false);
        InitTab(cardTeZhi, false);
        // Writes the tab field directly instead of calling SetTab, so only the highlight and the
        // stored tab change.
        UiCardData.me.tab = UiCardData.Tab.GrowUpArea;
    }

    void showGuide()
    {
        Game.Ins.InvokeFun(onDelayFun, 0.1f);
    }

    void onDelayFun()
    {
        var data =  Table<SystemUnlockData>.me.GetById(19);
        // The marker shows only while guide flag 19 is unset and the card has reached NeedLevel of
        // SystemUnlockData row 19.
        if (!Utils.getGuideCommonValue(19, UserData.me.player.Guide.ClickFunc))
        {
            if (UiCardData.me.card.card.Level >= data.NeedLevel)
            {
                mTeZhiTip.SetActive(true);
            }
            else
            {
                mTeZhiTip.SetActive(false);
            }
        }
        else
        {
            mTeZhiTip.SetActive(false);
        }
    }

    public void ShowGuide()
    {
        showGuide();
    }
}
