/*
 * Lists heroes in two grids: cards from mHerolist in m_grid, and fragment cards from
 * m_HeroFraglist in m_grid1 below a split line. onShow selects the list data and calls CreateList,
 * which destroys the earlier items, spawns new ones and starts a spring scroll. When the scroll
 * finishes, OnGuideHandle starts any pending guide and sets m_bIsCanClick, which gates hero
 * clicks, summon clicks and closing. DelayOnGuideHandle is a timed fallback that does the same if
 * the spring never finishes. CallHeroitem forwards an item's click to OnClickHandle with its card
 * and isCall flag.
 */
using System.Collections.Generic;
using Client.Data;
using Common;
using Net.Data;
using UnityEngine;

namespace UI
{
    public class UiListhero : PanelBase
    {
        private const PanelID id = PanelID.HeroListPanel;
        UIScrollView mScrollView;
        /// <summary>
        /// Holds spawned items from both grids, since setItem adds to it as well. CreateList
        /// destroys all of them, and GetAppointHero searches it.
        /// </summary>
        List<GameObject> mHeroItemList;

        GameObject mCardItem;
        GameObject mUnCallCard; //未召唤的英雄的panel

        GameObject m_grid;  //召唤的英雄放置的grid
        GameObject m_grid1; //未召唤的英雄放置的grid
        GameObject m_splitLine; //召唤的和未召唤的英雄之间的splitline

        /// <summary>
        /// Found at the same path as mScrollView.
        /// </summary>
        UIScrollView mScroll;
        /// <summary>
        /// The first item with progress ≥ 1 that setItem meets; it is set only while null and is
        /// not reset here.
        /// </summary>
        public GameObject m_guideItem;
        public GameObject m_guideCloseBtn;
        private GameObject mRedHeropoint;
        private GameObject mRedpoint;

        /// <summary>
        /// False from onShow until OnGuideHandle runs.
        /// </summary>
        private bool m_bIsCanClick;


        public override string GetResPath()
        {
            return "UiListHero.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.HeroListPanel;
        }

        /// <summary>
        /// Expects prefabs[1] to be the card item and prefabs[2] the fragment card. The back button
        /// is also stored in the base m_clostBtn.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mCardItem = prefabs[1];
            mUnCallCard = prefabs[2];

            mHeroItemList = new List<GameObject>();
            mScrollView = PanelTools.Find(Root, "List/ScrollView").GetComponent<UIScrollView>();
            m_guideCloseBtn = m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            mRedpoint = PanelTools.Find(Root, "ButtonGroup/Button_call/RedPoint");

            mRedHeropoint = PanelTools.Find(Root, "ButtonGroup/Button_Select/RedPoint");

            m_grid = PanelTools.Find(Root, "List/ScrollView/Grid");
            m_grid1 = PanelTools.Find(Root, "List/ScrollView/Grid1");
            m_splitLine = PanelTools.Find(Root, "List/ScrollView/splitLine");

            mScroll = PanelTools.Find<UIScrollView>(Root, "List/ScrollView");

            UIEventListener.Get(PanelTools.Find(Root, "ButtonGroup/ComboButton")).onClick = OnComboClick;

            // The top money bar is loaded from the resource pool, added under Root and given a
            // TopMoney component.
            GameObject topMoney = Singleton<ResourcesPoolMgr>.me.GetResource("UIPrefab/TopMoney/UiTopMoney");
            GameObject go = PanelTools.AddChild(Root, topMoney);
            go.AddComponent<TopMoney>();

            SetVisible(false);

            if (mUnCallCard != null)
            {
            }
            if (mScroll != null)
            {
            }

