/*
 * Keeps client-side arena state and runs its server round trips. Most Send methods post an arena
 * request through HttpMgr. The matching private handler looks for its acknowledgement id in the
 * returned message list, deserializes the payload into a field here or into the player's arena
 * data, then refreshes or opens a panel. The rival list from SendChangeRivalMsg is cached in
 * mArenaRand and later read by LookPlayerInfo, GetFb and GetWinTimes, so it must arrive before
 * those are used. CalcTime decides whether the shop is refetched, and the rank-reward helpers read
 * a claimed-bit mask and the player's best rank.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UI;
using UnityEngine;
using DataMgr;
using Net.Data;
using Net;

namespace Client.Data
{
	public class UiArenaData
	{
		public const int SYSTEM_REF_ID = 11;

		//竞技场玩家信息
		public ArenaRand mArenaRand = null;
		public ArenaTop mArenaTopData = null;
		/// <summary>
		/// Written by both OnPlayerInfoHandle (server data) and LookPlayerInfo (cached rival data).
		/// Each path fills Fb with the summed card Fp before opening the player info panel.
		/// </summary>
		public ArenaPvp mArenaTipsData = null;
		public ArenaLog mArenaLog = null;
		public int mId;
		public int mRankPos;//自己的排名

		public string RefreshTime;
		public int ShopRefJifen;//声望刷出来所需的积分
		public ArenaHistoryTop mHisTopData = null;
		public bool mIsTop = false;//true代表上轮排行榜

		/// <summary>
		/// Compared against the 24-hour hour value in CalcTime. On the current day, a shop last
		/// refreshed before this hour counts as stale once the server hour reaches it.
		/// </summary>
		private int nTimeRefresh = 21;// 竞技场商店刷新时间点
		public TopData enemyData = null;
		public int laseData = 0;

		public void Init()
		{
		}

		/// <summary>
		/// 获取排行奖励
		/// </summary>
		public ArenaData GetPointReward()
		{
			// Only the row count is used here. Rows are then fetched by ids 1 through Count, so
			// the table ids must run contiguously from 1.
			ArrayList mArray = Singleton<Table<ArenaData>>.me.GetAllData();
			
			for (int i = 0; i < mArray.Count; i++)
			{
				ArenaData _data = Singleton<Table<ArenaData>>.me.GetById(i+1);
				// Position + 1 is matched against the inclusive LevelTop..LevelBottom range. For
				// example, Position 4 gives 5, which matches a row with LevelTop 4 and LevelBottom
				// 10. The first matching row is returned, and null when no row covers the value.
				if (Singleton<UserData>.me.player.Arena.TopData.Position + 1 >= (_data as ArenaData).LevelTop && Singleton<UserData>.me.player.Arena.TopData.Position + 1 <= (_data as ArenaData).LevelBottom)
				{
					return _data as ArenaData;
				}
			}

			return null;
		}

		#region Network

		/// <summary>
		/// 发送更换对手消息
		/// </summary>
		public void SendChangeRivalMsg()
		{
			// 向服务器获取竞技场玩家特殊信息
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/rand", OnRivalHandle, false);
		}

		/// <summary>
		/// 获取对手信息响应
		/// </summary>
		private void OnRivalHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; i++)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_RAND))
				{
					// mArenaRand must be assigned before the loop, because GetFb reads its PvpData
					// to total each rival's card Fp.
					mArenaRand = MsgJson.JsonDeserializeObject<ArenaRand>(listData[i].Data);
					List<TopData> list = new List<TopData>();
					for (int j = 0; j < mArenaRand.Players.Length; j++)
					{
						mArenaRand.Players[j].Fb = GetFb(mArenaRand.Players[j].Pid);
						list.Add(mArenaRand.Players[j]);
					}
					// Players are sorted with Utils.CompareByTopdata only after every Fb is
					// filled. The sorted list is written back as an array before the arena panel
					// redraws its list.
					list.Sort(Utils.CompareByTopdata);
					mArenaRand.Players = list.ToArray();
					UIArena _uiArena = PanelManage.me.GetPanel<UIArena>(PanelID.ArenaPanel);
					_uiArena.UpdateList();
				}

			}
		}

		/// <summary>
		/// 发送布阵消息
		/// </summary>
		public void SendEmbattleMsg()
		{
			// A clone is stored, so later edits to m_gridTempArr do not change the saved defense.
			// The request then sends slots 0 to 6 as i1 to i7, so the array needs at least seven
			// entries.
			Singleton<UserData>.me.player.Arena.DefenseEmbattle = GameData.Ins.m_gridTempArr.Clone() as int[];
			
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/embattle", OnEmbattleHandle, false,
				UrlParam.GenParams("i1", Singleton<UserData>.me.player.Arena.DefenseEmbattle[0]),UrlParam.GenParams("i2", Singleton<UserData>.me.player.Arena.DefenseEmbattle[1]),
				UrlParam.GenParams("i3", Singleton<UserData>.me.player.Arena.DefenseEmbattle[2]),UrlParam.GenParams("i4", Singleton<UserData>.me.player.Arena.DefenseEmbattle[3]),
				UrlParam.GenParams("i5", Singleton<UserData>.me.player.Arena.DefenseEmbattle[4]),UrlParam.GenParams("i6", Singleton<UserData>.me.player.Arena.DefenseEmbattle[5]),
				UrlParam.GenParams("i7", Singleton<UserData>.me.player.Arena.DefenseEmbattle[6]));
		}

		/// <summary>
		/// 获取布阵信息响应
		/// </summary>
		private void OnEmbattleHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; i++)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_EMBATTLE))
				{
					Embattle _embattle = MsgJson.JsonDeserializeObject<Embattle>(listData[i].Data);
					// The server's Value replaces the local copy stored in SendEmbattleMsg.
					Singleton<UserData>.me.player.Arena.DefenseEmbattle = _embattle.Value;
				}
			}
			// These panel switches run after the loop whether or not an ACK_EMBATTLE entry was
			// found.
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GridArenaDefendPanel, null, true);
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
		}

		public void SendTopMsg()
		{
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/top", OnTopHandle, false);
		}

		private void OnTopHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; i++)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_TOP50))
				{
					mArenaTopData = MsgJson.JsonDeserializeObject<ArenaTop>(listData[i].Data);
					UIArenaTop _uiTop = PanelManage.me.GetPanel<UIArenaTop>(PanelID.ArenaTopPanel);
					// Data is stored first, then the top panel is switched in and told to update
					// its grid.
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaTopPanel, null, true);
					_uiTop.UpdateGridList();
				}
			}
		}


		public void SendPlayerInfoMsg(int pid)
		{
			// 向服务器获取竞技场玩家特殊信息
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/info", OnPlayerInfoHandle, false, UrlParam.GenParams("pid", pid));
		}

		private void OnPlayerInfoHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; i++)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_PVP))
				{
					//查看玩家,有的有布阵信息，有的没有
					ArenaPvp pvp = MsgJson.JsonDeserializeObject<ArenaPvp>(listData[i].Data);
					mArenaTipsData = pvp;
					// Fb is reset and rebuilt by adding the Fp of each non-null card. For example,
					// cards with Fp 120, null and 300 give Fb 420. The loop stops at the first
					// ACK_ARENA_PVP entry.
					mArenaTipsData.Fb = 0;
					for (int j = 0; j < pvp.Pvp.Cards.Length; j++)
					{
						if (pvp.Pvp.Cards[j] != null)
						{
							mArenaTipsData.Fb += pvp.Pvp.Cards[j].Fp;
						}
					}
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaPlayerInfoPanel, null, true);
					break;
				}
			}
		}

		public void LookPlayerInfo(int pid, int pos)
		{
			// Reads the cached rival data from SendChangeRivalMsg instead of sending a request, so
			// mArenaRand must be set first. The position comes from the caller. If no PvpData
			// entry has this pid, mArenaTipsData keeps its previous value and the panel still
			// opens.
			for (int i = 0; i < mArenaRand.PvpData.Length; i++)
			{
				if (mArenaRand.PvpData[i].Pid == pid)
				{
					
					mArenaTipsData = new ArenaPvp();
					mArenaTipsData.Pvp = mArenaRand.PvpData[i];
					mArenaTipsData.Position = pos;
					// The win count comes from the matching Players entry, or 0 when the pid is
					// not listed there.
					mArenaTipsData.WinTimes = GetWinTimes(pid);
					mArenaTipsData.Fb = 0;
					for (int j = 0; j < mArenaRand.PvpData[i].Cards.Length; j++)
					{
						if (mArenaRand.PvpData[i].Cards[j] != null)
						{
							mArenaTipsData.Fb += mArenaRand.PvpData[i].Cards[j].Fp;
						}
					}
				}
			}
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaPlayerInfoPanel, null, true);
		}

		private int GetWinTimes(int pid)
		{
			for (int i = 0; i < mArenaRand.Players.Length; i++)
			{
				if (mArenaRand.Players[i].Pid == pid)
					return mArenaRand.Players[i].WinTimes;
			}
			return 0;
		}

		/// <summary>
		/// Sums Fp over the non-null cards of every PvpData entry with this pid, and returns 0 when
		/// none match. It reads mArenaRand, so it only works after a rival response.
		/// </summary>
		public int GetFb(int pid)
		{
			int fb = 0;

			for (int i = 0; i < mArenaRand.PvpData.Length;i++)
			{
				if (mArenaRand.PvpData[i].Pid == pid)
				{
					for (int j = 0; j < mArenaRand.PvpData[i].Cards.Length; j++)
					{
						if (mArenaRand.PvpData[i].Cards[j] != null)
						{
							fb += mArenaRand.PvpData[i].Cards[j].Fp;
						}
					}
				}
			}
			return fb;
		}


		public void SendBattleLogMsg()
		{
			// 向服务器获取竞技场战报
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/log", OnBattleLogHandle, false);
		}

		private void OnBattleLogHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; i++)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_LOG))
				{
					mArenaLog = MsgJson.JsonDeserializeObject<ArenaLog>(listData[i].Data);
					//降序排列
					if (mArenaLog.Logs != null)
						mArenaLog.Logs.Sort(Utils.CompareByRecorddata);
					else
						mArenaLog.Logs = new System.Collections.Generic.List<Net.Data.ArenaLogItem>();

					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaRecordPanel, null, true);
				}
			}
		}

		public void OpenArenaSHop()
		{
			// CalcTime runs before the LastRefTime check. A LastRefTime of 0 means no refresh time
			// is stored, so the shop is fetched. Otherwise the shop is fetched only when CalcTime
			// reports the refresh hour was crossed; in any other case the cached shop is redrawn.
			bool isRef = CalcTime();
			if (Singleton<UserData>.me.player.Arena.Shop.LastRefTime == 0)
			{
				SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/openshop", onShopOpenHandler, false);
			}
			else if (isRef)
			{
				SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/openshop", onShopOpenHandler, false);
			}
			else
			{
				UIShopManager _uiShopM  = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
				_uiShopM.mShowShop.UpdateUiFromShop();
			}
		}

		private void onShopOpenHandler(List<MsgData> listData)
		{
			// Only the first message in the response is examined.
			if (listData[0].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_SHOP))
			{
				ShopMsg _shopMsg = MsgJson.JsonDeserializeObject<ShopMsg>(listData[0].Data);
				Singleton<UserData>.me.player.Arena.Shop = _shopMsg.Shop;
				
				UIShopManager _uiShopM = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
				if (_shopMsg != null)
				{
					// Old items are cleared before redrawing, so the new shop contents replace the
					// previous ones.
					_uiShopM.mShowShop.ClearItems();
					_uiShopM.mShowShop.UpdateUiFromShop();
				}
			}
		}

		/// <summary>
		/// 花钱增加奖励次数
		/// </summary>
		public void SendbuyTimesMsg(bool b = false)
		{
			// The flag is kept in a field because the response handler only reads it from there. A
			// second call before the reply overwrites it.
			IsToChallge = b;
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/buytimes", OnBuyTimesHandle, false);
		}

		bool IsToChallge = false;
		private void OnBuyTimesHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; i++)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_BUYTIME))
				{
					ArenaAddTimes _buyTiems = MsgJson.JsonDeserializeObject<ArenaAddTimes>(listData[i].Data);
					Singleton<UserData>.me.player.Arena.DailyTimes = _buyTiems.DailyTimes;
					Singleton<UserData>.me.player.Arena.BuyTimes = _buyTiems.BuyTimes;
				}
			}
			// With the flag set, the arena panel is hidden and the attack grid opens. Otherwise
			// the arena panel refreshes its list, its challenge button and its counters with the
			// new counts.
			if (IsToChallge)
			{
				PanelManage.me.getPanelById(PanelID.ArenaPanel).SetVisible(false);
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridArenaAttackPanel, null, true);
			}
			else
			{
				UIArena _uiArena = PanelManage.me.GetPanel<UIArena>(PanelID.ArenaPanel);
				_uiArena.UpdateList();
				_uiArena.UpdateChallengeTimesBtn();
				_uiArena.updateTimes();
			}
		}

		public void SendResetCDMsg()
		{
			PanelManage.me.ShowCommonTips_2(Singleton<StringManager>.me.GetById(StringIndex.Name731), ErrorID.Def);
			// No request is sent yet. The reset is sent in onAddTimesBack, after the prompt raises
			// PormoptCloseMsg.
			ObserverEvent.AddEventListener(SLG.eEventType.PormoptCloseMsg, onAddTimesBack);
		}

		private void onAddTimesBack(ObserverEventArgs evt)
		{
			// The listener is removed before sending, so one closed prompt leads to a single
			// resetcd request.
			ObserverEvent.RemoveEvent(SLG.eEventType.PormoptCloseMsg);
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/resetcd", OnResetCdHandle, false);
		}

		private void OnResetCdHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; i++)
			{
				// The reset reply is matched on the same ACK_ARENA_BUYTIME id and payload type as
				// a purchase. Only the counts are updated, with no panel refresh.
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_ARENA_BUYTIME))
				{
					ArenaAddTimes _buyTiems = MsgJson.JsonDeserializeObject<ArenaAddTimes>(listData[i].Data);
					Singleton<UserData>.me.player.Arena.DailyTimes = _buyTiems.DailyTimes;
					Singleton<UserData>.me.player.Arena.BuyTimes = _buyTiems.BuyTimes;
				}
			}
		}

		#endregion

		private bool CalcTime()
		{
			// Both timestamps are formatted, then split back into a day string and an hour number
			// for comparison.
			DateTime _nowTime = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());

			string _time = string.Format("{0:HH:mm:ss}", _nowTime);
			string _day = _nowTime.ToString("yyyy-MM-dd");

			int _hour = int.Parse(_time.Split(':')[0]);

			DateTime _lastTime = Utils.GetTime(Singleton<UserData>.me.player.Arena.Shop.LastRefTime.ToString());
			string _time1 = string.Format("{0:HH:mm:ss}", _lastTime);
			string _day1 = _lastTime.ToString("yyyy-MM-dd");

			int _hour1 = int.Parse(_time1.Split(':')[0]);

			// Returns true when the days differ, or on the same day when the server hour is at or
			// past nTimeRefresh and the last refresh hour was before it. With 21: last 20:30 and
			// now 21:05 on the same day gives true; last 21:10 and now 23:00 gives false; a
			// refresh on an earlier day gives true at any hour.
			if (_day.Equals(_day1) && _hour >= nTimeRefresh && _hour1 < nTimeRefresh || !_day.Equals(_day1))
			{
				return true;
			}
			return false;
		}

		#region ArenaRank

		/// <summary>
		/// 判断数据是否可领取
		/// </summary>
		/// <param name="id">数据ID</param>
		public uint getDaysForArena(int id)
		{
			// Bit id of Reward.Bit is tested; for example, id 3 uses mask 8, and a nonzero result
			// means the bit is set. C# masks a uint shift count to five bits, so ids above 31 wrap
			// (id 33 tests bit 1).
			uint _id = 1u << id;
			return (_id & Singleton<UserData>.me.player.Arena.Reward.Bit);
		}

		/// <summary>
		/// Returns 2 when the reward bit is set, 0 when HistoryTop is below NeedLevel, and 1
		/// otherwise. For example, an unset bit with HistoryTop 50 and NeedLevel 100 gives 0.
		/// </summary>
		public int GetArenaPosRewardType(ArenaPosRewardData _data)
		{
			if (getDaysForArena(_data.Id) != 0)
				return 2;
			int nNeedLevel = Singleton<UserData>.me.player.Arena.TopData.HistoryTop;
			if (nNeedLevel < _data.NeedLevel)
				return 0;
			else
				return 1;
		}

		public void SendArenaPosServer(int posid)
		{
			SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/arenaposreward", OnRewardFinish, false, UrlParam.GenParams("seqid", posid));
		}

		//更新领取奖励返回
		private void OnRewardFinish(System.Collections.Generic.List<MsgData> allData)
		{
			// Both reward lists are emptied first, so the reward panel shows only what this
			// response granted.
			DataManager.getMailData().mItemList.Clear();
			DataManager.getCallRewardData().mCardList.Clear();
			for (var i = 0; i < allData.Count; i++)
			{
				int _msgId = allData[i].MsgId;
                if (_msgId == System.Convert.ToInt32(MsgId.ACK_CARNIVAL))
                {
                    CarnivalMsg _msg = MsgJson.JsonDeserializeObject<CarnivalMsg>(allData[i].Data);
                    Singleton<UserData>.me.player.Event.Carnivals = _msg.Carnivals;
                }
				else if (_msgId == System.Convert.ToInt32(MsgId.ACK_ARENA_POS))
				{
					ArenaPosReward _pos = MsgJson.JsonDeserializeObject<ArenaPosReward>(allData[i].Data);
					Singleton<UserData>.me.player.Arena.Reward = _pos;
				}
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Net.Data.Item _item = MsgJson.JsonDeserializeObject<Net.Data.Item>(allData[i].Data);
                    // Each item, currency, vigour and experience change is wrapped as a
                    // Client.Data.Item and appended to the mail item list, which the mail reward
                    // panel redraws after the loop.
                    Utils.AddToArrayList(new Client.Data.Item() { count = _item.Changed, ShowName = true, item = Singleton<Table<ItemData>>.me.GetById(_item.Id) }, DataManager.getMailData().mItemList);
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_COIN))
                {
                    BaseNetData _baseR = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
                    Client.Data.Item _comItem = Utils.CreateClientItem(_baseR.Changed, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                    Utils.AddToArrayList(_comItem, DataManager.getMailData().mItemList);
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    BaseNetData _baseR = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
					// A diamond change of zero or less adds no entry.
					if (_baseR.Changed > 0)
					{ 
						Client.Data.Item _itemDiamond = Utils.CreateClientItem(_baseR.Changed, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
						Utils.AddToArrayList(_itemDiamond, DataManager.getMailData().mItemList);
					}
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_VIGOUR))
                {
                    VigourChange _baseR = MsgJson.JsonDeserializeObject<VigourChange>(allData[i].Data);
                    Client.Data.Item _itemVigour = Utils.CreateClientItem(_baseR.Changed, 100010, Singleton<StringManager>.me.GetById(StringIndex.Name582), "TiLi01", 10000, true);
                    Utils.AddToArrayList(_itemVigour, DataManager.getMailData().mItemList);
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_LEVEL_AND_EXP))
                {
                    CardLevelAndExp _exp = MsgJson.JsonDeserializeObject<CardLevelAndExp>(allData[i].Data);
                    Client.Data.Item _itemExp = Utils.CreateClientItem(_exp.Changed, 100005, Singleton<StringManager>.me.GetById(StringIndex.Name581), "100001", 10000, true);
                    Utils.AddToArrayList(_itemExp, DataManager.getMailData().mItemList);
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_TEAM_LEVEL))
                {
                    CardLevelAndExp _exp = MsgJson.JsonDeserializeObject<CardLevelAndExp>(allData[i].Data);
                    Client.Data.Item _itemTeamExp = Utils.CreateClientItem(_exp.Changed, 100005, Singleton<StringManager>.me.GetById(StringIndex.Name581), "100001", 10000, true);
                    Utils.AddToArrayList(_itemTeamExp, DataManager.getMailData().mItemList);
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    NewCard _card = MsgJson.JsonDeserializeObject<NewCard>(allData[i].Data);
                    // A new card is recorded both in the crusade data and in the call reward card
                    // list.
                    DataManager.getCrusadeData().AddCarditem(_card);
                    DataManager.getCallRewardData().mCardList.Add(_card);
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_STAR_PRIZE))
                {
                    InstanceStarMsg _msg = MsgJson.JsonDeserializeObject<InstanceStarMsg>(allData[i].Data);
                    // The star prize value is stored under the message id in the player's
                    // StarPrize collection.
                    Singleton<UserData>.me.player.Instance.StarPrize[_msg.Id] = _msg.Value;
                }
                else if (_msgId == System.Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    NewEquip _msg = MsgJson.JsonDeserializeObject<NewEquip>(allData[i].Data);
                    Utils.AddToArrayList(new Client.Data.Equip() { equip = _msg.Equip, item = Singleton<Table<ItemData>>.me.GetById(_msg.Equip.EquipId), count = 1, ShowName = true }, DataManager.getMailData().mItemList);
                }
			}
			// After the loop, the sound plays, the mail reward panel is cleared, refilled and
			// opened, and the rank reward panel refreshes its position display.
			SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound, false, false);
			UIMailReward _uiMail = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
			_uiMail.ClearUI();
			_uiMail.UpdateUIList();
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel, null, true);
			PanelManage.me.GetPanel<UIArenaRankReward>(PanelID.ArenaRankRewardPanel).UpdatePos();
		}

		public bool CheckPaiMingRewardRed()
		{
			// Returns true as soon as any rank reward row gets type 0 from GetArenaPosRewardType,
			// and false for an empty table.
			System.Collections.Generic.List<ArenaPosRewardData> _arenalist = Singleton<Table<ArenaPosRewardData>>.me.GetAllDataList();
			for (int i = 0; i < _arenalist.Count; i++)
			{
				if (GetArenaPosRewardType(_arenalist[i]) == 0)
					return true;
			}
			return false;
		}
		#endregion
	}
}
