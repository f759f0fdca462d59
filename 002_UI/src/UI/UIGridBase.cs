/*
 * Base panel for building a battle team: six hero slots and one god slot sit above a scrollable
 * card list that can be filtered by class. Initimp binds widgets and handlers once. onShow then
 * rebuilds the seven slot objects, lets the subclass fill pListAllCards and pListAllGodCards
 * through initCardList, and selects the first tab, which rebuilds the list and redraws the slots.
 * The team lives in the shared array GameData.Ins.m_gridTempArr: indices 0 to 5 are hero slots,
 * index 6 is the god slot, and 0 marks an empty slot. Card clicks, drag-drop events and the
 * one-click fill all write that array and then call UpdateInstanceUpGridHero to redraw the slots
 * and recompute power.
 */
using System;
using System.Collections.Generic;

using SLG;
using Client.Data;
using UnityEngine;
using Facebook.Unity;

namespace UI
{
    /// <summary>
    /// Subclasses must implement initCardList, and it has to fill the two card lists before onShow
    /// selects the first tab. They can also override the virtual hooks to change the buttons, slot
    /// locks and the panel opened next.
    /// </summary>
    public abstract class UIGridBase : PanelBase
    {
        //--------prefab----------
        protected GameObject m_prefab_0;

        /** Label战力 */
        private UILabel PowerLb;
        /** scrollview */
        protected UIScrollView m_scrollView;
        /// <summary>
        /// Parent of the list item cards. Additem sets each child's position itself from its index.
        /// </summary>
        protected GameObject m_scrollGrid;
        /// <summary>
        /// Grandparent of the scroll view, so slot cards created under it sit outside the scrolling
        /// region and stay put when the list scrolls.
        /// </summary>
        protected GameObject m_gridUpCardParent;
        /**	"神兽"的未开放标志 */
        private GameObject pSuoObj;
        private GameObject pGodBigSuoObj;
        /**  没有任何加成时遮住加成显示的锁 */
        private GameObject pBackSuoObj;
        /**  拖动列表的UI面板 */
        protected GameObject pDragContain;

        protected GameObject m_BtnNext;
        protected GameObject m_BtnSave;

        /// <summary>
        /// Passed straight to UIGrid1Item.SetShow for every list item. Subclasses may switch it on.
        /// </summary>
        protected bool isShowTuiJian = false;

        /** 神兽格子的位置 */
        private GameObject UpGridGodPos;

        /// <summary>
        /// Button id plus one, compared with CardType values: tab button 0 maps to the hero type
        /// and tab button 1 to the god type.
        /// </summary>
        protected int m_currentTabType;
        /** 选中的tab按钮 */
        protected GridTabBtn _taskBtn;
        protected GridLeftBtn _taskLeftBtn;

        ///设置阵法
        protected GameObject objYiJian;
    
        /// <summary>
        /// First list item whose card is not yet in the team, kept for guidance. It is cleared
        /// before every list rebuild.
        /// </summary>
        public GameObject m_itemGo;

        // ///英雄攻击力强化
        protected GameObject objAttackUp;
        protected GameObject objAttackUpButton;
        private UILabel labelAttackUp;

        // 当前大tab的索引
        private int                 m_currentBigTabIndex = 0;
        // 当前小tab的索引
        private int                 m_currentLittleTabIndex = 0;
        /** 增益表 */
        private TalentUpData mTalentUpData = null;

        /// <summary>
        /// 请求数据
        /// </summary>
        protected abstract void initCardList();
  
        /// <summary>
        /// 显示的所有卡牌
        /// </summary>
        protected List<Client.Data.Card> pListAllCards = new List<Client.Data.Card>();
        /// <summary>
        /// 显示的神兽卡牌
        /// </summary>
        protected List<Client.Data.Card> pListAllGodCards = new List<Client.Data.Card>();
        
        /// <summary>
        /// Three labels for the god card's talent bonus lines, filled in order by UpdatePower.
        /// </summary>
        UILabel[] JCshuxing = new UILabel[3];
        /// <summary>
        /// 选择tab的形象标识
        /// </summary>
        protected GridTabBtn[] mBtnList = new GridTabBtn[2];
        /// <summary>
        /// 右侧按钮按钮列表（分类）
        /// </summary>
        private GridLeftBtn[] mLeftBtnList = new GridLeftBtn[5];

        /// <summary>
        /// 设置出征队伍正常情况下的6个页面位置
        /// </summary>
        protected GameObject[] UpGridCardPos = new GameObject[6];
        /// <summary>
        /// Seven slot objects whose indices match m_gridTempArr: 0 to 5 are hero cards cloned by
        /// InitGridItems, and 6 is the scene's god slot object appended by InitTabsShow.
        /// </summary>
        protected List<GameObject> UpGridCard = new List<GameObject>();
        /// <summary>
        /// 创建神将的list
        /// </summary>
        protected Dictionary<int, GameObject> AllCreateItem = new Dictionary<int, GameObject>();
        // 过滤用
        private List<string>        proStr = new List<string>();

