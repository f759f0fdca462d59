/*
 * Drives a horizontally scrolling menu of nine activities, where an index from 0 to 8 selects the
 * matching welcome view, scroll item, scroll position, guide key, new-unlock effect and
 * destination in OnGotoHandle and SetBtnText. On show it waits 0.1 s, then onDelayFun may scroll
 * to the guide's target and sets each item's lock mask and new-unlock effect from the unlock
 * table. While the scroll view eases, update hides the goto button and the double-drop badges.
 * When it settles, onMoveFinish picks the new index, shows its welcome view and button text, and
 * rebuilds the badges. Pressing goto records the first visit, then opens the unlocked activity's
 * panel or scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Client.Data;
using Common;


namespace UI
{
    public class UiActivityMainScene : PanelBase
    {
		const PanelID id = PanelID.ActivityMainScenePanel;

		/// <summary>
		/// Index 0–8 of the selected activity, set by MoveTarget from the guide or by onMoveFinish
		/// from the scroll view; every per-activity array here is indexed by it.
		/// </summary>
		int m_curActivityId;
        ActivityScrollView m_SrollView;
		/// <summary>
		/// New-unlock effect instances, one slot per activity; a slot stays null until onDelayFun
		/// first finds that activity newly unlocked, and is reused after that.
		/// </summary>
		GameObject[] m_ActivityTips = new GameObject[9];
		/// <summary>
		/// Per-index key into Guide.ClickFunc that OnGotoHandle checks and sets when the goto
		/// button is pressed; order follows the activity indices.
		/// </summary>
		int[] SystemUnlockNums = { 14,12,10,4,6,8,15,21,20};
		List<GameObject> m_WelcomViews ;
		GameObject m_ScrollViewPanel;
        GameObject m_GotoPanel;

		/// <summary>
		/// 后端下发的双倍掉落奖励需要显示的std数据与display数据
		/// </summary>
		UiDoubleReward[] doubleRewards = new UiDoubleReward[4];	// 每个显示界面单独处理
		/// <summary>
		/// Wraps the DuoBeiJiangLi node under one named scroll button, with its item-type label and
		/// rate label.
		/// </summary>
		private class UiDoubleReward
		{
			GameObject main;
			UILabel dropTypeLbl;
			UILabel dropRateLbl;

			public UiDoubleReward(GameObject root, string name)
			{
				main = PanelTools.Find(root, string.Format("scrollView/Select/{0}/DuoBeiJiangLi", name));
				dropTypeLbl = PanelTools.Find<UILabel>(root, string.Format("scrollView/Select/{0}/DuoBeiJiangLi/WuPinMingCheng", name));
				dropRateLbl = PanelTools.Find<UILabel>(root, string.Format("scrollView/Select/{0}/DuoBeiJiangLi/BeiShu", name));
			}

			/// <summary>
			/// Only sets the text; callers call Show separately. The rate goes through
			/// float.ToString into localized format Name1009, so 2.0f is inserted as "2".
			/// </summary>
			public void Update(string dropType, float dropRate)
			{
				dropTypeLbl.text = dropType;
				dropRateLbl.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name1009), dropRate.ToString());
			}

			public void Show()
			{
				main.SetActive(true);
			}

			public void Hide()
			{
				main.SetActive(false);
			}
		}
		/// <summary>
		/// Target x for SpringPanel per index, falling by 200 per item so index 3 sits at 0; for
		/// example index 5 scrolls to -400.
		/// </summary>
		int[] MovePositions = { 600, 400, 200, 0, -200, -400, -600, -800, -1000 };

		public GameObject m_GotoBtn;
		BoxCollider m_colliderGotoBtn;

		GameObject m_EffectPrefab;
        public override string GetResPath()
        {
            return "UiActivityMain4.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ActivityMainScenePanel;
        }

        /// <summary>
        /// prefabs[2] is the new-unlock effect, so at least three prefabs must be passed. The
        /// scroll callback is wired before the panel is first shown.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            m_EffectPrefab = prefabs[2];
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            m_ScrollViewPanel = PanelTools.FindChild(Root, "scrollView");
            m_GotoPanel = PanelTools.FindChild(Root, "gotoArea");
            m_SrollView = PanelTools.FindChild<ActivityScrollView>(m_ScrollViewPanel, "Select");
			m_SrollView.m_callBack = onMoveFinish;

			m_GotoBtn = PanelTools.FindChild(m_GotoPanel, "JinRuButton");
			m_colliderGotoBtn = m_GotoBtn.GetComponent<BoxCollider>();
			UIEventListener.Get(m_GotoBtn).onClick = OnGotoHandle;

            // Add order fixes the index mapping: 0 is WeiDaHangLu and 8 is WorldBoss, matching the
            // cases in OnGotoHandle and SetBtnText.
            m_WelcomViews = new List<GameObject>();
            m_WelcomViews.Add(PanelTools.FindChild(Root, "WeiDaHangLu"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "ShengBeiZhanZheng"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "YongZheShiLian"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "JingJiChang"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "XiuXingZhiDi"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "ShenYuanLaoLong"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "KOF"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "QianCengTa"));
            m_WelcomViews.Add(PanelTools.FindChild(Root, "WorldBoss"));

			doubleRewards[0] = new UiDoubleReward(Root, "ShengBeiZhanZhengBtn");
			doubleRewards[1] = new UiDoubleReward(Root, "YongZheShiLianBtn");
			doubleRewards[2] = new UiDoubleReward(Root, "XiuXingZhiDiBtn");
			doubleRewards[3] = new UiDoubleReward(Root, "ShenYuanLaoLongBtn");

			// A pooled top-money prefab is instanced under Root and given a TopMoney component.
			GameObject topMoneyPrefab = Singleton<ResourcesPoolMgr>.me.GetResource("UIPrefab/TopMoney/UiTopMoney");
			GameObject go = PanelTools.AddChild(Root, topMoneyPrefab);
			go.AddComponent<TopMoney>();
            SetVisible(false);
        }

		/// <summary>
		/// Walks dropRateConf and shows or hides only the badges its keys map to; badges with no
		/// matching key keep their current state. Missing data returns early and changes nothing.
		/// </summary>
		public void UpdateDropRateDisplay()
		{
			// 1. 根据dropRate更新活动副本显示的双倍掉落掉落
			var ad = DataMgr.DataManager.getNewActivityData();
			if (ad == null || ad.dropRateConf == null)
				return;

			foreach (KeyValuePair<int, Net.Data.DropRate> kv in ad.dropRateConf)
			{
				int minMask = kv.Key;
				Net.Data.DropRate dr = kv.Value;
				// mask最低4位是0，减5后0-3对应海伯利昂-神圆回廊
				int idx = (minMask / 10000) - 5;
				if (idx >= 0 && idx <= 3)
				{
					// Both bounds are strict, so at exactly StartTime or EndTime the badge is
					// hidden.
					if (Singleton<ServerTime>.me.serverTime > dr.StartTime && Singleton<ServerTime>.me.serverTime < dr.EndTime)
					{
						// 此时在时间内，更新显示
						doubleRewards[idx].Update(dr.GetItemTypeName(), dr.Rate);
						doubleRewards[idx].Show();
					}
					else
					{
						doubleRewards[idx].Hide();
					}
				}
			}
		}

		/// <summary>
		/// Called every frame from update while the scroll view eases; onMoveFinish brings the
		/// badges back.
		/// </summary>
		public void HideAllDropRateDisplay()
		{
			foreach (var ui in doubleRewards)
			{
				ui.Hide();
			}

		}

        /// <summary>
        /// The guide work is deferred through showGuide, while the badges are filled at once for
        /// the current state.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            showGuide();
            Singleton<GameUIManager>.me.SetUIPanelDepth(m_ScrollViewPanel);
            Singleton<GameUIManager>.me.SetUIPanelDepth(m_GotoPanel);
            AudioManager.me.StopAll();
            AudioManager.me.Play("Audios/bgm/uibgm/main", AudioManager.ChannelName.BgMusic, true, false);

			UpdateDropRateDisplay();
        }

		/// <summary>
		/// Uses the guide's m_curCanOpenId as the index, so it must be 0–8 or MovePositions and
		/// m_WelcomViews are indexed out of range. Then it springs the scroll panel to that item
		/// with strength 15.
		/// </summary>
		void MoveTarget()
		{
			
			m_curActivityId = Singleton<GuideManager>.me.m_curCanOpenId;
			for (int i = 0; i < m_WelcomViews.Count; i++)
			{

				if (i == m_curActivityId)
                    m_WelcomViews[i].SetActive(true);
				else
                    m_WelcomViews[i].SetActive(false);
			}
			m_GotoBtn.SetActive(true);
			SetBtnText();
			SpringPanel.Begin(m_ScrollViewPanel, new Vector3(MovePositions[m_curActivityId],0,0),15.0f);
		}

        /// <summary>
        /// The 0.1 s delay runs onDelayFun after onShow has finished.
        /// </summary>
        void showGuide()
        {
            Game.Ins.InvokeFun(onDelayFun, 0.1f);
        }

        /// <summary>
        /// Callback from ActivityScrollView with the index it settled on. It repeats MoveTarget's
        /// view toggling without the scroll, and redraws the badges hidden by update during easing.
        /// </summary>
        void onMoveFinish(int id)
        {
			Debuger.Log("id = "+id);
			m_curActivityId = id;
            for (int i = 0; i < m_WelcomViews.Count; i++)
            {
				if (i == id)
					m_WelcomViews[i].SetActive(true);
				else
					m_WelcomViews[i].SetActive(false);
            }
			m_GotoBtn.SetActive(true);
			SetBtnText();

			UpdateDropRateDisplay();
        }

		/// <summary>
		/// Ends the 2 s click lock set in case 1 of OnGotoHandle.
		/// </summary>
		void DelayEnableButton()
		{
			m_colliderGotoBtn.enabled = true;
		}

        /// <summary>
        /// First, if the guide flag for SystemUnlockNums[index] is unset, it hides that item's
        /// effect, sets the flag and saves to the server. This happens before, and apart from, the
        /// unlock checks below. Then each case opens its destination only when the activity is
        /// unlocked, and most cases hide this panel first.
        /// </summary>
        public void OnGotoHandle(GameObject go)
        {
			// The array has nine slots, so this only passes indices 0–8; a negative index would
			// still throw.
			if (m_ActivityTips.Length > m_curActivityId)
			{
				if (!Utils.getGuideCommonValue((int)SystemUnlockNums[m_curActivityId], Singleton<UserData>.me.player.Guide.ClickFunc))
				{//没开启过 新开放
					if (m_ActivityTips[m_curActivityId] != null && m_ActivityTips[m_curActivityId].activeSelf)
					{
						m_ActivityTips[m_curActivityId].SetActive(false);
					}
					Singleton<UserData>.me.player.Guide.ClickFunc = Utils.setGuideCommonValue(SystemUnlockNums[m_curActivityId], Singleton<UserData>.me.player.Guide.ClickFunc);
					Singleton<GuideManager>.me.SendToSeverSave();
				}
			}
            switch (m_curActivityId)
            {
                case 0:
				if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.SeawayInstanceOpen))
                    {
                        SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GreatRoute, GameData.SeaWaySceneName, true);
                    }
                    break;
                case 1:
				// Requires the goto button to be active, and update hides it while scrolling, so a
				// press during easing does nothing. This case keeps the panel visible.
				if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.ExpedOpen) && m_GotoBtn.activeSelf)
                    {
                        Singleton<ExpedBeforeBattle>.me.StartExpedMain(true);
						// The collider is off for 2 s so repeated clicks cannot start
						// StartExpedMain again before DelayEnableButton runs.
						m_colliderGotoBtn.enabled = false;
						Game.Ins.InvokeFun(DelayEnableButton, 2.0f);
                    }
                    break;
                case 2:
					if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.TrialOpen))
                    {
                        SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityTrialPanel);
                    }
                    break;
                case 3:
					if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.ArenaOpen))
                    {
						SetVisible(false);
						// The arena refresh flag is set before the switch so the arena panel can
						// see it.
						GameData.Ins.m_isRefreshArenaTimes = true;
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaPanel);
                    }
                    break;
                case 4:
					if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.TrainOpen))
                    {
                        SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityTrainPanel);
                    }
                    break;
                case 5:
					if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodInstanceOpen))
                    {
                        SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActivityGodAnimalPanel);
                    }
                    break;
                case 6:
					if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.KOFOpen))
                    {
                        SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.KOFMainPanel);
                    }
                    break;
                case 7:
					if (Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.QianCengT))
                    {
                        Debuger.Log("进入千层塔");
                        SetVisible(false);
                        Scene scene = SceneManager.GetActiveScene();
                        // Already in the qiancengta scene, only the panel is switched; otherwise
                        // the tower data is marked first and both scene and panel are switched.
                        if (scene.name == "qiancengta")
                            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QianCengTaPanel, "qiancengta");
                        else
                        {
                            DataMgr.DataManager.getQCTdata().UpdatePanelState(true);
                            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.QianCengTaPanel, "qiancengta");
                        }
                    }
                    break;
                case 8:
					// IsCanOpenOut runs first and shows its countdown tip when world boss is
					// closed; the && then skips the CanOpen check.
					if (IsCanOpenOut((int)SystemUnlockType.WorldBoss) && Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.WorldBoss))
                    {
                        SetVisible(false);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.WorldBossMain);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Runs each frame; as long as m_isEasing holds, the button and badges stay hidden until
        /// onMoveFinish restores them.
        /// </summary>
        public override void update()
        {
			base.update();
            if (m_SrollView.m_isEasing)
            {
                m_GotoBtn.SetActive(false);
				HideAllDropRateDisplay();
            }
        }

        /// <summary>
        /// If the guide calls for it, the scroll jumps to the guide's target first. Then each
        /// non-null unlock-table row ends one of three ways: unlocked and unseen gets its mask
        /// removed and effect shown; unlocked and seen only loses the mask; locked gets the mask
        /// shown. Here the seen flag is read with the row's own Id. Both unlock checks are made
        /// with their second argument false.
        /// </summary>
        void onDelayFun()
        {
            if (Singleton<GuideManager>.me.ActivityIntoGuide())
            {
                MoveTarget();
            }
			SystemUnlockData[] systemDatas = Singleton<Table<SystemUnlockData>>.me.datas;
			for (int i = 0; i < systemDatas.Length; i++)
			{
				if (systemDatas[i] != null)
				{
					if (Singleton<SystemUnlockShowData>.me.CanOpen((SystemUnlockType)systemDatas[i].Id,false) && IsCanOpenOut(systemDatas[i].Id, false))
					{
						if (!Utils.getGuideCommonValue((int)systemDatas[i].Id, Singleton<UserData>.me.player.Guide.ClickFunc))
						{//没开启过 新开放
							// Stays -1 for table ids not listed, and those rows are left
							// untouched. Note QianCengT maps to 7 and WorldBoss to 8, the same
							// order as m_WelcomViews.
							int m_idx = -1;
							switch ((SystemUnlockType)systemDatas[i].Id)
							{
								case SystemUnlockType.SeawayInstanceOpen:
									m_idx = 0;
									break;
								case SystemUnlockType.ExpedOpen:
									m_idx = 1;
									break;
								case SystemUnlockType.TrialOpen:
									m_idx = 2;
									break;
								case SystemUnlockType.ArenaOpen:
									m_idx = 3;
									break;
								case SystemUnlockType.TrainOpen:
									m_idx = 4;
									break;
								case SystemUnlockType.GodInstanceOpen:
									m_idx = 5;
									break;
								case SystemUnlockType.KOFOpen:
									m_idx = 6;
									break;
								case SystemUnlockType.WorldBoss:
									m_idx = 8;
									break;
								case SystemUnlockType.QianCengT:
									m_idx = 7;
									break;
							}
							if (m_idx >= 0)
							{
								if (m_ActivityTips[m_idx] == null)
								{
									// The effect is created only once per item, as a child of the
									// scroll item, with ScaleByParent attached; later calls only
									// reactivate it.
									m_ActivityTips[m_idx] = PanelTools.AddChild(m_SrollView.Items[m_idx].transform.gameObject, m_EffectPrefab);
									m_ActivityTips[m_idx].AddComponent<ScaleByParent>();
								}
								PanelTools.FindChild(m_SrollView.Items[m_idx], "Mask").SetActive(false);
								m_ActivityTips[m_idx].SetActive(true);
							}
						}
						else
						{
							switch ((SystemUnlockType)systemDatas[i].Id)
							{
								case SystemUnlockType.SeawayInstanceOpen:
									PanelTools.FindChild(m_SrollView.Items[0], "Mask").SetActive(false);
									break;
								case SystemUnlockType.ExpedOpen:
									PanelTools.FindChild(m_SrollView.Items[1], "Mask").SetActive(false);
									break;
								case SystemUnlockType.TrialOpen:
									PanelTools.FindChild(m_SrollView.Items[2], "Mask").SetActive(false);
									break;
								case SystemUnlockType.ArenaOpen:
									PanelTools.FindChild(m_SrollView.Items[3], "Mask").SetActive(false);
									break;
								case SystemUnlockType.TrainOpen:
									PanelTools.FindChild(m_SrollView.Items[4], "Mask").SetActive(false);
									break;
								case SystemUnlockType.GodInstanceOpen:
									PanelTools.FindChild(m_SrollView.Items[5], "Mask").SetActive(false);
									break;
								case SystemUnlockType.KOFOpen:
									PanelTools.FindChild(m_SrollView.Items[6], "Mask").SetActive(false);
									break;
								case SystemUnlockType.QianCengT:
									PanelTools.FindChild(m_SrollView.Items[7], "Mask").SetActive(false);
									break;
								case SystemUnlockType.WorldBoss:
									PanelTools.FindChild(m_SrollView.Items[8], "Mask").SetActive(false);
									break;
							}
						}
					}
					else
					{
						switch ((SystemUnlockType)systemDatas[i].Id)
						{
							case SystemUnlockType.SeawayInstanceOpen:
								PanelTools.FindChild(m_SrollView.Items[0], "Mask").SetActive(true);
								break;
							case SystemUnlockType.ExpedOpen:
								PanelTools.FindChild(m_SrollView.Items[1], "Mask").SetActive(true);
								break;
							case SystemUnlockType.TrialOpen:
								PanelTools.FindChild(m_SrollView.Items[2], "Mask").SetActive(true);
								break;
							case SystemUnlockType.ArenaOpen:
								PanelTools.FindChild(m_SrollView.Items[3], "Mask").SetActive(true);
								break;
							case SystemUnlockType.TrainOpen:
								PanelTools.FindChild(m_SrollView.Items[4], "Mask").SetActive(true);
								break;
							case SystemUnlockType.GodInstanceOpen:
								PanelTools.FindChild(m_SrollView.Items[5], "Mask").SetActive(true);
								break;
							case SystemUnlockType.KOFOpen:
								PanelTools.FindChild(m_SrollView.Items[6], "Mask").SetActive(true);
								break;
							case SystemUnlockType.QianCengT:
								PanelTools.FindChild(m_SrollView.Items[7], "Mask").SetActive(true);
								break;
							case SystemUnlockType.WorldBoss:
								PanelTools.FindChild(m_SrollView.Items[8], "Mask").SetActive(true);
								break;
						}
					}
				}
			}
			
        }
		/// <summary>
		/// Maps the index to an unlock type; an index outside 0–8 leaves None. An unlocked activity
		/// gets label Name711, otherwise m_openCondition, read right after the CanOpen call.
		/// </summary>
		void SetBtnText()
		{
            SystemUnlockType tempOpen = SystemUnlockType.None;
			switch (m_curActivityId)
			{
			case 0:
				tempOpen = SystemUnlockType.SeawayInstanceOpen;
				break;
			case 1:
				tempOpen = SystemUnlockType.ExpedOpen;
				break;
			case 2:
				tempOpen = SystemUnlockType.TrialOpen;
				break;
			case 3:
				tempOpen = SystemUnlockType.ArenaOpen;
				break;
			case 4:
				tempOpen = SystemUnlockType.TrainOpen;
				break;
			case 5:
                tempOpen = SystemUnlockType.GodInstanceOpen;
                break;
            case 6:
				tempOpen = SystemUnlockType.KOFOpen;
				break;
			case 7:
				tempOpen = SystemUnlockType.QianCengT;
				break;
			case 8:
				tempOpen = SystemUnlockType.WorldBoss;
				break;
			}

            if (Singleton<SystemUnlockShowData>.me.CanOpen(tempOpen, false))
            {
                PanelTools.FindChild<UILabel>(m_GotoBtn, "Label").text = Singleton<StringManager>.me.GetById(StringIndex.Name711);//前往
            }
            else
            {
                PanelTools.FindChild<UILabel>(m_GotoBtn, "Label").text = Singleton<SystemUnlockShowData>.me.m_openCondition;
            }
		}
		/// <summary>
		/// Extra gate beyond the unlock table, and only WorldBoss has one; every other id returns
		/// true. When world boss is closed and isShowTip is true, it shows a countdown tip.
		/// </summary>
		bool IsCanOpenOut(int id, bool isShowTip = true)
		{
			bool isOpen = true;
			switch ((SystemUnlockType)id)
			{
				case SystemUnlockType.WorldBoss:
					isOpen = DataMgr.DataManager.getNewActivityData().IsWorldBossOpenForAll();
					break;
			}

			if (isShowTip && !isOpen)
			{
				string showText = string.Empty;
				switch ((SystemUnlockType)id)
				{
					case SystemUnlockType.WorldBoss:
						// OpenTime is rounded down to a multiple of 86400 and 777600 (nine days)
						// is added. For example OpenTime 100000 gives 100000 - 13600 = 86400, then
						// 864000.
						int endTime = Singleton<UserData>.me.player.OpenTime - (Singleton<UserData>.me.player.OpenTime % 86400) + 777600;
						// Seconds left until that time are formatted, and string Name1070 is
						// appended.
						showText = Utils.GetTimeActivity((long)endTime - Singleton<ServerTime>.me.serverTime)+ Singleton<StringManager>.me.GetById(StringIndex.Name1070);
						break;
				}
				GameData.Ins.ShowTips(showText,2);
			}
			return isOpen;
		}
	
	}
}
