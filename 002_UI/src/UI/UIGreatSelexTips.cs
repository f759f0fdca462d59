/*
 * Fills a tips panel from mData.SelectWays with a name, a level, a labour line and up to six card
 * slots. Initimp binds the labels and slots and leaves the root inactive, each onShow refills them
 * through UpdateGridList, and a click on the background hides the panel.
 */
using System.Collections.Generic;
using Common;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UIGreatSelexTips : PanelBase
    {
        const PanelID id = PanelID.GreatSelectWayTips;
        UILabel Name;
        UILabel level;
        UILabel labour;
        GridItem[] carditem = new GridItem[6];

        public override string GetResPath()
        {
            return "UiSeawaySelectWayTips.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            Name = PanelTools.Find<UILabel>(Root, "Name");
            level = PanelTools.Find<UILabel>(Root, "DengJi");
            labour = PanelTools.Find<UILabel>(Root, "GongHui");

            for (int i = 0; i < 6; i++)
            {
                carditem[i] = PanelTools.Find<GridItem>(Root, "ZhenRong/UiGridItem" + (i + 1));
            }

            UIEventListener.Get(PanelTools.Find(Root, "clickbg")).onClick = OnBgClick;
            Root.SetActive(false);
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateGridList();
        }

        public void UpdateGridList()
        {
            int index = 0;
            Net.Data.SeawayIslandDefendmsg temp = DataMgr.DataManager.getSeawayData().SelectWays;
            Net.Data.Card[] cards = temp.PVP.Cards;

            Name.text = temp.Island.Nick;
            level.text = "LV." + temp.Island.TeamLevel;

            // A null or empty Labour falls back to one fixed string; otherwise another string is
            // put in front of it.
            if (temp.Island.Labour == string.Empty || temp.Island.Labour == null)
            {
                labour.text = Singleton<StringManager>.me.GetById(StringIndex.Name770);
            }
            else
            {
                labour.text = Singleton<StringManager>.me.GetById(StringIndex.Name771) + temp.Island.Labour;
            }

            // Type 1 cards fill slots 0 to 4 in order, and a type 2 card goes to the last slot;
            // null entries and other types are skipped. For example, cards [type 1, null, type 2,
            // type 1] fill slots 0, 1 and 5, and slots 2 to 4 are hidden.
            bool isT = false;

            for (int i = 0; i < cards.Length; i++)
            {
                Net.Data.Card card = cards[i];
                if (card == null)
                {
                    continue;
                }

                if (card.Type == 1)
                {
                    Client.Data.Card clientcard = new Client.Data.Card();
                    carditem[index].gameObject.SetActive(true);
                    clientcard.card = card;
                    clientcard.data = Singleton<Table<CardTableData>>.me.GetById(card.Id);
                    carditem[index].UpdateEnemyDis(clientcard);
                    index++;
                }
                if (card.Type == 2)
                {
                    Client.Data.Card clientcard = new Client.Data.Card();
                    carditem[5].gameObject.SetActive(true);
                    var tabData = Singleton<Table<CardTableData>>.me.GetById(card.Id);
                    clientcard.card = card;
                    clientcard.data = tabData;
                    carditem[5].UpdateEnemyDis(clientcard);
                    isT = true;
                }
            }

            // Slots not filled on this call are hidden, so cards from a previous show do not
            // remain.
            for (int i = index; i < 5; i++)
            {
                carditem[i].gameObject.SetActive(false);
            }
            if (!isT)
                carditem[5].gameObject.SetActive(false);
        }

        void OnBgClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
