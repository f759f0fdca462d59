/*
 * A pre-battle check panel that shows the player's six-slot grid lineup next to the enemy's six
 * slots, plus an extra entry for each side, and highlights which columns the player counters or is
 * countered in. Initimp binds the labels, anchors and buttons under Root and subscribes to the
 * drag-drop start, update and finish events. Each onShow rebuilds the player cards from
 * GameData.Ins.m_gridTempArr and the enemy cards from the check-team data's EnemyGrids, then fills
 * the labels and the matchup highlights. Matchups come from CalOccFactor through GetIndex, feeding
 * KeZhiControl while a card is dragged and the card items after a drop. Closing the panel and
 * starting a battle both reset the shared drag panel type and the isCheckGrid flag.
 */
#define UNITY_DEBUG

using UnityEngine;

using System.Collections.Generic;

using Client.Data;
using Common;
using DataMgr;
using SLG;

namespace UI
{
    /// <summary>
    /// Player slots 0–5 and enemy slots 0–5 pair up by column: slot c and slot c+3 share column c
    /// (0–2). CheckResTriant and UpdateItemKeZi both rely on this pairing.
    /// </summary>
    public class UiCheckTeam : PanelBase
    {
        private const PanelID id = PanelID.GridEnemyCheck;

        // left of grid
        GameObject m_cardLeftItem;

        /// <summary>
        /// Parent object (ContentList1) under which the six player card items are instantiated on
        /// each show.
        /// </summary>
        GameObject m_gridUpCardParent; //up panel obj


        UILabel m_PlayerFp;

        /// <summary>
        /// Enemy combat-power label; it is left empty when the summed power of all enemy entries is
        /// zero.
        /// </summary>
        UILabel m_EnemyFb;

        /// <summary>
        /// Shows the name of the card at index 6 of m_gridTempArr, or a fallback string when that
        /// entry is 0.
        /// </summary>
        UILabel m_PlayerShenShou;

        /// <summary>
        /// Shows the name of the enemy entry under key 7, or the same fallback string when that key
        /// is absent.
        /// </summary>
        UILabel m_EnemyShenShou;

        /// <summary>
        /// Receives a six-entry matchup array (one per enemy slot) while a card is being dragged.
        /// </summary>
        KeZhiControl kezhiContro;


        /// <summary>
        /// Detail view that ShowKeZhiDe opens from m_objKeZhi and that hides itself when clicked.
        /// </summary>
        GameObject kezhiObj;
        /// <summary>
        /// Lock cover; CheckIsShowLock hides it on every show.
        /// </summary>
        GameObject pBackSuoObj;
        /// <summary>
        /// Drag-and-drop container whose depth is raised to 5 on each show.
        /// </summary>
        GameObject pDragContain;

        // in the ground
        GameObject m_objKeZhi;

        public GameObject m_battle_Btn;

        /// <summary>
        /// Anchors ContentList2/GridUpItem0..5; each enemy card is created as a child of the anchor
        /// for its slot.
        /// </summary>
        GameObject[] pEnemyGrid = new GameObject[6];//enemy item

        /// <summary>
        /// Holds JianTou/1 to JianTou/3, found once at init.
        /// </summary>
        GameObject[] pJiantou = new GameObject[3];


        /// <summary>
        /// Player card objects indexed by slot 0–5; they are destroyed and recreated on each show
        /// so the six entries always match the current slots.
        /// </summary>
        public List<GameObject> UpGridCard = new List<GameObject>();


        /// <summary>
        /// Anchors ContentList1/GridUpItem0..5 that supply the local position for each player card.
        /// </summary>
        GameObject[] UpGridCardPos = new GameObject[6];


        /// <summary>
        /// Objects destroyed and cleared when the panel closes.
        /// </summary>
        List<GameObject> pBedeletedObj = new List<GameObject>();

        #region right of grid

        /// <summary>
        /// UIGrid1Item scripts parallel to UpGridCard, in slot order, so list index equals player
        /// slot; UpdateItemKeZi relies on this.
        /// </summary>
        public List<UIGrid1Item> mCardsItem = new List<UIGrid1Item>();//for check already card
        /// <summary>
        /// Only occupied enemy slots get an entry, so the list index is not the slot; each item's
        /// id holds its slot 0–5 and the list is in ascending slot order.
        /// </summary>
        public List<UIGrid1Item> mEnemyItem = new List<UIGrid1Item>();//for check already card

        /// <summary>
        /// Blocks repeated StartBattle clicks; cleared again in onShow.
        /// </summary>
        bool IsOnlyOneClick = false;
        public UiCheckTeam()
            : base()
        {
        }

