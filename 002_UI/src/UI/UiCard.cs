/*
 * Drives the card detail panel. Initimp looks up its sub-views, red-point markers and slot
 * backgrounds once, and maps each UiCardData tab to the side panel that belongs to it. Shared
 * state lives in the UiCardData singleton: current card, current tab, the mainPanel equipment
 * selection, and the isCanClick and one-key flags. Handlers write that state first and then call
 * UpdateUi or UpdataRightUI, which read it back to redraw. onShow resets and refreshes that data
 * before drawing, while onHide releases the pooled effect objects and, after the first hide,
 * resets the tab to GrowUpArea.
 */
using System.Collections.Generic;
using Client.Data;
using Common;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UiCard : PanelBase
    {
        private const PanelID id = PanelID.CardPanel;

        public UiCardSkill             uiCardSkill;        //卡牌技能界面
        public UICardEquipMain         uiCardEquip;        //查看单个装备界面

        public UIChangeEquipment       uiCardEquipChange;  //穿装备界面
        public UiCardProfile           uiCardProfile;      //卡牌需经界面
        public UiCardProperty          uiCardProperty;     //卡牌属性界面

        public UICardQualityPanel      m_cardQualityPanel;

        public UICardTeZhi             uiCardTeZhi;        //ICON界面
        public global::UiCardMain              uiCardMain;         //卡牌中部界面
        public global::UiCardModel             uiCardModel;        //卡牌模型界面

        /// <summary>
        /// Upgrade animation object under the main view; it is hidden at init and again on every
        /// show.
        /// </summary>
        public GameObject              uplevelGo;       //右上角升星动画消息

        public UiCardTab               uiCardTab;

        //六张装备
        public UiEquipsBg              uiEquipBg;          //六张装备
        public UIButton                btnButtonLeft;
        public UIButton                btnButtonRight;
        /// <summary>
        /// Slot background objects taken from UiEquipsBg.pEquipsBg. Slot i uses element i, and the
        /// click handlers read each object's slot digit back from character index 11 of its name.
        /// </summary>
        private GameObject[]           pZhuangBeiBgObj;    //6张装备背景
        UiCapacityModel                m_CapacityGraphics;
        private GameObject             m_PropertyScrollView;
        /// <summary>
        /// Side panels keyed by tab, filled in Initimp; UpdataRightUI hides every value and then
        /// shows only the one for UiCardData.me.tab.
        /// </summary>
        private Dictionary<UiCardData.Tab, UiCommon> panels = new Dictionary<UiCardData.Tab, UiCommon>();
        
        private GameObject             EffectShengXingObj; //星级红点
        private GameObject             EffectShengJiObj;   //等级红点
        private GameObject             EffectJinjie;       //进阶红点
        private GameObject             SkillRedPoint;      //技能点红点

        public GameObject              m_backBtn;

        private GameObject             redPoint;            //绝学晋升红点
        public GameObject              effect_kuang;
        public GameObject              effect_jiahao;

        private GameObject             PrevSelectObj;
        /// <summary>
        /// True from Initimp until the first onHide, so that first hide leaves the stored tab as it
        /// is.
        /// </summary>
        private bool                   isFirstDisplay;
        public override string GetResPath()
        {
            return "UiCard2.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CardPanel;
        }

        /// <summary>
        /// Runs with the loaded prefabs. Every later method uses the references found here, so each
        /// child path must match the panel's hierarchy.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            redPoint = PanelTools.Find(Root, "UiCardTab/ButtonZhuangBei/RedPoint");

            uiCardMain      = PanelTools.FindChild(Root, "UiCardMain").GetComponent<global::UiCardMain>();

            uiCardSkill     = PanelTools.FindChild(Root, "UiCardSkill").GetComponent<UiCardSkill>();
            uiCardEquip     = PanelTools.FindChild(Root, "UiCardEquipMain").GetComponent<UICardEquipMain>();
            uiCardEquipChange = PanelTools.FindChild(Root, "UiCardEquip2").GetComponent<UIChangeEquipment>();
            uiCardProfile   = PanelTools.FindChild(Root, "UiCardProfile").GetComponent<UiCardProfile>();
            uiCardProperty  = PanelTools.FindChild(Root, "UiCardShuXing").GetComponent<UiCardProperty>();
            m_cardQualityPanel = PanelTools.FindChild(Root, "UiCardProperty").GetComponent<UICardQualityPanel>();
            uiCardTeZhi     = PanelTools.FindChild(Root, "UiCardFeature").GetComponent<UICardTeZhi>();
            uiCardModel     = PanelTools.FindChild(Root, "UiCardModel").GetComponent<global::UiCardModel>();
            uiCardTab       = PanelTools.FindChild(Root, "UiCardTab").GetComponent<UiCardTab>();
            m_PropertyScrollView = PanelTools.Find(Root, "UiCardShuXing/ScrollViewBody/ScrollView");
            m_CapacityGraphics = PanelTools.Find<UiCapacityModel>(m_PropertyScrollView, "Grid/3DModel");

            uplevelGo = PanelTools.Find(Root, "UiCardMain/TY_SJ_Upgrade");
            uplevelGo.SetActive(false);

            btnButtonLeft  = PanelTools.FindChild(Root, "ButtonLeft").GetComponent<UIButton>();
            btnButtonRight = PanelTools.FindChild(Root, "ButtonRight").GetComponent<UIButton>();

            // The back button is stored both in m_backBtn and in the inherited close-button field.
            m_backBtn = m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            EffectShengXingObj = PanelTools.Find(Root, "UiCardProperty/ShengXing/ButtonUpgradeStar/EffectShengXing");

            EffectShengJiObj   = PanelTools.Find(Root, "UiCardProfile/ShengJi/ButtonUpgradeLevel/EffectShengJi");

            EffectJinjie       = PanelTools.Find(Root, "UiCardProfile/JinJie/Upquality/ButtonUpgradeQuality/EffectJinJie");

            SkillRedPoint      = PanelTools.Find(Root, "UiCardTab/ButtonSkill/RedPoint");

            // Clearing first keeps Dictionary.Add from throwing on a duplicate key if Initimp runs
            // again on this instance.
            panels.Clear();
            panels.Add(UiCardData.Tab.SkillArea,       uiCardSkill            );
            panels.Add(UiCardData.Tab.GrowUpArea,      m_cardQualityPanel     );
            panels.Add(UiCardData.Tab.EquipArea,       uiCardEquip            );
            panels.Add(UiCardData.Tab.EquipChangeArea, uiCardEquipChange      );
            panels.Add(UiCardData.Tab.TeZhiArea,       uiCardTeZhi            );
            panels.Add(UiCardData.Tab.PropertyShowArea, uiCardProperty);

            // Both page buttons share one handler, which tells them apart by comparing the clicked
            // object with each button's gameObject.
            UIEventListener.Get(btnButtonLeft.gameObject).onClick  = OnButtonSwitchCard;
            UIEventListener.Get(btnButtonRight.gameObject).onClick = OnButtonSwitchCard;                              
            uiEquipBg                  = PanelTools.Find<UiEquipsBg>(Root, "UiCardMain/UiCardEquipGroup");
            pZhuangBeiBgObj            = PanelTools.Find<UiEquipsBg>(Root, "UiCardMain/UiCardEquipGroup").pEquipsBg;      

            // The top money bar is instantiated from a pooled resource as a child of Root, and its
            // TopMoney behaviour is added at runtime.
            GameObject resTopMoneyObj = Singleton<ResourcesPoolMgr>.me.GetResource("UIPrefab/TopMoney/UiTopMoney");
            GameObject topMoneyObj = PanelTools.AddChild(Root, resTopMoneyObj);
            topMoneyObj.AddComponent<TopMoney>();
            
            isFirstDisplay = true;

            // The panel starts hidden and with no slot highlighted.
            SetVisible(false);
            uiEquipBg.ResSelectDis();
        }

        /// <summary>
        /// Lazily creates and caches one of two pooled effect objects and passes the texture to its
        /// UiCapacityModel. true uses the frame effect at the local origin; false uses the plus
        /// effect offset 500 units along x. Each object must carry a UiCapacityModel component.
        /// onHide returns both to the pool and nulls them, so the first call after a hide creates
        /// them again.
        /// </summary>
        public void UpdateEffect(bool boolen, UITexture tex)
        {
            if(boolen)
            {
                if (effect_kuang == null)
                {
                    effect_kuang = Singleton<ResourcesPoolMgr>.me.InstantiateSeaObjectFromPathName("UIPrefab/UiEquip2/", "3DModel");
                }
                effect_kuang.transform.localPosition = Vector3.zero;
                effect_kuang.transform.localScale = Vector3.one;
                effect_kuang.GetComponent<UiCapacityModel>().SetTexture(tex);
            }
            else
            {
                if(effect_jiahao == null)
                {
                    effect_jiahao = Singleton<ResourcesPoolMgr>.me.InstantiateSeaObjectFromPathName("UIPrefab/UiEquip2/", "Effect_JiaHao");
                }
                
                effect_jiahao.transform.localPosition = new Vector3(500, 0, 0);
                effect_jiahao.transform.localScale = Vector3.one;
                effect_jiahao.GetComponent<UiCapacityModel>().SetTexture(tex);
            }
        }


        public void UpdateSkillPointFromServer()
        {
            uiCardSkill.UpdateUi();
        }

        /// <summary>
        /// Order matters: UiCardData is reset and its card refreshed before the model, the capacity
        /// graph and UpdateUi read UiCardData.me.card.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();

            UiCardData.me.init();
            UiCardData.me.UpdateCard();
            uiCardModel.UpdateUi();
            uplevelGo.gameObject.SetActive(false);
            this.m_CapacityGraphics.Init(UiCardData.me.card.data.PropertyGraph);
            // mDepthCount is raised once before each of the first two scroll views gets its panel
            // depth; the property scroll view is then set with the same count as the second.
            mDepthCount++;
            GameUIManager.me.SetUIPanelDepth(PanelTools.Find(Root, "UiCardProperty/ScrollViewBody/ScrollView").gameObject);
            mDepthCount++;
            GameUIManager.me.SetUIPanelDepth(PanelTools.Find(Root, "UiCardEquipMain/ScrollViewBody/ScrollView").gameObject);
            GameUIManager.me.SetUIPanelDepth(this.m_PropertyScrollView);

            // When the gain data marks the card screen as the source, the tab comes from that
            // data. Then the optional target panel opens, the optional callback runs with null,
            // and the gain panel is switched in last. Otherwise the stored tab is kept.
            if (DataManager.getGainData().m_panelType == PanelFromType.Card)
            {
                UiCardData.me.SetTab(DataManager.getGainData().PanelFromCardTab);
                UpDateCardTab();
                UpdateUi();

                // 需要打开的界面ID
                if (DataManager.getGainData().m_panelId != PanelID.Null)
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, DataManager.getGainData().m_panelId);
                }

                // 可扩展完成回调方法
                if (null != DataManager.getGainData().act)
                {
                    DataManager.getGainData().act(null);
                }

                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
            }
            else
            {
                UpDateCardTab();
                UpdateUi();
            }

            // The equipment tab red point is recomputed on every show; UpdateEquipPieceRedPoint
            // lets other code set it directly in between.
            redPoint.SetActive(UiCardData.me.RedPointEquipPiece());

            updateGuide();
        }

        public void UpdateEquipPieceRedPoint(bool isRed)
        {
            redPoint.SetActive(isRed);
        }

        /// <summary>
        /// Starts at most one guide per call. It tries each type in a fixed priority order and
        /// stops at the first StartGuide that returns true. The equipment guide comes last, and
        /// CardBackGuide runs only when none of the others started.
        /// </summary>
        public void updateGuide()
        {
            if (GuideManager.me.StartGuide(GuideType.CardSelectSkillTab))
            {
                return;
            }

            if (GuideManager.me.StartGuide(GuideType.HeroLevel2))
            {
                return;
            }

            if (GuideManager.me.StartGuide(GuideType.HeroLevel3))
            {
                return;
            }

            if (GuideManager.me.StartGuide(GuideType.CardQualityup))
            {
                return;
            }

            if (GuideManager.me.StartGuide(GuideType.CardQualityup3))
            {
                return;
            }

            if (GuideManager.me.StartGuide(GuideType.Talk3))
            {
                return;
            }

            if (GuideManager.me.StartEquipGuide())
            {
                return;
            }

            GuideManager.me.CardBackGuide();
        }

        /// <summary>
        /// Closing is refused while UiCardData.me.isCanClick is false. Otherwise the base close
        /// runs first; then the slot highlight, the quality-click flag, the tab buttons and the
        /// selected slot are reset, and the one-key sequence is flagged to stop.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }

            base.OnCloseBtnClick(go);
            uiEquipBg.ResSelectDis();

            UiCardData.me.isClickQuality = false;
            UiCardData.me.isBreakOneKeyStep = true;

            uiCardTab.resTab();

            UiCardData.me.mainPanel.equipIndex = -1; //还原，忘保证进来一定刷新

            // When the panel was reached from a failed expedition, the expedition main view starts
            // again and the flag is cleared, so a later close does not repeat it.
            if (UiCardData.me.isFromExpedFail)
            {
                ExpedBeforeBattle.me.StartExpedMain(true);
                UiCardData.me.isFromExpedFail = false;
            }
        }

        /// <summary>
        /// The guide panel is hidden before the base hide runs. The effect objects are then
        /// returned to the pool under the same path they were created from and dropped, so
        /// UpdateEffect builds fresh ones next time.
        /// </summary>
        protected override void onHide()
        {
            if (!isFirstDisplay)
            {
                UiCardData.me.SetTab(UiCardData.Tab.GrowUpArea);
            }
            isFirstDisplay = false;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GuidePanel);
            base.onHide();

            Singleton<ResourcesPoolMgr>.me.SeawayProcessInstantiateObjectDead(effect_jiahao, "UIPrefab/UiEquip2/");
            Singleton<ResourcesPoolMgr>.me.SeawayProcessInstantiateObjectDead(effect_kuang, "UIPrefab/UiEquip2/");
            effect_kuang    = null;
            effect_jiahao   = null;
        }

        /// <summary>
        /// Selects the tab button by the numeric value of the stored tab enum, whereas the slot
        /// handlers below pass the literal 2.
        /// </summary>
        public void UpDateCardTab()
        {
            uiCardTab.InitTab((int)UiCardData.me.tab);
        }

        /// <summary>
        /// Refreshes slots 0 to 3 only, so mainPanel.equips and pZhuangBeiBgObj need at least four
        /// entries. An equipped slot goes to onToEquipsHave. An empty slot whose CheckIsCanEquip
        /// result is 1 or 2 goes to onToEquipsChange, and any other result goes to onShowTip; for
        /// example, result 3 gives the gray Name288 label and the tip handler. Each call reassigns
        /// the click handler, so the latest state wins.
        /// </summary>
        public void UpdateSixEquipDis()
        {
            for (int i = 0; i < 4; i++)
            {
                if (UiCardData.me.mainPanel.equips[i] != null)  //有装备
                {
                    SetIsCanEquip(pZhuangBeiBgObj[i], 0);
                    UIEventListener.Get(pZhuangBeiBgObj[i]).onClick = onToEquipsHave;
                }
                else//没装备
                {
                    int isRt = (UiCardData.me.CheckIsCanEquip(i,UiCardData.me.card));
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
        /// Sets the slot label from the equip-check code. 0 clears the text and leaves the colour
        /// as it was; 1 shows Name286 in green; 2 and 3 show Name287 or Name288 in gray; any other
        /// value leaves the label untouched.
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
        /// Opens the EquipChangeArea tab for an equipped slot. The slot's equipment becomes
        /// showEquip and seeds the strength data with its equip id, so equips[equipIndex] must be
        /// non-null, which UpdateSixEquipDis ensures when it assigns this handler.
        /// </summary>
        private void onToEquipsHave(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }
            UiCardData.me.isBreakOneKeyStep = true;
            UiCardData.me.mainPanel.isNowEquip = true;//查看或一键
            UiCardData.me.SetTab(UiCardData.Tab.EquipChangeArea);
            // The slot index is the single digit at character index 11 of the clicked object's
            // name; for example, a '3' there gives slot 3. A shorter name makes Substring throw,
            // and a non-digit makes int.Parse throw.
            int equipIndex = int.Parse(go.name.Substring(11, 1));
            UiCardData.me.mainPanel.showEquip = UiCardData.me.mainPanel.equips[equipIndex];
            UiCardData.me.mainPanel.isOnEquip = true;
            UiCardData.me.mainPanel.equipIndex = equipIndex;
            DataManager.getEquipStrengthData().InitData(UiCardData.me.mainPanel.equips[equipIndex].equip.Id);
            // Tab button 2 is selected by literal index, through the panel fetched from
            // PanelManage.
            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardTab.InitTab(2);
            // UpdataRightUI now shows the panel for the tab just set, and the slot highlight
            // follows it.
            UpdataRightUI();
            uiEquipBg.UpdateSelectDis(equipIndex);
        }

        /// <summary>
        /// isBreakOneKeyStep is set before the unlock check, so a click on a locked slot still
        /// stops the one-key sequence. When unlocked, the Name289 tip is shown and the rest matches
        /// onToEquipsChange: EquipArea tab, isOnEquip false, the slot index stored and ShowType 0.
        /// </summary>
        private void onShowTip(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }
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
            uiEquipBg.UpdateSelectDis(equipIndex);
        }


        public void OnKeyStrengeEffectPlay(List<int> eqid)
        {
            uiEquipBg.EffectPlay(eqid);
        }

        /// <summary>
        /// Same flow as onShowTip without the tip; it is reached from empty slots whose check
        /// returned 1 or 2.
        /// </summary>
        private void onToEquipsChange(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }
            UiCardData.me.isBreakOneKeyStep = true;
            if (!SystemUnlockShowData.me.CanOpen(SystemUnlockType.EquipOpen, true))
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
            uiEquipBg.UpdateSelectDis(equipIndex);
        }

        /// <summary>
        /// Keeps one highlighted equipment item: the previous one is unhighlighted before the new
        /// one is highlighted and remembered. Both objects need a UiEquipItem component.
        /// </summary>
        private void SetSelectObj(GameObject pObj)
        {
            if (null!=PrevSelectObj)
            {
                PrevSelectObj.GetComponent<UiEquipItem>().SetSelectDis(false);
            }
            pObj.GetComponent<UiEquipItem>().SetSelectDis(true);
            PrevSelectObj = pObj;
        }

        /// <summary>
        /// Unhighlights the remembered item but keeps the reference, so a later SetSelectObj
        /// unhighlights it again.
        /// </summary>
        public void ResetSelectObj()
        {
            if (null != PrevSelectObj)
            {
                PrevSelectObj.GetComponent<UiEquipItem>().SetSelectDis(false);
            }
        }

        /// <summary>
        /// Clicks are ignored while isCanClick is false. The left button steps to the previous card
        /// and the right to the next; any other object changes no card but still triggers the full
        /// redraw below.
        /// </summary>
        public void OnButtonSwitchCard(GameObject go)
        {
            if (!UiCardData.me.isCanClick)
            {
                return;
            }
            if (go == btnButtonLeft.gameObject)
            {
                UiCardData.me.SetPrev();
            }
            else if (go == btnButtonRight.gameObject)
            {
                UiCardData.me.SetNext();
            }
            // After the switch, the model, capacity graph and views are redrawn for the new
            // UiCardData.me.card, and the slot highlight is cleared.
            UiCardData.me.isClickQuality    = false;
            UiCardData.me.isBreakOneKeyStep = true;

            uiCardModel.UpdateUi();
            this.m_CapacityGraphics.Init(UiCardData.me.card.data.PropertyGraph);
            UpdateUi();
            uiEquipBg.ResSelectDis();
        }

        /// <summary>
        /// Each marker is on exactly when its UiCardData check for the current card returns true.
        /// </summary>
        private void RefreshRedPoint()
        {
            UpdateRedPoint(EffectShengJiObj, UiCardData.me.CheckHeroShengJi(UiCardData.me.card));
            UpdateRedPoint(EffectShengXingObj, UiCardData.me.CheckHeroShengXing(UiCardData.me.card));
            UpdateRedPoint(EffectJinjie, UiCardData.me.CheckHeroJinJie(UiCardData.me.card));
            UpdateRedPoint(SkillRedPoint, UiCardData.me.CheckSkillPointMax(UiCardData.me.card));
        }

        /// <summary>
        /// Per-update work is limited to the skill view's point timer and runs only while the skill
        /// tab is active.
        /// </summary>
        public override void update()
        {
            if (UiCardData.me.tab == UiCardData.Tab.SkillArea)
            {
                uiCardSkill.RefreshSkillPointTime();
            }
        }

        private void UpdateRedPoint(GameObject pRedObj, bool p)
        {
            pRedObj.SetActive(p);
        }

        /// <summary>
        /// Redraws the markers, main view, slots, profile, tab guide and the friendship part of the
        /// property view for the current card. Passing true skips UpdataRightUI and leaves the side
        /// panels as they are.
        /// </summary>
        public void UpdateUi(bool b = false)
        {
            RefreshRedPoint();
            uiCardMain.UpdateUi();
            UpdateSixEquipDis();

            uiCardProfile.UpdateUi();

            uiCardTab.ShowGuide();

            PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).uiCardProperty.UpdateFriendShip(UiCardData.me.card);
            if (b)
            {
                return;
            }
            UpdataRightUI();
        }

        /// <summary>
        /// Hides every registered side panel, skipping missing or destroyed ones through Unity's
        /// object truth test, then shows the one for the current tab. The tab must be one of the
        /// six keys added in Initimp, since the dictionary indexer throws for any other.
        /// </summary>
        public void UpdataRightUI()
        {
            foreach (UiCommon panel in panels.Values)
            {
                if (panel)
                {
                    panel.Hide();
                }
            }
            UiCommon p = panels[UiCardData.me.tab];
            if (null != p)
            {
                panels[UiCardData.me.tab].Show();
            }
        }

        /// <summary>
        /// Closes through the base handler directly, which skips the isCanClick check and the
        /// resets in OnCloseBtnClick. It then starts the first of three guides that accepts,
        /// because || stops trying once one returns true.
        /// </summary>
        public void closeViewByGuide()
        {
            base.OnCloseBtnClick(null);
            if (GuideManager.me.StartGuide(GuideType.CardSkillupBackInstance)
                || GuideManager.me.StartGuide(GuideType.CardQualityupBackInstance)
                || GuideManager.me.StartGuide(GuideType.CardQualityupBackInstance2))
            {

                return;
            }
        }
    }
}
