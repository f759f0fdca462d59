/*
 * Runs a panel where the player picks up to three cards into the Kof ReadyCards slots, where a
 * value of 0 marks an empty slot. Initimp finds the widgets, wires the five filter tabs, records
 * the three slot anchors and subscribes to GridDragDrop, so it must run before onShow. onShow
 * builds three slot card objects and fills the scroll list from pooled items through
 * updateLeftBtnState and Additem. Clicking a list card writes its id into the first free slot or
 * clears it again, and then ShowUpGridHero and UpdateGridInfo redraw the slots and their labels.
 * UpGridCard and m_sUpGridHero use the same index as ReadyCards, while AllCreateItem maps card
 * data Ids to list items.
 */
using System.Collections.Generic;

using UnityEngine;

using Client.Data;
using Common;
using SLG;

namespace UI
{

    public class UIGridKOF : PanelBase
    {

        private const PanelID id = PanelID.GridKofGrid;

        private UIScrollView m_scrollView;

        private GameObject m_scrollGrid;

        private GameObject m_gridUpCardParent;

        private GameObject m_prefabItem;

        private System.Collections.Generic.List<GameObject> UpGridCard;

        private System.Collections.Generic.List<GameObject> UpGridCardPos;

        /// <summary>
        /// Filter tabs in a fixed order; each array index becomes the button's id, where 0 shows
        /// every card and 1 to 4 filter by CardProf.
        /// </summary>
        private GridLeftBtn[] mLeftBtnList = new GridLeftBtn[5];

        private GameObject[] mCardProBg = new GameObject[6];

        /// <summary>
        /// Holds the tab id plus one so it can be compared directly with an event's m_type in
        /// OnGridDrogLaterUpdate.
        /// </summary>
        private int m_currentTabType;

        /// <summary>
        /// Scroll list items keyed by card data Id; cleared on every list rebuild, and a repeated
        /// Id overwrites the earlier entry.
        /// </summary>
        protected System.Collections.Generic.Dictionary<int, GameObject> AllCreateItem = new System.Collections.Generic.Dictionary<int, GameObject>();

        /// <summary>
        /// Label group paths for slots 0 to 2, in the same order as ReadyCards and UpGridCard.
        /// </summary>
        private string[] m_sUpGridHero = new string[] { "1st/ShangZhen", "2nd/ShangZhen", "3rd/ShangZhen" };

        public GameObject m_close_Btn;

        /// <summary>
        /// The first list item built whose card is not already in a slot; reset to null before each
        /// rebuild.
        /// </summary>
        public GameObject m_itemGo;

        private GameObject pDragContain;

