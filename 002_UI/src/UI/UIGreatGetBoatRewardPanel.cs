/*
 * Shows the outcome of the player's own boat and claims its rewards on close. UpdateUI runs on
 * each show. It fills the log text from myBoat.boat.Log and builds a grid of cells from the
 * Content and Left slots. Closing hooks MsgBack, sends the claim request and hides the panel. When
 * the reply comes, MsgBack unhooks itself, shows the mail reward panel or a tip, then requests the
 * player's own boat.
 */
using Client.Data;
using DataMgr;
using Net.Data;
using UnityEngine;
using EnumType;
using System.Collections.Generic;
using System.Collections;

namespace UI
{
	/// <summary>
	/// 领取货船奖励
	/// </summary>
	public class UIGreatGetBoatRewardPanel : PanelBase
	{
		private const PanelID id = PanelID.GreatGetBoatReward;
		private UILabel xinXi;
		private UILabel wenZi;
		private GameObject reward;
		private GameObject Item;
		public UIGreatGetBoatRewardPanel()
		{
		}
		
		/// <summary>
		/// 获取面板id
		/// </summary>
		/// <returns>The panel identifier.</returns>
		public override PanelID GetPanelID()
		{
			return PanelID.GreatGetBoatReward;
		}

		/// <summary>
		/// 获取路径
		/// </summary>
		/// <returns>The res path.</returns>
		public override string GetResPath()
		{
			return "UiSeawayFinish.prefab";
		}
		
		/// <summary>
		/// create按钮初始化
		/// </summary>
		/// <param name="prefabs">Prefabs.</param>
		protected override void Initimp(List<GameObject> prefabs)
		{
			m_clostBtn = PanelTools.Find(Root, "Button");
			xinXi = PanelTools.Find<UILabel>(Root, "XinXi/XinXi1");
			wenZi = PanelTools.Find<UILabel>(Root, "WenZi");
			reward = PanelTools.Find(Root, "Reward");
			// prefabs[1] is the cell template cloned under reward.
			Item = prefabs[1];
			Root.SetActive(false);
		}

		private void MsgBack()
		{
			DataManager.getSeawayData().MsgBackDo -= MsgBack;
			ShowReward();
			DataManager.getSeawayData().SendOpenBoatMsg(UserData.me.player.User.Pid);
		}
		/// <summary>
		/// 回调事件
		/// </summary>
		/// <param name="go">Go.</param>
		protected override void OnCloseBtnClick(GameObject go)
		{
			// Removing before adding keeps a single subscription even if the button is pressed
			// again before the reply.
			DataManager.getSeawayData().MsgBackDo -= MsgBack;
			DataManager.getSeawayData().MsgBackDo += MsgBack;
			DataManager.getSeawayData().SendGetBoatRewardMsg();
			SetVisible(false);
		}

		private void ShowReward()
		{
			// If items are waiting in the mail data list, the mail reward panel opens after its
			// list is cleared and refilled; otherwise a tip shows.
			if (DataManager.getMailData().mItemList.Count > 0)
			{
				UIMailReward iMail = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
				iMail.ClearUI();
				iMail.UpdateUIList();
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel, null, true);	
			} else {
				PanelManage.me.ShowCommonTips(StringManager.me.GetById (StringIndex.Name504), ErrorID.Def);
			}
			
		}
		
		protected override void onShow()
		{
			base.onShow();
			UpdateUI();
		}

		/// <summary>
		/// 更新ui
		/// </summary>
		private void UpdateUI()
		{
			PanelTools.DestroyGameObject(reward);
			int[] contents = DataManager.getSeawayData().myBoat.boat.Content;
			int[] untouched = DataManager.getSeawayData().myBoat.boat.Left;
			BoatLog[] log = DataManager.getSeawayData().myBoat.boat.Log;
			string name1 = string.Empty;
			string name2 = string.Empty;
			bool showSomething = false;
			// Null entries are skipped and types outside 1 to 6 add nothing; type 6 lines go to
			// name2, which is placed before all other lines.
			for (int i = 0; i < log.Length; i++)
			{
				if (log[i] == null) continue;
				var type = log[i].LogType;
				switch (type)
				{
					case 1:
						name1 = name1 +  StringManager.me.GetById(StringIndex.Name507) + "\n" ;
						break;
					case 2:
						name1 = name1 + StringManager.me.GetById(StringIndex.Name508) + "\n"  ;
						break;
					case 3:
						name1 = name1 + StringManager.me.GetById(StringIndex.Name509) + log[i].TargetLevel + log[i].TargetNick + StringManager.me.GetById(StringIndex.Name511) + "\n"  ;
						break;
					case 4:
						name1 = name1 +StringManager.me.GetById(StringIndex.Name509) + log[i].TargetLevel + log[i].TargetNick + StringManager.me.GetById(StringIndex.Name512) + "\n"  ;
						break;
					case 5:
						name1 = name1 + StringManager.me.GetById(StringIndex.Name509) + log[i].TargetLevel + log[i].TargetNick + StringManager.me.GetById(StringIndex.Name513)  + "\n"  ;
						break;
					case 6:
						name2 = name2 + StringManager.me.GetById(StringIndex.Name510) + log[i].TargetLevel + log[i].TargetNick + StringManager.me.GetById(StringIndex.Name514) + "\n"  ;
						break;
				}
			}
			xinXi.text = name2 + name1;
			
			// Left is indexed at every Content index, so it must be at least as long.
			for (int i = 0; i < contents.Length; i++)
			{
				bool one = false;
				// Any nonzero slot whose Content differs from Left selects the first message, e.g.
				// Content 100 with Left 85; if no such slot exists, the second message is used.
				if (contents[i] != untouched[i] && contents[i] != 0)
				{
					showSomething = true;
				}
				var clientItem = new Client.Data.Item();
				
				// Cells show the Left amount rather than Content, and slots holding 0 get no cell.
				if (i == 3 && contents[i] != 0)
				{
					clientItem = Utils.CreateClientItem (untouched[i], 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
					one = true;
				}
				if (i == 1 && contents[i] != 0)
				{
					clientItem = Utils.CreateClientItem (untouched[i], 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
					one = true;
				}
				if (i == 0 && contents[i] != 0)
				{
					clientItem = Utils.CreateClientItem (untouched[i], 100005, StringManager.me.GetById(StringIndex.Name580), "100001", 10000, true);
					one = true;
				}
				if (i == 2 && contents[i] != 0)
				{
					clientItem = Utils.CreateClientItem (untouched[i], 100007, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
					one = true;
				}
				if (one) {
					var BI = PanelTools.AddChild (reward, Item).GetComponent<BagItem>();
					BI.gameObject.transform.localScale = Vector3.one * 0.75f;
					BI.InitShow (clientItem, true);	
				}				
			}

			if (showSomething) {
				wenZi.text = StringManager.me.GetById (StringIndex.Name505);
			} else {
				wenZi.text = StringManager.me.GetById (StringIndex.Name506);
			}

			// The grid is laid out a moment later on Game.Ins, after the new cells are in place.
			Game.Ins.StartCoroutine (ReGrid ());
		}

		private IEnumerator ReGrid()
		{
			yield return new WaitForSeconds (0.01f);
			reward.GetComponent<UIGrid> ().Reposition ();
		}
	}
}
