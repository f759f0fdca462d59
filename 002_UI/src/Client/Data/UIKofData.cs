/*
 * Holds the client state of the KOF ranked mode and drives its server round trips. Each
 * ...ToServer method posts a request through HttpMgr; its handler scans the returned MsgData list
 * for one message id, deserializes that message, writes into UserData.me.player.Kof and switches
 * to the next panel. Init must run before the reward getters, which reuse one list, and
 * GetWeekRewardData needs the card id stored by OnSelfInfoHandle. A finished battle enters through
 * OnBattleBreak, which records the outcome and passes the reward data to OnFightHandle. That
 * handler updates the ranking record and the three-slot Bon result, which GetPromotionOrStayed and
 * IsPromtionOrStayed read afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;
using UI;

namespace Client.Data
{
	public class UiKofData 
	{
		public Net.Data.KofRand mKofRandData;
		
		public Net.Data.KofReady mKofReadyData;
		
		public Net.Data.KofFightResult mKofFightResultData;

		public Net.Data.KofTop[] mKofRanks;

		/// <summary>
		/// Created in Init and refilled by both reward getters. Both return this same list, so a
		/// later call to either getter changes the list an earlier caller still holds.
		/// </summary>
		private List<Item> m_rewardItems;

		public bool IsHaveClicked;

		BattleClient.BattleResultData m_battleResult;

		public string mDposName;

		/// <summary>
		/// DPos before the latest change, set from the self-info response and from each fight
		/// result; GetPromotionOrStayed compares the current DPos against it.
		/// </summary>
		public int mPrevDpos;

		/// <summary>
		/// Holds the Bon Result array captured before a fight result replaced Bon; OnFightHandle
		/// writes this fight's outcome into it and IsPromtionOrStayed counts it.
		/// </summary>
		public int[] mBonResult;

		public int mBonType;

		public int mBonIndex;

		/// <summary>
		/// Card id from the kof/self response, used as the weekly reward item. While it is 0,
		/// GetSelfInfoToServer asks the server again.
		/// </summary>
		int m_cardId;

		public bool isHaveNewFram = false;
		public Dictionary<int,long> ordframdata;
		public void Init()
		{
			m_rewardItems = new List<Item>();
		}

		public List<Item> GetTodayRewardData()
		{
			int id = 0;
			// From DPos 8 up, the row is the one among rows 8 to 14 whose PointBottom..PointTop
			// range contains Score; if no range matches, id stays 0. Below 8, the DPos itself is
			// the row id.
			if (GetKofData.Top.DPos >= 8)
			{
				//每10积分 换一个等级分段
				for (int i = 8; i <= 14; ++i)
				{
					KofRewardData data = Singleton<Table<KofRewardData>>.me.GetById(i);
					if (GetKofData.Top.Score >= data.PointBottom && GetKofData.Top.Score <= data.PointTop)
					{
						id = i;
						break;
					}
				}
			}
			else
			{
				id = GetKofData.Top.DPos;
			}

			KofRewardData kofData = Singleton<Table<KofRewardData>>.me.GetById(id);

			// Only the daily getter sets mDposName.
			mDposName = kofData.GradeName;
		
			m_rewardItems.Clear();
			
			Item item =  new Item();

			item.item = Singleton<Table<ItemData>>.me.GetById(kofData.DailyItem);
			item.count = kofData.DailyItemCount;
			item.ShowName = false;
			// The list holds three entries in order: the table item with its daily count, then
			// diamonds, then coins.
			Utils.AddToArrayList(item, m_rewardItems, false);
			
			item = Utils.CreateClientItem(kofData.DailyDiamond, 100001, Singleton<StringManager>.me.GetById(StringIndex.Diamond), "ZuanShi01", 10001, false);
			Utils.AddToArrayList(item, m_rewardItems, false);

			item = Utils.CreateClientItem(kofData.DailyCoin, 100002, Singleton<StringManager>.me.GetById(StringIndex.Coin), "JinBi01", 10000, false);
			Utils.AddToArrayList(item, m_rewardItems, false);
			
			return m_rewardItems;

		}

		public List<Item> GetWeekRewardData()
		{
			int id = 0;
			if (GetKofData.Top.DPos >= 8)
			{
				//每10积分 换一个等级分段
				for (int i = 8; i <= 14; ++i)
				{
					KofRewardData data = Singleton<Table<KofRewardData>>.me.GetById(i);
					if (GetKofData.Top.Score >= data.PointBottom && GetKofData.Top.Score <= data.PointTop)
					{
						id = i;
						break;
					}
				}
			}
			else
			{
				id = GetKofData.Top.DPos;
			}

			KofRewardData kofData = Singleton<Table<KofRewardData>>.me.GetById(id);

			m_rewardItems.Clear();
			
			Item item =  new Item();

			// The weekly item is the reward card from OnSelfInfoHandle, counted with
			// SoulStoneCount; before kof/self has answered, m_cardId is 0.
			item.item = Singleton<Table<ItemData>>.me.GetById(m_cardId);
			item.count = kofData.SoulStoneCount;
			item.ShowName = false;
			Utils.AddToArrayList(item, m_rewardItems, false);
			
			item = Utils.CreateClientItem(kofData.WeekDiamond, 100001, Singleton<StringManager>.me.GetById(StringIndex.Diamond), "ZuanShi01", 10001, false);
			Utils.AddToArrayList(item, m_rewardItems, false);

			item = Utils.CreateClientItem(kofData.WeekCoin, 100002, Singleton<StringManager>.me.GetById(StringIndex.Coin), "JinBi01", 10000, false);
			Utils.AddToArrayList(item, m_rewardItems, false);
			
			return m_rewardItems;
		}

		public Net.Data.Kof GetKofData {
			get { return UserData.me.player.Kof; }
		}

		bool IsCanStartMatch()
		{
			// Every ready slot must hold a non-zero card; an empty ReadyCards array passes.
			for (int i = 0; i < GetKofData.ReadyCards.Length; ++i)
			{
				if (GetKofData.ReadyCards[i] == 0)
				{
					return false;
				}
			}     

			return true;
		}

		public void GetSelfInfoToServer()
		{
			// The server is asked when there is no Top record or no card id yet; otherwise only
			// the already loaded data is redrawn.
			if (UserData.me.player.Kof.Top == null)
			{
				Net.HttpMgr.me.SendMsg("kof/self", OnSelfInfoHandle);
			}
			else
			{
				if (m_cardId == 0)
				{
					Net.HttpMgr.me.SendMsg("kof/self", OnSelfInfoHandle);
				}
				else
				{
					updateView();
				}
			}
		}
		
		private void OnSelfInfoHandle(List<MsgData> listData)
		{
			ordframdata = UserData.me.player.Achievements.Frames;
			for (int i = 0; i < listData.Count; ++i)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_KOF_SELF_TOP))
				{
					Net.Data.KofTopMsg msg = MsgJson.JsonDeserializeObject<Net.Data.KofTopMsg>(listData[i].Data);

					// A response without Top keeps any existing local record. Only when none
					// exists is a default built: DPos 1 and score 30 if its DPos is 0, and a Bon
					// whose Result holds three zeros.
					if (msg.Top == null)
					{
						if (UserData.me.player.Kof.Top == null)
						{
							UserData.me.player.Kof.Top = new Net.Data.KofTop();
							if (UserData.me.player.Kof.Top.DPos == 0)
							{
								UserData.me.player.Kof.Top.DPos = 1;
								UserData.me.player.Kof.Top.Score = 30;
							}
							
							if (UserData.me.player.Kof.Top.Bon == null)
							{
								UserData.me.player.Kof.Top.Bon = new Net.Data.Bon();
								UserData.me.player.Kof.Top.Bon.Result = new int[]{0, 0, 0};
							}
						}
					}
					else
					{
						UserData.me.player.Kof.Top = msg.Top;
					}
					// Sets the DPos baseline for GetPromotionOrStayed from the record just
					// received or kept.
					mPrevDpos = UserData.me.player.Kof.Top.DPos; 
					// A zero card id is replaced by 1010, so after any self response m_cardId is
					// non-zero, and later GetSelfInfoToServer calls skip the request while Top
					// exists.
					if(msg.RewardCardId == 0){
						msg.RewardCardId = 1010;
					}
					m_cardId = msg.RewardCardId;
				}
			}

		
			// The main panel is redrawn even when the list held no self-info message.
			updateView();
		}
		
		private void updateView()
		{
			UI.UIKOFMain panel = UI.PanelManage.me.GetPanel<UI.UIKOFMain>(UI.PanelID.KOFMainPanel);
			panel.UpdateViewByData();
		}

		public void MatchStartToServer()
		{
			if (IsCanStartMatch())
			{
				// Sends the first three ready card ids, so ReadyCards needs at least three
				// entries. If any slot is empty, the card grid panel opens instead.
				Net.HttpMgr.me.SendMsg("kof/rand", OnMatchPlayerHandle, false, new Net.UrlParam[]
				{
					Net.UrlParam.GenParams("id1", GetKofData.ReadyCards[0]),
					Net.UrlParam.GenParams("id2", GetKofData.ReadyCards[1]),
					Net.UrlParam.GenParams("id3", GetKofData.ReadyCards[2])
				});
			}
			else
			{
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.GridKofGrid, null, true);
			}
		}

		private void OnMatchPlayerHandle(List<MsgData> listData)
		{
			for (int i = 0; i < listData.Count; ++i)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_KOF_RAND))
				{
					mKofRandData = MsgJson.JsonDeserializeObject<Net.Data.KofRand>(listData[i].Data);
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFMatchingPanel, null, true);
					UI.UIKOFMatching matchingPanel = UI.PanelManage.me.GetPanel<UI.UIKOFMatching>(UI.PanelID.KOFMatchingPanel);
				}
			}

		}

		public void ReadToServer()
		{
			HttpMgr.me.SendMsg("kof/ready", OnReadHandle);
		}

		private void OnReadHandle(List<MsgData> listData)
		{
			Debuger.Log("OnReadHandle:" + listData.Count);
			Net.MsgData data = Singleton<Net.Data.Tools>.me.GetSingleData(Net.Convert.MsgId2Int(MsgId.ACK_KOF_READY), listData);
			// Without an ACK_KOF_READY message, nothing changes and no panel opens.
			if (data != null)
			{
				mKofReadyData = MsgJson.JsonDeserializeObject<Net.Data.KofReady>(data.Data);
				UserData.me.player.Kof.TodayTimes = mKofReadyData.TodayTimes;
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFReadyPanel, null, true);
			}
		}

		public void FightToServer()
		{
			// No response callback is registered here; in this class the fight outcome is handled
			// by OnBattleBreak.
			BattleClient.BattleStartEndData.me.StartBattle(GridType.KOFGrid);
		}

		private void OnFightHandle(List<MsgData> listData)
		{

			for (int i = 0; i < listData.Count; ++i)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_FRAME_NEW))
				{
					isHaveNewFram = true;	
				}
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_KOF_RESULT))
				{
					mKofFightResultData = MsgJson.JsonDeserializeObject<Net.Data.KofFightResult>(listData[i].Data);

					// The previous DPos and Bon values are copied before the record is
					// overwritten. mBonResult keeps the old Result array while Top.Bon is
					// replaced, so the edits below do not touch the new Bon from the server.
					mPrevDpos = GetKofData.Top.DPos;
				
					mBonResult = GetKofData.Top.Bon.Result;
					mBonType = GetKofData.Top.Bon.Type;
					mBonIndex = GetKofData.Top.Bon.Index;
				
					UserData.me.player.Kof.Top.Bon = mKofFightResultData.Bon;
					UserData.me.player.Kof.Top.DPos = mKofFightResultData.DPos;
					UserData.me.player.Kof.Top.Pos = mKofFightResultData.Pos;
					UserData.me.player.Kof.Top.CurScore = mKofFightResultData.Changed;
					UserData.me.player.Kof.Top.Score = mKofFightResultData.Score;
					UserData.me.player.Kof.Top.ComboWinTimes = mKofFightResultData.ComboWinTimes;
					UserData.me.player.Kof.Top.ComboLoseTimes = mKofFightResultData.ComboLoseTimes;
					UserData.me.player.Kof.Top.PlayTimes = mKofFightResultData.PlayTimes;
					UserData.me.player.Kof.Top.WinTimes = mKofFightResultData.WinTimes;
					UserData.me.player.Kof.Top.HistoryTopDPos = mKofFightResultData.HistoryTopDPos;

					UI.PanelManage.me.HideAll();

					// The switch reads m_battleResult, which OnBattleBreak sets, so it must run
					// before this handler. The counts of 1 and -1 in the old Result decide which
					// slot receives this fight.
					int finalResult = 0;
					int finalFail = 0;
					switch (m_battleResult.battleResultType)
					{
					case BattleClient.BattleResultType.BattleSucceed:
						
						for (int j = 0; j < mBonResult.Length; j++)
						{
							if (mBonResult[j] == 1)
							{
								finalResult++;
							}
							else if (mBonResult[j] == -1)
							{
								finalFail++;
							}
						}
						
						// No results so far gives slot 0, one win or one loss gives slot 1, and
						// one of each gives slot 2. For example, [1,0,0] plus a win gives [1,1,0],
						// which IsPromtionOrStayed reads as two wins. Any other count writes
						// nothing.
						if (finalResult == 0 && finalFail == 0)
						{
							mBonResult[0] = 1;
						}
						else if (finalResult == 1 && finalFail == 0)
						{
							mBonResult[1] = 1;
						}
						else if (finalResult == 1 && finalFail == 1)
						{
							mBonResult[2] = 1;
						}
						else if (finalResult == 0&& finalFail == 1)
						{
							mBonResult[1] = 1;
						}
						Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFWinPanel, null, true);
						break;
						
					case BattleClient.BattleResultType.BattleFailed:
						
						for (int j = 0; j < mBonResult.Length; j++)
						{
							if (mBonResult[j] == 1)
							{
								finalResult++;
							}
							else if (mBonResult[j] == -1)
							{
								finalFail++;
							}
						}
						
						// Same slot choice as in the win branch, marking -1.
						if (finalResult == 0 && finalFail == 0)
						{
							mBonResult[0] = -1;
						}
						else if (finalResult == 1 && finalFail == 0)
						{
							mBonResult[1] = -1;
						}
						else if (finalResult == 1 && finalFail == 1)
						{
							mBonResult[2] = -1;
						}
						else if (finalResult == 0 && finalFail == 1)
						{
							mBonResult[1] = -1;
						}
						Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFFailPanel, null, true);
						break;
					}
				
				}
			}
		}


		public void OnBattleBreak(BattleClient.BattleResultData result)
		{
			Debuger.Log(string.Format("OnBattleBreak:{0}", m_battleResult));
			
			// m_battleResult is assigned before OnFightHandle reads it. The result type is then
			// set on that same object from the server's WinBattle flag, so the handler sees the
			// server's outcome.
			BattleClient.PVPBattleResultData netData = BattleClient.BattleManageController.Instance.GetPVPServerResultData();
			m_battleResult = result;
			result.battleResultType = netData.WinBattle ? BattleClient.BattleResultType.BattleSucceed : BattleClient.BattleResultType.BattleFailed;
			OnFightHandle( BattleClient.BattleManageController.Instance.GetRewardNetData());
		}

		public void BuyCountToServer()
		{
			// Buying is offered while BuyTimes is below the KOF limit of the player's VIP level.
			// The price shown is NeedMoney[0] of refresh-cost row 8, and only the confirm callback
			// sends kof/buy.
			if (GetKofData.BuyTimes < DataMgr.DataManager.getVipData().GetByLevel(UserData.me.player.Vip).KOF)
			{
				UI.PanelManage.me.ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.Kof_Sure1) + Singleton<Table<SystemRefreshCostData>>.me.GetById( 8).NeedMoney[0]  + Singleton<StringManager>.me.GetById(StringIndex.Kof_Sure2), UI.ErrorID.Def, OnOkCallBack);
			}
			else{
				UI.PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Kof_Tips1),UI.ErrorID.Def);

			}
		}

		void OnOkCallBack()
		{
            Net.HttpMgr.me.SendMsg("kof/buy", OnBuyHandle);
		}
						

		private void OnBuyHandle(List<MsgData> listData)
		{
			// IsHaveClicked is cleared on every response, whether or not the list holds a matching
			// message.
			IsHaveClicked = false;
			
			for (int i = 0; i < listData.Count; ++i)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_KOF_BUY_TIMES))
				{
					Net.Data.KofBuyTimesmsg msg =MsgJson.JsonDeserializeObject<Net.Data.KofBuyTimesmsg>(listData[i].Data);
			
					UserData.me.player.Kof.TodayTimes = msg.TodayTimes;
					UI.UIKOFMain panel = UI.PanelManage.me.GetPanel<UI.UIKOFMain>(UI.PanelID.KOFMainPanel);
					panel.ShowChallageTimes();
				}
			}
		}

		public void GetTopToServer()
		{
			Net.HttpMgr.me.SendMsg("kof/top", OnRankHandle);
		}

		private void OnRankHandle(List<MsgData> listData)
		{
			IsHaveClicked = false;
			
			for (int i = 0; i < listData.Count; ++i)
			{
				if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_KOF_TOP))
				{
					mKofRanks = MsgJson.JsonDeserializeObject<Net.Data.KofRankmsg>(listData[i].Data).Top;
						
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFRankPanel, null, true);
				}
			}
		}
		
		public void GetPromotionOrStayed()
		{
			// A larger DPos than the baseline opens the panel with title 1, a smaller one with
			// title 2, and an equal one shows nothing. The baseline is then reset, so a second
			// call shows nothing.
			if (this.mPrevDpos < GetKofData.Top.DPos)
			{
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFPromotionPanel, null, true);
				UI.PanelManage.me.GetPanel<UI.UIKOFPromotion>(UI.PanelID.KOFPromotionPanel).InitTitleContent (1);
			}
			
			if (this.mPrevDpos > GetKofData.Top.DPos)
			{
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFPromotionPanel, null, true);
				UI.PanelManage.me.GetPanel<UI.UIKOFPromotion>(UI.PanelID.KOFPromotionPanel).InitTitleContent (2);
			}
			mPrevDpos = GetKofData.Top.DPos;
		}
		/// <summary>
		/// 晋级赛或者保级赛之前的弹框显示
		/// </summary>
		public void ShowPromotionOrStayedBeforeTip()
		{
			// The tip appears only at Bon.Index 0: title 1 for Type 1 and title 2 for Type -1.
			if(GetKofData.Top.Bon.Index == 0 && GetKofData.Top.Bon.Type == 1)
			{
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFPromotionBeforePanel, null, true);
				UI.PanelManage.me.GetPanel<UI.UIKOFTips>(UI.PanelID.KOFPromotionBeforePanel).InitTitleContent (1);
			}
			
			if(GetKofData.Top.Bon.Index == 0 && GetKofData.Top.Bon.Type == -1)
			{
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.KOFPromotionBeforePanel, null, true);
				UI.PanelManage.me.GetPanel<UI.UIKOFTips>(UI.PanelID.KOFPromotionBeforePanel).InitTitleContent (2);
			}
			
		}
		/// <summary>
		/// 是否能晋级成功或者保级失败当第二轮输了返回第二个值
		/// 晋级成功
		/// </summary>
		/// <returns>The promtion or stayed.</returns>
		public int IsPromtionOrStayed()
		{
			int finalResult1 = 0;
			int finalFail1 = 0;
			// Counts the 1 and -1 entries in mBonResult as updated by OnFightHandle. With type 1,
			// two wins return 1 and two losses return 2; with type -1 they return -1 and -2. For
			// example, type 1 with [1,-1,1] returns 1.
			if (mBonType == 1)
			{
				for (int j = 0; j < mBonResult.Length; j++)
				{
					
					if (mBonResult[j] == 1)
					{
						finalResult1++;
					}
					else if (mBonResult[j] == -1)
					{
						finalFail1++;
					}
				}
				if (finalResult1 ==2)
				{
					return 1;
				}
				else if(finalFail1 == 2)
				{
					return 2;
					
				}
			}
			else if (mBonType == -1)
			{
				for (int j = 0; j < mBonResult.Length; j++)
				{
					
					if (mBonResult[j] == 1)
					{
						finalResult1++;
					}
					else if (mBonResult[j] == -1)
					{
						finalFail1++;
					}
				}
				if (finalResult1 ==2)
				{
					return -1;
				}
				else if(finalFail1 == 2)//保级失败
				{
					return -2;
					
				}
			}
			
			// A series not yet decided, or a type other than 1 and -1, returns 0.
			return 0;
		}

	}
}