        private UILabel m_lUpGridCardNum;

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridKofGrid;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            // The same prefab serves both the slot cards in onShow and the pooled list items in
            // Additem.
            this.m_prefabItem = prefabs[1];
            this.m_clostBtn = PanelTools.Find(this.Root, "AnchorTopLeft/ButtonBack");
            this.m_scrollView = PanelTools.Find<UIScrollView>(this.Root, "ScrollViewBody/ScrollView");
            this.m_scrollGrid = PanelTools.FindChild(this.m_scrollView.gameObject, "Grid");
            this.m_lUpGridCardNum = PanelTools.FindChild<UILabel>(this.Root, "ShangZhenShu");
            this.m_gridUpCardParent = PanelTools.FindChild(this.Root, "UpGridPos");
            this.pDragContain = PanelTools.FindChild(this.Root, "DragAndDropPanel");
            UIEventListener oneNumListener = UIEventListener.Get(PanelTools.FindChild(this.Root, "OneNum"));
            oneNumListener.onClick = new UIEventListener.VoidDelegate(this.OnOneNumClickHandle);
            GameObject gameObject = PanelTools.FindChild(this.Root, "Tab");
            this.mLeftBtnList[0] = PanelTools.FindChild(gameObject, "QuanBu").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[1] = PanelTools.FindChild(gameObject, "JianShi").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[2] = PanelTools.FindChild(gameObject, "MoFaShi").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[3] = PanelTools.FindChild(gameObject, "GeDouJia").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[4] = PanelTools.FindChild(gameObject, "NengLiZhe").AddComponent<GridLeftBtn>();
            // Only the first tab starts highlighted, and every tab routes its clicks to
            // onLeftTabClick.
            for (int i = 0; i < this.mLeftBtnList.Length; i++)
            {
                this.mLeftBtnList[i].id = i;
                if (i == 0)
                {
                    this.mLeftBtnList[i].SetSate(true);
                }
                else
                {
                    this.mLeftBtnList[i].SetSate(false);
                }
                UIEventListener tabListener = UIEventListener.Get(this.mLeftBtnList[i].gameObject);
                tabListener.onClick = new UIEventListener.VoidDelegate(this.onLeftTabClick);
            }
            this.UpGridCard = new System.Collections.Generic.List<GameObject>();
            this.UpGridCardPos = new System.Collections.Generic.List<GameObject>();
            // Anchors GridUpItem1 to GridUpItem3 fill indexes 0 to 2, and onShow copies their
            // positions onto the slot cards.
            for (int i = 1; i <= 3; i++)
            {
                this.UpGridCardPos.Add(PanelTools.FindChild(this.m_gridUpCardParent, "GridUpItem" + i));
            }
            UIEventListener okListener = UIEventListener.Get(PanelTools.FindChild(this.Root, "QueDingButton"));
            okListener.onClick = new UIEventListener.VoidDelegate(this.onOkHandle);
            GlobalEventSet.SubscribeEvent(eEventType.GridDragDrop, new Subscriber(this.OnGridDrogLaterUpdate), -1);
            // The panel stays hidden after setup until it is shown.
            this.SetVisible(false);
        }

        /// <summary>
        /// Hides the panel first and then fires KofAdjustFinish with no argument.
        /// </summary>
        private void onOkHandle(GameObject go)
        {
            this.SetVisible(false);
            GlobalEventSet.FireEvent(eEventType.KofAdjustFinish, null);
        }

        private void OpenCheckGrid(GameObject go)
        {

        }

        protected override void onShow()
        {
            base.onShow();
            DataMgr.DataManager.getGridData().m_gridType = Client.Data.GridType.KOFGrid;
            // Sorts the shared card list in place, so both the all-cards tab order and the grid
            // indexes follow this comparator.
            Singleton<CardList>.me.cards.Sort(new System.Comparison<Card>(Utils.CompareByHeroCards));
            Singleton<GameUIManager>.me.SetUIPanelDepth(this.m_scrollView.gameObject);
            Singleton<GameUIManager>.me.SetUIPanelDepth(this.pDragContain);
            ParameterDef.RemoveChildrenNodes(this.pDragContain);
            // Destroys the slot cards from the previous show before building new ones, so repeated
            // shows do not stack duplicates.
            PanelTools.DestroyGameObject(this.UpGridCard);
            this.UpGridCard.Clear();
            for (int i = 0; i < 3; i++)
            {
                GameObject gameObject = PanelTools.AddChild(this.m_gridUpCardParent, this.m_prefabItem);
                gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                gameObject.name = "herocard" + i;
                gameObject.transform.localPosition = this.UpGridCardPos[i].transform.localPosition;
                UIGrid1Item component = gameObject.GetComponent<UIGrid1Item>();
                component.ResetForDrag(false);
                component.SetCLickBattle(false);
                gameObject.AddComponent<ExampleDragDropSurface>();
                UiKofGridDragDropItem dragDropItem = gameObject.AddComponent<UiKofGridDragDropItem>();
                // Slot cards are dragged as clones, which leaves the original in its slot while
                // dragging.
                dragDropItem.cloneOnDrag = true;
                this.UpGridCard.Add(gameObject);
                UIEventListener cardListener = UIEventListener.Get(gameObject);
                // Clicking a slot card switches the list back to the all-cards tab.
                cardListener.onClick = new UIEventListener.VoidDelegate(this.ChangeTabToHero);
            }
            // Sets m_currentTabType to 1, rebuilds the full list, and then UpdateGridInfo fills
            // the labels from the slot cards just set.
            this.updateBtnState(0);
            this.UpdateGridInfo();
        }

