/*
 * Builds the hero list screen's data from the player's owned cards and from card table rows the
 * player does not own. Unowned rows are split by whether the bag count for that id reaches the
 * summed star cost. Init must run first because it creates the lists that Select, supportRedPoint
 * and CheckHeroFrag clear and fill. Select rebuilds mHerolist and m_HeroFraglist, and
 * CheckHeroFrag repeats the same progress math through supportRedPoint to collect ids for a red
 * point. SendCardBuy posts a purchase, and its reply handler records the new card, opens the
 * acquire panel and rebuilds the list with the type stored in SwitchType.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;
using DataMgr;

namespace Client.Data
{
	public class UiListHeroData : Singleton<UiListHeroData>
    {
        /// <summary>
        /// Owned cards of the selected type, sorted by Utils.CompareByHeroCards. Completed unowned
        /// entries, and the card held aside by Select(type, cardid), are inserted at the front.
        /// </summary>
        public List<Card> mHerolist;
        /// <summary>
        /// Unowned type 1 entries whose progress is below 1, or all of them when Select is called
        /// with b true, sorted by Utils.CompareProgressByCardId.
        /// </summary>
        public List<Card> m_HeroFraglist;
        /// <summary>
        /// Ids that CheckHeroFrag found with progress at or above 1; cleared on every call.
        /// </summary>
        public List<int> pHeroFragRedId = new List<int>();
        public List<Card> m_HeroRedPointlist;
        private List<int> m_InGridCardIds;
        /// <summary>
        /// Array snapshot of m_HeroRedPointlist, taken by CheckHeroFrag.
        /// </summary>
        private Card[] m_allCardDatas;
        public int FromGuideId;
        public int FirsShowIndex = 1;
        /// <summary>
        /// Set only by Select(type, cardid); OnCardBuyHandle passes it back to Select so the
        /// rebuilt list keeps the last chosen type.
        /// </summary>
        public int SwitchType = 1;
        public UiListHeroData()
        {
        }
        /// <summary>
        /// Must be called before any Select, supportRedPoint or CheckHeroFrag, since those call
        /// Clear on these lists directly.
        /// </summary>
        public void Init()
        {
            mHerolist = new List<Card>();
            m_HeroFraglist = new List<Card>();
            m_HeroRedPointlist = new List<Card>();
            m_InGridCardIds = new List<int>();
        }

        /// <summary>
        /// Returns false as soon as any owned card has this table id, and true when none does, so
        /// callers keep only rows the player lacks. It is a linear scan of CardList.me.cards on
        /// every call.
        /// </summary>
        private bool GetCardIsExsit(int id)
        {
            for (int i = 0; i < CardList.me.cards.Count; i++)
            {
                if (id == CardList.me.cards[i].data.Id)
                {
                    return false;
                }
            }

            return true;
        }
        public void Select(int type,int cardid)
        {
            mHerolist.Clear();

            Card giveupCard = null;
            SwitchType = type;
            mHerolist.Clear();
            for (int i = 0; i < CardList.me.cards.Count; i++)
            {
                if (type == CardList.me.cards[i].data.Type)
                {
                    // Each matching owned card gets a fresh empty SoulStone on every rebuild,
                    // replacing whatever an earlier pass left there.
                    CardList.me.cards[i].Soulstone = new SoulStone();

                    // The card whose id equals cardid is kept out of the sort and placed at index
                    // 0 at the very end, so it ends up ahead of everything, including completed
                    // fragments.
                    if (CardList.me.cards[i].card.Id != cardid)
                        mHerolist.Add(CardList.me.cards[i]);
                    else
                        giveupCard = CardList.me.cards[i];
                }
            }
            
            mHerolist.Sort(Utils.CompareByHeroCards);

            m_HeroFraglist.Clear();
            for (int i = 0; i < Table<CardTableData>.me.datas.Length; i++)
            {
                CardTableData data = Table<CardTableData>.me.datas[i];

                if (null == data)
                    continue;

                // Only type 1 rows are scanned here, whatever type was passed in.
                if (data.Type == 1 && GetCardIsExsit(data.Id) && 1==data.DisplayStat)
                {
                    CardStarData starData = Table<CardStarData>.me.GetById(data.Id);

                    if (null == starData)
                        continue;

                    SoulStone soulstone = new SoulStone();

                    if (UserData.me.player.Bag.Item.ContainsKey(data.Id))
                    {
                        soulstone.CurrentNum = UserData.me.player.Bag.Item[data.Id];
                    }

                    int num = 0;
                    // The cost is the sum of the first data.Star entries of starData.Star. For
                    // example, Star 2 with costs {10, 20, ...} gives TotalNum 30. The array must
                    // hold at least data.Star entries.
                    for (int j = 0; j < data.Star; j++)
                    {
                        num += starData.Star[j];
                    }

                    soulstone.TotalNum = num;
                    // A client-built network card at quality 1, level 1 and the table's star
                    // count, since the player has no server card for this id.
                    var card = new Net.Data.Card();
                    card.Quality = 1;
                    card.Star = data.Star;
                    card.Level = 1;

                    Card c = new Card();
                    c.data = data;
                    c.card = card;
                    c.Soulstone = soulstone;
                    // This is float division: 15 of 30 gives 0.5. With TotalNum 0, a positive bag
                    // count gives infinity, which counts as complete. A bag count of 0 gives NaN,
                    // which fails every >= test and lands in the fragment list.
                    c.m_progress = (float)soulstone.CurrentNum / soulstone.TotalNum;

                    if (c.m_progress >= 1f)
                    {
                        // Completed entries go in front of the sorted owned cards. Each insert at
                        // 0 pushes earlier ones back, so they end up in reverse table order.
                        mHerolist.Insert(0, c);
                    }
                    else
                    {
                        m_HeroFraglist.Add(c);
                    }

                }
            }
            m_HeroFraglist.Sort(Utils.CompareProgressByCardId);

            if (null != giveupCard)
                mHerolist.Insert(0,giveupCard);

        }

        /// <summary>
        /// Repeats Select's fragment computation but puts every qualifying row into
        /// m_HeroRedPointlist. It does not split by progress and does not touch mHerolist or
        /// m_HeroFraglist.
        /// </summary>
        public void supportRedPoint()
        {
            m_HeroRedPointlist.Clear();
            for (int i = 0; i < Table<CardTableData>.me.datas.Length; i++)
            {
                CardTableData data = Table<CardTableData>.me.datas[i];

                if (null == data)
                    continue;

                if (data.Type == 1 && GetCardIsExsit(data.Id) && 1 == data.DisplayStat)
                {
                    CardStarData starData = Table<CardStarData>.me.GetById(data.Id);

                    if (null == starData)
                        continue;

                    SoulStone soulstone = new SoulStone();

                    if (UserData.me.player.Bag.Item.ContainsKey(data.Id))
                    {
                        soulstone.CurrentNum = UserData.me.player.Bag.Item[data.Id];
                    }

                    int num = 0;
                    for (int j = 0; j < data.Star; j++)
                    {
                        num += starData.Star[j];
                    }

                    soulstone.TotalNum = num;
                    var card = new Net.Data.Card();
                    card.Quality = 1;
                    card.Star = data.Star;
                    card.Level = 1;

                    Card c = new Card();
                    c.data = data;
                    c.card = card;
                    c.Soulstone = soulstone;
                    c.m_progress = (float)soulstone.CurrentNum / soulstone.TotalNum;
                    m_HeroRedPointlist.Add(c);

                }
            }
        }
        

        /// <summary>
        /// Unlike the other overload, this one first resets card state through GameData, leaves
        /// SwitchType unchanged and holds no card aside. Passing b as true keeps completed entries
        /// in m_HeroFraglist instead of moving them to mHerolist.
        /// </summary>
        public void Select(int type,bool b = false)
        {
            GameData.Ins.ResetCardState();

            mHerolist.Clear();
            for (int i = 0; i < CardList.me.cards.Count; i++)
            {
                if (type == CardList.me.cards[i].data.Type)
                {
                    CardList.me.cards[i].Soulstone = new SoulStone();
                    mHerolist.Add(CardList.me.cards[i]);
                }
            }

            mHerolist.Sort(Utils.CompareByHeroCards);

            m_HeroFraglist.Clear();
            for (int i = 0; i < Table<CardTableData>.me.datas.Length; i++)
            {
                CardTableData data = Table<CardTableData>.me.datas[i];

                if (null == data)
                    continue;

                if (data.Type == 1 && GetCardIsExsit(data.Id) && 1 == data.DisplayStat)
                {
                    CardStarData starData = Table<CardStarData>.me.GetById(data.Id);

                    if (null == starData)
                        continue;

                    SoulStone soulstone = new SoulStone();

                    if (UserData.me.player.Bag.Item.ContainsKey(data.Id))
                    {
                        soulstone.CurrentNum = UserData.me.player.Bag.Item[data.Id];
                    }

                    int num = 0;
                    for (int j = 0; j < data.Star; j++)
                    {
                        num += starData.Star[j];
                    }

                    soulstone.TotalNum = num;
                    var card = new Net.Data.Card();
                    card.Quality = 1;
                    card.Star = data.Star;
                    card.Level = 1;

                    Card c = new Card();
                    c.data = data;
                    c.card = card;
                    c.Soulstone = soulstone;
                    c.m_progress = (float)soulstone.CurrentNum / soulstone.TotalNum;

                    if (c.m_progress >= 1f && !b)
                    {
                        mHerolist.Insert(0,c);
                    }
                    else
                    {
                        m_HeroFraglist.Add(c);
                    }

                }
            }
            m_HeroFraglist.Sort(Utils.CompareProgressByCardId);
        }

        public bool CheckHeroFrag() // 检查英雄碎片是否可以激活
        {
            bool ret = false;
            pHeroFragRedId.Clear();
            // Rebuilds m_HeroRedPointlist first so that progress reflects the current bag counts.
            supportRedPoint();
            m_allCardDatas = m_HeroRedPointlist.ToArray();

            for (int i = 0; i < m_allCardDatas.Length; i++)
            {
                Card data = m_allCardDatas[i];
                // Type and DisplayStat are already guaranteed by supportRedPoint, so the progress
                // test is what decides; NaN progress from a zero cost never passes.
                if (null != data && data.data.Type == 1 && 1 == data.data.DisplayStat && data.m_progress >= 1f)
                {
                    ret = true;
                    pHeroFragRedId.Add(data.data.Id);
                }

            }
            return ret;
        }

        public void SendCardBuy(int id)
        {
            // The id is sent as the only URL parameter, and OnCardBuyHandle receives the reply.
            Net.HttpMgr.me.SendMsg("card/buy", OnCardBuyHandle, false, Net.UrlParam.GenParams("id", id));
        }

        private void OnCardBuyHandle(List<Net.MsgData> listData)
        {
            // The reward card list is emptied so that it holds only cards from this reply.
            DataManager.getCallRewardData().mCardList.Clear();
            for (int i = 0; i < listData.Count; ++i)
            {
                int msgId = listData[i].MsgId;
                
                if (msgId == System.Convert.ToInt32(Net.MsgId.ACK_NEW_CARD))
                {
                    Net.Data.NewCard newCard = Net.MsgJson.JsonDeserializeObject<Net.Data.NewCard>(listData[i].Data);
                    AddCarditem(newCard,true);
                    DataManager.getCallRewardData().mCardList.Add(newCard);
                    // The back callback is set before the panel switch, so closing the acquire
                    // panel runs onBackFun and starts the hero level guide.
                    PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = onBackFun;
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.AccquireTalkPanel);
                    AudioManager.me.Play("Audios/ui/U_0015", AudioManager.ChannelName.Sound, false, false);
                }

            }

            // Rebuilds with the last chosen type and b false, so the newly owned card is among the
            // owned cards before the list panel recreates its rows.
            Select(SwitchType,false);
            var listPanel = PanelManage.me.GetPanel<UiListhero>(PanelID.HeroListPanel);
            listPanel.CreateList();
        }

        public void AddCarditem(Net.Data.NewCard newCard, bool b = false )
        {
            Item item = new Item();
            // Looks up the item row by the card id and sets its Name from the card table. The
            // entry is then appended, with the true flag, to the mail data's mItemList.
            item.item = Table<ItemData>.me.GetById(newCard.Card.Id);
            item.item.Name = Table<CardTableData>.me.GetById(newCard.Card.Id).CardName;
            item.count = 1;
            item.ShowName = true;
            item.IsCard = b;
            Utils.AddToArrayList(item, DataManager.getMailData().mItemList, true);
        }

        private void onBackFun(ActionObject aobj)
        {
            Singleton<GuideManager>.me.StartGuide(GuideType.HeroLevel1, null, null);
            // Clearing the callback right after starting the guide makes it run once for each
            // assignment made in OnCardBuyHandle.
            PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = null;
        }
    }
}