        public override string GetResPath()
        {
            return "UiCheckTeam.prefab";
        }

        #endregion right of grid

        #region public methods, getter, and init

        public override PanelID GetPanelID()
        {
            return PanelID.GridEnemyCheck;
        }

        #endregion public methods, getter, and init

        #region private methods

        /// <summary>
        /// Enemy card objects from the previous build, destroyed at the start of each
        /// UpdateEnemyGridUi so enemy cards never stack.
        /// </summary>
        List<GameObject> pBeDeleEnemyObj = new List<GameObject>();

        /// <summary>
        /// The prefab at index 1 is the card template used for both player and enemy items. Event
        /// subscriptions happen here once, and each handler that touches the UI first checks
        /// IsVisible or reads current data.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            // left part
            m_cardLeftItem = prefabs[1];

            m_gridUpCardParent = PanelTools.FindChild(Root, "ContentList1");

            m_PlayerFp = PanelTools.FindChild<UILabel>(Root, "JiFangZhanLi");
            m_EnemyFb = PanelTools.FindChild<UILabel>(Root, "DiFangZhanLi");
            m_PlayerShenShou = PanelTools.FindChild<UILabel>(Root, "JiFangShenShou");
            m_EnemyShenShou = PanelTools.FindChild<UILabel>(Root, "DiFangShenShou");
            kezhiContro = PanelTools.FindChild<KeZhiControl>(Root, "JianTou");
            kezhiObj = PanelTools.FindChild(Root, "KeZhiXiang");
            pBackSuoObj = PanelTools.FindChild(Root, "BackLock");
            pDragContain = PanelTools.FindChild(Root, "DragAndDropPanel");
            for (int i = 0; i < 3; i++)
            {
                // Children are named 1, 2 and 3, hence i + 1.
                pJiantou[i] = PanelTools.Find(Root, "JianTou/" + (i + 1));
            }

            for (int i = 0; i < UpGridCardPos.Length; i++)
                UpGridCardPos[i] = PanelTools.Find(Root, "ContentList1/GridUpItem" + i);

            for (int i = 0; i < pEnemyGrid.Length; i++)
                pEnemyGrid[i] = PanelTools.Find(Root, "ContentList2/GridUpItem" + i);

            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/Button_Back")).onClick = onClose;
            m_battle_Btn = PanelTools.FindChild(Root, "StartBattle");
            UIEventListener.Get(m_battle_Btn).onClick = StartBattle;
            m_objKeZhi = PanelTools.FindChild(Root, "KeZhi");
            UIEventListener.Get(m_objKeZhi).onClick = ShowKeZhiDe;
            UIEventListener.Get(kezhiObj).onClick = HideKeZhiDe;

            // GridDragDropStart, GridDragDrop and GridDragDropFinish map to OnGridDrag,
            // OnGridDrogLaterUpdate and OnGridDrogFinish respectively.
            GlobalEventSet.SubscribeEvent(eEventType.GridDragDrop, OnGridDrogLaterUpdate);
            GlobalEventSet.SubscribeEvent(eEventType.GridDragDropFinish, OnGridDrogFinish);
            GlobalEventSet.SubscribeEvent(eEventType.GridDragDropStart, OnGridDrag);
            SetVisible(false);
        }

        public void HideKeZhiDe(GameObject go)
        {
            kezhiObj.SetActive(false);
        }

        public void ShowKeZhiDe(GameObject go)
        {
            kezhiObj.SetActive(true);
        }


        // press x, close dialog
        void onClose(GameObject go)
        {
            // Resets the same shared state that StartBattle resets, so leaving by either path ends
            // the check-panel drag mode.
            DataManager.getGridData().pDragPanelType = DragPanelType.NULL;
            DataManager.getCheckTeamData().isCheckGrid = false;
            for (int i = 0; i < pBedeletedObj.Count; i++)
            {
                Object.Destroy(pBedeletedObj[i]);
            }
            pBedeletedObj.Clear();

            OnCloseBtnClick(go);
        }


        /// <summary>
        /// The order matters: UpdateCardTeam must fill mCardsItem and UpdateEnemyGridUi must fill
        /// mEnemyItem before CheckResTriant, because UpdateKeZi indexes both lists.
        /// CheckTeamData.Init runs before any EnemyGrids read.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            Singleton<GameUIManager>.me.SetTopPanelDepth(pDragContain, 5);
            IsOnlyOneClick = false;
            // Sets the drag mode for this panel before the cards are built and the guides start;
            // onClose and StartBattle set it back to NULL.
            DataManager.getGridData().pDragPanelType = DragPanelType.CheckPanel;
            DataManager.getCheckTeamData().Init();
            // Removes the previous show's player cards; without this each show would add six more
            // items under ContentList1.
            PanelTools.DestroyGameObject(UpGridCard);
            UpGridCard.Clear();

