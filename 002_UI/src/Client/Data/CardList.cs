/*
 * Holds client-side singletons for owned cards, god cards and equipment, plus quest lookups and
 * small data holders. Each lookup is a linear scan for the first id match over a ToArray snapshot
 * kept in a shared private field. EquipList keeps two lists in step: mEquips holds every owned
 * piece, and mBagEquip holds those with no wearer (CardId 0). The UpdateEquip overloads and
 * DelEquip add to, move between and remove from both lists. The first piece of an unregistered
 * suite also registers a four-piece suite group in DataManager's equip strength data.
 */
using System.Collections.Generic;
using Net.Data;
using DataMgr;
using UnityEngine;
using UI;

namespace Client.Data
{
    /// <summary>
    /// 卡牌列表信息
    /// </summary>
    public class CardList : Singleton<CardList>
    {
        public List<Card> cards = new List<Card>();//拥有的卡牌

        public List<Card> mGodCards = new List<Card>();//拥有卡牌的蝉与神器

        /// <summary>
        /// Scratch snapshot that every CardList lookup overwrites, so its contents only mean
        /// something inside the method that filled it.
        /// </summary>
        private Card[] m_cards;//拥有的卡牌

        /// <summary>
        /// Returns the first owned card whose card.Id equals cardId, or null if there is none or
        /// the list is empty.
        /// </summary>
        public Card GetSingleCard(int cardId)//得到自己武将
        {
            m_cards = cards.ToArray();
            for (int i = 0; i < m_cards.Length; i++)
            {
                if (m_cards[i].card.Id == cardId)
                {
                    return m_cards[i];
                }
            }
            return null;
        }

        public Card GetSingleGodCard(int cardId)
        {
            m_cards = mGodCards.ToArray();
            for (int i = 0; i < m_cards.Length; i++)
            {
                if (m_cards[i].card.Id == cardId)
                {
                    return m_cards[i];
                }
            }
            return null;
        }

        //更新卡牌战力
        public void updateCardProperty()
        {
            // Asks UserData to recompute properties and Fp for each owned card, one card at a
            // time, in list order.
            m_cards = cards.ToArray();
            for (int i = 0; i < m_cards.Length; i++)
            {
                Card card = m_cards[i];
                Singleton<UserData>.me.UpdateCardPropertyAndFP(ref card);
            }
        }

		/// <summary>
		/// 得到卡牌Foster.Name
		/// </summary>
		/// <returns>The card foster name.</returns>
		/// <param name="cardId">Card identifier.</param>
		/// <param name="foster">Foster.</param>
		public string GetCardFosterName(int cardId, Net.Data.CardFoster foster)
		{
			// Prefers the owned card's 2D figure name and falls back to the card table row with
			// the same id when the player does not own the card.
			var userCard = GetSingleCard(cardId);
			if (userCard != null)
				return userCard.GetCard2DFigurelName();
			return Singleton<Table<CardTableData>>.me.GetById(cardId).Card2DFigure;
		}
    }
    public class EquipList : Singleton<EquipList>
    {
        /// <summary>
        /// Every owned equipment piece, worn or not; mBagEquip is the unworn subset of these.
        /// </summary>
        public List<Equip> mEquips = new List<Equip>();
        public List<Item> mBagEquip = new List<Item>();//不装备在卡牌上的装备