        /// <summary>
        /// Runs once per panel. prefabs[1] is the card prefab used both for slot cards and for list
        /// items.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            //--------获取prefab----------
            m_prefab_0 = prefabs[1];

            //-------获取GameObject-----------
            //返回按钮
            this.m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/Button_Back");

            //战力
            PowerLb = PanelTools.FindChild<UILabel>(Root, "powerLabel");
        
            m_scrollView = PanelTools.Find<UIScrollView>(Root, "ContentList/ScrollViewList/Scroll View");
            m_scrollGrid = PanelTools.Find(Root, "ContentList/ScrollViewList/Scroll View/grid");
            this.m_gridUpCardParent = this.m_scrollView.transform.parent.parent.gameObject;
        
            // 编队--查看队友
            this.m_BtnNext = PanelTools.FindChild(Root, "StartBattle");
            this.m_BtnSave = PanelTools.FindChild(Root, "QueDingButton");

            // ///英雄攻击力强化
            this.objAttackUp = PanelTools.FindChild(Root, "UiAttackUp");
            this.objAttackUpButton = PanelTools.FindChild(Root, "GongJiQiangHua");
            this.labelAttackUp = PanelTools.Find<UILabel>(Root, "GongJiQiangHua/Label");

            this.pSuoObj = PanelTools.Find(Root, "Tab/ShenShou/Suo");
            this.pBackSuoObj = PanelTools.FindChild(Root, "BackLock");

            this.pDragContain = PanelTools.FindChild(Root, "DragAndDropPanel");

            for (int i = 0; i < 3; i++)
            {
                // Label1 to Label3 under the god slot become JCshuxing[0] to JCshuxing[2].
                JCshuxing[i] = PanelTools.Find<UILabel>(Root, "ContentList/ZhaoHuanGridUpItem/JiaChengShuXing/Label" + (i + 1));
            }

            this.objYiJian = PanelTools.FindChild(Root, "OneNum");
            UIEventListener.Get(this.objYiJian).onClick = this.OnOneNumClickHandle;

            this.mBtnList[0] = PanelTools.Find(Root, "Tab/YingXiong").AddComponent<GridTabBtn>();
            this.mBtnList[1] = PanelTools.Find(Root, "Tab/ShenShou").AddComponent<GridTabBtn>();

            this.mLeftBtnList[0] = PanelTools.Find(Root, "Tab/QuanBu").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[1] = PanelTools.Find(Root, "Tab/JianShi").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[2] = PanelTools.Find(Root, "Tab/MoFaShi").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[3] = PanelTools.Find(Root, "Tab/GeDouJia").AddComponent<GridLeftBtn>();
            this.mLeftBtnList[4] = PanelTools.Find(Root, "Tab/NengLiZhe").AddComponent<GridLeftBtn>();

            for (int i = 0; i < 2; i ++)
            {
                // The id doubles as the tab index. updateBtnState marks the selected button by
                // comparing against it.
                this.mBtnList[i].id = i;
                UIEventListener.Get(this.mBtnList[i].gameObject).onClick = this.OnTabClick;
            }

            for (int i = 0; i < this.mLeftBtnList.Length; i ++)
            {
                // Ids 0 to 4 are the filter values: 0 shows all cards, and any other id is
                // compared with a card's CardProf in updateLeftBtnState.
                this.mLeftBtnList[i].id = i;
                UIEventListener.Get(this.mLeftBtnList[i].gameObject).onClick = this.onLeftTabClick;
            }
        
            for (int i = 0; i < 6; i ++)
            {
                // GridUpItem0 to GridUpItem5 only supply positions. InitGridItems creates the real
                // slot cards at their local positions.
                UpGridCardPos[i] = PanelTools.Find(Root, "ContentList/GridUpItem" + i);
            }
            UpGridGodPos = PanelTools.Find(Root, "ContentList/ZhaoHuanGridUpItem");
            pGodBigSuoObj = PanelTools.FindChild(UpGridGodPos, "Suo");

            // Clicking the god slot switches to the god tab, the counterpart of ChangeTabToHero on
            // the hero slots.
            UIEventListener.Get(UpGridGodPos).onClick = this.ChangeTabToGod;

            UIEventListener.Get(this.objAttackUpButton).onClick = this.AttackUpClickHandle;
            UIEventListener.Get(PanelTools.Find(Root, "UiAttackUp/Cancel")).onClick = this.CancelAttackUpClickHandle;
            UIEventListener.Get(PanelTools.Find(Root, "UiAttackUp/ZiDongTiaoZhan")).onClick = this.AttackUpHandle;

            // OnGridDrogLaterUpdate checks IsVisible itself, so events fired while this panel is
            // hidden change nothing.
            SLG.GlobalEventSet.SubscribeEvent(SLG.eEventType.GridDragDrop, OnGridDrogLaterUpdate, -1);

