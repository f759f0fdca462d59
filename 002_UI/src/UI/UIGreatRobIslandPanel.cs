/*
 * Shows another player's island in the seaway mode and lets the player start a rob on it. On show,
 * five handlers are subscribed to mIsland's OnIslandInfoChanged, so the name, level, labour, type
 * and reward row refresh each time that info changes; onHide removes the same handlers. The
 * defending lineup is drawn from the Cards array when the panel is shown, so Cards must be filled
 * first. The rob button checks two time limits before switching to the attack panel.
 */
using Client.Data;
using DataMgr;
using EnumType;
using Net.Data;
using UnityEngine;

namespace UI
{
	public class UIGreatRobIslandPanel : PanelBase
	{
		private const PanelID id = PanelID.GreatRobIsland;

		private GameObject RobBtn;
		private UILabel NameLab;
		private UILabel LevelLab;
		private UILabel LabourLab;
		private UILabel TypeShow;
		public ClientIslandInfo mIsland;
		private UISprite ShenShouSpr;
		private GameObject ShenShouParent;
		private GameObject robitem;
		private UIGrid robItemGrid;

		/// <summary>
		/// Five lineup slots, found at "ZhenRong/1" to "ZhenRong/5" and filled from index 0 by
		/// UpdatePvp.
		/// </summary>
		public GridItem[] cards = new GridItem[5];

		/// <summary>
		/// Server card data for the defending lineup; UpdatePvp reads its first five entries and
		/// skips null ones.
		/// </summary>
		public Net.Data.Card[] Cards;

		public UIGreatRobIslandPanel ()
		{
		}

		public override PanelID GetPanelID ()
		{
			return PanelID.GreatRobIsland;
		}

		public override string GetResPath ()
		{
			return "UiSeawayIslandDetails.prefab";
		}

		protected override void Initimp (System.Collections.Generic.List<GameObject> prefabs)
		{
			// prefabs[1] is the template cloned once for each reward icon in ChangedRobContent.
			robitem = prefabs [1];
			robItemGrid = PanelTools.Find<UIGrid> (Root, "WuPin/Grid");
			m_clostBtn = PanelTools.Find (Root, "GuanBiButton");
			mIsland = new ClientIslandInfo ();

			NameLab = PanelTools.Find<UILabel> (Root, "Name");
			LevelLab = PanelTools.Find<UILabel> (Root, "DengJi");
			LabourLab = PanelTools.Find<UILabel> (Root, "GongHui");
			TypeShow = PanelTools.Find<UILabel> (Root, "IslandType");
			Root.SetActive (false);

			RobBtn = PanelTools.Find (Root, "QiangDuoButton");
			UIEventListener.Get (RobBtn).onClick = OnRobBtnClick;

			// Slot names 1 to 5 map to array indices 0 to 4.
			for (int i = 1; i <= 5; i++) {

				cards [i - 1] = PanelTools.Find<GridItem> (Root, "ZhenRong/" + i);
			}

			ShenShouSpr = PanelTools.Find<UISprite> (Root, "ZhenRong/ShenShou/ItemHead");
			ShenShouParent = PanelTools.Find (Root, "ZhenRong/ShenShou");

		}

		public void UpdatePvp ()
		{
			// pos counts filled slots, so Type 1 cards are packed to the left whatever gaps Cards
			// has: Type 1 cards at indices 0 and 3, with a null at 1 and a Type 2 at 2, fill slots
			// 0 and 1.
			int pos = 0;

			SetActiveFalse ();

			for (int c = 0; c < cards.Length; c++) {
				Net.Data.Card card = Cards [c];
				if (card == null)
					continue;

				if (card.Type == 1) {
					Client.Data.Card cd = new Client.Data.Card ();
					cards [pos].gameObject.SetActive (true);
					cd.card = card;
					cd.data = Singleton<Table<CardTableData>>.me.GetById (card.Id);
					cards [pos].UpdateEnemyDis (cd);
					pos++;
				} 

				// Type 2 cards go to the single ShenShou slot; if more than one is present, the
				// last one's sprite is kept.
				if (card.Type == 2) {
					ShenShouParent.SetActive (true);
					ShenShouSpr.spriteName = Utils.GetCard2DFigurelName (card.Id, card.Foster, false);
				}
			}
		}

		/// <summary>
		/// Hides every slot first, so a redraw with fewer cards leaves no stale entries from an
		/// earlier lineup.
		/// </summary>
		private void SetActiveFalse ()
		{
			for (int i = 0; i < 5; i++) {
				cards [i].gameObject.SetActive (false);
			}
			ShenShouParent.SetActive (false);
		}

		protected override void OnCloseBtnClick (GameObject go)
		{
			SetVisible (false);
		}

		protected override void onShow ()
		{
			base.onShow ();
			// These handlers are removed in onHide, so showing the panel again does not stack
			// duplicate handlers.
			mIsland.OnIslandInfoChanged += ChangedName;
			mIsland.OnIslandInfoChanged += ChangedLevel;
			mIsland.OnIslandInfoChanged += ChangedLabour;
			mIsland.OnIslandInfoChanged += ChangedRobContent;
			mIsland.OnIslandInfoChanged += ChangeType;
			UpdatePvp ();
		}

