/*
 * Holds formation state for the card grid: the grid type, which selects the rules for how many
 * cards may fight, and the slot layouts used when a lineup is filled automatically.
 * CheckIsCanToNext reads GameData.Ins.m_gridTempArr, where indexes below 6 are card slots and
 * higher ones are the god slot. It compares the placed counts with GetCanBattleCardsNum and
 * GetCanBattleGodsNum before letting the player continue. GetOneCardIds and GetOneCardIdsForKOf
 * sort the offered cards with the FP comparer and write the top ids into fixed slot orders.
 * ShowPropertyToChinese turns a property type and value into a label.
 */
namespace Client.Data
{
    using Client;
    using DataMgr;
    using System;
    using System.Collections.Generic;
    using UI;

    public class UiGridData
    {
        public bool IsUpDamage;
        public DragPanelType pDragPanelType;
        /// <summary>
        /// Number of cards GetOneCardIds places: 4 for HeroTrain, where slot 1 holds the challenge
        /// card, and 5 otherwise.
        /// </summary>
        private int count;
        /// <summary>
        /// Slot order tables: the n-th best card goes into slot table[n]. On the normal grid the
        /// first card lands in slot 1, the second in slot 0, and the rest in slots 2, 3 and 4.
        /// </summary>
        private int[] gridGodAnimalPos = new int[] { 5, 3, 0, 1, 2 };
        private int[] gridHeroTrain = new int[] { 0, 2, 3, 4, 1 };
        private int[] gridKof = new int[] { 0, 1, 2 };
        private int[] gridNormalPos = new int[] { 1, 0, 2, 3, 4 };
        private bool isCont;
        /// <summary>
        /// Selects the counting and skipping rules in GetCanBattleCardsNum, GetCanBattleGodsNum and
        /// GetOneCardIds.
        /// </summary>
        public GridType m_gridType = GridType.InstanceGrid;
        /// <summary>
        /// Seven slot ids built by GetOneCardIds: card slots 0-5 and the god in slot 6, where 0
        /// means empty.
        /// </summary>
        private int[] OneCards;

