/*
 * Three UI pieces for the tower mode: a ranking panel, its row renderer, and a formation grid
 * limited to allowed professions. UiQCTTopPanel gathers the non-null entries from the QCT top data
 * and sorts them. It then builds one TowerTopItem row per entry, with the rank being the 1-based
 * position after sorting. UiQianCengGrid overrides the base grid so that only cards whose
 * profession is in Tower.OnlyProf are listed or kept in the lineup. The lineup is edited in
 * GameData.Ins.m_gridTempArr, where indexes 0 to 5 hold hero ids and index 6 holds the mount's id;
 * clicks, drags and refreshes read and write that array and then redraw the upper slots from it.
 */
using Client.Data;
using SLG;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Leaderboard panel; rows are built on each show and destroyed when the close button is used.
    /// </summary>
    public class UiQCTTopPanel : PanelBase
    {
        const PanelID id = PanelID.QCTTop;
        private UIScrollView view;
        private UIGrid grid;
        private UIDragScrollView dragView;
        private GameObject itemPre;

        public override PanelID GetPanelID()
        {
            return PanelID.QCTTop;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // Index 1 of the supplied prefabs is the row template.
            itemPre = prefabs[1];
            view = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            grid = PanelTools.Find<UIGrid>(Root, "ScrollViewBody/ScrollView/Grid");
            dragView = PanelTools.Find<UIDragScrollView>(Root, "ScrollViewBody");
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            if (grid.transform.childCount > 0)
            {
                // Unity's Destroy takes effect at the end of the frame, so childCount stays
                // constant while this loop walks the children by index.
                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    GameObject.Destroy(grid.transform.GetChild(i).gameObject);
                }
            }
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(view.gameObject);
            List<Net.Data.TowerTopData> rankData = new List<Net.Data.TowerTopData>();
            // topData may hold null slots; only filled entries are ranked, so an all-null array
            // gives an empty board.
            for (int i = 0; i < DataMgr.DataManager.getQCTdata().topData.Length;i++)
            {
                if(DataMgr.DataManager.getQCTdata().topData[i] != null)
                {
                    rankData.Add(DataMgr.DataManager.getQCTdata().topData[i]);
                }
            }

            // The order comes from Utils.CompareByTowerTopData; the displayed rank is the position
            // in this sorted list.
            rankData.Sort(Utils.CompareByTowerTopData);
            int count = rankData.Count;
            for (int i = 0; i < count; i++)
            {
                if (rankData[i] != null)
                {
                    GameObject item = PanelTools.AddChild(grid.gameObject, itemPre);

                    TowerTopItem itemClass = new TowerTopItem();
                    itemClass.Init(item);

                    itemClass.UpdateShow(rankData[i], i + 1);
                    // With three or fewer rows, neither the rows nor the body pass drags to the
                    // scroll view.
                    if (count <= 3)
                    {
                        item.GetComponent<UIDragScrollView>().enabled = false;
                    }
                }
            }
            // Done once after all rows are added so the grid lays out the full set.
            view.ResetPosition();
            grid.Reposition();

            if (count <= 3)
            {
                dragView.enabled = false;
            }
            else
            {
                dragView.enabled = true;
            }
        }
    }

    /// <summary>
    /// Renders one leaderboard row from a TowerTopData and its rank.
    /// </summary>
    public class TowerTopItem
    {
        private UISprite numge;
        private UISprite numshi;
        private UISprite num;
        private UISprite icon;
        private UISprite kuang;
        private UILabel name;
        private UILabel labourName;
        private UILabel fp;
        private UILabel jifen;
        private UILabel star;
        private GameObject numPar;

        public TowerTopItem()
        {

        }

        public void Init(GameObject obj)
        {
            numPar = PanelTools.Find(obj, "MingCi/GameObject");
            num = PanelTools.Find<UISprite>(obj, "MingCi/Num2");
            numshi = PanelTools.Find<UISprite>(obj, "MingCi/GameObject/Num");
            numge = PanelTools.Find<UISprite>(obj, "MingCi/GameObject/Num1");
            icon = PanelTools.Find<UISprite>(obj, "TouXiangXinXi/TouXiang");
            kuang = PanelTools.Find<UISprite>(obj, "TouXiangXinXi/TouXiangKuang");
            name = PanelTools.Find<UILabel>(obj, "TouXiangXinXi/MingZi");
            labourName = PanelTools.Find<UILabel>(obj, "TouXiangXinXi/GongHui");
            fp = PanelTools.Find<UILabel>(obj, "TouXiangXinXi/ZhanDouLi/ZhanLi");
            jifen = PanelTools.Find<UILabel>(obj, "XinXi/JiFen");
            star = PanelTools.Find<UILabel>(obj, "XinXi/XingShu");
        }

        public void UpdateShow(Net.Data.TowerTopData data, int index)
        {
            // Ranks 1 to 3 use a single sprite named num/0 plus the rank; later ranks are split
            // into two digit sprites.
            if (index <= 3)
            {
                num.gameObject.SetActive(true);
                numPar.SetActive(false);
                num.spriteName = "num/0" + index;
            }
            else
            {
                num.gameObject.SetActive(false);
                numPar.SetActive(true);
                // Rank 27 gives ones num/num_7 and tens num/num_2; ranks 4 to 9 show a tens sprite
                // of num/num_0.
                numge.spriteName = "num/num_" + index % 10;
                numshi.spriteName = "num/num_" + index / 10;
            }
            labourName.text = data.LabourName;
            jifen.text = data.Progress.ToString();
            fp.text = data.FP.ToString();
            // Head values of 10000000 or more use the remainder as the card id and show its
            // Foster2DFigure, e.g. 10000123 reads card 123; smaller values are the card id itself
            // and show Card2DFigure.
            if (data.Head / 10000000 > 0)
            {
                icon.spriteName = Singleton<Table<CardTableData>>.me.GetById(data.Head % 10000000).Foster2DFigure;
            }
            else
            {
                icon.spriteName = Singleton<Table<CardTableData>>.me.GetById(data.Head).Card2DFigure;
            }
            // Frame is appended to the sprite name, e.g. Frame 2 gives Team/Frame1002.
            kuang.spriteName = "Team/Frame100" + data.Frame;

            name.text = data.Nick;
            star.text = data.Star.ToString();
        }
    }




    /// <summary>
    /// Formation grid for the tower mode that lists only cards of allowed professions and edits a
    /// temporary lineup array.
    /// </summary>
    public class UiQianCengGrid : UIGridBase
    {
        const PanelID id = PanelID.GridQianCengTa;

        /// <summary>
        /// Profession ids allowed for this tower run, copied from Tower.OnlyProf in initCardList;
        /// used both by the list filter and by the tab guard.
        /// </summary>
        List<int> OnlyType;

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridQianCengTa;
        }

        protected override void initCardList()
        {
            isShowTuiJian = false;
            // God cards are copied unfiltered; only regular cards are filtered by profession.
            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>();

            OnlyType = new List<int>(UserData.me.player.Tower.OnlyProf);
            var cards = Singleton<CardList>.me.cards;
            for (int i = 0; i < cards.Count; i++)
            {
                if (OnlyType.Contains(cards[i].data.CardProf))
                {
                    pListAllCards.Add(cards[i]);
                }
            }
           
            pListAllCards.Sort(Utils.CompareByHeroCards);
            // Works on a copy of the saved Embattle, or on seven zeros when none exists, so edits
            // here do not change the Tower data directly; the seven entries are six hero slots
            // plus index 6.
            GameData.Ins.m_gridTempArr = (UserData.me.player.Tower.Embattle == null ? new int[7] : UserData.me.player.Tower.Embattle.Clone() as int[]);
            // Saved heroes whose profession is not allowed are cleared from slots 0 to 5; index 6
            // is not checked.
            for (int i = 0; i < 6; i++)
            {
                if (GameData.Ins.m_gridTempArr[i] != 0)
                {
                    CardTableData cardData = Singleton<Table<CardTableData>>.me.GetById(GameData.Ins.m_gridTempArr[i]);
                    if (!OnlyType.Contains(cardData.CardProf))
                    {
                        GameData.Ins.m_gridTempArr[i] = 0;
                    }
                }
            }
        }
        
        public override void onLeftTabClick(GameObject go)
        {
            _taskLeftBtn = go.GetComponent<GridLeftBtn>();
            // Tab id 0 is always allowed; any other tab must match an allowed profession, or a tip
            // is shown and the tab does not change.
            if (!OnlyType.Contains(_taskLeftBtn.id)&& _taskLeftBtn.id != 0)
            {
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name1073), ErrorID.Def);
                return;
            }
            // Clears the remembered item and the scroll position before the list is refreshed for
            // the new tab.
            m_itemGo = null;
            m_scrollView.ResetPosition();
            updateLeftBtnState(_taskLeftBtn.id);

        }

        protected override void InitGridItems(bool isShowLock = false)
        {
            // Builds the six hero slots at 0.7 scale, 10 units above each marker in UpGridCardPos.
            for (int i = 0; i < 6; i++)
            {
                GameObject item = PanelTools.AddChild(m_gridUpCardParent, m_prefab_0);
                item.name = "herocard" + i;
                item.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                item.transform.localPosition = UpGridCardPos[i].transform.localPosition + new Vector3(0, 10, 0);              
                UIGrid1Item itemPrefab = item.GetComponent<UIGrid1Item>();
                itemPrefab.ResetForDrag();
                // Slots 0 to 2 always accept drops; slots 3 to 5 accept them only when isShowLock
                // is false.
                if (i > 2)
                {
                    if (!isShowLock)
                    {
                        item.AddComponent<ExampleDragDropSurface>();
                    }
                }
                else
                {
                    item.AddComponent<ExampleDragDropSurface>();
                }
                UiGridDragDropItem itemDrap = item.AddComponent<UiGridDragDropItem>();
                // Dragging from a slot drags a clone.
                itemDrap.cloneOnDrag = true;
                UpGridCard.Add(item);

                UIEventListener.Get(item).onClick = ChangeTabToHero;
            }
        }


        protected override void updateLeftBtnState(int id)
        {
            // Springs the scroll view to a fixed position before the base class updates the tab
            // state.
            SpringPanel.Begin(m_scrollView.gameObject, new Vector3(-34, -173, 0), 8);
            base.updateLeftBtnState(id);
        }

        protected override void Additem(Card pCard, int index)
        {
            GameObject item = PanelTools.AddChild(m_scrollGrid, m_prefab_0);
            item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // Three columns 110 apart and rows 149 apart: index 4 sits in column 1, row 1, at
            // (170, -99).
            item.transform.localPosition = new Vector3(60 + 110 * (index % 3), 50 - 149 * (index / 3));
            item.name = "UiGridItem_" + pCard.data.Id;
            item.AddComponent<UIDragScrollView>();
            UIGrid1Item uigrid1Item = item.GetComponent<UIGrid1Item>();
            uigrid1Item.InitData(pCard, OnClickCard);

            uigrid1Item.SetShow(pCard, false, false, true);
            uigrid1Item.SetShowForQianCengTa(pCard, false);
            // Marks the item as in battle when its card is already in the lineup.
            uigrid1Item.SetCLickBattle(getIsExsit(pCard.data.Id));

            // Keyed by card data id so later handlers can find the list item for a card.
            AllCreateItem[pCard.data.Id] = item;
        }

        protected override void OnClickCard(GameObject go,int id,bool isDead,bool isBattle)
        {
            UIGrid1Item itemBtn = go.GetComponent<UIGrid1Item>();
            // Dead cards cannot be placed; mounts and heroes get different tips.
            if (isDead)
            {
                if (itemBtn.Card.data.Type == (int)CardType.Mount)
                {
                    GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name157), 2);
                }
                else
                {
                    GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name158), 2);
                }
                return;
            }
            
            int[] arr = null;
            arr = GameData.Ins.m_gridTempArr;
            if (!itemBtn.IsBattle)
            {
                // A mount always goes to index 6 and replaces any earlier one, so every list
                // item's battle mark is cleared before the new one is marked.
                if (itemBtn.Card.data.Type == (int)CardType.Mount)
                {
                    foreach (var pair in AllCreateItem)
                    {
                        pair.Value.GetComponent<UIGrid1Item>().SetCLickBattle(false);
                    }
                    arr[6] = itemBtn.Card.card.Id;
                    itemBtn.SetCLickBattle(true);
                    UpdateInstanceUpGridHero();
                    return;
                }


                // Counts the occupied hero slots; a sixth hero is refused, so clicking fills at
                // most five of the six slots.
                int heroNum = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (arr[i] != 0)
                    {
                        heroNum++;
                    }
                }

                if (heroNum >= 5)
                {
                    GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name155), 2);
                    return;
                }

                // The card goes into the first slot for which GetSingleCard returns null, and only
                // that one.
                for (int i = 0; i < 6; i++)
                {
                    Card newCard = Singleton<CardList>.me.GetSingleCard(arr[i]);
                    if (newCard == null)
                    {
                        newCard = itemBtn.Card;
                        arr[i] = newCard.card.Id;
                        itemBtn.SetCLickBattle(true);
                        UpdateInstanceUpGridHero();
                        break;
                    }
                }
            }
            else
            {
                // Clicking a card already in the lineup removes it: the upper slot showing that
                // card is emptied, and its index in the array, taken from the slot's id, is set to
                // zero.
                int id2 = 0;
                SLG.EventArgs args = null;
                id2 = itemBtn.Card.data.Id;
                args = new SLG.EventArgs(id2);
                args.m_type = itemBtn.Card.data.Type;
                for (int i = 0; i < 7; i++)
                {
                    if (i == 6)
                    {
                        if (UpGridCard[i].GetComponent<UIGrid1Item>().Card != null && UpGridCard[i].GetComponent<UIGrid1Item>().Card.card.Id == id2)
                        {
                            UpGridCard[i].GetComponent<UIGrid1Item>().Card = null;
                            arr[UpGridCard[i].GetComponent<UIGrid1Item>().id] = 0;
                            break;
                        }
                    }
                    else if (UpGridCard[i].GetComponent<UIGrid1Item>().Card != null && UpGridCard[i].GetComponent<UIGrid1Item>().Card.card.Id == id2)
                    {
                        UpGridCard[i].GetComponent<UIGrid1Item>().Card = null;
                        arr[UpGridCard[i].GetComponent<UIGrid1Item>().id] = 0;
                        break;
                    }
                }
                // GridDragDrop listeners receive the card's data id and type so they can redraw.
                GlobalEventSet.FireEvent(eEventType.GridDragDrop, args);
            }
        }

        /// <summary>
        /// Redraws the seven upper slots from m_gridTempArr after recomputing power; each slot's id
        /// is set to its index, which later removals use to clear the array.
        /// </summary>
        protected override void UpdateInstanceUpGridHero()
        {
            UpdatePower();
            for (int i = 0; i < 7; i++)
            {
                int id = GameData.Ins.m_gridTempArr[i];
                if (i == 6)
                {
                    UpGridCard[i].GetComponent<UIGrid1Item>().id = i;
                    // Slot 6 is looked up as a god card and drawn through InitUpGrid.
                    InitUpGrid(Singleton<CardList>.me.GetSingleGodCard(id), UpGridCard[i]);
                }
                else
                {
                    UpGridCard[i].GetComponent<UIGrid1Item>().id = i;
                    UIGrid1Item itemBtn = UpGridCard[i].GetComponent<UIGrid1Item>();
                    if (id != 0)
                    {
                        // Only filled hero slots can be dragged.
                        UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = true;
                        Card nCard = Singleton<CardList>.me.GetSingleCard(id);
                        itemBtn.InitData(nCard, null);
                        itemBtn.Card = nCard;
                        itemBtn.SetShow(nCard, isShowTuiJian);
                        itemBtn.SetShowForQianCengTa(nCard, false);
                    }
                    else
                    {
                        UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                        itemBtn.ResetForDrag();
                    }
                    // Battle marks on the upper hero slots are always cleared.
                    itemBtn.SetCLickBattle(false);
                }
            }
        }

        
        /// <summary>
        /// Draws one upper slot; the id == 6 flag is passed to SetShow and ResetForDrag so slot 6
        /// is drawn differently.
        /// </summary>
        protected override void InitUpGrid(Card gridCard, GameObject go)
        {
            UIGrid1Item itemBtn = go.GetComponent<UIGrid1Item>();
            
            if (gridCard != null)
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = true;
                itemBtn.Card = gridCard;
                itemBtn.Type = gridCard.data.Type;
                itemBtn.SetShow(gridCard, isShowTuiJian, itemBtn.id == 6);
            }
            else
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                itemBtn.ResetForDrag(itemBtn.id == 6);
            }
        }

        protected override bool OnGridDrogLaterUpdate(SLG.EventArgs msg)
        {
            if (IsVisible())
            {
                // A positive m_obj is a card id: the view switches to that card's tab when it
                // differs from the current one, otherwise the slots are redrawn in place; the
                // matching list item then loses its battle mark.
                if ((int)msg.m_obj > 0)
                {
                    if (msg.m_type != m_currentTabType)
                    {
                        updateBtnState(msg.m_type - 1);
                    }
                    else
                    {
                        UpdateInstanceUpGridHero();
                    }

                    foreach (var pair in AllCreateItem)
                    {
                        GameObject itemObj = pair.Value;
                        UIGrid1Item item1 = itemObj.GetComponent<UIGrid1Item>();
                        if (item1.Card.data.Id == (int)msg.m_obj)
                        {
                            item1.SetCLickBattle(false);
                        }
                    }
                }
                else
                {
                    UpdateInstanceUpGridHero();
                }

                // Returns true whether or not the panel is visible.
                return true;
            }

            return true;
        }
    }
}
