/*
 * Runs the card-selection grid for attacking an island. Each opening starts from an empty 7-slot
 * team with no recommendation markers and the one-key button hidden. Any card flagged as
 * escorting, found through getIsDeBoat on the seaway boat data, cannot be picked until 900 seconds
 * after the boat's SailTime. All other clicks go to the base handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using DataMgr;
using Client.Data;
namespace UI
{
    public class UIGrid1SeawayAtcIsland : UIGridBase
    {
        const PanelID id = PanelID.GridEscortAttackLand;

        public UIGrid1SeawayAtcIsland()
        { }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridEscortAttackLand;
        }

        protected override void initCardList()
        {
            isShowTuiJian = false;
            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>(Singleton<CardList>.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);
            // A fresh zero-filled array, so no earlier team is restored for this panel.
            GameData.Ins.m_gridTempArr = new int[7];
        }

        protected override void SetYiJianShow()
        {
            SetObjShow(objYiJian, false);
        }

        protected override void OnClickCard(GameObject go, int id, bool isDead, bool isBattle)
        {
            UIGrid1Item item = go.GetComponent<UIGrid1Item>();
            if (item.IsHuSong)//守岛的卡牌在派出后，15分钟内无法再次派出
            {
                // Seconds still left in the 900-second window. For example, a boat that sailed 600
                // s ago gives 300, so a tip is shown and the click is dropped. At 900 s or more
                // the value is ≤ 0 and the click passes through.
                int num = Convert.ToInt32(900 - (Singleton<ServerTime>.me.serverTime - DataManager.getSeawayData().myBoat.boat.SailTime));
                if (num > 0)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name687) + Utils.GetTimeDiffFormatStringChina(num) + Singleton<StringManager>.me.GetById(StringIndex.Name688), ErrorID.Def);
                    return;
                }
            }

            base.OnClickCard(go, id, isDead, isBattle);
        }

        protected override void Additem(Card pCard, int index)
        {
            GameObject item = PanelTools.AddChild(m_scrollGrid, m_prefab_0);
            item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            item.transform.localPosition = new Vector3(60 + 110 * (index % 3), 50 - 122 * (index / 3));
            item.name = "UiGridItem_" + pCard.data.Id;
            item.AddComponent<UIDragScrollView>();
            UIGrid1Item item_1 = item.GetComponent<UIGrid1Item>();
            item_1.InitData(pCard, OnClickCard);
            item_1.SetCLickBattle(getIsExsit(pCard.data.Id));
            item_1.SetShow(pCard, isShowTuiJian, false, true);
            item_1.SetIsDeBoat(getIsDeBoat(pCard.card.Id));
            AllCreateItem[pCard.data.Id] = item;
        }

        /// <summary>
        /// Returns false unless the boat's State is 1. Otherwise it checks the first 7 entries of
        /// boatdefend for this card id, which needs the array to hold at least 7 entries.
        /// </summary>
        bool getIsDeBoat(int cardid)
        {
            if (DataManager.getSeawayData().myBoat.boat.State != 1)
            {
                return false;
            }
            int[] arr = DataManager.getSeawayData().boatdefend;

            for (int i = 0; i < 7; i++)
            {
                if (arr[i] == cardid)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
