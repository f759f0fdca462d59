/*
 * Lists the player's seaway log entries in an OptimizeScroll list and replays a fight when an
 * entry is clicked. Each show copies and sorts the log, then hands it to OptimizeScroll with
 * ItemSet as the per-cell callback. It also turns an empty notice on or off. Clicking a cell
 * starts a replay battle, and BattleReplayOver picks the panel to show when that battle ends.
 */
using System;
using Client.Data;
using Net.Data;
using UnityEngine;
using System.Collections.Generic;
using Common;
using DataMgr;
using UI;

namespace UI
{
	/// <summary>
	/// 海道记录ui
	/// </summary>
	public class UIGreatLogPanel : PanelBase 
	{
		private const PanelID id = PanelID.GreatLog;
		private OptimizeScroll myScoll;
		private UIGrid grid;
		private UIScrollView ScrollView;
		private UIDragScrollView mDrag;
		private GameObject item;
		private GameObject noneShow;
		private List<SeawayLog> showlog;

		public UIGreatLogPanel()
		{
		}

		/// <summary>
		/// 获取面板Id
		/// </summary>
		/// <returns>The panel identifier.</returns>
		public override PanelID GetPanelID()
		{
			return PanelID.GreatLog;
		}

		/// <summary>
		/// 获取资源路径
		/// </summary>
		/// <returns>The res path.</returns>
		public override string GetResPath()
		{
			return "UiSeawayRecord.prefab";
		}
		
		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="prefabs">Prefabs.</param>
		protected override void Initimp(List<GameObject> prefabs)
		{
			m_clostBtn = PanelTools.Find(Root,"AnchorTopLeft/ButtonBack");
			item = prefabs[1];
			myScoll = PanelTools.Find<OptimizeScroll>(Root,"ScrollViewBody/ScrollView/Grid");
			grid = PanelTools.Find<UIGrid>(Root,"ScrollViewBody/ScrollView/Grid");
			ScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
			mDrag = PanelTools.Find<UIDragScrollView>(Root,"ScrollViewBody");
			noneShow = PanelTools.Find(Root, "WuYouJian");
			Root.SetActive(false);
		}
		
		protected override void onShow()
		{
			base.onShow();
			UpdateItem();
		}
		
		/// <summary>
		/// 按钮返回方法
		/// </summary>
		/// <param name="go">Go.</param>
		protected override void OnCloseBtnClick(GameObject go)
		{
			SetVisible(false);
		}

		/// <summary>
		/// 更新内容
		/// </summary>
		public void UpdateItem() 
		{
			// Copying the list lets Sort reorder it without changing the order held by the data
			// manager; showlog also backs the indexes given to ItemSet.
			showlog = new List<SeawayLog>(DataManager.getSeawayData().logdatas.Log);
			showlog.Sort(Utils.SeawayLog);

			// ItemSet receives a cell, its index into showlog, and an extra argument it ignores.
			myScoll.SetData<SeawayLog>(ItemSet, showlog, item);
			grid.repositionNow = true;
			ScrollView.ResetPosition();
			Singleton<GameUIManager>.me.SetUIPanelDepth(ScrollView.gameObject);
			if ((showlog.Count == 0) || (showlog == null))
			{
				noneShow.SetActive(true);
			} else {
				noneShow.SetActive(false);
			}
		}

		/// <summary>
		/// item添加属性
		/// </summary>
		/// <param name="arg1">Argument.</param>
		/// <param name="arg2">Argument.</param>
		/// <param name="arg3">Argument.</param>
		private void ItemSet(GameObject arg1, int arg2, object arg3)
		{
			var one = arg1.GetComponent<UiSeawayRecordItem>();
			one.UpdateUI(showlog[arg2],ItemClickHandle);
			// With four entries or fewer, dragging is turned off on both the cell and the body;
			// with more it is turned on. Each call sets both, so the state follows the current
			// count.
			if (showlog.Count <= 4)
			{
				arg1.GetComponent<UIDragScrollView>().enabled = false;
				mDrag.enabled = false;
			} else {
				arg1.GetComponent<UIDragScrollView>().enabled = true;
				mDrag.enabled = true;
			}
		}

		/// <summary>
		/// 点击每个事件,需要传参数占位
		/// </summary>
		/// <param name="pvpData">Pvp data.</param>
		private void ItemClickHandle(BattleClient.PVPServerBattleData pvpData)
		{
			GameData.Ins.ShowTips(StringManager.me.GetById (StringIndex.Name940), 2);
			// The recorded fight carries its own battle type (an island or a ship raid).
			BattleClient.BattleStartData battle = new BattleClient.BattleStartData();
			// Marks the battle as a playback of the stored pvpData.
			battle.replay = true;
			battle.battleType = (BattleInterface.BattleType)pvpData.BattleType;
			battle.pvpData = pvpData;
			BattleClient.BattleManageController.Instance.StartBattle(battle, BattleReplayOver);
		}

		/// <summary>
		/// 战斗结束回调
		/// </summary>
		/// <param name="battleResult">Battle result.</param>
		private void BattleReplayOver(BattleClient.BattleResultData battleResult)
		{
			// The scene type is set before any panel switch, whatever the result.
			GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_SeaWayMainReplay;
			switch (battleResult.battleResultType)
			{
				// A skipped battle switches no panel.
				case BattleClient.BattleResultType.BattleSkip:
					break;
				case BattleClient.BattleResultType.BattleBreak:
					// A broken-off battle closes through the base handler and then reopens this
					// log panel.
					base.OnCloseBtnClick(null);
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLog, null, true);
					break;
				case BattleClient.BattleResultType.BattleSucceed:
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatBattleWin, null, true);
					break;
				default:
					Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BattleFailPanel, null, true);
					break;
			}	
		}
	}
}