        /// <summary>
        /// Shows one label group per filled slot and fills in the name and Fp value from that slot
        /// card's Card. It therefore needs ShowUpGridHero to have run first. For example,
        /// ReadyCards {5, 0, 9} shows groups 1 and 3, hides group 2 and sets the count to "2/3".
        /// </summary>
        private void UpdateGridInfo()
        {
            int num = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Singleton<UserData>.me.player.Kof.ReadyCards[i] != 0)
                {
                    PanelTools.Find(this.Root, this.m_sUpGridHero[i]).SetActive(true);
                    num++;
                    Card card = this.UpGridCard[i].GetComponent<UIGrid1Item>().Card;
                    PanelTools.Find<UILabel>(this.Root, this.m_sUpGridHero[i] + "/FpName/Name").text = card.data.CardName;
                    PanelTools.Find<UILabel>(this.Root, this.m_sUpGridHero[i] + "/FpName/ZhanDouLiZhi").text = card.card.Fp.ToString();
                }
                else
                {
                    PanelTools.Find(this.Root, this.m_sUpGridHero[i]).SetActive(false);
                }
            }
            this.m_lUpGridCardNum.text = num + "/3";
        }

        private void ChangeTabToHero(GameObject go)
        {
            this.updateLeftBtnState(0);
        }

        private void onLeftTabClick(GameObject go)
        {
            // Scrolls the list back to the top before it is rebuilt for the new tab.
            this.m_scrollView.ResetPosition();
            this.m_itemGo = null;
            GridLeftBtn component = go.GetComponent<GridLeftBtn>();
            this.updateLeftBtnState(component.id);
        }

        /// <summary>
        /// The id is only stored as id + 1 in m_currentTabType; the list itself is always rebuilt
        /// with tab 0. For example, an event type of 3 leads to updateBtnState(2), so
        /// m_currentTabType becomes 3.
        /// </summary>
        public void updateBtnState(int id)
        {
            this.m_scrollView.ResetPosition();
            this.m_currentTabType = id + 1;
            this.updateLeftBtnState(0);
            this.ShowUpGridHero();
        }

        private void updateLeftBtnState(int id)
        {
            // Highlights only the button whose id matches.
            for (int i = 0; i < 5; i++)
            {
                if (this.mLeftBtnList[i].id == id)
                {
                    this.mLeftBtnList[i].SetSate(true);
                }
                else
                {
                    this.mLeftBtnList[i].SetSate(false);
                }
            }
            // Returns all pooled items before the rebuild, so Additem can reuse them through
            // getPoolItem.
            Singleton<ObjectsPoolMgr>.me.RevoveryToPool();
            this.AllCreateItem.Clear();
            this.m_itemGo = null;
            if (id == 0)
            {
                for (int j = 0; j < Singleton<CardList>.me.cards.Count; j++)
                {
                    Card card = Singleton<CardList>.me.cards[j];
                    this.Additem(card, j);
                }
            }
            else
            {
                // The filtered branch counts matches up from 0, so matching cards pack into the
                // grid without gaps. The all-cards branch instead uses each card's position in the
                // full list.
                int num = -1;
                for (int i = 0; i < Singleton<CardList>.me.cards.Count; i++)
                {
                    if (id == Singleton<CardList>.me.cards[i].data.CardProf)
                    {
                        Card card2 = Singleton<CardList>.me.cards[i];
                        num++;
                        this.Additem(card2, num);
                    }
                }
            }
            this.ShowUpGridHero();
        }

        /// <summary>
        /// Takes an item from the pool, parents it under the grid and binds it to the card. The
        /// item is marked as in battle when the card's data Id appears in ReadyCards.
        /// </summary>
        private void Additem(Card pCard, int index)
        {
            GameObject gameObject = Singleton<ObjectsPoolMgr>.me.getPoolItem(this.m_prefabItem);
            gameObject.transform.parent = this.m_scrollGrid.transform;
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            // Lays items out in three columns 130 units apart. For example, index 4 goes to column
            // 1, row 1, which is position (130, -130).
            gameObject.transform.localPosition = new Vector3((float)(130 * (index % 3)), (float)(-130 * (index / 3)), 0f);
            gameObject.name = "UiGridItem_" + pCard.data.Id;
            // Pooled items can come back already carrying UIDragScrollView, so it is only added
            // once.
            if (gameObject.GetComponent<UIDragScrollView>() == null)
            {
                gameObject.AddComponent<UIDragScrollView>();
            }
            UIGrid1Item component = gameObject.GetComponent<UIGrid1Item>();
            component.id = index;
            if (!this.getIsExsit(pCard.data.Id) && this.m_itemGo == null)
            {
                this.m_itemGo = gameObject;
            }
            component.InitData(pCard, new UIGrid1Item.ClickDelegate(this.OnClickCard));
            component.SetCLickBattle(this.getIsExsit(pCard.data.Id));
            component.SetShow(pCard, false, false, true);
            this.AllCreateItem[pCard.data.Id] = gameObject;
        }

        /// <summary>
        /// A card not in battle is placed into the first empty slot unless all three are filled, in
        /// which case a tip is shown and the method returns before UpdateGridInfo. A card already
        /// in battle is removed from the slot whose card Id matches its data Id, and then
        /// GridDragDrop is fired.
        /// </summary>
        private void OnClickCard(GameObject go, int id, bool isDead, bool isBattle)
        {
            UIGrid1Item component = go.GetComponent<UIGrid1Item>();
            if (!component.IsBattle)
            {
                // Counts the filled slots; for example, ReadyCards {5, 7, 9} gives 3, which blocks
                // the add.
                int num = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (Singleton<UserData>.me.player.Kof.ReadyCards[i] != 0)
                    {
                        num++;
                    }
                }
                if (num >= 3)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name689));
                    return;
                }
                for (int i = 0; i < 3; i++)
                {
                    if (Singleton<UserData>.me.player.Kof.ReadyCards[i] == 0)
                    {
                        Card card = component.Card;
                        component.Type = component.Card.data.Type;
                        // ReadyCards stores card.card.Id, which is the value UpdateUpGridHero
                        // passes to GetSingleCard.
                        Singleton<UserData>.me.player.Kof.ReadyCards[i] = card.card.Id;
                        component.SetCLickBattle(true);
                        this.ShowUpGridHero();
                        break;
                    }
                }
            }
            else
            {
                int id2 = 0;
                EventArgs arg = null;
                id2 = component.Card.data.Id;
                // The event carries the card's data Id and type. This panel's own
                // OnGridDrogLaterUpdate handler uses them to refresh the list and the slots.
                arg = new EventArgs(id2);
                arg.m_type = component.Card.data.Type;
                for (int j = 0; j < 3; j++)
                {
                    if (this.UpGridCard[j].GetComponent<UIGrid1Item>().Card != null && this.UpGridCard[j].GetComponent<UIGrid1Item>().Card.card.Id == id2)
                    {
                        // Clears the slot's Card as well as the ReadyCards entry, so the slot
                        // redraw sees it as empty.
                        this.UpGridCard[j].GetComponent<UIGrid1Item>().Card = null;
                        Singleton<UserData>.me.player.Kof.ReadyCards[j] = 0;
                        break;
                    }
                }
                GlobalEventSet.FireEvent(eEventType.GridDragDrop, arg);
            }
            this.UpdateGridInfo();
        }

        private void ShowUpGridHero()
        {
            this.UpdateUpGridHero();
        }

        /// <summary>
        /// Redraws each slot from ReadyCards. A non-zero id is looked up through GetSingleCard and
        /// shown; a zero empties the slot.
        /// </summary>
        private void UpdateUpGridHero()
        {
            for (int i = 0; i < 3; i++)
            {
                if (Singleton<UserData>.me.player.Kof.ReadyCards[i] != 0)
                {
                    Card singleCard = Singleton<CardList>.me.GetSingleCard(Singleton<UserData>.me.player.Kof.ReadyCards[i]);
                    this.UpGridCard[i].GetComponent<UIGrid1Item>().id = i;
                    this.InitUpGrid(singleCard, this.UpGridCard[i], true);
                }
                else
                {
                    this.InitUpGrid(null, this.UpGridCard[i], false);
                }
            }
        }

        /// <summary>
        /// A filled slot can be dragged and displays its card and type. An empty slot cannot be
        /// dragged, has its Card set to null and is reset.
        /// </summary>
        private void InitUpGrid(Card gridCard, GameObject go, bool showOrHide)
        {
            UIGrid1Item component = go.GetComponent<UIGrid1Item>();
            if (showOrHide)
            {
                go.GetComponent<UiKofGridDragDropItem>().IsDragDrop = true;
                component.Card = gridCard;
                component.Type = gridCard.data.Type;
                component.SetShow(gridCard, false, false, true);
            }
            else
            {
                go.GetComponent<UiKofGridDragDropItem>().IsDragDrop = false;
                component.Card = null;
                component.ResetForDrag(false);
            }
        }

        /// <summary>
        /// Does nothing while the panel is hidden and always returns true. A positive id switches
        /// the tab state when the event's type differs from m_currentTabType, or otherwise just
        /// redraws the slots. It then clears the battle mark on the list item whose data Id
        /// matches. Any other id only redraws the slots. Labels are refreshed in every visible
        /// case.
        /// </summary>
        private bool OnGridDrogLaterUpdate(EventArgs msg)
        {
            if (base.IsVisible())
            {
                if ((int)msg.m_obj > 0)
                {
                    if (msg.m_type != this.m_currentTabType)
                    {
                        this.updateBtnState(msg.m_type - 1);
                    }
                    else
                    {
                        this.ShowUpGridHero();
                    }
                    foreach (KeyValuePair<int, GameObject> current in this.AllCreateItem)
                    {
                        GameObject value = current.Value;
                        UIGrid1Item item = value.GetComponent<UIGrid1Item>();
                        if (item.Card.data.Id == (int)msg.m_obj)
                        {
                            item.SetCLickBattle(false);
                        }
                    }
                }
                else
                {
                    this.ShowUpGridHero();
                }
                this.UpdateGridInfo();
            }
            return true;
        }

        /// <summary>
        /// Linear check over the three slots; a cardId of 0 returns true whenever any slot is
        /// empty.
        /// </summary>
        private bool getIsExsit(int cardId)
        {
            for (int i = 0; i < 3; i++)
            {
                if (Singleton<UserData>.me.player.Kof.ReadyCards[i] == cardId)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            this.SetVisible(false);
        }

        /// <summary>
        /// Empties every filled slot and removes its list mark, then fills the slots from
        /// GetOneCardIdsForKOf. Entry i of that array goes into slot i, and a zero entry leaves
        /// that slot empty. The method ends by redrawing the slots and the labels.
        /// </summary>
        private void OnOneNumClickHandle(GameObject go)
        {

            for (int i = 0; i < Singleton<UserData>.me.player.Kof.ReadyCards.Length; i++)
            {
                if (Singleton<UserData>.me.player.Kof.ReadyCards[i] != 0)
                {
                    if (AllCreateItem.ContainsKey(Singleton<UserData>.me.player.Kof.ReadyCards[i]))
                    {
                        AllCreateItem[Singleton<UserData>.me.player.Kof.ReadyCards[i]].GetComponent<UIGrid1Item>().SetCLickBattle(false);
                    }
                    UIGrid1Item comp = this.UpGridCard[i].GetComponent<UIGrid1Item>();
                    comp.Card = null;
                    Singleton<UserData>.me.player.Kof.ReadyCards[i] = 0;
                }
            }
            // The ids are taken from the sorted shared card list.
            int[] oneArr = DataMgr.DataManager.getGridData().GetOneCardIdsForKOf(Singleton<CardList>.me.cards);
            for (int i = 0; i < oneArr.Length; i++)
            {
                if (oneArr[i] != 0)
                {
                    if (AllCreateItem.ContainsKey(oneArr[i]))
                    {
                        AllCreateItem[oneArr[i]].GetComponent<UIGrid1Item>().SetCLickBattle(true);
                    }
                    UIGrid1Item comp = this.UpGridCard[i].GetComponent<UIGrid1Item>();
                    comp.Card = Singleton<CardList>.me.GetSingleCard(oneArr[i]);
                    Singleton<UserData>.me.player.Kof.ReadyCards[i] = oneArr[i];
                }
            }

            this.ShowUpGridHero();
            this.UpdateGridInfo();
        }
    }
}
