/*
 * Runs the card-selection grid for story instances. initCardList fills the card lists and restores
 * the last team saved locally, a 7-slot array, into GameData.Ins.m_gridTempArr. Additem lays each
 * card out in a three-column grid and records it in AllCreateItem. ToNextPanel copies the working
 * array into the player's Embattle before handing over to the base class. The tab with id 1 stays
 * locked until the player's instance record holds key 10210. updateGuide, GuideClickGridCard and
 * GetGuideItem run the tutorial chain that moves the highlighted item (m_itemGo) from card to
 * card.
 */
using System.Collections.Generic;
using UnityEngine;

using DataMgr;
using Client.Data;

namespace UI
{
    public class UIGrid1Instance : UIGridBase
    {
        const PanelID id = PanelID.GridInstancePanel;

        public UIGrid1Instance()
        { }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public GameObject m_close_Btn;
        public GameObject m_godTab;
        /// <summary>
        /// Position in AllCreateItem's value order of the next card the tutorial highlights. It
        /// starts at 1, and updateGuide raises it to 2 or 3 as earlier guide steps are found to be
        /// already done.
        /// </summary>
        int curCardIndex = 1;

        public override PanelID GetPanelID()
        {
            return PanelID.GridInstancePanel;
        }

        protected override void  Initimp(List<GameObject> prefabs)
        {
            base.Initimp(prefabs);
            // Relies on base.Initimp having filled mBtnList with at least two buttons, because the
            // second one is used as the god tab.
            m_godTab = mBtnList[1].gameObject;
            m_close_Btn = PanelTools.FindChild(Root, "StartBattle");
        }

        protected override void onShow()
        {
            base.onShow();
            // Clears the drag container's children on every show, before the guide chain is
            // checked.
            ParameterDef.RemoveChildrenNodes(pDragContain);
            updateGuide();
        }

        protected override void ToNextPanel()
        { 
            // Assigns the array reference itself, so Embattle and m_gridTempArr share one array
            // afterwards.
            Singleton<UserData>.me.player.Embattle = GameData.Ins.m_gridTempArr;
            base.ToNextPanel();
        }

        public override void OnTabClick(UnityEngine.GameObject go)
        {
            _taskBtn = go.GetComponent<GridTabBtn>();
            // With the lock in place, tab 1 only shows a tip and the button state is left
            // unchanged. Any other tab, or tab 1 once unlocked, switches the buttons, and tab 1
            // also starts the god-selection guide.
            if (!Singleton<UserData>.me.player.Instance.Instances.ContainsKey(10210) && _taskBtn.id == 1)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name156), ErrorID.Def);
            }
            else
            {
                updateBtnState(_taskBtn.id);
                if (_taskBtn.id == 1)
                {
                    Singleton<GuideManager>.me.StartGuide(GuideType.GridInstanceSelectGod);
                }
            }
        }

        protected override void Additem(Card pCard, int index)
        {
            GameObject item = PanelTools.AddChild(m_scrollGrid, m_prefab_0);
            item.transform.parent = m_scrollGrid.transform;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // Columns are 110 apart from x=60 and rows go down 122 from y=50. For example, index 4
            // gives column 1 and row 1, so the item sits at (170, -72).
            item.transform.localPosition = new Vector3(60 + 110 * (index % 3), 50 - 122 * (index / 3));
            item.name = "UiGridItem_" + pCard.data.Id;
            // The component is added only when the prefab lacks it, so no item ends up with two.
            if (item.GetComponent<UIDragScrollView>() == null)
            {
                item.AddComponent<UIDragScrollView>();
            }
            UIGrid1Item item_1 = item.GetComponent<UIGrid1Item>();
            // Stores the grid position; GuideClickGridCard uses it to index GuideArr.
            item_1.id = index;
            // m_itemGo becomes the first created card that is not already in the team, and it
            // stays fixed once set.
            if (!getIsExsit(pCard.data.Id) && m_itemGo == null)
            {
                m_itemGo = item;
            }
            item_1.Type = pCard.card.Type;
            item_1.InitData(pCard, OnClickCard);
            item_1.SetCLickBattle(getIsExsit(pCard.data.Id));
            item_1.SetShow(pCard, isShowTuiJian, false, true);
            // Keyed by the card's data Id, so a repeated Id replaces the earlier entry.
            AllCreateItem[pCard.data.Id] = item;
        }

        protected override void initCardList()
        {
            isShowTuiJian = true;
            GameData.Ins.SetGridTuiJian(DataManager.getInstaceDescData().curretInstanceId);
            // Builds new lists, so the sort below reorders only this panel's copy and not
            // CardList's own list.
            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>(Singleton<CardList>.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);
            GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridInstancePutongLast, 7);
        }


        //新手引导选择卡牌
        public void GuideClickGridCard(GameObject go)
        {
            UIGrid1Item item = go.GetComponent<UIGrid1Item>();
            // Sends the GuideArr entry for this slot as the card id, with isDead forced to false.
            OnClickCard(go, GuideArr[item.id], false, item.IsBattle);
            if (curCardIndex < AllCreateItem.Count)
            {
                // Picks the next target by dictionary enumeration order. When curCardIndex reaches
                // the item count, m_itemGo is cleared.
                List<GameObject> obj = new List<GameObject>(AllCreateItem.Values);
                m_itemGo = obj[curCardIndex];
            }
            else
                m_itemGo = null;
            updateGuide();
        }

        //新手引导取出卡牌
        public GameObject GetGuideItem(int id)
        {
            // For id 0, returns the first of the first three enumerated items whose card is not
            // 1035 or 1001 and is not already in battle. Any other id returns the item whose card
            // Id matches. When nothing qualifies, the result is null.
            int index = 0;
            foreach (KeyValuePair<int, GameObject> item in AllCreateItem)
            {
                if (id == 0)
                {
                    if (item.Value.GetComponent<UIGrid1Item>().Card.card.Id != 1035 && item.Value.GetComponent<UIGrid1Item>().Card.card.Id != 1001 && !item.Value.GetComponent<UIGrid1Item>().IsBattle && index < 3)
                    {
                        return item.Value;
                    }
                }
                else
                {
                    if (item.Value.GetComponent<UIGrid1Item>().Card.card.Id == id)
                    {
                        return item.Value;
                    }
                }
                // Counts every enumerated item, skipped ones included, so the limit of 3 applies
                // to dictionary position.
                index++;
            }
            return null;
        }

        int[] GuideArr = new int[3] { -1000, -1001, -1002 };
        public void updateGuide()
        {
            // Tries the steps in order and stops at the first StartGuide that returns true. For
            // example, if step 1 is not started and step 2 is, curCardIndex ends at 2.
            if (!Singleton<GuideManager>.me.StartGuide(GuideType.GridSelectCard1))
            {
                curCardIndex = 2;
                if (!Singleton<GuideManager>.me.StartGuide(GuideType.GridSelectCard2))
                {
                    curCardIndex = 3;
                    if (!Singleton<GuideManager>.me.StartGuide(GuideType.GridSelectCard3))
                        if (!Singleton<GuideManager>.me.StartGuide(GuideType.GridStartBattle))
                            if (!Singleton<GuideManager>.me.StartGuide(GuideType.GridInstanceSelectGodTab))
                                Singleton<GuideManager>.me.StartGuide(GuideType.GridInstanceBattleStart);
                }
            }
        }
    }
}