            if (mRedHeropoint != null)
            {
            }
            if (mRedpoint != null)
            {
            }
        }
        void OnComboClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ComboPanel);
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView.gameObject);

            // Set to true by OnOpenTuJianClick and not cleared here. Returning from that panel
            // keeps the existing list and click state, and skips the rebuild.
            if (DataMgr.DataManager.getHeroTuJianData().IsFromHeroList)
            { 
                return;
            }

            // Clicks stay blocked until OnGuideHandle runs, either when the spring ends or through
            // the fallback after a delay argument of 2.
            m_bIsCanClick = false;
            Game.Ins.InvokeFun(DelayOnGuideHandle, 2);
            mScrollView.ResetPosition();

            if (Singleton<UiListHeroData>.me.FromGuideId != 0)
            {
                TriggerListGuide(Singleton<UiListHeroData>.me.FromGuideId);
                // Cleared after use so that the next show takes the normal path.
                Singleton<UiListHeroData>.me.FromGuideId = 0;
            }
            else
            {
                Singleton<UiListHeroData>.me.Select(1, false);
                Singleton<UiCardData>.me.CheckRedPoint();
                CreateList();
            }
        }

        protected override void onHide()
        {
            base.onHide();
        }


        //Call Hero触发的List跳转
        public void TriggerListGuide(int cardid)
        {
            Singleton<UiListHeroData>.me.Select(1, cardid);
            CreateList();
        }

        void OnOpenTuJianClick(GameObject go)
        {
            // The listener sits on the child "UiHeadItemGird", so the HeroCard is read from its
            // parent.
            int id = go.transform.parent.GetComponent<HeroCard>().CardId;
            DataMgr.DataManager.getHeroTuJianData().InitCardData(id);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.HeroTuJian);
            DataMgr.DataManager.getHeroTuJianData().IsFromHeroList = true;
            SetVisible(false);

        }

        /// <summary>
        /// Items in mHerolist with progress ≥ 1 go through setItem, the same path as fragment
        /// cards, and skip the rest of the loop. Other items get HeroClick, the tu-jian link, a red
        /// point from pRedCardId and a profession icon.
        /// </summary>
        public void CreateList()
        {
            Singleton<UiListHeroData>.me.FirsShowIndex = 1;

            #region 召唤的英雄
            PanelTools.DestroyGameObject(mHeroItemList);
            mHeroItemList.Clear();
            for (int i = 0; i < Singleton<UiListHeroData>.me.mHerolist.Count; i++)
            {
                Client.Data.Card herofrag = Singleton<UiListHeroData>.me.mHerolist[i];

                GameObject _itemGo = NGUITools.AddChild(m_grid, mCardItem);
                if (herofrag.m_progress >= 1)
                {
                    setItem(herofrag, _itemGo, i);
                    continue;
                }

                HeroCard mCardScript = _itemGo.GetComponent<HeroCard>();

                UIEventListener.Get(_itemGo).onClick = HeroClick;
                UIEventListener.Get(PanelTools.Find(_itemGo, "UiHeadItemGird")).onClick = OnOpenTuJianClick;

                mHeroItemList.Add(_itemGo);

                mCardScript.CardId = herofrag.data.Id;
                mCardScript.CardName.text = herofrag.data.CardName;

                if (Singleton<UiCardData>.me.pRedCardId.Contains(herofrag.data.Id))
                {
                    mCardScript.pRedObj.SetActive(true);
                }
                else
                {
                    mCardScript.pRedObj.SetActive(false);
                }

                SetProIcon(herofrag, mCardScript.CardPro);

                var headItem = new ListHeadItem(false, _itemGo, herofrag, 0, 1f, false,true);
            }
            #endregion

            #region UnCallCard
            // Rows of two: 5 heroes give ceil(2.5) = 3 rows, so the split line is at 154 − 360 =
            // −206 and m_grid1 is at (−204, −286). With no heroes, the line stays at 154.
            int unfragCardSum = Mathf.CeilToInt(Singleton<UiListHeroData>.me.mHerolist.Count / 2.0f);
            int height = 154 - unfragCardSum * 120;

            m_splitLine.transform.localPosition = new Vector3(0, height, 0);
            m_grid1.transform.localPosition = new Vector3(-204, height - 20 - 60, 0);

            for (int i = 0; i < Singleton<UiListHeroData>.me.m_HeroFraglist.Count; i++)
            {
                Client.Data.Card herofrag = Singleton<UiListHeroData>.me.m_HeroFraglist[i];

                GameObject _itemGo = NGUITools.AddChild(m_grid1, mUnCallCard);
                setItem(herofrag, _itemGo, i);
            }
            #endregion

            // Reposition is requested only after both grids are filled. The spring moves the
            // scroll view to zero with strength 20, and its end runs OnGuideHandle.
            m_grid.GetComponent<UIGrid>().repositionNow = true;
            m_grid1.GetComponent<UIGrid>().repositionNow = true;
            SpringPanel item = SpringPanel.Begin(mScrollView.gameObject, Vector3.zero, 20);
            item.onFinished = OnGuideHandle;
        }

        /// <summary>
        /// Each item's "Camera" under RedPoint1 is moved to y = −80000 − index × 2000: index 0 at
        /// −80000, index 3 at −86000. The red point shows only at progress ≥ 1.
        /// </summary>
        private void setItem(Client.Data.Card herofrag, GameObject _itemGo, int index)
        {
            GameObject go =  PanelTools.Find(_itemGo, "Name/RedPoint1");
            PanelTools.Find(go, "Camera").transform.localPosition = new Vector3(0, -80000 - index * 2000, 0);

            if (herofrag.m_progress >= 1)
            {
                go.SetActive(true);
            }
            else//非充满state
            {
                go.SetActive(false);
            }

            {
                string name = herofrag.data.CardName;
                // Text is "current/total" of the soulstone count, for example "12/30".
                string value = herofrag.Soulstone.CurrentNum + "/" + herofrag.Soulstone.TotalNum;
                float prog = herofrag.m_progress;
                mHeroItemList.Add(_itemGo);
                ListHeadItem headItem = new ListHeadItem(true, _itemGo, herofrag, 0, 0f, false,false);
                HeroCard mCardScript = _itemGo.GetComponent<HeroCard>();
                mCardScript.CardId = herofrag.data.Id;
                headItem.Id = herofrag.data.Id;
                headItem.mCard = herofrag;
                headItem.UpdateUI(name, value, prog);
                
                SetProIcon(herofrag, PanelTools.Find<UISprite>(_itemGo, "Name/ZhiYe"));

                // The CallHeroitem replaces the item's onClick with OnClickHandle; isCall is set
                // just below from the same progress value.
                CallHeroitem mCallHeroitem = new CallHeroitem(_itemGo, herofrag, OnClickHandle);

                if (prog >= 1)
                {
                    if (m_guideItem == null)
                    {
                        m_guideItem = _itemGo;
                    }
                    mCallHeroitem.isCall = true;
                }
                else
                {
                    mCallHeroitem.isCall = false;
                }
            }
        }

        /// <summary>
        /// Guides are tried in order and the &amp;&amp; chain stops at the first that starts.
        /// HeroListBackGuide runs only if none of them start. Clicks are enabled at the end on both
        /// branches.
        /// </summary>
        public void OnGuideHandle()
        {
            if (Singleton<UiListHeroData>.me.SwitchType == 2)
            {
                if (!Singleton<GuideManager>.me.StartGuide(GuideType.HeroCall2))
                {
                    Singleton<GuideManager>.me.StartGuide(GuideType.HeroCall2Talk);
                }
            }
            else
            {
                if (
                     !Singleton<GuideManager>.me.StartGuide(GuideType.QuickMenuHeroList)&&
                    !Singleton<GuideManager>.me.StartGuide(GuideType.HeroList1) && 
                    !Singleton<GuideManager>.me.StartGuide(GuideType.HeroCall2)&& 
                    !Singleton<GuideManager>.me.StartGuide(GuideType.HeroCall2Talk)&& 
                    !Singleton<GuideManager>.me.StartGuide(GuideType.HeroLevel1)&& 
                    !Singleton<GuideManager>.me.StartGuide(GuideType.QuickMenuHeroList3) && 
                    !Singleton<GuideManager>.me.StartGuide(GuideType.QuickMenuHeroList4) &&
                    !Singleton<GuideManager>.me.StartEquipGuide()//装备本身的引导是后于武将的引导
                    )
                {
                    Singleton<GuideManager>.me.HeroListBackGuide();
                }
            }

            m_bIsCanClick = true;
        }
        /// <summary>
        /// Maps quality to a profession slot: 1 uses CardProf, 2–3 uses CardQualityProf[0], 4–6
        /// uses [1], 7–10 uses [2], and 11 or more also uses [2]. For example, quality 5 uses
        /// CardQualityProf[1], and quality below 1 keeps slot 0. The icon is set only when the row
        /// is found.
        /// </summary>
        void SetProIcon(Client.Data.Card _card, UISprite mCccupation)
        {
            ClassesData xxe;
            int m_professional = 0;
            if (_card.card.Quality >= 1 && _card.card.Quality < 2) { m_professional = -1; }
            else if (_card.card.Quality >= 2 && _card.card.Quality < 4) { m_professional = 0; }
            else if (_card.card.Quality >= 4 && _card.card.Quality < 7) { m_professional = 1; }
            else if (_card.card.Quality >= 7 && _card.card.Quality < 11) { m_professional = 2; }
            else if (_card.card.Quality >= 11) { m_professional = 11; }

            if (m_professional == -1)
                xxe = Singleton<Table<ClassesData>>.me.GetById(_card.data.CardProf);
            else if (m_professional == 11)
                xxe = Singleton<Table<ClassesData>>.me.GetById(_card.data.CardQualityProf[2]);
            else
                xxe = Singleton<Table<ClassesData>>.me.GetById(_card.data.CardQualityProf[m_professional]);
            if (xxe != null)
                mCccupation.spriteName = "Occupation/" + xxe.Icon.ToString();
        }

        /// <summary>
        /// Ignored until clicks are enabled. A full card sends a buy request; otherwise the gain
        /// panel is set up with the hero id, type 0 and the card before the switch.
        /// </summary>
        public void OnClickHandle(int id, Client.Data.Card heroListIndex, bool isCall)
        {
            if (!m_bIsCanClick) return;
            if (isCall)
            {
                Singleton<UiListHeroData>.me.SendCardBuy(id);
            }
            else
            {
                UIHeroGain panel = PanelManage.me.GetPanel<UIHeroGain>(PanelID.GainPanel);
                panel.m_GainHeroid = id;
                panel.m_GainTypeNum = 0;
                DataMgr.DataManager.getGainData().SetType(PanelFromType.Hero);
                panel.m_CurrenCallHeroCard = heroListIndex;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GainPanel);
            }
        }
        
        /// <summary>
        /// Ignored until clicks are enabled. Finds the card's index in CardList by id, falling back
        /// to 0 when it is absent, then clears m_cardId, initialises UiCardData with that index and
        /// opens the card panel.
        /// </summary>
        public void HeroClick(GameObject go)
        {
            if (!m_bIsCanClick) return;
            int listIndex = 0;
            int heroId = go.GetComponent<HeroCard>().CardId;
            for (int i = 0; i < Singleton<CardList>.me.cards.Count; i++)
            {
                Client.Data.Card cardStruct = Singleton<CardList>.me.cards[i];
                if (cardStruct.card.Id == heroId)
                {
                    listIndex = Singleton<CardList>.me.cards.IndexOf(cardStruct);
                    break;
                }
            }

            if (Singleton<UiCardData>.me.m_cardId != 0) Singleton<UiCardData>.me.m_cardId = 0;
            Singleton<UiCardData>.me.Init(listIndex);
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CardPanel);
        }

        /// <summary>
        /// Closes without the m_bIsCanClick check.
        /// </summary>
        public void CloseViewByGuide()
        {
            base.OnCloseBtnClick(null);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            // Closing is ignored until clicks are enabled.
            if (!m_bIsCanClick) return;
            base.OnCloseBtnClick(go);
        }

        public GameObject GetAppointHero(int id)
        {
            // Linear search by CardId that returns the first match, or null.
            for (int i = 0; i < mHeroItemList.Count; i++)
            {
                if (mHeroItemList[i].GetComponent<HeroCard>().CardId == id)
                {
                    return mHeroItemList[i];
                }
            }
            return null;
        }
        
        /// <summary>
        /// 避免因为武将召唤动画失败而导致单击事件无法触发
        /// </summary>
        void DelayOnGuideHandle()
        {
            // Runs the guide only if the spring's end has not already enabled clicks, so
            // OnGuideHandle does not run twice.
            if (!m_bIsCanClick)
                OnGuideHandle();
        }
    }
    /// <summary>
    /// Captures the card and its id when it is built and forwards clicks to the given handler.
    /// </summary>
    class CallHeroitem
    {
        public DeletegateClickHandle OnClick;

        int mCardid;
        Client.Data.Card mCardListIndex;
        public bool isCall;


        public CallHeroitem(GameObject go, Client.Data.Card heroListIndex, DeletegateClickHandle onClick)
        {
            OnClick = onClick;
            mCardid = heroListIndex.data.Id;
            mCardListIndex = heroListIndex;
            UIEventListener.Get(go).onClick = onClickHandle;
        }

        void onClickHandle(GameObject go)
        {
            // isCall is read at click time, so the value setItem writes after construction is the
            // one passed on.
            OnClick(mCardid, mCardListIndex, isCall);
        }

        public delegate void DeletegateClickHandle(int id, Client.Data.Card heroListIndex, bool b);
    }
}
