/*
 * Shows details for one player's boat in the seaway, chosen by the owner pid in index, and lets
 * the player start a raid on it. onShow hooks eight ClientBoat change events to label and icon
 * handlers, then passes the stored boat for index to CheckBoat; onHide removes the same handlers.
 * OnContentChanged rebuilds the reward grid from the boat's Content slots. For the player's own
 * boat it shows what is left, and for another player's boat it shows a 15% share. A click on the
 * raid button runs local checks in order, then sends a PvP request whose reply opens the ship
 * attack grid panel.
 */
using System;
using Client.Data;
using DataMgr;
using EnumType;
using Net.Data;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace UI
{
	public class UIGreatBoatDetail : PanelBase
	{
		private const PanelID id = PanelID.GreatBoatDetail;
		private GameObject RobBtn;
		private UILabel NameLab;
		private UILabel GongHuiLab;
		private UILabel robedTimesLab;
		private UILabel treamLevelLab;
		private UILabel shouyilab;
		private UILabel BuffShow;
		private GameObject grid;
		private GameObject item;
		private GameObject wushouyi;
		private GameObject Icon;
		private GameObject Iconlose;
		/// <summary>
		/// Kept for the panel's lifetime and reused on every show; its events feed the handlers
		/// below, and boat.boat is read by the raid checks.
		/// </summary>
		private ClientBoat boat = new ClientBoat();
		/// <summary>
		/// Pid of the boat owner to show; it must be set before the panel is shown, since onShow
		/// looks the boat up by it. It is -1 until set.
		/// </summary>
		public long index = -1;
		public UIGreatBoatDetail()
		{
		}
		
		public override PanelID GetPanelID()
		{
			return PanelID.GreatBoatDetail;
		}

		public override string GetResPath()
		{
			return "UiSeawayBoatDetails.prefab";
		}
		
		protected override void Initimp(List<GameObject> prefabs)
		{
			// prefabs[1] is the cell template cloned into grid for each reward slot.
			item = prefabs [1];
			NameLab = PanelTools.Find<UILabel>(Root, "Name");
			GongHuiLab = PanelTools.Find<UILabel>(Root, "GongHui");
			robedTimesLab = PanelTools.Find<UILabel>(Root, "BeiQiangCiShu");
			treamLevelLab = PanelTools.Find<UILabel>(Root, "DengJi");
			BuffShow = PanelTools.Find<UILabel>(Root, "Buff");
			m_clostBtn = PanelTools.Find(Root, "GuanBiButton");
			RobBtn = PanelTools.Find(Root, "QiangDuoButton");
			shouyilab = PanelTools.Find<UILabel>(Root, "Bg/Label");
			grid = PanelTools.Find(Root,"DaoJu/Grid");
			UIEventListener.Get(RobBtn).onClick = OnQiangDuoClick;
			wushouyi = PanelTools.Find (Root, "WuShouYi");
			Icon = PanelTools.Find (Root, "Icon");
			Iconlose = PanelTools.Find (Root, "Iconlose");
			// The panel stays hidden until it is shown.
			Root.SetActive(false);
		}

		/// <summary>
		/// 抢夺开始
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnQiangDuoClick(GameObject go)
		{
			// The checks stop at the first failure, each with its own tip; a team level under 30
			// blocks the raid.
			if (UserData.me.player.TeamLevel < 30)
			{
				PanelManage.me.ShowCommonTips(StringManager.me.GetById (StringIndex.Name497), ErrorID.Def);
				return;
			}
			// Cooldown: the raid is blocked while fewer than 600 time units have passed since
			// RobBoatCD. With serverTime 1000 and RobBoatCD 700, 600 - 300 = 300 > 0, so the tip
			// shows.
			if (Convert.ToInt32(600L - (ServerTime.me.serverTime - UserData.me.player.Seaway.RobBoatCD)) > 0)
			{
				PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name498), ErrorID.Def);
				return;
			}
			// At RobTimes 4 or more the request is refused.
			if (UserData.me.player.Seaway.RobTimes >= 4)
			{
				PanelManage.me.ShowCommonTips(StringManager.me.GetById (StringIndex.Name499), ErrorID.Def);
				return;
			}
			// The player's own boat cannot be raided.
			if (index == UserData.me.player.User.Pid)
			{
				PanelManage.me.ShowCommonTips(StringManager.me.GetById (StringIndex.Name500), ErrorID.Def);
				return;
			}
			// Refuses boats more than 10 team levels below the player. A boat at 20 against a
			// player at 35 gives -15 and is blocked; a boat at 25 gives -10 and passes.
			if ((boat.boat.TeamLevel - UserData.me.player.TeamLevel) < -10)
			{
				PanelManage.me.ShowCommonTips(StringManager.me.GetById (StringIndex.Name501), ErrorID.Def);
				return;
			}
			// Boats with the player's own guild id are refused; an id of 0 is excluded, so two
			// players who both have 0 are not blocked.
			if (boat.boat.LabourID == UserData.me.player.Labour.Id && boat.boat.LabourID != 0)
			{
				PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name502), ErrorID.Def);
				return;
			}
			// The handler is added before the request is sent so the reply cannot arrive
			// unhandled; any earlier subscription is removed first so only one is kept.
			DataManager.getSeawayData().MsgBackDo -= OpenGridBoatAttack;
			DataManager.getSeawayData().MsgBackDo += OpenGridBoatAttack;
			DataManager.getSeawayData().SendGetBoatPvpMsg(index);
		}

		/// <summary>
		/// 打开格子
		/// </summary>
		private void OpenGridBoatAttack()
		{
			// Unsubscribing first makes this a one-shot handler for the reply to this request.
			DataManager.getSeawayData().MsgBackDo -= OpenGridBoatAttack;
			// Grid type and scene type are set before the switch so they are already in place when
			// the attack panel opens.
			DataManager.getGridData().m_gridType = GridType.EscortShipGrid;
			GameData.Ins.SceneTypeEnum = SceneTypeEnum.Battle_Result_To_SeawayShip;
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridEscortAttackShip, null, true);
		}
		
		protected override void onShow()
		{
			base.onShow();
			// Handlers are attached before CheckBoat so any change events it raises reach this
			// panel.
			boat.OnNickChanged += OnNickChanged;
			boat.OnLabourChanged += OnLabourChanged;
			boat.OnTeamLevelChanged += OnTreamLevelChanegd;
			boat.OnRobTimesChanged += OnRobedTimesChanged;
			boat.OnContentChanged += OnContentChanged;
			boat.OnLeftChanged += OnLeftChanged;
			boat.OnQualityChanged += OnQualityChanged;
			boat.OnBuffChanged += OnBuffChanged;
			// GetBoatByPid must find a boat for index, because its boat member is read directly.
			boat.CheckBoat(DataManager.getSeawayData().GetBoatByPid(index).boat);

		}
		protected override void onHide()
		{
			base.onHide();
			// Detaching on hide stops a hidden panel from reacting to changes to boat.
			boat.OnNickChanged -= OnNickChanged;
			boat.OnLabourChanged -= OnLabourChanged;
			boat.OnTeamLevelChanged -= OnTreamLevelChanegd;
			boat.OnRobTimesChanged -= OnRobedTimesChanged;
			boat.OnContentChanged -= OnContentChanged;
			boat.OnLeftChanged -= OnLeftChanged;
			boat.OnQualityChanged -= OnQualityChanged;
			boat.OnBuffChanged -= OnBuffChanged;
		}

		private void OnBuffChanged(Boat newboat)
		{
			// Buff types 1 to 4 each get their own caption followed by Value / 100 as a percent,
			// e.g. Value 1500 shows 15%; any other type clears the label.
			switch(newboat.Buff.Type)
			{
				case 1:
					BuffShow.text = StringManager.me.GetById (StringIndex.Name751) + (newboat.Buff.Value / 100).ToString ("0") + "%";
					break;
				case 2:
					BuffShow.text = StringManager.me.GetById (StringIndex.Name752) + (newboat.Buff.Value / 100).ToString ("0") + "%";
					break;
				case 3:
					BuffShow.text = StringManager.me.GetById (StringIndex.Name753) + (newboat.Buff.Value / 100).ToString ("0") + "%";
					break;
				case 4:
					BuffShow.text = StringManager.me.GetById (StringIndex.Name754) + (newboat.Buff.Value / 100).ToString ("0") + "%";
					break;
				default:
					BuffShow.text = string.Empty;
					break;
			}
		}

		private void OnQualityChanged(Boat newboat)
		{
			string name = string.Empty;
			// Qualities 1 to 5 pick a sprite; any other value leaves name empty, so the icon gets
			// an empty sprite name.
			int color = newboat.Quality;
			switch (color)
			{
				case 1:
					name = "Seaway/Sea027";
					break;
				case 2:
					name = "Seaway/Sea028";
					break;
				case 3:
					name = "Seaway/Sea025";
					break;
				case 4:
					name = "Seaway/Sea024";
					break;
				case 5:
					name = "Seaway/Sea026";
					break;
			}
			Icon.GetComponent<UISprite>().spriteName = name;
		}
		protected override void OnCloseBtnClick(GameObject go)
		{
			SetVisible(false);
		}
		private void OnNickChanged(Boat newboat)
		{
			NameLab.text = newboat.Nick;
		}
		private void OnLabourChanged(Boat newboat)
		{
			// An empty guild name shows a fixed fallback string instead.
			if (newboat.Labour == string.Empty)
			{
				GongHuiLab.text = StringManager.me.GetById(StringIndex.Name93);
				return;
			}
			GongHuiLab.text = newboat.Labour;
		}
		private void OnTreamLevelChanegd(Boat newboat)
		{
			treamLevelLab.text = StringManager.me.GetById(StringIndex.Name0) + newboat.TeamLevel.ToString();
		}
		private void OnRobedTimesChanged(Boat newboat)
		{
			// For the player's own boat only the normal icon is shown, and the raid-count label is
			// left to OnContentChanged.
			if (newboat.PID == UserData.me.player.User.Pid)
			{
				Icon.SetActive(true);
				Iconlose.SetActive(false);
				return;
			}
			robedTimesLab.text = StringManager.me.GetById(StringIndex.Name503) + newboat.RobTimes +StringManager.me.GetById(StringIndex.Name297);
			// Two or more raids switch the display to the lost icon.
			if (newboat.RobTimes >= 2)
			{
				Icon.SetActive(false);
				Iconlose.SetActive(true);
			} else {
				Icon.SetActive(true);
				Iconlose.SetActive(false);
			}
		}

		private void ClearItem()
		{
			PanelTools.DestroyGameObject (grid);
		}

		private void OnContentChanged(Boat newboat)
		{
			// Old cells are removed first so each call rebuilds the grid from scratch.
			ClearItem();

			// Own boat: slots show the amounts in Left, the raid button is hidden and the close
			// button is centred.
			if (newboat.PID == UserData.me.player.User.Pid)
			{
				wushouyi.SetActive(false);
				shouyilab.text = StringManager.me.GetById(StringIndex.Name759);
				robedTimesLab.text = StringManager.me.GetById(StringIndex.Name760) + newboat.RobTimes + StringManager.me.GetById(StringIndex.Name725);
				int[] contents = newboat.Content;
				for (int i = 0; i < contents.Length; i++)
				{
					Client.Data.Item clientItem = null;
					// Left is read at every index of Content, so it must be at least as long.
					var previus = newboat.Left[i];
					// Slots 0 to 3 each map to a fixed item; a slot holding 0 adds no cell.
					if (i == 3 && contents[i] != 0)
					{
						clientItem = Utils.CreateClientItem (previus, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
					}
					if (i == 1 && contents[i] != 0)
					{
						clientItem = Utils.CreateClientItem (previus, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
					}
					if (i == 0 && contents[i] != 0)
					{
						clientItem = Utils.CreateClientItem (previus, 100005, StringManager.me.GetById(StringIndex.Name580), "100001", 10000, true);
					}
					if (i == 2 && contents[i] != 0)
					{
						clientItem = Utils.CreateClientItem (previus, 100007, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
					}
					if (clientItem != null)
					{
						BagItem BI = PanelTools.AddChild(grid,item).GetComponent<BagItem>();
						BI.gameObject.transform.localScale = Vector3.one * 0.7f;
						clientItem.ShowName = false;
						BI.InitShow(clientItem, true);	
						
					}
				}
				// With the raid button hidden, the close button moves to x 0; otherwise it sits at
				// x -105 beside that button.
				m_clostBtn.transform.localPosition = new Vector3(0f, -176f, 0f);
				RobBtn.SetActive(false);
			} else {
				m_clostBtn.transform.localPosition = new Vector3(-105f, -176f, 0f);
				RobBtn.SetActive(true);
				shouyilab.text = StringManager.me.GetById(StringIndex.Name761);
				robedTimesLab.text = StringManager.me.GetById(StringIndex.Name503) + newboat.RobTimes+ StringManager.me.GetById(StringIndex.Name297);
				// After two or more raids the wushouyi object shows, no cells are added, and the
				// method returns without starting the reposition.
				if (newboat.RobTimes >= 2)
				{
					wushouyi.SetActive(true);
					return;
				} else {
					wushouyi.SetActive(false);
					int[] contents = newboat.Content;
					for (int i = 0; i < contents.Length; i++)
					{
						Client.Data.Item clientItem = null;
						// Another player's boat shows 15% of each slot, rounded up, so 101 becomes
						// ceil(15.15) = 16.
						var previus = (int)Math.Ceiling ((double) contents[i] * 0.15);
						if (i == 3 && contents[i] != 0)
						{
							clientItem = Utils.CreateClientItem (previus, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
						}
						if (i == 1 && contents[i] != 0)
						{
							clientItem = Utils.CreateClientItem (previus, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
						}
						if (i == 0 && contents[i] != 0)
						{
							clientItem = Utils.CreateClientItem (previus, 100005, StringManager.me.GetById(StringIndex.Name580), "100001", 10000, true);
						}
						if (i == 2 && contents[i] != 0)
						{
							clientItem = Utils.CreateClientItem (previus, 100007, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
						}
						if (clientItem != null)
						{
							BagItem BI = PanelTools.AddChild(grid,item).GetComponent<BagItem>();
							BI.gameObject.transform.localScale = Vector3.one * 0.7f;
							clientItem.ShowName = false;
							BI.InitShow(clientItem, true);	
						}
					}
				}
				
			}
			// Reposition runs in a coroutine on Game.Ins after a short wait rather than at once,
			// so the grid lays out the cells added above.
			Game.Ins.StartCoroutine (UpdateGrid ());
		}

		private IEnumerator UpdateGrid()
		{
			yield return new WaitForSeconds (0.01f);
			grid.GetComponent<UIGrid> ().Reposition ();
		}
		
		private void OnLeftChanged(Boat newboat)
		{
			
		}
	}
}