            this.SetVisible(false);

        }

        /// <summary>
        /// 控制开始战斗按钮是否显示
        /// </summary>
        protected virtual void InitNextBtnShow()
        {
        
            // Re-registered on every show, which replaces the previous handler, so repeated shows
            // never stack clicks.
            UIEventListener.Get(PanelTools.FindChild(Root, "StartBattle")).onClick = OnBattleHandle;
            m_BtnNext.SetActive(true);
            m_BtnSave.SetActive(false);
        }
    
        protected virtual void ToNextPanel()
        {
            SetVisible(false);
            // Hides this panel first and then asks the game to switch to the enemy check panel.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridEnemyCheck);
        }

        //	点击这个页面的大类选项卡
        public virtual void OnTabClick(GameObject go)
        {
            this._taskBtn = go.GetComponent<GridTabBtn>();

            // 如果nID是神将 且神将没开放
            if (_taskBtn.id == 1 && !Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodSystemOpen, true)) {
                return;
            }

            this.updateBtnState(this._taskBtn.id);
        }

        //	点击这个页面的小类选项卡
        public virtual void onLeftTabClick(GameObject go)
        {
            // The guidance target and scroll offset are reset before the list is rebuilt for the
            // new filter.
            this.m_itemGo = null;
            this.m_scrollView.ResetPosition();
            this._taskLeftBtn = go.GetComponent<GridLeftBtn>();

            this.updateLeftBtnState(this._taskLeftBtn.id);
        
        }

        protected override void onShow()
        {
            base.onShow();
            // mDepthCount is raised once before each of the three depth calls, in this order:
            // scroll view, drag panel, boost popup.
            this.mDepthCount++;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(this.m_scrollView.gameObject);

            this.mDepthCount++;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(this.pDragContain);

            this.mDepthCount++;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(this.objAttackUp.gameObject);
  
            // Both indexes are reset on every show, so the panel always reopens on the first tab
            // and the "all" filter.
            this.m_currentBigTabIndex = 0;
            this.m_currentLittleTabIndex = 0;
            // Order matters. InitTabsShow rebuilds the seven slot objects, initCardList fills the
            // card lists, and updateBtnState(0) needs both to build the list and redraw the slots.
            this.InitTabsShow();
            this.initCardList();
  
            this.updateBtnState(0);
        }
    
        private void InitTabsShow()
        {
            this.InitNextBtnShow();
            this.InitAttackUpShow();

            //----2D-------3D替换-----
            this.mBtnList[0].SetSate(true);
            this.mBtnList[1].SetSate(false);

            // Only filter button 0, "all", starts selected.
            for (int i = 0; i < this.mLeftBtnList.Length; i ++)
            {
                if (i == 0)
                {
                    this.mLeftBtnList[i].SetSate(true);
                }
                else
                {
                    this.mLeftBtnList[i].SetSate(false);
                }
            }
        
            if (UpGridCard.Count > 0)
            {
                // Index 6 is the god slot, a scene object rather than a clone. It is taken out
                // before the rest are destroyed and is added back after InitGridItems. On the
                // first show the list is empty and this step is skipped.
                UpGridCard.RemoveAt(6);
            }
            PanelTools.DestroyGameObject(UpGridCard);
            UpGridCard.Clear();

            // The god tab lock and the god slot lock both show while the player's instance record
            // has no entry under key 10210.
            bool showLock = !Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(10210);
            //没开启神将功能
            SetObjShow(this.pSuoObj, showLock);
            //神将槽显示锁
            SetObjShow(pGodBigSuoObj, showLock); 

            // The bonus cover lock starts hidden. Its visibility is not changed again here.
            SetObjShow(this.pBackSuoObj, false);
            //初始化格子
            InitGridItems(false);

            // /神将格子
            UpGridCard.Add(UpGridGodPos);

            // /设置阵法
            this.SetYiJianShow();

            // The attack boost flag is cleared and its button label reset each time the tabs are
            // set up, so a boost never carries over to the next show.
            DataMgr.DataManager.getGridData().IsUpDamage = false;
            this.labelAttackUp.text = Singleton<StringManager>.me.GetById(StringIndex.Name1058);
 
        }

        /// <summary>
        /// ///英雄攻击力强化
        /// </summary>
        protected virtual void InitAttackUpShow()
        {
            // The base panel hides both the boost popup and its button. Subclasses can override
            // this to offer the boost.
            this.objAttackUp.SetActive(false);
            this.objAttackUpButton.SetActive(false);
        }
        /// <summary>
        /// 单机授权按钮
        /// </summary>
        /// <param name="go"></param>
        private void AttackUpClickHandle(GameObject go)
        {
            // 如果当前没用合体攻击
            if (!DataMgr.DataManager.getGridData().IsUpDamage)
            {
                // The confirm popup opens only while the boost is off. Once it is on, a tip is
                // shown instead.
                this.objAttackUp.SetActive(true);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1057), 2);
            }
            
        }

        /// <summary>
        /// 取消授权按钮
        /// </summary>
        /// <param name="go"></param>
        private void CancelAttackUpClickHandle(GameObject go)
        {
            this.objAttackUp.SetActive(false);
        }
        /// <summary>
        /// 自动调战
        /// </summary>
        /// <param name="go"></param>
        private void AttackUpHandle(GameObject go)
        {
            // / 判断是否拥有相应钻石
            if (Singleton<Client.Data.UserData>.me.player.Diamond < 30)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
                return;
            }
            // Needs at least 30 diamonds: with 29 the tip shows and nothing changes. This method
            // only sets the flag and the label and closes the popup; it takes no diamonds.
            DataMgr.DataManager.getGridData().IsUpDamage = true;
            this.labelAttackUp.text = Singleton<StringManager>.me.GetById(StringIndex.Name1056);
            this.objAttackUp.SetActive(false);


        }

        /// <summary>
        /// /设置阵法
        /// </summary>
        protected virtual void SetYiJianShow()
        {
            // Shows the one-click fill button. Subclasses can override this to hide it.
            SetObjShow(objYiJian, true);
        }
        /// <summary>
        /// Creates the six hero slot cards at the anchor positions, at 0.8 scale, and appends them
        /// to UpGridCard in index order so the list index equals the slot index.
        /// </summary>
        protected virtual void InitGridItems(bool isShowLock)
        {
            for (int i = 0; i < 6; i++)
            {
                GameObject go = PanelTools.AddChild(m_gridUpCardParent, m_prefab_0);
                go.name = "herocard" + i;

                go.transform.localScale = Vector3.one * 0.8f;
                go.transform.localPosition = UpGridCardPos[i].transform.localPosition;
                go.GetComponent<UIGrid1Item>().ResetForDrag(false);

                // Slots 0 to 2 always accept drops. Slots 3 to 5 accept drops only when isShowLock
                // is false.
                if (i > 2 && isShowLock == false)
                {
                    go.AddComponent<ExampleDragDropSurface>();
                }
                else if (i < 3)
                {
                    go.AddComponent<ExampleDragDropSurface>();
                }

                UiGridDragDropItem dd = go.AddComponent<UiGridDragDropItem>();
                // Dragging a slot card moves a clone, so the slot object itself stays in place.
                dd.cloneOnDrag = true;


                UpGridCard.Add(go);
                // Clicking a hero slot while the god tab is open switches back to the hero tab.
                UIEventListener.Get(go).onClick = this.ChangeTabToHero;
            }
        }
        protected void SetObjShow(GameObject obj, bool isshow)
        {
            obj.SetActive(isshow);
        }

        /// <summary>
        /// ///////点击"栅格"时转到英雄tab
        /// </summary>
        /// <param name="go"></param>
        protected void ChangeTabToHero(GameObject go)
        {
            if (this.m_currentTabType == (int)CardType.GodCard)
            {
                // Tab types are the button id plus one, so a CardType value minus one gives the
                // button index.
                this.OnTabClick(mBtnList[(int)CardType.HeroCard - 1].gameObject);
            }
        }

        /// <summary>
        /// ///////点击"神将格子"时转到神将tab
        /// </summary>
        /// <param name="go"></param>
        private void ChangeTabToGod(GameObject go)
        {
            if (this.m_currentTabType == (int)CardType.HeroCard)
            {
                this.OnTabClick(mBtnList[(int)CardType.GodCard - 1].gameObject);
            }
        }

        /// <summary>
        ///  检查英雄等级是否满足开启下一页的要求
        /// </summary>
        public void OnBattleHandle(GameObject go)
        {
            // The check also receives ToNextPanel as a callback. When it returns true, the panel
            // advances at once.
            if (DataMgr.DataManager.getGridData().CheckIsCanToNext(new Action(ToNextPanel)))
            {
                ToNextPanel();
            }
        }
        /// <summary>
        /// 滚动到列表顶部
        /// </summary>
        /// <param name="id"></param>
        public virtual void updateBtnState(int id)
        {
            // Selects tab id: the scroll is reset, the tab type is set to id + 1, and the filter
            // buttons are shown or hidden. It always finishes with the "all" filter, so every tab
            // change rebuilds the list.
            m_scrollView.ResetPosition();

            m_currentTabType = id + 1;

            for (int i = 0; i < 2; i ++)
            { 
                if (this.mBtnList[i].id == id)
                {
                    this.mBtnList[i].SetSate(true);
                }
                else
                {
                    this.mBtnList[i].SetSate(false);
                }
            }
            // Only the hero tab shows class filters. The god tab keeps just the "all" button.
            if (m_currentTabType == (int)CardType.HeroCard)
            {
                IsHideOtherBtn(false);
            }
            else
            {
                IsHideOtherBtn(true);
            }

            updateLeftBtnState(0);
        }
    

        private void IsHideOtherBtn(bool b)
        {
            if (b)
            {
                // The loop starts at 1, so the "all" button is never hidden.
                for (int i = 1; i < this.mLeftBtnList.Length; i++)
                {
                    this.mLeftBtnList[i].HideBtn();
                }
            }
            else
            {
                for (int i = 1; i < this.mLeftBtnList.Length; i++)
                {
                    this.mLeftBtnList[i].ShowBtn();
                }
            }
        }


        /// <summary>
        /// True when the current challenge card's card id already matches a card in pListAllCards.
        /// It stops at the first match, and an empty list gives false.
        /// </summary>
        private bool IsCheck()
        {
            bool b = false;
            foreach (Card item in pListAllCards)
            {
                if (item.card.Id == DataMgr.DataManager.getChallengeData().cardData.card.Id)
                {
                    b = true;
                    return b;
                }
                else
                {
                    b = false;
                }
            }
            return b;
        }

        protected virtual void updateLeftBtnState(int id)
        {
            // 如果队员是此副本的关卡中的队员的话，需要特殊处理
            if (DataMgr.DataManager.getGridData().m_gridType == GridType.HeroTrain)
            {
                // In hero training grids the challenge's own card is added to the hero list.
                // IsCheck keeps it from being added again each time a filter is chosen.
                if (!IsCheck())
                {
                    this.pListAllCards.Add(DataMgr.DataManager.getChallengeData().cardData);
                }
            }
           
            for (int i = 0; i < this.mLeftBtnList.Length; i++)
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

            // Every list item from the previous filter is destroyed before the new set is created,
            // so AllCreateItem only holds cards that are visible.
            PanelTools.DestroyGameObject(AllCreateItem);
            AllCreateItem.Clear();

            m_itemGo = null;
            // Filter 0 lists every card of the current tab type. Other filters list only hero
            // cards whose CardProf equals the filter id.
            if (id == 0)
            {
                if (m_currentTabType == (int)CardType.GodCard)
                {
                    for (int i = 0; i < pListAllGodCards.Count; i++)
                    {
                        Card godCard = pListAllGodCards[i];
                        Additem(godCard, i);
                    }
                }
                else
                {
                    for (int i = 0; i < pListAllCards.Count; i++)
                    {
                        Card cCard = pListAllCards[i];
                        Additem(cCard, i);
                    }
                }
            }
            else
            {
                // count starts at -1 and grows only on a match, so filtered items get compact
                // indices 0, 1, 2 and leave no gaps in the layout.
                int count = -1;
                for (int i = 0; i < pListAllCards.Count; i++)
                {
                    if (id == pListAllCards[i].data.CardProf)
                    {
                        Card cCard = pListAllCards[i];
                        count++;
                        Additem(cCard, count);
                    }
                }   
            }

            // Every list rebuild ends by redrawing the slots and recomputing power.
            UpdateInstanceUpGridHero();
        }

        /// <summary>
        /// Creates one list item. The index chooses its cell in a three-column layout, and
        /// AllCreateItem records it under the card's data id.
        /// </summary>
        protected virtual void Additem(Card pCard, int index)
        {
            GameObject go = PanelTools.AddChild(m_scrollGrid, m_prefab_0);
            go.transform.localScale = Vector3.one * 0.8f;
            // Cells are 110 apart across and 122 down. For example, index 4 is column 1, row 1,
            // giving position (170, -72).
            go.transform.localPosition = new Vector3(60 + 110 * (index % 3), 50 - 122 * (index / 3), 0);
            go.name = "UiGridItem_" + pCard.data.Id;

            go.AddComponent<UIDragScrollView>();
            UIGrid1Item us = go.GetComponent<UIGrid1Item>();

            if (go.GetComponent<UIDragScrollView>() == null)
            {
                go.AddComponent<UIDragScrollView>();
            }
            us.id = index;

            //如果没有出征才开始指引
            if (getIsExsit(pCard.data.Id) == false && m_itemGo == null)
            {
                // Only the first card not already in the team becomes the guidance target. Later
                // items leave it unchanged.
                m_itemGo = go;
            }
            us.InitData(pCard, OnClickCard);
            // Items whose card is already in the team are marked as in battle, so a click on them
            // takes the removal branch of OnClickCard.
            us.SetCLickBattle(getIsExsit(pCard.data.Id));
            us.SetShow(pCard, isShowTuiJian, false, true);
            AllCreateItem[pCard.data.Id] = go;
        }

    
        /** 点击卡牌前的判断 */
        protected virtual void OnClickCard(GameObject go, int id, bool isDead, bool isBattle)
        {
            int[] ids = null;

            // ids refers to the shared team array, so every write below changes the team directly.
            ids = GameData.Ins.m_gridTempArr;
        
            //当前点击的英雄
            UIGrid1Item us = go.GetComponent<UIGrid1Item>();
        
            if (!us.IsBattle)
            {
                // A god card replaces whatever occupies slot 6. All list items are unmarked first,
                // so only the new god shows as in battle.
                if (us.Card.data.Type == (int)CardType.GodCard)
                {
                    foreach (KeyValuePair<int, GameObject> item in AllCreateItem)
                    {
                        GameObject obj = (GameObject)item.Value;
                        obj.GetComponent<UIGrid1Item>().SetCLickBattle(false);
                    }
                    us.Type = us.Card.data.Type;
                    ids[6] = us.Card.card.Id;
                    us.SetCLickBattle(true);
                    this.UpdateInstanceUpGridHero();
                    return;
                

                }
            
                int num = 0;
                // Counts the filled hero slots. Once five or more of the six are taken, a tip is
                // shown and the card is not added.
                for (int i = 0; i < 6; i++)
                {
                    if (ids[i] != 0)
                    {
                        num++;
                    }
                }

                if (num >= 5)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name155), 2);
                    return;
                }
            
                //剩余英雄是否是为空的
                for (int i = 0; i < 6; i++)
                {
                    // The card goes into the first slot whose id yields no card, whether that id
                    // is 0 or unknown, and the search stops there.
                    Card bCard = Singleton<CardList>.me.GetSingleCard(ids[i]);
                
                    if (bCard == null)
                    {
                        bCard = us.Card;
                        us.Type = us.Card.data.Type;
                        ids[i] = bCard.card.Id;
                    
                        us.SetCLickBattle(true);
                        this.UpdateInstanceUpGridHero();
                        break;
                    }
                }

            }
            else
            {
                // The card is already in the team, so it is taken out. The event carries its data
                // id and type for OnGridDrogLaterUpdate.
                int beUseId = 0;
                SLG.EventArgs msg = null;
                beUseId = us.Card.data.Id;
                msg = new SLG.EventArgs(beUseId);
                //-------构图【2，5】增加类型-----
                msg.m_type = us.Card.data.Type;
            
                // Searches all seven slots, including the god slot, and clears only the first one
                // holding this card. Each slot item's id is its index in m_gridTempArr.
                for (int i = 0; i < 7; i++)
                {
                    var treeItem = UpGridCard[i].GetComponent<UIGrid1Item>();
                    if (treeItem.Card != null && treeItem.Card.card.Id == beUseId)
                    {
                    
                        treeItem.Card = null;
                
                        //更新当前出征阵容数组
                        ids[(treeItem.id)] = 0;
                        break;
                    }
                }
                // Redrawing and unmarking the list item are left to the GridDragDrop handler. That
                // handler also switches tabs if the card's type differs from the current tab.
                GlobalEventSet.FireEvent(eEventType.GridDragDrop, msg);
            
            }
        }
        /// <summary>
        /// Redraws all seven slots from m_gridTempArr after recomputing power. It needs UpGridCard
        /// to hold all seven entries.
        /// </summary>
        protected virtual void UpdateInstanceUpGridHero()
        {

            //更新阵型， 同时更新出击队伍的Card数据
            UpdatePower(); //更新属性

            //更新即时生成的格子
            int i = 0;

            int[] ids = null; ;
        
            ids = GameData.Ins.m_gridTempArr;

            for (i = 0; i < 7; i++)
            {
                // The slot index is written back as the item id, which InitUpGrid and OnClickCard
                // use to find the matching array entry.
                UpGridCard[i].GetComponent<UIGrid1Item>().id = (i);
                Card bCard;
                // Slot 6 is looked up among god cards, the others among hero cards.
                if (i == 6)
                {
                    bCard = Singleton<CardList>.me.GetSingleGodCard(ids[i]);
                }
                else
                {
                    bCard = Singleton<CardList>.me.GetSingleCard(ids[i]);
                }
                this.InitUpGrid(bCard, UpGridCard[i]);
            }
        }

        /// <summary>
        /// A slot with a card can be dragged and is drawn with that card; slot 6 uses the god
        /// style. An empty slot, or an id that yields no card, becomes a reset slot that cannot be
        /// dragged.
        /// </summary>
        protected virtual void InitUpGrid(Card gridCard, GameObject go)
        {
            UIGrid1Item us = go.GetComponent<UIGrid1Item>();
            if (gridCard != null)
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = true;

                us.Card = gridCard;

                us.Type = gridCard.data.Type;
            
                us.SetShow(gridCard, false, us.id == 6, true);
            }
            else
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                us.ResetForDrag(us.id == 6);
            }

        }
    
        /// <summary>
        /// 拖拽调整队伍卡槽卡片所属卡片后更新
        /// </summary>
        /// <param name="msg">id传递真实卡片id[含义:(-2,+id);(0,0);(+2,0)]</param>
        protected virtual bool OnGridDrogLaterUpdate(SLG.EventArgs msg)
        {
            if (this.IsVisible())
            {
                // A positive m_obj is the data id of a card leaving the team. Zero or negative
                // values only cause a redraw.
                if ((int)msg.m_obj > 0)
                {
                    // 处理与之关联Tab场景的改变
                    if (msg.m_type != this.m_currentTabType)
                    {
                        // Switching tabs rebuilds the list and the slots through
                        // updateLeftBtnState, so the plain redraw is needed only when the tab is
                        // already correct.
                        this.updateBtnState(msg.m_type - 1);
                    }
                    else
                    {
                        this.UpdateInstanceUpGridHero();
                    }

                    // 消除关联栏的Card标识, 判断关联栏的Card获取
                    foreach (KeyValuePair<int, GameObject> item in this.AllCreateItem)
                    {
                        GameObject obj = (GameObject)item.Value;
                        UIGrid1Item gridItem = obj.GetComponent<UIGrid1Item>();
                        // Unmarks the list item whose card data id matches the removed card, so it
                        // can be clicked in again.
                        if (gridItem.Card.data.Id == (int)msg.m_obj)
                        {
                            gridItem.SetCLickBattle(false);
                        }
                    }
                    
                }
                else
                {
                    this.UpdateInstanceUpGridHero();
                }
            }
            
            // Always returns true, even when the panel is hidden and nothing was done.
            return true;
        }

        /// <summary>
        /// Scans all entries of the team array, including the god slot. An id of 0 would match any
        /// empty slot.
        /// </summary>
        protected bool getIsExsit(int cardId)
        {
            int[] ids = null; ;
            ids = GameData.Ins.m_gridTempArr;
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] == cardId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// One-click fill: the team is cleared first, then refilled from GetOneCardIds.
        /// </summary>
        private void OnOneNumClickHandle(GameObject go)
        {
            // 将已选中的卡牌下阵
            for (int i = 0; i < GameData.Ins.m_gridTempArr.Length; i ++)
            {
                // Each filled slot has its list item unmarked and its card cleared, and the array
                // entry is set to 0.
                if (GameData.Ins.m_gridTempArr[i] != 0)
                {
                    if (AllCreateItem.ContainsKey(GameData.Ins.m_gridTempArr[i]))
                    {
                        AllCreateItem[GameData.Ins.m_gridTempArr[i]].GetComponent<UIGrid1Item>().SetCLickBattle(false);
                    }
                    UIGrid1Item item = UpGridCard[i].GetComponent<UIGrid1Item>();
                    item.Card = null;
                    GameData.Ins.m_gridTempArr[i] = 0;
                }
            }
            // 按战力选择最强的卡牌
            int[] cardIds = DataMgr.DataManager.getGridData().GetOneCardIds(this.pListAllCards, this.pListAllGodCards);
            // GetOneCardIds returns ids in slot order. If every entry is 0, a tip is shown and the
            // team stays empty.
            bool isChooseCard = false;
            for (int i = 0; i < cardIds.Length; i ++)
            {
                if (cardIds[i] != 0)
                {
                    isChooseCard = true;
                    break;
                }
            }

            // 卡牌不足
            if (!isChooseCard)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name1025), ErrorID.Def);
                return;
            }

            // Only non-zero ids are placed. Each one marks its list item, if that item exists
            // under the current filter, and sets the slot and the array entry at the same index.
            for (int i = 0; i < cardIds.Length; i ++)
            {
                if (cardIds[i] != 0)
                {
                    if (AllCreateItem.ContainsKey(cardIds[i]))
                    {
                        AllCreateItem[cardIds[i]].GetComponent<UIGrid1Item>().SetCLickBattle(true);
                    }
                    UIGrid1Item item = UpGridCard[i].GetComponent<UIGrid1Item>();
                    item.Card = Singleton<CardList>.me.GetSingleCard(cardIds[i]);
                    GameData.Ins.m_gridTempArr[i] = cardIds[i];
                }
            }

            // Redraws the slots from the array just written and recomputes power.
            this.UpdateInstanceUpGridHero();
        }

        /// <summary>
        ///  刷新战斗力
        /// </summary>
        public void UpdatePower()
        {
            // Power is the sum of Fp over the hero cards in slots 0 to 5 plus the god card in slot
            // 6. Ids that yield no card add nothing.
            int fight = 0;
            int[] ids = null;
            ids = GameData.Ins.m_gridTempArr;
            for (int i = 0; i < 6; ++i)
            {
                if (ids[i] != 0 && Singleton<CardList>.me.GetSingleCard(ids[i]) != null)
                {
                    fight += Singleton<CardList>.me.GetSingleCard(ids[i]).card.Fp;
                }

            }

            // All three bonus labels and the line list are cleared first, so an empty god slot
            // leaves no stale lines.
            for (int k = 0; k < 3; k++)
            {
                JCshuxing[k].text = string.Empty;
            }
            this.proStr.Clear();

            // Each non-zero talent id on the god card is looked up in the TalentUpData table. For
            // talents [5, 0, 7], two lookups are made.
            if (ids[6] != 0 && Singleton<CardList>.me.GetSingleGodCard(ids[6]) != null)
            {
                fight += Singleton<CardList>.me.GetSingleGodCard(ids[6]).card.Fp;
                Card card = Singleton<CardList>.me.GetSingleGodCard(ids[6]);
                for (int j = 0; j < card.card.Talent.Length; j++)
                {

                    if (card.card.Talent[j] != 0)
                    {
                        this.mTalentUpData = Singleton<Table<TalentUpData>>.me.GetById(card.card.Talent[j]);
                        Debuger.LogWarning(this.mTalentUpData.Id + "//" + this.mTalentUpData.Target);
                        // Only targets 1, 2 and 3 produce a line: a target prefix string followed
                        // by two property texts. Other targets are skipped.
                        if (this.mTalentUpData.Target == 1 || this.mTalentUpData.Target == 2 || this.mTalentUpData.Target == 3)
                        {
                            switch (this.mTalentUpData.Target)
                            {
                                case 1:
                                    this.proStr.Add(Singleton<StringManager>.me.GetById(StringIndex.Name888) + DataMgr.DataManager.getGridData().ShowPropertyToChinese(this.mTalentUpData.Arr1, this.mTalentUpData.Value1) + DataMgr.DataManager.getGridData().ShowPropertyToChinese(this.mTalentUpData.Arr2, this.mTalentUpData.Value2));

                                    break;
                                case 2:
                                    this.proStr.Add(Singleton<StringManager>.me.GetById(StringIndex.Name889) + DataMgr.DataManager.getGridData().ShowPropertyToChinese(this.mTalentUpData.Arr1, this.mTalentUpData.Value1) + DataMgr.DataManager.getGridData().ShowPropertyToChinese(this.mTalentUpData.Arr2, this.mTalentUpData.Value2));

                                    break;
                                case 3:
                                    this.proStr.Add(Singleton<StringManager>.me.GetById(StringIndex.Name890) + DataMgr.DataManager.getGridData().ShowPropertyToChinese(this.mTalentUpData.Arr1, this.mTalentUpData.Value1) + DataMgr.DataManager.getGridData().ShowPropertyToChinese(this.mTalentUpData.Arr2, this.mTalentUpData.Value2));

                                    break;
                            }
                        }
                    }
                }

                // Each line goes into the first empty label. With more than three lines, the extra
                // ones find no empty label and are dropped.
                for (int f = 0; f < this.proStr.Count; f++)
                {
                    for (int g = 0; g < 3; g++)
                    {
                        if (this.JCshuxing[g].text == string.Empty)
                        {
                            this.JCshuxing[g].text = this.proStr[f];
                            break;
                        }
                    }
                }

            }

            // The total is also stored in the check-team data and shown with the Name152 prefix
            // string.
            DataMgr.DataManager.getCheckTeamData().PlayerFp = fight;

            PowerLb.text = Singleton<StringManager>.me.GetById(StringIndex.Name152) + fight;
        }
    }

    /// <summary>
    /// Tab button state: the children "Hui" and "Select" show the unselected and selected looks.
    /// </summary>
    public class GridTabBtn : MonoBehaviour
    {
        /// <summary>
        /// 未选中状态
        /// </summary>
        private GameObject mNormalState;
        /// <summary>
        /// 选中状态
        /// </summary>
        private GameObject mSelectState;

        public int id;

        private void Awake()
        {
            // SetSate relies on these two children, so it can only be used after Awake has cached
            // them.
            this.mNormalState = PanelTools.FindChild(this.gameObject, "Hui");
            this.mSelectState = PanelTools.FindChild(this.gameObject, "Select");
        }

        public void SetSate(bool b)
        {
            // Exactly one of the two looks is active at a time.
            this.mNormalState.SetActive(!b);
            this.mSelectState.SetActive(b);
        }
    }

    /// <summary>
    /// Filter button with the same two looks as GridTabBtn. It can also hide its whole object,
    /// which the god tab does for the class filters.
    /// </summary>
    public class GridLeftBtn : MonoBehaviour
    {
        /// <summary>
        /// 未选中状态
        /// </summary>
        private GameObject mNormalState;
        /// <summary>
        /// 选中状态
        /// </summary>
        private GameObject mSelectState;

        public int id;

        private void Awake()
        {
            this.mNormalState = PanelTools.FindChild(this.gameObject, "Hui");
            this.mSelectState = PanelTools.FindChild(this.gameObject, "Select");
        }

        public void SetSate(bool b)
        {
            this.mNormalState.SetActive(!b);
            this.mSelectState.SetActive(b);
        }

        internal void HideBtn()
        {
            // Deactivates the whole button, so it can neither be seen nor clicked until ShowBtn is
            // called.
            this.gameObject.SetActive(false);
        }

        internal void ShowBtn()
        {
            this.gameObject.SetActive(true);
        }
    }
}
