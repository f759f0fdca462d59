/*
 * Main card view in the UI namespace. Start looks up its labels, buttons, slot backgrounds and
 * red-point markers and wires the buttons; UpdateUi then redraws name, level, profession, head and
 * slot labels for UiCardData.me.card. Tab buttons and slot clicks write the tab and selection into
 * UiCardData, then ask the card panel obtained through PanelManage to redraw its tab buttons and
 * side panels. Its slot handlers follow the card panel's but leave the slot highlight alone. Start
 * must have run before UpdateUi, since the redraw uses the references found there.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using Shared;
using UnityEngine;

namespace UI
{
    public class UiCardMain : UiCommon
    {

        public UIButton BtnGaiZao;
       
        public UIButton BtnSkillTab;

        public UIButton BtnEquipDetail;

        public UIButton BtnGrow;

        public UIButton btnClose;

        public UIButton btnButtonLeft;
        public UIButton btnButtonRight;

        /// <summary>
        /// Slot backgrounds from UiEquipsBg; each object's name carries its slot digit at character
        /// index 11.
        /// </summary>
        public GameObject[] pZhuangBeiBgObj;

        private GameObject EffectShengXingObj;
        private GameObject EffectShengJiObj;
        private GameObject EffectJinjie;
        private GameObject SkillRedPoint;

        private GameObject[] headTags;

        private GameObject btnCardUpHighHud;

        /// <summary>
        /// UpdateUi null-checks m_NameObj and m_PrefProObj; the other lookups are used without a
        /// check.
        /// </summary>
        private GameObject m_NameObj;
        private GameObject m_PrefProObj;
        private GameObject m_TitleLevelObj;
        private UILabel m_LbLevel;
        private GameObject m_HeadObj;

        /// <summary>
        /// Unity calls Start once, before the first frame in which this component is enabled. All
        /// paths are relative to this object.
        /// </summary>
        void Start()
        {
            m_LbLevel = PanelTools.FindChild<UILabel>(this.gameObject, "UiCardEquipGroup/TextLevelNum");
            m_HeadObj = PanelTools.Find(this.gameObject, "UiCardEquipGroup/Head");
            m_NameObj = PanelTools.Find(this.gameObject, "UiCardEquipGroup/Name");
            m_PrefProObj = PanelTools.Find(this.gameObject, "UiCardEquipGroup/Profession");
            m_TitleLevelObj = PanelTools.Find(this.gameObject, "UiCardEquipGroup/TextLevel");

            BtnGaiZao = PanelTools.FindChild<UIButton>(gameObject,"UiCardTitle/ButtonReform");
            BtnSkillTab = PanelTools.FindChild<UIButton>(gameObject,"UiCardTab/ButtonSkill");
            BtnEquipDetail = PanelTools.FindChild<UIButton>(gameObject,"UiCardTab/ButtonZhuangBei");
            BtnGrow = PanelTools.FindChild<UIButton>(gameObject, "UiCardTab/ButtonShuXing");
            btnClose = PanelTools.FindChild<UIButton>(gameObject, "Button");

            btnButtonLeft  = PanelTools.FindChild<UIButton>(gameObject, "PageTurnButtons/ButtonLeft");
            btnButtonRight = PanelTools.FindChild<UIButton>(gameObject, "PageTurnButtons/ButtonRight");

            UIEventListener.Get(BtnGaiZao.gameObject).onClick = onGaiZao;
            UIEventListener.Get(BtnSkillTab.gameObject).onClick = OnSkillTab;
            UIEventListener.Get(BtnEquipDetail.gameObject).onClick = OnEquipDetail;
            UIEventListener.Get(BtnGrow.gameObject).onClick = OnGrow;
            UIEventListener.Get(btnButtonLeft.gameObject).onClick = OnButtonSwitchCard;
            UIEventListener.Get(btnButtonRight.gameObject).onClick = OnButtonSwitchCard;     
            

            pZhuangBeiBgObj = PanelTools.Find<UiEquipsBg>(this.gameObject, "UiCardEquipGroup").pEquipsBg;

            EffectShengXingObj = PanelTools.Find(this.gameObject, "UiCardProperty/ShengXing/ButtonUpgradeStar/EffectShengXing");
            EffectShengJiObj   = PanelTools.Find(this.gameObject, "UiCardProfile/ShengJi/ButtonUpgradeLevel/EffectShengJi");
            EffectJinjie    = PanelTools.Find(this.gameObject, "UiCardProfile/JinJie/Upquality/ButtonUpgradeQuality/EffectJinJie");
            SkillRedPoint   = PanelTools.Find(this.gameObject, "UiCardTab/ButtonSkill/RedPoint");
        }

        /// <summary>
        /// Only shows the Name345 tip; no other action is taken.
        /// </summary>
        private void onGaiZao(GameObject go)
        {
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name345));
        }

        public void OnSkillTab(GameObject go)
        {
            // When NextLevelSkillType is 0 and the card has no talents, a tip is shown and
            // the tab does not change.
            if (PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardSkill.NextLevelSkillType == 0)
            {
                List<InheritSkill> l = UiCardData.me.UpgradeFactorSkill;
                if (l == null || l.Count < 1)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name290));
                    return;
                }
            }


            
            // With the tab set, the card panel shows the skill side panel and selects the tab
            // button given by the skill view's type.
            UiCardData.me.SetTab(UiCardData.Tab.SkillArea);
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdataRightUI();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardTab.InitTab((int)PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardSkill.type);
         
        }

        /// <summary>
        /// Both tab handlers store the tab, then let the card panel select its tab button and swap
        /// the side panel.
        /// </summary>
        public void OnEquipDetail(GameObject go)
        {
            UiCardData.me.SetTab(UiCardData.Tab.EquipArea);
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpDateCardTab();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdataRightUI();
        }

        public void OnGrow(GameObject go)
        {
            UiCardData.me.SetTab(UiCardData.Tab.GrowUpArea);
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpDateCardTab();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdataRightUI();
        }

        /// <summary>
        /// The side panel of the current tab is the card panel's, so the card panel shows it.
        /// </summary>
        private void UpdataRightUI()
        {
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdataRightUI();
        }

        /// <summary>
        /// Redraws the main view held by the card panel rather than calling this component's
        /// UpdateUi directly.
        /// </summary>
        public void UpdateSlefData()
        {
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardMain.UpdateUi();
        }

        /// <summary>
        /// Any object not named ButtonLeft steps to the next card; the card panel then redraws its
        /// model and views.
        /// </summary>
        public void OnButtonSwitchCard(GameObject go)
        {
            if (go.name == "ButtonLeft")
            {
                UiCardData.me.SetPrev();
            }
            else
            {
                UiCardData.me.SetNext();
            }
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardModel.UpdateUi();
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi();
        }

        /// <summary>
        /// With no current card the view hides and nothing else is drawn.
        /// </summary>
        public void UpdateUi()
        {
            if (UiCardData.me.card == null)
            {
                SetVisible(false);
                return;
            }
            
            SetVisible(true);
            RefreshRedPoint();
            Card pCardSelf = UiCardData.me.card;
            m_LbLevel.text = pCardSelf.card.Level.ToString();
            if (m_NameObj != null)
                PanelTools.Find<UILabel>(m_NameObj, "Label").text = pCardSelf.data.CardName;
            if (m_PrefProObj)
                PanelTools.Find<UISprite>(m_PrefProObj, "Label").spriteName = "Occupation/" + pCardSelf.GetProficiencyIcon();
            UpdateHead(pCardSelf);
            UpdateSixEquipDis();
         

            // The high-level button shows when either system passes its unlock check, called with
            // false as the second argument, and only if the button reference is set.
            if (SystemUnlockShowData.me.CanOpen(SystemUnlockType.GodSrtengthOpen, false) || SystemUnlockShowData.me.CanOpen(SystemUnlockType.CardTalent,false))
            {
                if (btnCardUpHighHud != null)
                {
                    btnCardUpHighHud.SetActive(true);
                }
            }
            else
            {
                if (btnCardUpHighHud != null)
                {
                    btnCardUpHighHud.SetActive(false);
                }
            }

        }

        /// <summary>
        /// All four markers found in Start must exist, since UpdateRedPoint calls SetActive without
        /// a null check.
        /// </summary>
        private void RefreshRedPoint()
        {
            UpdateRedPoint(EffectShengJiObj, UiCardData.me.CheckHeroShengJi(UiCardData.me.card));

            UpdateRedPoint(EffectShengXingObj, UiCardData.me.CheckHeroShengXing(UiCardData.me.card));

            UpdateRedPoint(EffectJinjie, UiCardData.me.CheckHeroJinJie(UiCardData.me.card));

            UpdateRedPoint(SkillRedPoint, UiCardData.me.CheckSkillPointMax(UiCardData.me.card));
        }

        private void UpdateRedPoint(GameObject pRedObj, bool p)
        {
            pRedObj.SetActive(p);
        }

        /// <summary>
        /// Tag 3 shows the full star count and the card's own quality frame, and protype -1 keeps
        /// the icon from setProIcon. grey 0.3 is below 1, so the gray head atlas is used. A click
        /// opens the card overview marked as coming from the card screen. The HeadItem stays
        /// reachable through the handlers it registers on m_HeadObj, and each call replaces them.
        /// </summary>
        private void UpdateHead(Card card)
        {
            HeadItem head = new HeadItem(
                            m_HeadObj, card,3,-1,0.3f);
            head.m_onClick = (go, card_) =>
            {
                if (card_ == null)
                    return;

                CardOvewData data = new CardOvewData(card_, PanelFromType.Card);

                PanelManage.me.BeginShow(data);
            };
        }

        /// <summary>
        /// Same slot routing as the card panel: slots 0 to 3, equipped slots to onToEquipsHave,
        /// empty slots with check result 1 or 2 to onToEquipsChange, and all others to onShowTip.
        /// </summary>
        public void UpdateSixEquipDis()
        {
            for (int i = 0; i < 4; i++)
            {
                if (UiCardData.me.mainPanel.equips[i] != null) //有装备
                {
                    SetIsCanEquip(pZhuangBeiBgObj[i], 0);
                    UIEventListener.Get(pZhuangBeiBgObj[i]).onClick = onToEquipsHave;
                }
                else //没装备
                {
                    int isRt = (UiCardData.me.CheckIsCanEquip(i, UiCardData.me.card));
                    SetIsCanEquip(pZhuangBeiBgObj[i], isRt);
                    if (isRt == 1 || isRt == 2)
                    {
                        UIEventListener.Get(pZhuangBeiBgObj[i]).onClick = onToEquipsChange;
                    }
                    else
                    {
                        UIEventListener.Get(pZhuangBeiBgObj[i]).onClick = onShowTip;
                    }

                }
            }

        }

        /// <summary>
        /// 0 clears the text, 1 is green, 2 and 3 are gray; other codes leave the label unchanged.
        /// </summary>
        private void SetIsCanEquip(GameObject obj, int isRt)
        {
            UILabel label1 = PanelTools.Find<UILabel>(obj, "Label1");

            switch (isRt)
            {
                case 0:
                    label1.text = string.Empty;
                    break;
                case 1:
                    label1.text = Singleton<StringManager>.me.GetById(StringIndex.Name286);
                    label1.color = Color.green;
                    break;
                case 2:
                    label1.text = Singleton<StringManager>.me.GetById(StringIndex.Name287);
                    label1.color = Color.gray;
                    break;
                case 3:
                    label1.text = Singleton<StringManager>.me.GetById(StringIndex.Name288);
                    label1.color = Color.gray;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Needs a non-null equips[equipIndex], which UpdateSixEquipDis guarantees. It shows that
        /// item in the EquipChangeArea tab and seeds the strength data with its equip id.
        /// </summary>
        private void onToEquipsHave(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }
            UiCardData.me.isBreakOneKeyStep = true;
            UiCardData.me.mainPanel.isNowEquip = true; //查看或一键
            UiCardData.me.SetTab(UiCardData.Tab.EquipChangeArea);
            // The slot is the digit at character index 11 of the clicked name; a shorter name or a
            // non-digit there throws.
            int equipIndex = int.Parse(go.name.Substring(11, 1));
            UiCardData.me.mainPanel.showEquip = UiCardData.me.mainPanel.equips[equipIndex];
            UiCardData.me.mainPanel.isOnEquip = true;
            UiCardData.me.mainPanel.equipIndex = equipIndex;
            DataManager.getEquipStrengthData().InitData( UiCardData.me.mainPanel.equips[equipIndex].equip.Id);
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardTab.InitTab(2);
            UpdataRightUI();
        }

        private void onShowTip(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }
            // The one-key flag is set before the unlock check, so even a refused click stops that
            // sequence.
            UiCardData.me.isBreakOneKeyStep = true;
            if (!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen, true))
            {
                return;
            }
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name289), ErrorID.Def);
            UiCardData.me.SetTab(UiCardData.Tab.EquipArea);
            int equipIndex = int.Parse(go.name.Substring(11, 1));
            UiCardData.me.mainPanel.isOnEquip = false;
            UiCardData.me.mainPanel.equipIndex = equipIndex;
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardTab.InitTab(2);
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardEquip.ShowType = 0;
            UpdataRightUI();
        }

        private void onToEquipsChange(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }
            UiCardData.me.isBreakOneKeyStep = true;
            // Unlike onShowTip, this unlock check is called with a single argument.
            if (!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen))
            {
                return;
            }
            UiCardData.me.SetTab(UiCardData.Tab.EquipArea);
            int equipIndex = int.Parse(go.name.Substring(11, 1));
            UiCardData.me.mainPanel.isOnEquip = false;
            UiCardData.me.mainPanel.equipIndex = equipIndex;
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardTab.InitTab(2);
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardEquip.ShowType = 0;
            UpdataRightUI();
        }

    }
}
