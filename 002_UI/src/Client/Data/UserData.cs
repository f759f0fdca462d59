/*
 * Builds and holds the client's player state from the login JSON. The initialize coroutine
 * deserializes the Player, decodes two packed bitsets and fills in missing collections. It then
 * rebuilds the EquipList, BagList and CardList singletons, in that order, because each card's
 * stats read its equips from EquipList. Each Card wrapper gets a deep-copied table row.
 * UpdateCardPropertyAndFP writes final stats into that row, combining level formulas, quality
 * steps, equips, suit bonuses, friendship relations and foster/break bonuses. The scratch arrays
 * it uses are instance fields shared across calls.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Net.Data;
using Client.Data;
using Client;
using System.Text.RegularExpressions;
using Formula = BattleClient.Formula;
using JPush;
using Net;

namespace Client.Data
{
	public class UserData : Singleton<UserData>
	{
		public string sid;

		public Player player { get; private set; }

		/// <summary>
		/// Scratch fields reused by the card methods below. They hold only the most recent card or
		/// array snapshot and carry no lasting state.
		/// </summary>
		private Card m_card;
		private Card[] m_cards;

		/// <summary>
		/// Runs as a coroutine. Everything before the yield happens in the first frame. IsStartGame
		/// and the push settings are applied only after the end of that frame.
		/// </summary>
		public IEnumerator initialize(string json)
		{

			player = MsgJson.JsonDeserializeObject<Player>(json);
			SerializationToBytes();
			SerializationFrameToBytes();
			sid = player.Sid;

			Singleton<ServerTime>.me.serverTime = player.ServerTime;

			// Missing sections are replaced with empty defaults, so later lookups such as
			// GetRelationRefTimes and the KOF screens can read them without null checks.
			if (player.Event == null)
			{
				player.Event = new Net.Data.Event();
			}
			if (player.Instance.DailyInstanceTimes == null)
			{
				player.Instance.DailyInstanceTimes = new Dictionary<int, byte>();
			}
			if (player.Instance.Instances == null)
			{
				player.Instance.Instances = new Dictionary<int, int>();
			}
			if (player.Instance.HighInstanceResetTimes == null)
			{
				player.Instance.HighInstanceResetTimes = new Dictionary<int, int>();
			}
			if (player.Kof.ReadyCards == null)
			{
				player.Kof.ReadyCards = new int[3];
			}
			if (player.Kof.Top != null)
			{
				DataMgr.DataManager.getKofData().mPrevDpos = player.Kof.Top.DPos;
			}
			// A lineup saved locally under this key overrides the server Embattle. It is read as 7
			// entries, and GetPower treats slot 6 as the god-card slot.
			if (Singleton<PlayerPrefabManager>.me.HasKey(PlayerPreName.GridInstancePutongLast))
			{
				player.Embattle = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridInstancePutongLast,7);
			}

			// The guide's current step and step count both start from the server's saved guide
			// sequence.
			Singleton<GuideManager>.me.m_curStep = Singleton<GuideManager>.me.stepCount = player.Guide.Sequeue;
			Debuger.LogWarning("UserData.initialize:stepCount(" + (GuideType)Singleton<GuideManager>.me.stepCount + ")");

			var info = new Dictionary<string, string>();
			info.Add("Account_Id", player.User.Uid);
			info.Add("Account_Type", "1");
			info.Add("Account_Level", player.TeamLevel.ToString());
			info.Add("Account_Gender", player.User.Sex.ToString());
            info.Add("Server_Id", GameData.Ins.hostURL);
			info.Add("Account_Operate", "0");

			Torlero.LxPluginAnalytics.getInstance().callFunction("setAccount", info);

			Singleton<UiBagData>.me.Init();
			Singleton<UiListHeroData>.me.Init();
			Singleton<UiTipsData>.me.Init();

			// 设置玩家章节.
			if (player.Ext != null)
			{
				player.Labour.CurrentChapter = player.Ext.LabourChapter;
			}

			Dictionary<string, string> _datas = new Dictionary<string, string>();
			_datas.Add("dataType", "1");
			_datas.Add("roleId", player.User.Uid);
			_datas.Add("roleName", player.User.Nick);
			_datas.Add("roleLevel", player.TeamLevel.ToString());
			_datas.Add("zoneId", GameData.m_serverId);
			_datas.Add("zoneName", GameData.m_serverName);
			_datas.Add("roleCTime", player.User.CreateTime.ToString());

			if (Torlero.LxPluginUser.getInstance().isFunctionSupported("submitLoginGameRole"))
			{
				Torlero.LxPluginUser.getInstance().callFunction("submitLoginGameRole", _datas);
			}

			// Equips must be loaded before cards, because addCard computes stats through
			// EquipList.GetSingleEquip for each equipped id.
			InitEquip();
			InitBag();
			InitCard();
			yield return new WaitForEndOfFrame();
			GameData.Ins.IsStartGame = true;

			Torlero.LxPluginAnalytics.getInstance().logEvent("4");

			string uid = player.User.Uid;
			Debuger.Log(player.User.Uid + "_" + player.User.Pid);
			JPushBinding.setSilenceTime(23, 0, 7, 0);
			// The alias is the uid with every '|' replaced by '_', then '_' and the Pid. For
			// example, uid "a|b" with Pid 5 gives "a_b_5".
			JPushBinding.setAlias(Regex.Replace(uid, "\\|", "_", RegexOptions.IgnoreCase) + "_" + player.User.Pid);
			JPushBinding.setTags("Vigour");
		}

		private void onSetPushBack(List<MsgData> jsonData)
		{
		}

		/// <summary>
		/// Decodes the base64 combo log into a BitSet. The first Int64 is the bit count, followed
		/// by one Int64 per 64 bits, rounded up. Example: count 130 gives 130 &gt;&gt; 6 = 2 words,
		/// and 130 &amp; 63 = 2 is non-zero, so 3 words are read.
		/// </summary>
		void SerializationToBytes()
		{
			//读取byte数组，存入BitSet			

			byte[] bytes = Convert.FromBase64String(player.Battle.ComboLog);
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader br = new BinaryReader(ms);

			long count = br.ReadInt64();

			uint j = (uint)count >> 6;
			if (((int)count & 0x3F) != 0)
			{
				j++;
			}
			long[] bits = new long[j];

			for (long i = 0; i < (long)((ulong)j); i++)
			{
				bits[i] = br.ReadInt64();
			}

			player.Battle.BattleBytes = new Bit.BitSet((int)count);
			player.Battle.BattleBytes.bits = bits;
		}

		/// <summary>
		/// Same layout as SerializationToBytes, applied to the achievements' used-frames data.
		/// </summary>
		void SerializationFrameToBytes()
		{
			//读取byte数组，存入BitSet			

			byte[] bytes = Convert.FromBase64String(player.Achievements.UsedFrames);
			MemoryStream ms = new MemoryStream(bytes);
			BinaryReader br = new BinaryReader(ms);

			long count = br.ReadInt64();

			uint j = (uint)count >> 6;
			if (((int)count & 0x3F) != 0)
			{
				j++;
			}
			long[] bits = new long[j];

			for (long i = 0; i < (long)((ulong)j); i++)
			{
				bits[i] = br.ReadInt64();
			}

			player.Achievements.UsedFramesBit = new Bit.BitSet((int)count);
			player.Achievements.UsedFramesBit.bits = bits;
		}

		public string GetHeadPort()
		{
			return Utils.GetHeadName(player.User.HeadPort);
		}

		public string GetHeadPort(int headId)
		{
			return Utils.GetHead2DName(headId);
		}

		public string GetFrameHead(int frameId)
		{
			return "Team/" + Singleton<Table<FrameTeamData>>.me.GetById(frameId).FrameFigure;
		}

		/// <summary>
		/// Returns 0 when the dictionary is missing or has no entry for the id. The two methods
		/// below follow the same pattern.
		/// </summary>
		public int GetRelationRefTimes(int id)
		{
			if (player.Instance.DailyInstanceTimes != null)
			{
				if (player.Instance.DailyInstanceTimes.ContainsKey(id))
				{
					return player.Instance.DailyInstanceTimes[id];
				}
			}
			return 0;
		}

		public int GetRelationExtTimes(int id)
		{
			if (player.Ext.ExtTimes.ContainsKey(id))
			{
				return player.Ext.ExtTimes[id];
			}
			return 0;
		}

		public int GetRelationResetTimes(int id)
		{
			if (player.Instance.HighInstanceResetTimes != null)
			{
				if (player.Instance.HighInstanceResetTimes.ContainsKey(id))
				{
					return player.Instance.HighInstanceResetTimes[id];
				}
			}
			return 0;
		}

		public void UpdateCardPropertityByPassiveSkill(ref CardTableData data, Net.Data.Card card, int skillIdx)
		{
			if (skillIdx == 1 && card.Quality < 7)
			{
				return;
			}

			if (card.Quality < 2)
			{
				return;
			}
		}

		/// <summary>
		/// Sums Fp over the current lineup. Slot 6 is resolved as a god card and every other slot
		/// as a regular card. Ids that resolve to no card add nothing.
		/// </summary>
		public int GetPower()
		{
			int power = 0;
			for (int i = 0; i < player.Embattle.Length; i++)
			{
				Card card;

				if (i == 6) {
					card = Singleton<CardList>.me.GetSingleGodCard(player.Embattle[i]);
				} else {
					card = Singleton<CardList>.me.GetSingleCard(player.Embattle[i]);
				}	

				if (card != null)
				{
					power += card.card.Fp;
				}
			}
			return power;
		}

		/// <summary>
		/// Theoretical best power: the sum of the five highest regular-card Fp values, or of all of
		/// them if there are fewer than five, plus the single highest god-card Fp. Example: regular
		/// Fps 900, 800, 700, 600, 500, 400 and god Fps 300, 450 give 3500 + 450 = 3950.
		/// </summary>
		public int GetHighestPower()
		{
			int power = 0;

			int[] cardFps = new int[Singleton<CardList>.me.cards.Count];

			m_cards = Singleton<CardList>.me.cards.ToArray();
			for (int i = 0; i < m_cards.Length; i++) {
				cardFps[i] = m_cards[i].card.Fp;
			}
			
			Array.Sort(cardFps);
			Array.Reverse(cardFps);
			int length = Singleton<CardList>.me.cards.Count > 5 ? 5 : Singleton<CardList>.me.cards.Count;

			for (int j = 0; j < length; j++)
			{
				power += cardFps[j];
			}

			int godCardPower = 0;

			m_cards = Singleton<CardList>.me.mGodCards.ToArray();
			for (int k = 0; k < m_cards.Length; k++) {
				if (m_cards[k].card.Fp > godCardPower) {
					godCardPower = m_cards[k].card.Fp;
				}
			}

			power += godCardPower;

			return power;
		}

		#region CardData
		/// <summary>
		/// Rebuilds both card lists from scratch. Table Type 1 cards go to the regular list and
		/// every other type to the god list. Only the regular list is sorted.
		/// </summary>
		private void InitCard()
		{
			Singleton<CardList>.me.cards.Clear();
			Singleton<CardList>.me.mGodCards.Clear();

			foreach (Net.Data.Card v in player.Cards.Values)
			{
				m_card = addCard(v);
				if (m_card.data.Type == 1)
				{
					Singleton<CardList>.me.cards.Add(m_card);
				}
				else
				{
					Singleton<CardList>.me.mGodCards.Add(m_card);
				}
			}

			Singleton<CardList>.me.cards.Sort(Utils.CompareByHeroCards);
		}

		public void AddSingleCard(Net.Data.Card card)
		{
			m_card = addCard(card);
			if (m_card.data.Type == 1)
			{
				Singleton<CardList>.me.cards.Add(m_card);
			}
			else
			{
				Singleton<CardList>.me.mGodCards.Add(m_card);
			}

			Singleton<CardList>.me.cards.Sort(Utils.CompareByHeroCards);
		}

		/// <summary>
		/// Rebuilds the wrapper, removes the first existing entry with the same id from the
		/// matching list and appends the new one. If no entry matches, the card is simply added.
		/// The snapshot's indices match the live list, because the loop stops right after one
		/// RemoveAt.
		/// </summary>
		public void UpdateSingleCard(Net.Data.Card card)
		{
			m_card = addCard(card);

			if (m_card.data.Type == 1)
			{
				m_cards = Singleton<CardList>.me.cards.ToArray();
				for (int i = 0; i < m_cards.Length; i++) {
					if (m_cards[i].card.Id == card.Id) {
						Singleton<CardList>.me.cards.RemoveAt(i);
						break;
					}
				}

				Singleton<CardList>.me.cards.Add(m_card);
			}
			else
			{
				m_cards = Singleton<CardList>.me.mGodCards.ToArray();
				for (int i = 0; i < m_cards.Length; i++) {
					if (m_cards[i].card.Id == card.Id) {
						Singleton<CardList>.me.mGodCards.RemoveAt(i);
						break;
					}
				}

				Singleton<CardList>.me.mGodCards.Add(m_card);
			}

			Singleton<CardList>.me.cards.Sort(Utils.CompareByHeroCards);
		}

		/// <summary>
		/// Only the regular list is searched. Only Star is set; the Final stats stay as they were
		/// until UpdateCardPropertyAndFP runs for that card.
		/// </summary>
		public void UpdateSingleCardStar(int cardId, int cardStarNum)
		{
			m_cards = Singleton<CardList>.me.cards.ToArray();
			for (int i = 0; i < m_cards.Length; i++) {
				if (m_cards[i].card.Id == cardId) {
					Singleton<CardList>.me.cards[i].card.Star = cardStarNum;	
					return;
				}
			}
		}

		/// <summary>
		/// Per-property accumulators indexed by property type minus 1, for types 1 to 13.
		/// fAddValues holds flat bonuses, EquipArrBaiFenBi holds percentage multipliers as
		/// fractions, and fFosterIndex holds foster and break bonuses.
		/// </summary>
		int[] fAddValues = new int[13];
		float[] EquipArrBaiFenBi = new float[13];
		int[] fFosterIndex = new int[13];
		/// <summary>
		/// The accumulators are fields, so they are cleared first and then refilled. Each stat
		/// follows the shape (base formula + skill bonus + quality-step total + foster bonus) * (1
		/// + percent + class percent / 10000) + frame bonuses + flat bonus.
		/// </summary>
		public void UpdateCardPropertyAndFP(ref Card _card)
		{
			Array.Clear(fAddValues, 0, fAddValues.Length);
			Array.Clear(EquipArrBaiFenBi, 0, EquipArrBaiFenBi.Length);
			Array.Clear(fFosterIndex, 0, fFosterIndex.Length);

			SetEquipProperty(_card, ref fAddValues);
			SetFosterProperty(_card, ref fFosterIndex);
			SetChallengeProperty(_card, ref fFosterIndex);
			// Formula property ids are 1-based, while the arrays are indexed from 0 in a different
			// stat order. HP uses type 4 with index 3, and attack uses type 1 with index 0.
			_card.data.FinalHp = (int)(((int)Formula.HpFormula(_card.data.HealthGrowth, _card.data.CardHp, _card.card.Level, _card.card.Star, _card.card.Quality) + (int)Formula.HpSkillFormula(4, _card) + CacluateQualityTotal(4, _card) + fFosterIndex[3]) * (1 + EquipArrBaiFenBi[3] + CacluateQuality(4, _card) / 10000.0f)) + Formula.FormulaFrame1(4) + Formula.FormulaFrame2(4) + fAddValues[3];
			_card.data.FinalAttack = (int)(((int)Formula.ApFormula(_card.data.ApGrowth, _card.data.Ap, _card.card.Level, _card.card.Star, _card.card.Quality) + (int)Formula.HpSkillFormula(1, _card) + CacluateQualityTotal(1, _card) + fFosterIndex[0]) * (1 + EquipArrBaiFenBi[0] + CacluateQuality(1, _card) / 10000.0f)) + Formula.FormulaFrame1(1) + Formula.FormulaFrame2(1) + fAddValues[0];
			_card.data.FinalPhysicalDefense = (int)(((int)Formula.DppFormula(_card.data.DppGrowth, _card.data.Dpp, _card.card.Level, _card.card.Star, _card.card.Quality) + (int)Formula.HpSkillFormula(2, _card) + CacluateQualityTotal(2, _card) + fFosterIndex[1]) * (1 + EquipArrBaiFenBi[1] + CacluateQuality(2, _card) / 10000.0f)) + Formula.FormulaFrame1(2) + Formula.FormulaFrame2(2) + fAddValues[1];
			_card.data.FinalMagicDefense = (int)(((int)Formula.DmpFormula(_card.data.DmpGrowth, _card.data.Dmp, _card.card.Level, _card.card.Star, _card.card.Quality) + (int)Formula.HpSkillFormula(3, _card) + CacluateQualityTotal(3, _card) + fFosterIndex[2]) * (1 + EquipArrBaiFenBi[2] + CacluateQuality(3, _card) / 10000.0f)) + Formula.FormulaFrame1(3) + Formula.FormulaFrame2(3) + fAddValues[2];
			_card.data.FinalSpeed = (int)((1 + EquipArrBaiFenBi[4]) * (_card.data.Sp + (int)Formula.HpSkillFormula(5, _card) + CacluateQualityTotal(5, _card) + fFosterIndex[4])) + Formula.FormulaFrame1(5) + Formula.FormulaFrame2(5) + fAddValues[4];
			// Crit and crit defense get no multiplier. Their summed points are divided by 100,
			// which is why UpdateSuitPro turns percentage suit bonuses for types 6 and 7 into flat
			// additions.
			_card.data.FinalCrit = (_card.data.Cp + Formula.HpSkillFormula(6, _card) + CacluateQualityTotal(6, _card) + Formula.FormulaFrame1(6) + Formula.FormulaFrame2(6) + fAddValues[5] + fFosterIndex[5]) / 100.0f;
			_card.data.FinalCriteDefense = (_card.data.Dcp + Formula.HpSkillFormula(7, _card) + CacluateQualityTotal(7, _card) + Formula.FormulaFrame1(7) + Formula.FormulaFrame2(7) + fAddValues[6] + fFosterIndex[6]) / 100.0f;
			_card.data.FinalRate = (int)(((int)Formula.TpCardFormula(_card.data.TpGrowth, _card.data.Tp, _card.card.Level, _card.card.Star, _card.card.Quality) + (int)Formula.HpSkillFormula(8, _card) + CacluateQualityTotal(8, _card) + fFosterIndex[7]) * (1 + EquipArrBaiFenBi[7] + CacluateQuality(8, _card) / 10000.0f)) + Formula.FormulaFrame1(8) + Formula.FormulaFrame2(8) + fAddValues[7];
			_card.data.FinalDodge = (int)(((int)Formula.DtpCardFormula(_card.data.DtpGrowth, _card.data.Dtp, _card.card.Level, _card.card.Star, _card.card.Quality) + Formula.HpSkillFormula(9, _card) + CacluateQualityTotal(9, _card) + fFosterIndex[8]) * (1 + EquipArrBaiFenBi[8] + CacluateQuality(9, _card) / 10000.0f)) + Formula.FormulaFrame1(9) + Formula.FormulaFrame2(9) + fAddValues[8];
			_card.data.FinalInitEnergy = (int)((1 + EquipArrBaiFenBi[9]) * ((float)(int)Formula.HpSkillFormula(10, _card) + (float)CacluateQuality(10, _card) + CacluateQualityTotal(10, _card) + fFosterIndex[9])) + Formula.FormulaFrame1(10) + Formula.FormulaFrame2(10) + fAddValues[9];
			_card.data.FinalBloodRecover = (int)((1 + EquipArrBaiFenBi[10]) * (_card.data.Rhp + (int)((_card.card.Level - 1) * _card.data.RhpGrowth) + (int)Formula.HpSkillFormula(11, _card) + CacluateQualityTotal(11, _card) + fFosterIndex[10])) + Formula.FormulaFrame1(11) + Formula.FormulaFrame2(11) + fAddValues[10];
			_card.data.FinalEnergyRecover = (int)((1 + EquipArrBaiFenBi[11]) * (_card.data.Rep + (int)((_card.card.Level - 1) * _card.data.RepGrowth) + (int)Formula.HpSkillFormula(12, _card) + CacluateQualityTotal(12, _card) + fFosterIndex[11])) + Formula.FormulaFrame1(12) + Formula.FormulaFrame2(12) + fAddValues[11];
		}

		/// <summary>
		/// Applies only to cards whose table row has Foster == 1. For the player's four foster
		/// values, FosterProperties[j] names the 1-based property that Value[j] adds to.
		/// </summary>
		private void SetFosterProperty(Card _card, ref int[] fFosterIndex)
		{
			if (_card.data.Foster == 1)
			{
				CardBreakData card_Break;
				card_Break = Singleton<Table<CardBreakData>>.me.GetById(_card.data.Id);
				if (card_Break != null)
				{
					for (int j = 0; j < 4; j++)
					{
						fFosterIndex[card_Break.FosterProperties[j] - 1] += _card.card.Foster.Value[j];
					}
				}
			}
		}


		/// <summary>
		/// Adds the table's fixed BreakValues to the 1-based BreakProperties once the card's foster
		/// level is above 0. These go into the same array as the foster values.
		/// </summary>
		private void SetChallengeProperty(Card _card, ref int[] fChalengeIndex)
		{
			if (_card.data.Foster == 1)
			{
				CardBreakData card_Break;
				card_Break = Singleton<Table<CardBreakData>>.me.GetById(_card.data.Id);
				if (card_Break != null)
				{
					if (_card.card.Foster.Level > 0)
					{
						for (int j = 0; j < 4; j++)
						{
							fChalengeIndex[card_Break.BreakProperties[j] - 1] += card_Break.BreakValues[j];
						}
					}
				}
			}
		}



		/// <summary>
		/// EquipArr here is fAddValues. The method adds each equip's base and star stats, then suit
		/// bonuses through UpdateSuitPro, then friendship bonuses. Equip ids of 0 are empty slots
		/// and are skipped.
		/// </summary>
		private void SetEquipProperty(Card _card, ref int[] EquipArr)
		{
			UiCardData.SuitItem _suitItem = new UiCardData.SuitItem();
			for (int i = 0; i < _card.card.Equips.Length; i++)
			{
				if (_card.card.Equips[i] != 0)
				{
					Equip item;
					item = Singleton<EquipList>.me.GetSingleEquip(_card.card.Equips[i]);
					// The base attribute grows linearly from level 1. At level 5 it adds
					// BaseAttrValue + 4 * BaseAttrGrowth.
					EquipArr[(item.EquipDatas.BaseAttrProperty) - 1] += item.EquipDatas.BaseAttrValue + ((item.equip.Level - 1) * item.EquipDatas.BaseAttrGrowth);
					// Example: Star 25 gives _StarNumber 2, so each star attribute gains Growth *
					// 25 plus the first two entries of its AddadAttr value array. Below 10 stars
					// it gains only Growth * Star.
					int _StarNumber = item.equip.Star / 10;//星级
					if (_StarNumber == 0)
					{
						EquipArr[(item.EquipDatas.StarAttr1) - 1] = EquipArr[(item.EquipDatas.StarAttr1) - 1] + (item.EquipDatas.StarAttr1Growth * item.equip.Star);

					}
					else
					{
						int _value = 0;
						for (int j = 0; j < (item.EquipDatas.AddadAttr1Value).Length; j++)
						{
							if (j < _StarNumber)
							{
								_value += item.EquipDatas.AddadAttr1Value[j];
							}
						}
						EquipArr[(item.EquipDatas.StarAttr1) - 1] = EquipArr[(item.EquipDatas.StarAttr1) - 1] + (item.EquipDatas.StarAttr1Growth * item.equip.Star + _value);
					}
					if (_StarNumber == 0)
					{
						EquipArr[(item.EquipDatas.StarAttr2) - 1] = EquipArr[(item.EquipDatas.StarAttr2) - 1] + (item.EquipDatas.StarAttr2Growth * item.equip.Star);
					}
					else
					{
						int _value = 0;
						for (int j = 0; j < (item.EquipDatas.AddadAttr2Value).Length; j++)
						{
							if (j < _StarNumber)
							{
								_value += item.EquipDatas.AddadAttr2Value[j];
							}
						}
						EquipArr[(item.EquipDatas.StarAttr2) - 1] = EquipArr[(item.EquipDatas.StarAttr2) - 1] + (item.EquipDatas.StarAttr2Growth * item.equip.Star + _value);
					}

					// Counts equipped pieces per suit. Suit id 0 means no suit and is never
					// counted.
					if (_suitItem.mSuit.ContainsKey(item.EquipDatas.SuiteId))
					{
						_suitItem.mSuit[item.EquipDatas.SuiteId].count++;
					}
					else if (item.EquipDatas.SuiteId != 0)
					{
						UiCardData.MSuite data = new UiCardData.MSuite();
						data.count = 1;
						_suitItem.mSuit.Add(item.EquipDatas.SuiteId, data);
					}
				}
			}

			// Suit bonuses stack: 2 pieces give Attr1, 3 pieces add Attr2, and 4 pieces add Attr3.
			foreach (var k in _suitItem.mSuit.Keys)
			{
				EquipSuitData _suitData = Singleton<Table<EquipSuitData>>.me.GetById(k);
				if (_suitItem.mSuit[k].count >= 2)
				{
					UpdateSuitPro(_suitData.Attr1Type, _suitData.Attr1, _suitData.Attr1Value);
				}
				if (_suitItem.mSuit[k].count >= 3)
				{
					UpdateSuitPro(_suitData.Attr2Type, _suitData.Attr2, _suitData.Attr2Value);
				}
				if (_suitItem.mSuit[k].count >= 4)
				{
					UpdateSuitPro(_suitData.Attr3Type, _suitData.Attr3, _suitData.Attr3Value);
				}
			}
			FriendPro(_card);

			// A friendship group adds its values only when every open friendship in it had a
			// matching relation, which FriendShipInit checks, and when the group produced at least
			// one entry.
			for (int i = 0; i < 2; i++)
			{
				if (FriendShipIsActive[i] && Flist.ContainsKey(i))
				{
					for (int j = 0; j < Flist[i].Count; j++)
					{
						if (Flist[i][j].mTypeValue != 0)
						{
							EquipArr[(Flist[i][j].mType) - 1] = EquipArr[(Flist[i][j].mType) - 1] + (Flist[i][j].mTypeValue);

						}
					}
				}
			}
		}

		//羁绊开始
		private List<FriendShipItemData>[] FriendShipItemList = new List<FriendShipItemData>[2];
		/// <summary>
		/// Friendship entries keyed by group index 0 or 1. They are rebuilt on every FriendPro
		/// call.
		/// </summary>
		private Dictionary<int, List<MFriendShip>> Flist = new Dictionary<int, List<MFriendShip>>();
		private bool[] FriendShipIsActive = new bool[2];
		/// <summary>
		/// Resets both groups to active, then collects entries only for groups the manager reports
		/// as open. Groups that are not open have no Flist key, so SetEquipProperty skips them.
		/// </summary>
		private void FriendPro(Card _card)
		{
			Flist.Clear();
			FriendShipIsActive[0] = true;
			FriendShipIsActive[1] = true;
			FriendShipManager _manager = new FriendShipManager(_card.data.Id);

			for (int i = 0; i < _manager.friendList.Length; i++)
			{
				FriendShipItemList[i] = new List<FriendShipItemData>();
				FriendShipItemList[i].Clear();
				if (_manager.FriendShipIsOpenByGroup(i))
				{
					foreach (var v in _manager.friendList[i])
					{
						FriendShipInit(i, v,_card);
					}
				}
			}
		}

		/// <summary>
		/// Reads the relation value from the player's own card record by group and target. A
		/// missing relation records value 0 and marks the whole group inactive.
		/// </summary>
		private void FriendShipInit(int groupindex, Friend friendShip,Card card)
		{
			if (friendShip.FriendShipIsOpen)
			{
				RelationProperty property;
				if (Singleton<UserData>.me.player.Cards[card.data.Id].Relations[groupindex].ContainsKey(friendShip.TargetId))
				{
					property = Singleton<UserData>.me.player.Cards[card.data.Id].Relations[groupindex][friendShip.TargetId];
				}
				else
				{
					property = new RelationProperty();
					property.Type = -1;
					property.Value = 0;
					FriendShipIsActive[groupindex] = false;
				}
				MFriendShip itemdata = new MFriendShip();
				itemdata.mType = (friendShip.TargetType);
				itemdata.mTypeValue = property.Value;
				if (Flist.ContainsKey(groupindex))
				{
					Flist[groupindex].Add(itemdata);
				}
				else
				{
					Flist.Add(groupindex, new List<MFriendShip>());
					Flist[groupindex].Add(itemdata);
				}
			}
		}

		//羁绊结束

		void UpdateSuitPro(int valueType, int type, int provalue)
		{
			// valueType 0 adds a flat amount. valueType 1 is a percentage in ten-thousandths, so
			// 500 becomes 0.05 in the multiplier array, except for types 6 and 7, which stay flat.
			if (valueType == 0)//绝对值
			{
				fAddValues[type - 1] = fAddValues[type - 1] + provalue;
			}
			if (valueType == 1)//百分比
			{
				if (type == 6 || type == 7)
				{
					fAddValues[type - 1] = fAddValues[type - 1] + provalue;
				}
				else
				{
					EquipArrBaiFenBi[type - 1] = EquipArrBaiFenBi[type - 1] + (provalue / 10000.0f);
				}
			}
		}

		/// <summary>
		/// Quality 2 to 3 checks one class entry, 4 to 6 checks two and 7 to 10 checks three. It
		/// returns the PrecentValue of the first class whose Property equals type. Quality 1 or 11
		/// and above returns 0.
		/// </summary>
		public int CacluateQuality(int type, Card _card)
		{
			int _ClassType = 0;
			if (_card.card.Quality >= 2 && _card.card.Quality < 4)
			{
				_ClassType = 1;
			}
			else if (_card.card.Quality >= 4 && _card.card.Quality < 7)
			{
				_ClassType = 2;
			}
			else if (_card.card.Quality >= 7 && _card.card.Quality < 11)
			{
				_ClassType = 3;
			}
			for (int i = 0; i < _ClassType; i++)
			{
				ClassesData _class = Singleton<Table<ClassesData>>.me.GetById(_card.data.CardQualityProf[i]);
				if (type == _class.Property)
				{
					return _class.PrecentValue;
				}
			}
			return 0;
		}

		//天赋提升
		//步数
		public int CacluateQualityTotal(int type, Card _card)
		{
			// Walks quality levels 1 to 14 with steps 1 to 5. Every step of a level below the
			// card's quality counts. At the card's current quality level, only steps for which
			// Utils.getBitValue(j, Step) is true count.
			int _Total = 0;

			for (int i = 1; i <= 14; i++)
			{
				for (int j = 1; j <= 5; j++)
				{
					if (_card.card.Quality > i)
					{
						// Row id is card id * 1000 + level * 10 + step. Example: card 101 at level
						// 3, step 1 gives 101031.
						int _id = _card.card.Id * 1000 + i * 10 + j;
						CardQualityLevelData _data = Singleton<Table<CardQualityLevelData>>.me.GetById(_id);
						if (_data.Property == type)
						{
							_Total += _data.Value;
						}
					}
					else if (_card.card.Quality == i)
					{
						if (Utils.getBitValue(j, _card.card.Step))
						{
							int _id = _card.card.Id * 1000 + i * 10 + j;
							CardQualityLevelData _data = Singleton<Table<CardQualityLevelData>>.me.GetById(_id);
							if (_data.Property == type)
							{
								_Total += _data.Value;
							}
						}
					}
				}
			}
			return _Total;
		}

		//将一张卡牌装配属性
		private Card addCard(Net.Data.Card card)
		{
			Card c = new Card();

			c.card = card;

			CardTableData d = Singleton<Table<CardTableData>>.me.GetById(card.Id);
			c.cardStarData = Singleton<Table<CardStarData>>.me.GetById(card.Id);
			// The table row is deep-copied because UpdateCardPropertyAndFP writes Final values
			// into it. Without the copy, every card of this id would share one row.
			c.data = (CardTableData)Utils.DeepCopy(d);

			UpdateCardPropertityByPassiveSkill(ref c.data, card, 0);
			UpdateCardPropertityByPassiveSkill(ref c.data, card, 1);

			// Skill slots 0 to 2 hold active skills with skillType 0 to 2. Slots 3 and 4 hold
			// passive skills with skillType 3 and 4 and use passData instead of data.
			for (int i = 0; i < 3; ++i)
			{
				Skill s = new Skill();
				s.enabled = true;
				s.skillId = card.Skills[i];
				s.skillType = i;
				s.data = Singleton<Table<SkillTableData>>.me.GetById(s.skillId);

				c.skills[i] = s;
			}

			for (int i = 0; i < 2; ++i)
			{
				Skill s = new Skill();
				s.enabled = true;
				s.skillId = card.PassSkills[i];
				s.skillType = i + 3;
				s.passData = Singleton<Table<PassiveSkillTableData>>.me.GetById(s.skillId);
				
				c.skills[i + 3] = s;
			}

			// Stats are computed last, after the deep-copied row and the skills are in place.
			UpdateCardPropertyAndFP(ref c);
			
			return c;
		}

		/// <summary>
		/// Each server equip becomes an Equip wrapper with count 1. Equips that are not on any
		/// card, meaning CardId is 0, are also added to the bag equip list.
		/// </summary>
		private void InitEquip()
		{
			Singleton<EquipList>.me.mEquips.Clear();
			Singleton<EquipList>.me.mBagEquip.Clear();

			foreach (KeyValuePair<long, Net.Data.Equip> v in player.Bag.Equip)
			{
				Equip e = new Equip();
				e.equip = v.Value;
				e.count = 1;

				e.item = Singleton<Table<ItemData>>.me.GetById(v.Value.EquipId);
				e.EquipDatas = Singleton<Table<EquipmentData>>.me.GetById(v.Value.EquipId);
				if (e.EquipDatas == null)
				{                  
					Debuger.Log(v.Value.EquipId + "---------------------------------------is not have  in  Equipment");
					// An equip missing from the equipment table is skipped; the equips after it
					// are still loaded.
					continue;
				}

				// Caches a four-piece template the first time a suit id is seen, built from the
				// suit's EquipGroup ids, so later equips of the same suit reuse it.
				if (e.EquipDatas.SuiteId != 0 && !DataMgr.DataManager.getEquipStrengthData().suites.ContainsKey(e.EquipDatas.SuiteId))
				{
					EquipSuitData _suit = Singleton<Table<EquipSuitData>>.me.GetById(e.EquipDatas.SuiteId);
					Equip[] tmpSuit = new Equip[4];
					for (int i = 0; i < 4; ++i)
					{
						tmpSuit[i] = new Equip();
						tmpSuit[i].EquipDatas = Singleton<Table<EquipmentData>>.me.GetById(_suit.EquipGroup[i]);
						tmpSuit[i].item = Singleton<Table<ItemData>>.me.GetById(_suit.EquipGroup[i]);
					}

					DataMgr.DataManager.getEquipStrengthData().suites.Add(_suit.Id, tmpSuit);
				}

				Singleton<EquipList>.me.mEquips.Add(e);

				if (e.equip.CardId == 0)
				{
					Singleton<EquipList>.me.mBagEquip.Add(e);
				}
			}
		}

		/// <summary>
		/// Rebuilds the bag from the server's item id to count map, with one entry per id.
		/// </summary>
		private void InitBag()
		{
			Singleton<BagList>.me.mBags.Clear();

			foreach (KeyValuePair<int, int> k in player.Bag.Item)
			{
				Item i = new Item();
				i.item = Singleton<Table<ItemData>>.me.GetById(k.Key);
				i.count = k.Value;
				Singleton<BagList>.me.mBags.Add(i);
			}
		}

		/// <summary>
		/// Built lazily on first use. Slot 0 is a placeholder, so property types 1 to 13 index the
		/// array directly. Ids outside 0 to 13 throw.
		/// </summary>
		string[] PropertyString;
		public string GetpropertyById(int id)
		{
			if (PropertyString == null)
			{
				PropertyString = new string[] {"",
				Singleton<StringManager>.me.GetById(StringIndex.Name109),
				Singleton<StringManager>.me.GetById(StringIndex.Name110),
				Singleton<StringManager>.me.GetById(StringIndex.Name111),
				Singleton<StringManager>.me.GetById(StringIndex.Name197),
				Singleton<StringManager>.me.GetById(StringIndex.Name113),
				Singleton<StringManager>.me.GetById(StringIndex.Name114),
				Singleton<StringManager>.me.GetById(StringIndex.Name223),
				Singleton<StringManager>.me.GetById(StringIndex.Name116),
				Singleton<StringManager>.me.GetById(StringIndex.Name117),
				Singleton<StringManager>.me.GetById(StringIndex.Name118),
				Singleton<StringManager>.me.GetById(StringIndex.Name119),
				Singleton<StringManager>.me.GetById(StringIndex.Name120),
				Singleton<StringManager>.me.GetById(StringIndex.Name199)};
			}

			return PropertyString[id];
		}
        #endregion
    }

    /// <summary>
    /// Holds the server time copied from the player data during initialize.
    /// </summary>
    public class ServerTime : Singleton<ServerTime>
    {
        public long serverTime;
    }

}