            UpdateCardTeam();

            UpdateEnemyGridUi();

            UpdateShenShouFpLab();

            CheckResTriant();

            GuideUpdate();
        }

        /// <summary>
        /// Tries the guides in the listed order and stops at the first StartGuide call that returns
        /// true, so at most one guide starts per call.
        /// </summary>
        public void GuideUpdate()
        {
            if (Singleton<GuideManager>.me.StartGuide(GuideType.GridRealStartBattle)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.GridGuide1)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.GridGuide2)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.GridGuide3)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.GridGuide4)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.GridGuide5)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.InstanceLineupAdjustSecond)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.InstanceLineupSecond)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.InstanceLineupAdjust3)) { }
            else if (Singleton<GuideManager>.me.StartGuide(GuideType.InstanceLineup3)) { }
        }

        /// <summary>
        /// Builds six player card items from the template. Crusade and ThousandLayersTower use
        /// scale 0.65 with a 10-unit lift; other grids use scale 0.8, name items checkTeam0..5 and
        /// disable battle clicks. Slots 0–2 always get a drop surface, while slots 3–5 get one only
        /// when CheckIsShowLock returns false (which it does on every call). Every item gets a drag
        /// component with cloneOnDrag set.
        /// </summary>
        void UpdateCardTeam()
        {
            mCardsItem.Clear();
            bool isShowLock = CheckIsShowLock();

            if (DataManager.getGridData().m_gridType == GridType.CrusadeGrid)
            {
                for (int i = 0; i < 6; i++)//for my team 
                {
                    GameObject gridItem = PanelTools.AddChild(m_gridUpCardParent, m_cardLeftItem);
                    gridItem.transform.localPosition = UpGridCardPos[i].transform.localPosition + new Vector3(0, 10, 0);
                    gridItem.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                    UIGrid1Item gridItemScript = gridItem.GetComponent<UIGrid1Item>();
                    gridItemScript.ResetForDrag(false);
                    if (i > 2)
                    {
                        if (!isShowLock)
                        {
                            gridItem.AddComponent<ExampleDragDropSurface>();
                        }
                    }
                    else
                    {
                        gridItem.AddComponent<ExampleDragDropSurface>();
                    }
                    UiGridDragDropItem drag = gridItem.AddComponent<UiGridDragDropItem>();
                    drag.cloneOnDrag = true;
                    UpGridCard.Add(gridItem);
                    mCardsItem.Add(gridItemScript);
                }
            }
            else if (DataManager.getGridData().m_gridType == GridType.ThousandLayersTower)
            {
                for (int i = 0; i < 6; i++)//for my team 
                {
                    GameObject gridItem = PanelTools.AddChild(m_gridUpCardParent, m_cardLeftItem);
                    gridItem.transform.localPosition = UpGridCardPos[i].transform.localPosition + new Vector3(0, 10, 0);
                    gridItem.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                    UIGrid1Item gridItemScript = gridItem.GetComponent<UIGrid1Item>();
                    gridItemScript.ResetForDrag(false);
                    if (i > 2)
                    {
                        if (!isShowLock)
                        {
                            gridItem.AddComponent<ExampleDragDropSurface>();
                        }
                    }
                    else
                    {
                        gridItem.AddComponent<ExampleDragDropSurface>();
                    }
                    UiGridDragDropItem drag = gridItem.AddComponent<UiGridDragDropItem>();
                    drag.cloneOnDrag = true;
                    UpGridCard.Add(gridItem);
                    mCardsItem.Add(gridItemScript);
                }
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {//for my team 
                    GameObject gridItem = PanelTools.AddChild(m_gridUpCardParent, m_cardLeftItem);
                    gridItem.name = "checkTeam" + i.ToString();
                    gridItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    gridItem.transform.localPosition = UpGridCardPos[i].transform.localPosition;
                    UIGrid1Item gridItemScript = gridItem.GetComponent<UIGrid1Item>();
                    gridItemScript.ResetForDrag(false);
                    gridItemScript.SetCLickBattle(false);
                    if (i > 2)
                    {
                        if (!isShowLock)
                        {
                            gridItem.AddComponent<ExampleDragDropSurface>();
                        }
                    }
                    else
                    {
                        gridItem.AddComponent<ExampleDragDropSurface>();
                    }
                    UiGridDragDropItem drag = gridItem.AddComponent<UiGridDragDropItem>();
                    drag.cloneOnDrag = true;
                    UpGridCard.Add(gridItem);
                    mCardsItem.Add(gridItemScript);
                }
            }
            // The items are created empty; this fills them with the current lineup.
            ShowUpGridHero();

        }

        // update upimg ke zhi
        public void UpdateKeZi(int[] pJianTou)
        {
            for (int i = 0; i < mEnemyItem.Count; i++)
            {
                mEnemyItem[i].ShowKeZi(false);
            }
            for (int i = 0; i < mCardsItem.Count; i++)
            {
                mCardsItem[i].ShowKeZi(false);
            }
            for (int i = 0; i < pJianTou.Length; i++)
            {
                UpdateItemKeZi(i, pJianTou[i]);
            }
        }

        /// <summary>
        /// State 1 means the player's card counters in this column, so the front player card is
        /// marked, or the back one at index+3 when the front slot has no card. State 2 means the
        /// player is countered, so the first enemy item in the column is marked; because mEnemyItem
        /// is in ascending slot order, the front slot wins over index+3. State 0 marks nothing.
        /// Example: column 1 with state 2 and only enemy slot 4 filled marks the item whose id is
        /// 4.
        /// </summary>
        void UpdateItemKeZi(int index, int state)
        {
            if (state == 1)
            {
                if ((mCardsItem[index].Card != null))
                {
                    mCardsItem[index].ShowKeZi(true);
                }
                else
                {
                    mCardsItem[index + 3].ShowKeZi(true);
                }
            }
            if (state == 2)
            {
                for (int i = 0; i < mEnemyItem.Count; i++)
                {
                    if (mEnemyItem[i].id == index)
                    {
                        mEnemyItem[i].ShowKeZi(true);
                        break;
                    }
                    else if (mEnemyItem[i].id == index + 3)
                    {
                        mEnemyItem[i].ShowKeZi(true);
                        break;

                    }
                }
            }
        }

        /// <summary>
        /// Hides the lock cover and always reports no lock.
        /// </summary>
        bool CheckIsShowLock()
        {
            pBackSuoObj.SetActive(false);
            return false;
        }

        // update Ui card enemy gird
        void UpdateEnemyGridUi()
        {
            for (int i = 0; i < pBeDeleEnemyObj.Count; i++)
            {
                UnityEngine.Object.Destroy(pBeDeleEnemyObj[i]);
            }
            pBeDeleEnemyObj.Clear();
            mEnemyItem.Clear();
            for (var i = 0; i < pEnemyGrid.Length; i++)//for enemy teams
            {
                if (DataManager.getCheckTeamData().EnemyGrids.ContainsKey(i + 1))
                {
                    if (DataManager.getGridData().m_gridType == GridType.CrusadeGrid
                        || DataManager.getGridData().m_gridType == GridType.ThousandLayersTower)
                    {
                        CardTableData datas = DataManager.getCheckTeamData().EnemyGrids[i + 1].data;
                        GameObject gridItem = PanelTools.AddChild(pEnemyGrid[i], m_cardLeftItem);
                        gridItem.name = ((i + 1) + "");
                        UIEventListener.Get(gridItem).onPress = onPressCrusadeItem;
                        gridItem.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                        gridItem.transform.localPosition = new Vector3(0, 10, 0);
                        UIGrid1Item item = gridItem.GetComponent<UIGrid1Item>();

                        Card card = DataManager.getCheckTeamData().EnemyGrids[(i + 1)];
                        item.SetCLickBattle(false);
                        item.SetShow(card, false, false, true);
                        if (DataManager.getGridData().m_gridType == GridType.CrusadeGrid)
                        {
                            item.SetShowForCrusade(card, true);
                        }
                        else
                        {
                            item.SetShowForQianCengTa(card, true);
                        }

                        // id is the 0-based slot, while the object name carries the 1-based key.
                        item.id = (i);
                        pBeDeleEnemyObj.Add(gridItem);
                        mEnemyItem.Add(item);
                    }
                    else
                    {
                        GameObject g_panel = PanelTools.AddChild(pEnemyGrid[i], m_cardLeftItem);
                        g_panel.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                        UIGrid1Item item = g_panel.GetComponent<UIGrid1Item>();
                        item.SetCLickBattle(false);
                        item.SetShow(DataManager.getCheckTeamData().EnemyGrids[(i + 1)], false, false, true);
                        pBeDeleEnemyObj.Add(item.gameObject);
                        item.id = (i);
                        mEnemyItem.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the profession icon by quality band: 1 uses CardProf, 2–3 uses CardQualityProf[0],
        /// 4–6 uses [1], and 7–10 as well as 11 and above use [2]. Any value outside these bands
        /// that is not -1 (for example 0) keeps idx 0. Example: quality 5 gives idx 1, so the icon
        /// comes from CardQualityProf[1].
        /// </summary>
        void setProIcon(CardTableData datas, int quality, UISprite iconsp)
        {
            if (quality == -1)
            {
                iconsp.gameObject.SetActive(false);
            }

            if (datas == null)
                return;
            iconsp.gameObject.SetActive(true);
            ClassesData classesdata;
            int idx = 0;
            if (quality >= 1 && quality < 2)
            {
                idx = -1;
            }
            else if (quality >= 2 && quality < 4)
            {
                idx = 0;
            }
            else if (quality >= 4 && quality < 7)
            {
                idx = 1;
            }
            else if (quality >= 7 && quality < 11)
            {
                idx = 2;
            }
            else if (quality >= 11)
            {
                idx = 11;
            }

            if (idx == -1)
            {
                classesdata = Singleton<Table<ClassesData>>.me.GetById(datas.CardProf);
            }
            else if (idx == 11)
            {
                classesdata = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[2]);
            }
            else
            {
                classesdata = Singleton<Table<ClassesData>>.me.GetById(datas.CardQualityProf[idx]);
            }

            if (classesdata != null)
            {
                iconsp.spriteName = "Occupation/" + (classesdata.Icon);
            }
        }

        /// <summary>
        /// The object name is the EnemyGrids key set in UpdateEnemyGridUi. Pressing shows the tips
        /// panel anchored at the item with the card's data and level, and releasing hides it.
        /// </summary>
        void onPressCrusadeItem(GameObject go, bool state)
        {
            int id = int.Parse(go.name);
            Card card = DataManager.getCheckTeamData().EnemyGrids[id];
            UiHeadTips mTipsPanel = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (state)
            {
                mTipsPanel.Display(card.data, card.card.Level, go, 120);
            }
            else
                mTipsPanel.Hide();
        }

        #region updateInstance

        /// <summary>
        /// 更新副本中角色列表
        /// </summary>
        void ShowUpGridHero()
        {
            // Chooses the fill routine by grid type; only the non-Crusade and non-tower path
            // applies guide lineup changes.
            if (DataManager.getGridData().m_gridType == GridType.CrusadeGrid)
            {
                UpdateInstanceUpGridHeroCrusade();
            }
            else if (DataManager.getGridData().m_gridType == GridType.ThousandLayersTower)
            {
                UpdateInstanceUpGridHeroQCT();
            }
            else
            {
                UpdateInstanceUpGridHero();
            }
        }

        /// <summary>
        /// An entry of 0 in m_gridTempArr means an empty slot: it disables dragging and resets the
        /// item. A nonzero entry is looked up in CardList and shown with the tower-specific
        /// overlay. This matches the Crusade routine except for that final overlay call.
        /// </summary>
        private void UpdateInstanceUpGridHeroQCT()
        {
            for (int i = 0; i < 6; ++i)
            {
                int teamGridCardId = GameData.Ins.m_gridTempArr[i];
                UIGrid1Item item = UpGridCard[i].GetComponent<UIGrid1Item>();
                item.id = i;
                if (teamGridCardId != 0)
                {
                    UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = true;
                    Card gridCard = Singleton<CardList>.me.GetSingleCard(teamGridCardId);
                    item.InitData(gridCard, null);
                    item.Card = gridCard;
                    item.SetShow(gridCard, false, item.id == 6);
                    item.SetShowForQianCengTa(gridCard, false);
                }
                else
                {
                    UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                    item.ResetForDrag(item.id == 6);
                }
                UpGridCard[i].GetComponent<UIGrid1Item>().SetCLickBattle(false);
            }
        }

        /// <summary>
        /// Same fill as the tower routine, but uses the Crusade overlay.
        /// </summary>
        private void UpdateInstanceUpGridHeroCrusade()
        {
            for (int i = 0; i < 6; ++i)
            {
                int teamGridCardId = GameData.Ins.m_gridTempArr[i];
                UIGrid1Item item = UpGridCard[i].GetComponent<UIGrid1Item>();
                item.id = i;
                if (teamGridCardId != 0)
                {
                    UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = true;
                    Card gridCard = Singleton<CardList>.me.GetSingleCard(teamGridCardId);
                    item.InitData(gridCard, null);
                    item.Card = gridCard;
                    item.SetShow(gridCard, false, item.id == 6);
                    item.SetShowForCrusade(gridCard, false);
                }
                else
                {
                    UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                    item.ResetForDrag(item.id == 6);
                }
                UpGridCard[i].GetComponent<UIGrid1Item>().SetCLickBattle(false);
            }
        }

        /// <summary>
        /// embattle is the same array as GameData.Ins.m_gridTempArr, so the guide changes below are
        /// written into the shared lineup before it is read. InitUpGrid treats a null card as an
        /// empty slot.
        /// </summary>
        void UpdateInstanceUpGridHero()
        {
            int i = 0;
            int[] embattle = null;

            embattle = GameData.Ins.m_gridTempArr;
            GuideInstanceUpGridHero(embattle);

            for (i = 0; i < 6; ++i)//for my teams
            {
                Card gridCard = Singleton<CardList>.me.GetSingleCard(embattle[i]);
                UpGridCard[i].GetComponent<UIGrid1Item>().id = i;
                InitUpGrid(gridCard, UpGridCard[i]);
            }
        }

        /// <summary>
        /// 处理引导，如果需要加卡..
        /// </summary>
        void GuideInstanceUpGridHero(int[] _embattle)
        {
            if (Singleton<GuideManager>.me.stepCount == 12)
            {
                int instanceId = 10102;
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId)
                    && GameData.Ins.currentInsanceId == instanceId)
                {
                    FroceInstanceUpGridHeroPos(_embattle, 1001, 1);
                }
            }
            if (Singleton<GuideManager>.me.stepCount == 28)
            {
                int instanceId = 10103;
                if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(instanceId)
                    && GameData.Ins.currentInsanceId == instanceId)
                {
                    FroceInstanceUpGridHeroPos(_embattle, 1001, 2);
                }
            }

        }

        /// <summary>
        /// A card makes the slot draggable and shows it; a null card disables dragging and resets
        /// the item to empty.
        /// </summary>
        void InitUpGrid(Card gridCard, GameObject go)
        {
            UIGrid1Item item = go.GetComponent<UIGrid1Item>();
            if (gridCard != null)
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = true;
                item.Card = gridCard;
                item.Type = gridCard.data.Type;
                item.SetShow(gridCard, false, (item.id == 6));
            }
            else
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                item.ResetForDrag(item.id == 6);
            }
        }

        /// <summary>
        /// Redraws the player cards after a drag updates the lineup. The guide panel is hidden
        /// unless one of the two lineup guides starts. It returns true unconditionally.
        /// </summary>
        bool OnGridDrogLaterUpdate(SLG.EventArgs msg)
        {
            if (IsVisible())
            {
                ShowUpGridHero();
                if (!Singleton<GuideManager>.me.StartGuide(GuideType.InstanceLineupSecond)
                    && !Singleton<GuideManager>.me.StartGuide(GuideType.InstanceLineup3))
                {
                    PanelManage.me.GetPanel<UIGuidePanel>(PanelID.GuidePanel).SetVisible(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Recomputes the per-column highlights once a drop completes.
        /// </summary>
        bool OnGridDrogFinish(SLG.EventArgs go)
        {
            if (IsVisible())
            {
                CheckResTriant();
            }
            return true;
        }

        /// <summary>
        /// Uses the profession of the card on GameData.Ins.GridPressItem, so that item must hold a
        /// card when the drag starts.
        /// </summary>
        bool OnGridDrag(SLG.EventArgs go)
        {
            if (DataManager.getGridData().m_gridType == GridType.CrusadeGrid)
            {
                CheckEnmemyTriant(GameData.Ins.GridPressItem.GetComponent<UIGrid1Item>().Card.data.CardProf);

            }
            else
            {
                CheckEnmemyTriant(GameData.Ins.GridPressItem.GetComponent<UIGrid1Item>().Card.data.CardProf);
            }
            return true;

        }

        /// <summary>
        /// Scans the whole m_gridTempArr, including entries past slot 5, and returns the first
        /// index holding cardId; iIndex is -1 when the card is not found.
        /// </summary>
        bool getIsExsit(int cardId, out int iIndex)
        {
            int[] embattle = null;
            embattle = GameData.Ins.m_gridTempArr;
            iIndex = -1;
            for (int i = 0; i < embattle.Length; i++)
            {
                if (embattle[i] == cardId)
                {
                    iIndex = i;
                    return true;
                }
            }
            return false;

        }

        void UpdateShenShouFpLab()
        {
            // Key 7 holds the enemy's extra entry; it also counts toward the enemy power sum
            // below, since that sum covers every value in EnemyGrids.
            m_EnemyShenShou.text = DataManager.getCheckTeamData().EnemyGrids.ContainsKey(7) ? DataManager.getCheckTeamData().EnemyGrids[7].data.CardName : Singleton<StringManager>.me.GetById(StringIndex.Name93);

            int mEnemyFb = 0;
            foreach (Card enemy in DataManager.getCheckTeamData().EnemyGrids.Values)
                mEnemyFb += enemy.card.Fp;
            m_EnemyFb.text = mEnemyFb == 0 ? string.Empty : Singleton<StringManager>.me.GetById(StringIndex.Name152) + mEnemyFb;

            // Index 6 is looked up in Table<CardTableData>, not CardList.
            m_PlayerShenShou.text = GameData.Ins.m_gridTempArr[6] != 0 ? Singleton<Table<CardTableData>>.me.GetById(GameData.Ins.m_gridTempArr[6]).CardName : Singleton<StringManager>.me.GetById(StringIndex.Name93);
            m_PlayerFp.text = Singleton<StringManager>.me.GetById(StringIndex.Name152) + DataManager.getCheckTeamData().PlayerFp;
        }

        #endregion updateInstance

        //request start battle
        public void StartBattle(GameObject go)
        {
            if (IsOnlyOneClick)
            {
                return;
            }
            else
            {
                IsOnlyOneClick = true;
            }
            DataManager.getGridData().pDragPanelType = DragPanelType.NULL;
            DataManager.getCheckTeamData().isCheckGrid = false;
            Singleton<BattleClient.BattleStartEndData>.me.StartBattle(DataManager.getGridData().m_gridType);
        }
        #endregion private methods

        /// <summary>
        /// Lights each enemy slot by how the dragged card's profession meets it
        /// (KeZhiControl.UpdateDrag).
        /// </summary>
        private void CheckEnmemyTriant(int meCardPro)
        {
            // One entry per enemy slot; empty enemy slots stay 0 (neutral).
            int[] pJian = new int[6];
            for (int i = 0; i < 6; i++)
            {
                if (DataManager.getCheckTeamData().EnemyGrids.ContainsKey(i + 1))
                {
                    pJian[i] = GetIndex(meCardPro, (DataManager.getCheckTeamData().EnemyGrids[(i + 1)].data.CardProf));
                }
                else
                {
                    pJian[i] = 0;
                }
            }
            kezhiContro.UpdateDrag(pJian);
        }

        /// <summary>
        /// For each column c (0–2), a filled front player slot c is matched against enemy slot c,
        /// or enemy c+3 if c is empty. Back player slot c+3 counts only when front slot c is empty,
        /// and uses the same enemy preference. Example: player slot 0 empty, slot 3 with profession
        /// 2, and enemy key 1 (slot 0) with profession 1 gives GetIndex(2,1) = 1, so pResJian[0] =
        /// 1 and UpdateItemKeZi marks the player card in slot 3.
        /// </summary>
        private void CheckResTriant()
        {
            int[] pJian = new int[6];
            int[] pResJian = new int[3];
            for (int i = 0; i < 6; i++)
            {
                if (i < 3)
                {
                    if (GameData.Ins.m_gridTempArr[i] == 0)
                    {
                        pJian[i] = 0;
                    }
                    else
                    {
                        if (DataManager.getCheckTeamData().EnemyGrids.ContainsKey(i + 1))
                        {
                            pJian[i] = GetIndex((Singleton<CardList>.me.GetSingleCard(GameData.Ins.m_gridTempArr[i]).data.CardProf), (DataManager.getCheckTeamData().EnemyGrids[(i + 1)].data.CardProf));
                        }
                        else if (DataManager.getCheckTeamData().EnemyGrids.ContainsKey((i + 4)))
                        {
                            pJian[i] = GetIndex((Singleton<CardList>.me.GetSingleCard(GameData.Ins.m_gridTempArr[i]).data.CardProf), (DataManager.getCheckTeamData().EnemyGrids[(i + 4)].data.CardProf));
                        }
                        else
                        {
                            pJian[i] = 0;
                        }
                        // Only written when the front slot is filled; otherwise the back-slot
                        // branch supplies this column's value.
                        pResJian[(i)] = (pJian[i]);
                    }
                }
                else
                {
                    if (GameData.Ins.m_gridTempArr[(i - 3)] != 0)
                    {
                        pJian[i] = 0;
                    }
                    else if (GameData.Ins.m_gridTempArr[i] == 0)
                    {
                        pJian[i] = 0;
                    }
                    else
                    {
                        if (DataManager.getCheckTeamData().EnemyGrids.ContainsKey((i - 2)))
                        {
                            pJian[i] = GetIndex((Singleton<CardList>.me.GetSingleCard(GameData.Ins.m_gridTempArr[i]).data.CardProf), (DataManager.getCheckTeamData().EnemyGrids[(i - 2)].data.CardProf));
                        }
                        else if (DataManager.getCheckTeamData().EnemyGrids.ContainsKey((i - 2) + 3))
                        {
                            pJian[i] = GetIndex((Singleton<CardList>.me.GetSingleCard(GameData.Ins.m_gridTempArr[i]).data.CardProf), (DataManager.getCheckTeamData().EnemyGrids[(i - 2) + 3].data.CardProf));
                        }
                        else
                        {
                            pJian[i] = 0;
                        }
                        // Reached only when the front slot in this column is empty, so it never
                        // overwrites a front-slot result.
                        pResJian[(i - 3)] = (pJian[i]);
                    }
                }
            }
            UpdateKeZi(pResJian);
        }

        /// <summary>
        /// Returns 1 when the attacker has the advantage (factor above 1), 2 when it is at a
        /// disadvantage (below 1), and 0 when neutral.
        /// </summary>
        private int GetIndex(int attackPro, int DefauPro)
        {
            float factor = CalOccFactor(attackPro, DefauPro);
            if (factor > 1)
            {
                return 1;
            }
            if (factor < 1)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Professions form a cycle in which 1 beats 3, 3 beats 2 and 2 beats 1; 4 against 4 also
        /// counts as an advantage. The result is 1501, -1499 or 1, and GetIndex only compares it
        /// with 1. Example: (1, 2) gives 1 - 1500 = -1499, so GetIndex returns 2.
        /// </summary>
        private float CalOccFactor(int attackerCardPro, int defenderCardPro)
        {
            float extraAmp = 1.0f;
            float factor = 1500;
            if (attackerCardPro == 1)
            {
                if (defenderCardPro == 3)
                {
                    extraAmp = extraAmp + factor;
                }
                else if (defenderCardPro == 2)
                {
                    extraAmp = extraAmp - factor;
                }
            }
            else if (attackerCardPro == 2)
            {
                if (defenderCardPro == 1)
                {
                    extraAmp = extraAmp + factor;
                }
                else if (defenderCardPro == 3)
                {
                    extraAmp = extraAmp - factor;
                }
            }
            else if (attackerCardPro == 3)
            {
                if (defenderCardPro == 2)
                {
                    extraAmp = extraAmp + factor;
                }
                else if (defenderCardPro == 1)
                {
                    extraAmp = extraAmp - factor;
                }
            }
            else if (attackerCardPro == 4 && defenderCardPro == 4)
            {
                extraAmp = extraAmp + factor;
            }

            return extraAmp;

        }


        /// <summary>
        /// If the card is already in the lineup at another index, it swaps places with the guide
        /// slot's occupant. Otherwise it goes into the guide slot when that slot is 0 or less; if
        /// the slot is taken, the occupant moves to the first other empty slot among 0–5, and when
        /// none is empty the loop places nothing. Afterwards, if all six slots hold cards, the
        /// first filled slot other than the guide slot is cleared. getIsExsit and
        /// GetIsExsitCardCount read GameData.Ins.m_gridTempArr, the same array passed in here.
        /// </summary>
        private void FroceInstanceUpGridHeroPos(int[] _embattle, int iCardIndex, int iGuidePos)
        {
            Debuger.Log("FroceInstanceUpGridHeroPos:iCardIndex(" + iCardIndex + "),iGuidePos(" + iGuidePos + ")");

            int iIndex;
            if (getIsExsit(iCardIndex, out iIndex))
            {
                if (iIndex != iGuidePos)
                {
                    _embattle[iIndex] = _embattle[iGuidePos];
                    _embattle[iGuidePos] = iCardIndex;
                }

            }
            else
            {
                if (_embattle[iGuidePos] <= 0)
                {
                    _embattle[iGuidePos] = iCardIndex;
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (i != iGuidePos && _embattle[i] <= 0)
                        {
                            _embattle[i] = _embattle[iGuidePos];
                            _embattle[iGuidePos] = iCardIndex;
                            break;
                        }
                    }
                }
                int iCount = GetIsExsitCardCount();
                if (iCount >= 6)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        if (_embattle[i] > 0 && i != iGuidePos)
                        {
                            _embattle[i] = 0;
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Counts positive entries among slots 0–5 only, ignoring the entry at index 6.
        /// </summary>
        private int GetIsExsitCardCount()
        {
            int[] embattle = GameData.Ins.m_gridTempArr;
            int iCount = 0;
            for (int i = 0; i < 6; i++)
            {
                if (embattle[i] > 0)
                {
                    iCount++;
                }

            }
            return iCount;

        }

        /// <summary>
        /// Toggles the button that opens the matchup detail, doing nothing if it was not found at
        /// init.
        /// </summary>
        public void ShowKeZhiSprite(bool bShow)
        {
            if (m_objKeZhi != null)
            {
                m_objKeZhi.SetActive(bShow);
            }

        }
    }
}
