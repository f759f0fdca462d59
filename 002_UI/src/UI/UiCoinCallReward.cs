/*
 * Lists the coin-use reward tiers from the UseCoinRewardData table for activity 106, with a
 * countdown to the activity's end. Initimp creates one item view per table row, once. UpdateList
 * sorts the records and writes them into those same views by position, then refreshes the action
 * panel's red point. The countdown hangs on Game.Ins.UpdateCDTimeDo from show until hide or
 * expiry. Pressing an item shows a card or item tip and releasing hides it.
 */
using Net;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataMgr;
using System;
using Client.Data;
using Common;

using UI;

namespace UI
{
	public class UiCoinCallReward : PanelBase
	{
		const PanelID id = PanelID.CoinCallReward;
		GameObject rewardItem;

		UIGrid mGrid;
		GameObject mScrollView;
        UILabel cdTime;
		UiItemTips tips;
		UiHeadTips tipscard;
		List<CoinCallRewardItem> itemList = new List<CoinCallRewardItem> ();
		List<UseCoinRewardData> listdata = new List<UseCoinRewardData> ();

		public override PanelID GetPanelID ()
		{
			return PanelID.CoinCallReward;
		}

		public override string GetResPath ()
		{
			return "UiDiamondCallReward.prefab";
		}

		protected override void Initimp (List<GameObject> prefabs)
		{
            // activityIds[106] must already be loaded at init, since its name and description are
            // read here with no check.
            PanelTools.Find<UILabel>(Root, "Bg /Label").text = DataMgr.DataManager.getNewActivityData().activityIds[106].mData.Name;
            PanelTools.Find<UILabel>(Root, "MiaoShu").text = DataMgr.DataManager.getNewActivityData().activityIds[106].mData.Desc;
            cdTime = PanelTools.Find<UILabel>(Root, "Time");
            m_clostBtn = PanelTools.Find (Root, "CloseButton");
			rewardItem = prefabs [1];
			mGrid = PanelTools.Find<UIGrid> (Root, "ScrollViewBody/ScrollView/Grid");
			mScrollView = PanelTools.Find (Root, "ScrollViewBody/ScrollView");
			SetVisible (false);
			// Runs once, so rows added to the table later get no item view.
			CreateList ();
        }

		/// <summary>
		/// Registers UpdateList with the activity data so later data changes re-sort and redraw the
		/// list; it must be called from outside this panel.
		/// </summary>
		public void SetCallBack(){
			DataManager.getNewActivityData ().SetCallBack (UpdateList);
		}

		protected override void onShow ()
		{
			base.onShow ();
			// Removing before adding keeps the handler subscribed only once across repeated shows.
			Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
			Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
			Game.Ins.InvokeRepet ();
			Singleton<GameUIManager>.me.SetUIPanelDepth (mScrollView);
			UpdateList ();
		}

        /// <summary>
        /// Once time has run out the text is still written once, with zero or a negative span, and
        /// then the handler unsubscribes itself.
        /// </summary>
        private void UpdateActivityTime()
        {
            var endTime = DataMgr.DataManager.getNewActivityData().activityIds[106].endTime;
            long serverTime = Singleton<ServerTime>.me.serverTime;
            var ts = endTime - serverTime;
            if(ts > 0)
            {
                cdTime.text = Utils.GetTimeActivity(ts);
            }
            else
            {
                cdTime.text = Utils.GetTimeActivity(ts);
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
        }

		/// <summary>
		/// itemList and listdata grow together, one entry per table row, so their indices stay
		/// aligned.
		/// </summary>
		void CreateList(){
			ArrayList rewardList = Singleton<Table<UseCoinRewardData>>.me.GetAllData ();
			for (int i = 0; i < rewardList.Count; i++) {
				GameObject itemGo = PanelTools.AddChild (mGrid.gameObject, rewardItem);
				CoinCallRewardItem item = new CoinCallRewardItem ();
				item.Init (itemGo, OnItemPress);
				itemList.Add (item);
				listdata.Add (rewardList[i] as UseCoinRewardData);
			}
			mScrollView.GetComponent<UIScrollView> ().ResetPosition ();
			mGrid.Reposition ();
		}

		/// <summary>
		/// Sorting reorders only listdata; the item views keep their places, so each slot shows
		/// whichever record sorts into it.
		/// </summary>
		void UpdateList(){
			listdata.Sort (delegate(UseCoinRewardData a, UseCoinRewardData b) {
				return Utils.CompareByUseCoin (a, b);
			});
			for (int i = 0; i < listdata.Count; i++) {
				itemList[i].UpdateRewardData (listdata[i]);
			}
			PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.CoinRewards);

		}

		protected override void OnCloseBtnClick (GameObject go)
		{
			base.OnCloseBtnClick (go);
			// Closing this panel also closes the ActionPanel.
			PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
		}

		protected override void onHide ()
		{
			base.onHide ();
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            if (tips!=null)
				tips.Hide();
			if (tipscard !=null)
				tipscard.Hide();
		}

		/// <summary>
		/// Both tip panels are fetched on each press, so onHide's null checks matter only before
		/// the first press. On press, a single card uses the card tip at offset 120; anything else
		/// uses the item tip with the bag count, or 0 if absent. On release both tips are hidden.
		/// </summary>
		void OnItemPress(GameObject go , bool boolen){
			Client.Data.Item itemData = go.GetComponent<BagItem>().ItemData;
			tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
			tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
			if (boolen) {
				if (itemData.IsCard && itemData.count == 1)
                {
                    CardTableData tableData = Singleton<Table<CardTableData>>.me.GetById(itemData.item.Id);
                    tipscard.Display(tableData, tableData.Level, go, 120);
				} else {
					int count = Singleton<UserData>.me.player.Bag.Item.ContainsKey(itemData.item.Id) ? Singleton<UserData>.me.player.Bag.Item[itemData.item.Id] : 0 ;
					tips.Display(count, itemData.item, go, 0 , 40);
				}
			} else {
				tips.Hide();
				tipscard.Hide();
			}

		}


	}
}