        /// <summary>
        /// Returns false with a message when no card is placed. Otherwise, when fewer than 5 cards
        /// can fight, all of them must be placed; with 5 or more, 5 must be placed. Example: with 3
        /// usable cards, placing 2 fails and placing 3 passes. A god warning appears when a god can
        /// fight, none is placed and the player's instance records contain 0x27e2. These warnings
        /// pass actionClick to the tip and still return false.
        /// </summary>
        public bool CheckIsCanToNext(Action actionClick)
        {
            int num = 0;
            bool flag = false;
            for (int i = 0; i < GameData.Ins.m_gridTempArr.Length; i++)
            {
                if (GameData.Ins.m_gridTempArr[i] != 0)
                {
                    // Indexes 0-5 count as card slots, and any filled index from 6 up marks a god
                    // as placed.
                    if (i < 6)
                    {
                        num++;
                    }
                    else
                    {
                        flag = true;
                    }
                }
            }
            if (num == 0)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name153), 2);
                return false;
            }
            // For this instance id, one placed card is enough, and the count and god checks are
            // skipped.
            if (DataManager.getInstaceDescData().curretInstanceId == 10107)
            {
                return true;
            }
            int canBattleCardsNum = this.GetCanBattleCardsNum();
            int canBattleGodsNum = this.GetCanBattleGodsNum();
            if (canBattleCardsNum < 5)
            {
                if (num < canBattleCardsNum)
                {
                    PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name683), ErrorID.Def, actionClick, null, true);
                    return false;
                }
                if (((canBattleGodsNum > 0) && !flag) && Singleton<UserData>.me.player.Instance.Instances.ContainsKey(0x27e2))
                {
                    PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name684), ErrorID.Def, actionClick, null, true);
                    return false;
                }
            }
            else
            {
                if (num < 5)
                {
                    PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name685), ErrorID.Def, actionClick, null, true);
                    return false;
                }
                if (((canBattleGodsNum > 0) && !flag) && Singleton<UserData>.me.player.Instance.Instances.ContainsKey(0x27e2))
                {
                    PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Name684), ErrorID.Def, actionClick, null, true);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Counts the cards allowed to fight for the current grid type. On the trial grid with
        /// mFirstIndex 3, only cards with CardSex 1 count. On the expedition grid, cards with no
        /// expedition record or with Hp above 0 count. On the tower, cards whose profession is in
        /// OnlyProf count, filtered by the same Hp rule against tower records, or all of them when
        /// there are no records. On any other grid every card counts.
        /// </summary>
        private int GetCanBattleCardsNum()
        {
            int num = 0;
            if ((this.m_gridType == GridType.TrialGrid) && (DataManager.getActivityData().mFirstIndex == 3))
            {
                for (int j = 0; j < Singleton<CardList>.me.cards.Count; j++)
                {
                    if (Singleton<CardList>.me.cards[j].data.CardSex == 1)
                    {
                        num++;
                    }
                }
                return num;
            }
            if (this.m_gridType == GridType.CrusadeGrid)
            {
                for (int k = 0; k < Singleton<CardList>.me.cards.Count; k++)
                {
                    // A card without an expedition record counts as able to fight.
                    if (Singleton<UserData>.me.player.Expd.CardsInfo.ContainsKey(Singleton<CardList>.me.cards[k].data.Id))
                    {
                        Net.Data.ExpdCardsInfo info = Singleton<UserData>.me.player.Expd.CardsInfo[Singleton<CardList>.me.cards[k].data.Id];
                        if (info.Hp > 0)
                        {
                            num++;
                        }
                    }
                    else
                    {
                        num++;
                    }
                }
                return num;
            }
            if (this.m_gridType == GridType.ThousandLayersTower)
            {
                List<int> list = new List<int>(Singleton<UserData>.me.player.Tower.OnlyProf);
                List<Card> cards = Singleton<CardList>.me.cards;
                List<Card> list3 = new List<Card>();
                for (int j = 0; j < cards.Count; j++)
                {
                    if (list.Contains(cards[j].data.CardProf))
                    {
                        list3.Add(cards[j]);
                    }
                }
                if (Singleton<UserData>.me.player.Tower.CardsInfo == null)
                {
                    return list3.Count;
                }
                for (int k = 0; k < list3.Count; k++)
                {
                    if (Singleton<UserData>.me.player.Tower.CardsInfo.ContainsKey(list3[k].data.Id))
                    {
                        Net.Data.TowerCardInfo info = Singleton<UserData>.me.player.Tower.CardsInfo[list3[k].data.Id];
                        if (info.Hp > 0)
                        {
                            num++;
                        }
                    }
                    else
                    {
                        num++;
                    }
                }
                return num;
            }
            num = Singleton<CardList>.me.cards.Count;
            return num;
        }

        /// <summary>
        /// Gods follow the Hp rule only on the expedition grid; everywhere else every god card
        /// counts.
        /// </summary>
        private int GetCanBattleGodsNum()
        {
            int num = 0;
            if (this.m_gridType == GridType.CrusadeGrid)
            {
                for (int i = 0; i < Singleton<CardList>.me.mGodCards.Count; i++)
                {
                    if (Singleton<UserData>.me.player.Expd.CardsInfo.ContainsKey(Singleton<CardList>.me.mGodCards[i].data.Id))
                    {
                        Net.Data.ExpdCardsInfo info = Singleton<UserData>.me.player.Expd.CardsInfo[Singleton<CardList>.me.mGodCards[i].data.Id];
                        if (info.Hp > 0)
                        {
                            num++;
                        }
                    }
                    else
                    {
                        num++;
                    }
                }
                return num;
            }
            num = Singleton<CardList>.me.mGodCards.Count;
            return num;
        }

        /// <summary>
        /// Fills seven slots from the strongest cards as ordered by CompareByHeroCardsFp. Cards
        /// with Hp 0 or less in the expedition or tower records are skipped without using a slot,
        /// and placing stops after count cards. Example on the normal grid with five usable cards
        /// A-E in sorted order: the slots become [B, A, C, D, E, 0, 0]. The array is also kept in
        /// OneCards, so a later call replaces it.
        /// </summary>
        public int[] GetOneCardIds(List<Card> pAllCards, List<Card> pAllGods)
        {
            if (DataManager.getGridData().m_gridType == GridType.HeroTrain)
            {
                // HeroTrain puts the challenge card in slot 1. With count 4, only the first four
                // gridHeroTrain entries (slots 0, 2, 3, 4) are used, so slot 1 is not overwritten.
                this.OneCards = new int[] { 0, DataManager.getChallengeData().cardData.data.Id, 0, 0, 0, 0, 0 };
            }
            else
            {
                this.OneCards = new int[7];
            }
            // Sorting, and for HeroTrain the removal below, change the caller's list itself.
            pAllCards.Sort(new Comparison<Card>(Utils.CompareByHeroCardsFp));
            if (pAllCards != null)
            {
                int index = 0;
                this.count = (DataManager.getGridData().m_gridType == GridType.HeroTrain) ? 4 : 5;
                for (int j = 0; j < pAllCards.Count; j++)
                {
                    if (index < this.count)
                    {
                        if (((this.m_gridType == GridType.CrusadeGrid) && Singleton<UserData>.me.player.Expd.CardsInfo.ContainsKey(pAllCards[j].data.Id)) && (Singleton<UserData>.me.player.Expd.CardsInfo[pAllCards[j].data.Id].Hp <= 0))
                        {
                            continue;
                        }
                        if (((this.m_gridType == GridType.ThousandLayersTower) && (Singleton<UserData>.me.player.Tower.CardsInfo != null) && Singleton<UserData>.me.player.Tower.CardsInfo.ContainsKey(pAllCards[j].data.Id)) && (Singleton<UserData>.me.player.Tower.CardsInfo[pAllCards[j].data.Id].Hp <= 0))
                        {
                            continue;
                        }
                        switch (this.m_gridType)
                        {
                            case GridType.GodAnimalGrid:
                                this.OneCards[this.gridGodAnimalPos[index]] = pAllCards[j].data.Id;
                                break;

                            case GridType.HeroTrain:
                                // Removes the challenge card from pAllCards whenever a HeroTrain
                                // slot is filled.
                                pAllCards.Remove(DataManager.getChallengeData().cardData);
                                this.OneCards[this.gridHeroTrain[index]] = pAllCards[j].data.Id;
                                break;

                            default:
                                this.OneCards[this.gridNormalPos[index]] = pAllCards[j].data.Id;
                                break;
                        }
                        index++;
                        continue;
                    }
                    break;
                }
            }
            // The god slot is filled only when the god system is unlocked. After sorting with
            // CompareByGodCards, the first god's id goes into slot 6, and an empty list leaves
            // that slot at 0.
            if ((pAllGods != null) && Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodSystemOpen, false))
            {
                pAllGods.Sort(new Comparison<Card>(Utils.CompareByGodCards));
                for (int i = 0; i < pAllGods.Count; i++)
                {
                    this.OneCards[6] = pAllGods[0].data.Id;
                }
            }
            return this.OneCards;
        }

        /// <summary>
        /// Places the top three cards by FP into three slots in gridKof order (0, 1, 2), leaving
        /// trailing zeros when there are fewer cards. It also sorts the caller's list.
        /// </summary>
        public int[] GetOneCardIdsForKOf(List<Card> pAllCards)
        {
            pAllCards.Sort(new Comparison<Card>(Utils.CompareByHeroCardsFp));
            int[] numArray = new int[3];
            if (pAllCards != null)
            {
                int index = 0;
                for (int i = 0; i < pAllCards.Count; i++)
                {
                    if (index < 3)
                    {
                        numArray[this.gridKof[index]] = pAllCards[i].data.Id;
                        index++;
                        continue;
                    }
                    break;
                }
            }
            return numArray;
        }

        public void Init()
        {
        }

        /// <summary>
        /// Checks whether the challenge card is among the first four entries of pAllcards, so the
        /// list needs at least four items; the result is also stored in isCont.
        /// </summary>
        public bool isContain(List<Card> pAllcards)
        {
            for (int i = 0; i < 4; i++)
            {
                if (pAllcards[i].data.Id == DataManager.getChallengeData().cardData.data.Id)
                {
                    this.isCont = true;
                    break;
                }
                else
                {
                    this.isCont = false;
                }
            }
            return this.isCont;
        }

        /// <summary>
        /// Returns "label+value" for property types 1-5 and 8-13. Types 6 and 7 are stored in
        /// hundredths and shown as a percent with one decimal, so 1250 becomes "label+12.5%". A
        /// value of 0 or an unknown type returns an empty string.
        /// </summary>
        public string ShowPropertyToChinese(int type, int value)
        {
            if (value == 0)
            {
                return string.Empty;
            }
            string format = string.Empty;
            switch (type)
            {
                case 1:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name109) + "+" + value;
                    break;

                case 2:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name110) + "+" + value;
                    break;

                case 3:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name111) + "+" + value;
                    break;

                case 4:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name112) + "+" + value;
                    break;

                case 5:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name113) + "+" + value;
                    break;

                case 6:
                {
                    float num = ((float) value) / 100f;
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name114) + "+" + num.ToString("0.0") + "%";
                    break;
                }
                case 7:
                {
                    float num2 = ((float) value) / 100f;
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name115) + "+" + num2.ToString("0.0") + "%";
                    break;
                }
                case 8:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name116) + "+" + value;
                    break;

                case 9:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name117) + "+" + value;
                    break;

                case 10:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name118) + "+" + value;
                    break;

                case 11:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name119) + "+" + value;
                    break;

                case 12:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name120) + "+" + value;
                    break;

                case 13:
                    format = Singleton<StringManager>.me.GetById(StringIndex.Name121) + "+" + value;
                    break;
            }
            return format;
        }
    }
}
