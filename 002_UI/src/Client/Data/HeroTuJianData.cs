/*
 * Holds the state behind the hero encyclopedia page: a cache of type-1 card rows, the list of
 * cards to browse, the card on show and its index. Init must run before the other methods, because
 * it creates the dictionary and list they use. getCards builds the browse list, InitCardData(int)
 * picks a card and its index from it, and NextOrPreData then moves that index one step within
 * bounds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Client.Data
{
    public class HeroTuJianData
    {
        public Dictionary<int, CardTableData> allCards = null;
        public void Init()
        {
            allCards = new Dictionary<int, CardTableData>();
            cards = new List<Card>();
        }
        public void getData()
        {
            // The cache is filled only while it is empty, so later calls keep the first load;
            // Dictionary.Add throws if two kept rows share an Id.
            if (allCards.Count == 0)
            {
                ArrayList listTable = Singleton<Table<CardTableData>>.me.GetAllData();
                for (int i = 0; i < listTable.Count; i++)
                {
                    CardTableData tmp = listTable[i] as CardTableData;
                    if (tmp.Type.Equals(1))
                    {
                        allCards.Add(tmp.Id, tmp);
                    }
                }
            }
        }
        public bool IsFromHeroList = false;
        public Card showCard;
        public List<Card> cards;
        public int nIndex=0;

        public void getCards()
        {
            cards.Clear();
            // When the hero list is empty, Select(1, false) is called first. Heroes and then
            // fragments are appended, so indices run across both lists.
            if (Singleton<UiListHeroData>.me.mHerolist.Count == 0)
            {
                Singleton<UiListHeroData>.me.Select(1, false);
            }
            cards.AddRange(Singleton<UiListHeroData>.me.mHerolist);
            cards.AddRange(Singleton<UiListHeroData>.me.m_HeroFraglist);
        }
        public void InitCardData(Card card)
        {
            showCard = card;
            if (showCard.card.Id == 0)
            {
                showCard.card.Quality = 1;
            }
        }
        public void InitCardData(int cardid)
        {
            getCards();
            // If no card matches, showCard and nIndex keep their previous values.
            for (int i = 0; i < cards.Count; i++)
            {
                if (cardid == cards[i].data.Id)
                {
                    showCard = cards[i];
                    nIndex = i;
                    break;
                }
            }
        }
        public bool NextOrPreData(bool _next)
        {
            if (_next)
            {
                // The count check covers an empty list: Count - 1 is then -1, so IsMax(true) with
                // nIndex 0 would be false and nIndex++ would index past the end.
                if (IsMax(true) || cards.Count == 0) return false;
                nIndex++;
                InitCardData(cards[nIndex]);
                return true;
            }
            else
            {
                if (IsMax(false)) return false;
                nIndex--;
                InitCardData(cards[nIndex]);
                return true;
            }
        }
        public bool IsMax(bool ismax)
        {
            if (ismax)
            {
                return nIndex == cards.Count - 1;
            }
            else
            {
                return nIndex == 0;
            }
        }
    }
}