        private Equip[] m_equips;//拥有的装备
        private Item[] m_equipItems;//不装备在卡牌上
        /// <summary>
        /// Scratch variable used only by DelBagEquip's cast.
        /// </summary>
        private Equip _equip;
        public Equip GetSingleEquip(long equipId)//得到自己装备
        {
            m_equips = mEquips.ToArray();
            for (int i = 0; i < m_equips.Length; i++)
            {
                if (m_equips[i].equip.Id == equipId)
                {
                    // Indexing the live list is valid here because nothing changed it since the
                    // snapshot was taken.
                    return mEquips[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Handles a wear or unwear message: it sets the wearer on the first matching piece, then
        /// addToBagEquip adds it to the bag if CardId is 0 or removes it otherwise. Unknown ids are
        /// ignored.
        /// </summary>
        public void UpdateEquip(Net.Data.EquipOn equip)
        {
            m_equips = mEquips.ToArray();
            for (int i = 0; i < m_equips.Length; i++)
            {
                if (m_equips[i].equip.Id == equip.EquipId)
                {
                    mEquips[i].equip.CardId = equip.CardId;
                    addToBagEquip(mEquips[i]);
                    break;
                }
            }
        }


        /// <summary>
        /// Replaces the server data of known equipment in place, or builds a new Equip from the
        /// item and equipment tables. New equipment is always counted as 1 and starts in the bag
        /// unless a card wears it.
        /// </summary>
        public void UpdateEquip(Net.Data.Equip equip)
        {
            m_equips = mEquips.ToArray();
            bool isUpdate = false;
            for (int i = 0; i < m_equips.Length; i++)
            {
                if (m_equips[i].equip.Id == equip.Id)
                {
                    // A known piece only has its server data swapped; its bag membership is not
                    // re-evaluated on this path.
                    mEquips[i].equip = equip;
                    isUpdate = true;
                    break;
                }
            }
            if (!isUpdate)
            {
                Equip _equip = new Equip();
                _equip.equip = equip;
                _equip.count = 1;
                _equip.item = Singleton<Table<ItemData>>.me.GetById(equip.EquipId);
                _equip.EquipDatas = Singleton<Table<EquipmentData>>.me.GetById(equip.EquipId);

                // An id with no row in the equipment table is logged and added to neither list.
                if (_equip.EquipDatas == null)
                {
                    Debuger.Log(equip.EquipId + "-------------------------------is not have  in  Equipment");
                    return;
                }

                // For the first piece of a suite not yet in the suites dictionary, this builds a
                // four-slot group from suit.EquipGroup[0..3], each slot with its item and
                // equipment rows, and registers it. Later pieces of the same suite skip this step.
                if (_equip.EquipDatas.SuiteId != 0 && !DataManager.getEquipStrengthData().suites.ContainsKey(_equip.EquipDatas.SuiteId))
                {
                    //suites
                    EquipSuitData suit = Singleton<Table<EquipSuitData>>.me.GetById(_equip.EquipDatas.SuiteId);
                    Equip[] euipGroup = new Equip[4];
                    for (int k = 0, l = 4; k < l; k++)
                    {
                        euipGroup[k] = new Equip();
                        euipGroup[k].EquipDatas = Singleton<Table<EquipmentData>>.me.GetById(suit.EquipGroup[k]);
                        euipGroup[k].item = Singleton<Table<ItemData>>.me.GetById(suit.EquipGroup[k]);
                    }
                    DataManager.getEquipStrengthData().suites.Add(suit.Id, euipGroup);
                }

                // New equipment always enters mEquips, and joins the bag only when no card wears
                // it.
                mEquips.Add(_equip);
                addToBagEquip(_equip);

                
            }
        }

        public void DelEquip(long equipId)
        {
            m_equips = mEquips.ToArray();
            for (int i = 0; i < m_equips.Length; i++)
            {
                if (m_equips[i].equip.Id == equipId)
                {
                    mEquips.RemoveAt(i);
                    // m_equips was copied before RemoveAt, so m_equips[i] is still the removed
                    // piece and can be matched against the bag.
                    DelBagEquip(m_equips[i]);
                    break;
                }
            }
        }
        /// <summary>
        /// CardId 0 adds the piece to the bag, and any other CardId removes it from the bag.
        /// </summary>
        private void addToBagEquip(Equip equip)
        {
            if (equip.equip.CardId == 0)//没有卡牌装备此装备
            {
                mBagEquip.Add(equip);
            }
            else
            {
                DelBagEquip(equip);
            }
        }
        private void DelBagEquip(Equip equip)
        {
            // Scans a snapshot but removes from the live list at the same index. This works
            // because the method returns right after the first removal, so no index shifts during
            // the scan.
            m_equipItems = mBagEquip.ToArray();
            for (int i = 0; i < m_equipItems.Length; i++)
            {
                _equip = m_equipItems[i] as Equip;
                if (_equip.equip.Id == equip.equip.Id)
                {
                    mBagEquip.RemoveAt(i);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// A task row's display data. TaskItemdata treats a state of 1 as finished and shows
    /// FinishProgress as the progress text.
    /// </summary>
    public class Quest
    {
        public TaskData data;
        public int finishCount;
        public int state;
        public string FinishProgress;
    }
    public class FinishQuest : Singleton<FinishQuest>
    {
        public List<int> finishQuest = new List<int>();
        /// <summary>
        /// Returns true if id appears in the player's server-side FinishedQuests or in the locally
        /// recorded finishQuest list, and false otherwise, including when both are empty.
        /// </summary>
        public bool IsHaveQuest(int id)
        {
            for (int i = 0; i < Singleton<UserData>.me.player.Quest.FinishedQuests.Length; i++)
            {
                if (Singleton<UserData>.me.player.Quest.FinishedQuests[i] == id)
                {
                    return true;
                }
            }
            for (int j = 0; j < finishQuest.Count; j++)
            {
                if (finishQuest[j] == id)
                {
                    return true;
                }
            }
            return false;
        }
    }
	public class DropData 
	{
		public int Id;
		public int Num;
	}

    /// <summary>
    /// Pairs a card's level and experience message with that card's table row.
    /// </summary>
    public class LevelAndExp
    {
        public CardLevelAndExp levelAndExp;
        public CardTableData data;
    }
}