		protected override void onHide ()
		{
			base.onHide ();
			mIsland.OnIslandInfoChanged -= ChangedName;
			mIsland.OnIslandInfoChanged -= ChangedLevel;
			mIsland.OnIslandInfoChanged -= ChangedLabour;
			mIsland.OnIslandInfoChanged -= ChangedRobContent;
			mIsland.OnIslandInfoChanged -= ChangeType;
		}

		private void ChangedRobContent (IslandInfo newisland)
		{
			PanelTools.DestroyGameObject (robItemGrid.gameObject);
			int[] RobRewardList = newisland.RobReward;
			int nTemp = 0;
			// Indices 0 to 3 of RobReward each map to one reward kind, with its own item id, name
			// string and icon. Zero amounts are skipped, and any index past 3 creates nothing.
			for (int i = 0; i < RobRewardList.Length; i++) {
				Client.Data.Item it = null;
				if (i == 3 && RobRewardList [i] != 0) {
					it = Utils.CreateClientItem (RobRewardList [i],
                        100001, Singleton<StringManager>.me.GetById (StringIndex.Name578), "ZuanShi01", 10001, true);
					nTemp++;
				}
				if (i == 1 && RobRewardList [i] != 0) {
					it = Utils.CreateClientItem (RobRewardList [i],
						100002, Singleton<StringManager>.me.GetById (StringIndex.Name577), "JinBi01", 10000, true);
					nTemp++;
				}
				if (i == 0 && RobRewardList [i] != 0) {
					it = Utils.CreateClientItem (RobRewardList [i],
						100005, Singleton<StringManager>.me.GetById (StringIndex.Name580), "100001", 10000, true);
					nTemp++;
				}
				if (i == 2 && RobRewardList [i] != 0) {
					it = Utils.CreateClientItem (RobRewardList [i],
						100007, Singleton<StringManager>.me.GetById (StringIndex.Name583), "HangHaiBi01", 10000, true);
					nTemp++;
				}
			
				if (it != null) {
					it.ShowName = false;
					BagItem _item = PanelTools.AddChild (robItemGrid.gameObject, robitem).GetComponent<BagItem> ();
					_item.gameObject.transform.localScale = Vector3.one * 0.7f;
					_item.InitShow (it, true);
				}
			}
			// nTemp counts the icons created; when no icons are created, the grid is not laid out
			// again.
			if (nTemp == 0)
				return;
			Game.Ins.StartCoroutine (UpdateGrid ());
		}

		/// <summary>
		/// Runs on Game.Ins and lays out the new reward icons after a 0.01 second wait.
		/// </summary>
		private System.Collections.IEnumerator UpdateGrid ()
		{
			yield return new WaitForSeconds (0.01f);
			robItemGrid.Reposition ();
		}

		private void ChangedName (IslandInfo newisland)
		{
			NameLab.text = newisland.Nick;
		}

		private void ChangeType (IslandInfo newisland)
		{
			// Type values other than 0 and 1 leave the previous text in place.
			if (newisland.Type == 0) {
				TypeShow.text = Singleton<StringManager>.me.GetById (StringIndex.Name766);
			}
			if (newisland.Type == 1) {
				TypeShow.text = Singleton<StringManager>.me.GetById (StringIndex.Name765);
			}
		}

		private void ChangedLevel (IslandInfo newisland)
		{
			LevelLab.text = "Lv." + newisland.TeamLevel;
		}

		private void ChangedLabour (IslandInfo newisland)
		{
			// An empty Labour value shows a placeholder string instead.
			if (newisland.Labour == string.Empty) {
				LabourLab.text = Singleton<StringManager>.me.GetById (StringIndex.Name93);
				return;
			}
			LabourLab.text = newisland.Labour;
		}

		void OnRobBtnClick (GameObject go)
		{
			// The rob is refused once CaptureIslandTime reaches 10800 (3 * 3600).
			if (Singleton<UserData>.me.player.Seaway.CaptureIslandTime >= 3 * 3600) {
				PanelManage.me.ShowCommonTips (Singleton<StringManager>.me.GetById (StringIndex.Name525), ErrorID.Def);
				return;
			}
			// Remaining cooldown is 600 - (serverTime - RobIslandCD). With serverTime 1000 and
			// RobIslandCD 700 it is 300, which is above 0, so the rob is refused. The check passes
			// once 600 or more have passed.
			if (System.Convert.ToInt32 (600L - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.Seaway.RobIslandCD)) > 0) {
				PanelManage.me.ShowCommonTips (Singleton<StringManager>.me.GetById (StringIndex.Name526), ErrorID.Def);
				return;
			}
			OpenGridIslandDefend ();
		}

		void OpenGridIslandDefend ()
		{
			// The seaway, grid and scene state are set before SwitchPanel, so those values are
			// already in place when the attack panel opens.
			DataMgr.DataManager.getSeawayData ().showPanelID = PanelID.GridEscortAttackLand;
			DataMgr.DataManager.getGridData ().m_gridType = GridType.EscortLandGrid;
			GameData.Ins.SceneTypeEnum = SceneTypeEnum.Battle_Result_To_SeawayLand;
			Game.Ins.SwitchPanel (SwitchPanelType.SwitchOnlyPanel, PanelID.GridEscortAttackLand, null, true);
		}
	}
}
