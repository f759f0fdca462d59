/*
 * Runs a two-entry trial panel in which each entry has an overview view and a detail view listing
 * three difficulty stages. Each stage is identified by the instance id 70000 + 100 * (entry + 1) +
 * stage. onShow refreshes both entries' remaining attempts and their locked look from the team
 * level. Clicking an open entry swaps it into its detail view and records it in m_Index. The stage
 * handlers read m_Index and m_refreshTimes, and before opening the instance description screen or
 * a sweep they check vigour and the remaining count.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleClient;
using SLG;
using Client.Data;
using DataMgr;

namespace UI
{
    public class UIActivityTrian : PanelBase
    {
        /// <summary>
        /// 活动试炼
        /// </summary>
        private const PanelID id = PanelID.ActivityTrainPanel;

        /// <summary>
        /// Index 0 and 1 are the two entries; m_Details at the same index is the view shown in
        /// place of the main view while that entry is selected.
        /// </summary>
        private GameObject[] m_MainViews;
        private GameObject[] m_Details;
        private UILabel[] m_refreshTimesLbl;
        /// <summary>
        /// Remaining attempts per entry as last computed by UpdateRefTimes; the stage and sweep
        /// handlers stop with a tip when the selected entry's value is 0.
        /// </summary>
        private int[]     m_refreshTimes;        

        private string[] strShowTip = { Singleton<StringManager>.me.GetById(StringIndex.Name83), Singleton<StringManager>.me.GetById(StringIndex.Name84) };
        /// <summary>
        /// Selected entry, 0 until an open entry is clicked; the stage ids built in InitPass and in
        /// the handlers all use it.
        /// </summary>
        private int m_Index;
        /// <summary>
        /// Last count computed by UpdateRefTimes, also copied into m_refreshTimes.
        /// </summary>
        private int nRefTimes;
        public override string GetResPath()
        {
            return "UiActivityMain4.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ActivityTrainPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            // The paths in these arrays are in the same order, so index i in each array refers to
            // the same entry.
            m_MainViews = new GameObject[2] { PanelTools.Find(Root, "HaiZeiBaoZang/YiJi"), PanelTools.Find(Root, "JiaLinShenDian/YiJi") };
            m_Details = new GameObject[2] { PanelTools.Find(Root, "HaiZeiBaoZang/ErJi"), PanelTools.Find(Root, "JiaLinShenDian/ErJi") };
            m_refreshTimesLbl = new UILabel[2] { PanelTools.Find<UILabel>(Root, "HaiZeiBaoZang/XinXi/CiShu"), PanelTools.Find<UILabel>(Root, "JiaLinShenDian/XinXi/CiShu") };
            m_refreshTimes = new int[3];
            // Every entry starts collapsed, with its main view shown and its detail view hidden,
            // and its picture wired to OnClickHandle with the entry index.
            for (int i = 0; i < m_MainViews.Length; i++)
            {
                m_Details[i].SetActive(false);
                m_MainViews[i].SetActive(true);
                TrianBtn item = new TrianBtn(PanelTools.FindChild(m_MainViews[i], "Tu"), i, OnClickHandle);
            }
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<GuideManager>.me.ActivityTextTips();
            for (int i = 0; i < 2; i++)
            {
                UpdateRefTimes(i);
                UpdateIsOpenUi(i);
            }
            // Stores the selected entry 1-based, so the starting m_Index of 0 is recorded as 1.
            DataManager.getActivityData().mFirstIndex = m_Index + 1;
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);

            // When the panel was reached from the gain flow (panel type not Null), closing also
            // switches back to the gain panel in the main scene.
            if (DataManager.getGainData().m_panelType != PanelFromType.Null)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel, GameData.MainSceneName, true);
            }
        }

        /// <summary>
        /// 更新重置次数
        /// </summary>
        public void UpdateRefTimes(int curId)
        {
            // Remaining = first stage's DailyTimes + extra times for key 7 - times used under the
            // entry's base id. For entry 1 this reads instance 70201 and base 70200, so 5 daily +
            // 1 extra - 2 used gives 4.
            nRefTimes = Singleton<Table<InstanceData>>.me.GetById(70000 + 100 * (curId + 1) + 1).DailyTimes + Singleton<UserData>.me.GetRelationExtTimes(7) - Singleton<UserData>.me.GetRelationRefTimes(70000 + 100 * (curId + 1));
            m_refreshTimes[curId] = nRefTimes;
            m_refreshTimesLbl[curId].text = Singleton<StringManager>.me.GetById(StringIndex.Name71) + nRefTimes.ToString();
            // Also rebuilds the stage list of this entry's detail view.
            InitPass(curId);
        }

        private void UpdateIsOpenUi(int curId)
        {
            // Locked entries are covered by the mask and drawn with the grey shader; their clicks
            // still reach OnClickHandle, which then shows the required level.
            if (isOpen(curId))
            {
                PanelTools.FindChild(m_MainViews[curId], "mask").SetActive(false);
                PanelTools.FindChild<UITexture>(m_MainViews[curId], "Tu").shader = Game.Ins.NormalShader;
            }
            else
            {
                PanelTools.FindChild(m_MainViews[curId], "mask").SetActive(true);
                PanelTools.FindChild<UITexture>(m_MainViews[curId], "Tu").shader = Game.Ins.GreyShader;
            }
        }

        #region 调整回主界面

        private void OnClickHandle(int curId, int b = -1)
        {
           if (isOpen(curId))
            {
                // The previous entry is returned to its main view before m_Index is overwritten;
                // with the opposite order the old detail view would stay open.
                SetState(true, m_Index);
                m_Index = curId;
                SetState(false, curId);
                UpdateRefTimes(m_Index);
                InitPass(curId);
                // Keeps the shared activity data in step with the selection, 1-based as in onShow.
                DataManager.getActivityData().mFirstIndex = curId + 1;
            }
            else
            {
               // The message carries the opening level of the entry's first stage, the same value
               // isOpen tests.
               PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name717)
                 + GetOpenLevelById(curId)
                 + Singleton<StringManager>.me.GetById(StringIndex.Name718), ErrorID.Def);
            }
        }
        #endregion

        #region 更新
        private void InitPass(int curId)
        {
            // The stage objects "NanDu1" to "NanDu3" come from the detail view at curId, while
            // each instance id is formed from m_Index.
            for (int i = 1; i <= 3; i++)
            {
	            GameObject iNanDu = PanelTools.FindChild(m_Details[curId],"NanDu" + i);
	            UISprite Tu = PanelTools.FindChild<UISprite>(iNanDu,"Tu");
	            GameObject Star = PanelTools.FindChild(iNanDu,"Star");
	            GameObject iButton = PanelTools.FindChild(iNanDu,"Button");
                UIEventListener.Get(iNanDu).onClick-= OnSelectPassHandle;
                UIEventListener.Get(iNanDu).onClick-= OnShowTip;
                // For example, m_Index 1 and stage 3 give 70203.
                int id = 70000 + 100 * (m_Index + 1) + i;

	            InstanceData data = Singleton<Table<InstanceData>>.me.GetById(id);
                GameObject LvContainer = PanelTools.FindChild(iNanDu,"openLevel");
                UILabel KaiQiDengJi =PanelTools.FindChild<UILabel>(LvContainer, "KaiQiDengJi");
	            // A stage is unlocked once the team level reaches its NeedLevel, and only then
	            // does a tap open the description screen.
	            if (Singleton<UserData>.me.player.TeamLevel >= data.NeedLevel)
	            {
                    LvContainer.SetActive(false);
                    Tu.atlas = Game.Ins.atlasTrial;
                    UIEventListener.Get(iNanDu).onClick=OnSelectPassHandle;
		            Star.SetActive(true);
		            // Instances maps cleared stage ids to stars earned; a stage without an entry
		            // shows no stars and no sweep button.
		            if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(id))
		            {
			            for (int j = 1; j <= 3; j++)
			            {
				            // Star j lights when j is at most the stored value, so a value of 2
				            // lights stars 1 and 2 and hides star 3.
				            if (j <= Singleton<UserData>.me.player.Instance.Instances[id])
				            {
                                PanelTools.FindChild(Star, j.ToString()).SetActive(true);
				            }
				            else
				            {
					            PanelTools.FindChild(Star,j.ToString()).SetActive(false);
				            }
			            }
			            // Only a full three-star clear gets the sweep button.
			            if (Singleton<UserData>.me.player.Instance.Instances[id] == 3)
			            {
				            iButton.SetActive(true);
                            UIEventListener.Get(iButton).onClick=OnSweepInstanceHandle;
			            }
			            else
			            {
				            iButton.SetActive(false);
			            }
		            }
		            else
		            {
			            Star.SetActive(false);
			            iButton.SetActive(false);
		            }
	            }
	            else
	            {
                    // A locked stage shows its required level in red, and a tap only shows
                    // OnShowTip.
                    LvContainer.SetActive(true);
                    KaiQiDengJi.color = Color.red;
                    KaiQiDengJi.text = data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name62);
                    Tu.atlas = Game.Ins.atlasTrialGrey;
                    UIEventListener.Get(iNanDu).onClick = OnShowTip;
		            Star.SetActive(false);
		            iButton.SetActive(false);
	            }
            }
        }

        public int GetOpenLevelById(int index)
        {
            // An entry's opening level is its first stage's requirement, so index 0 reads instance
            // 70101.
            int id = 70000 + 100 * (index + 1) + 1;
            InstanceData iData = Singleton<Table<InstanceData>>.me.GetById(id);
            return iData.NeedLevel;
        }
        #endregion

        #region 选择关卡

        private void OnSweepInstanceHandle(GameObject go)
        {
            // The button sits under a "NanDuN" object, so character 5 of the parent's name is the
            // stage digit; "NanDu2" gives 2.
            int id = 70000 + 100 * (m_Index + 1) + int.Parse(go.transform.parent.name.Substring(5, 1));

            ///通关才能扫荡
            if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(id) && Singleton<UserData>.me.player.Instance.Instances[id] < 3)
            {
                // Reached only for a recorded clear below three stars; a stage with no record
                // passes this check.
                GameData.Ins.ShowTips("3" + Singleton<StringManager>.me.GetById(StringIndex.Name712), 2);
                return;
            }

            InstanceData data = Singleton<Table<InstanceData>>.me.GetById(id);
            // When vigour is short, this opens the buy panel if the bag holds vigour items and the
            // vigour panel otherwise; either way nothing is swept.
            if (Singleton<UserData>.me.player.Vigour.Value < data.ConsumeVigour)
            {
                //提示购买或兑换
                if (Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,
                            PanelID.VigourGoodsBuy, null);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }
                return;
            }
            if (m_refreshTimes[m_Index] == 0)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name75), 2);
                return;
            }
            // Makes the chosen stage current in both the description data and GameData before the
            // sweep panel opens.
            DataManager.getInstaceDescData().curretInstanceId = GameData.Ins.currentInsanceId = id;
            Debuger.Log("id = " + GameData.Ins.currentInsanceId);
            // Vigour is compared again against the current id's cost for a sweep count of 1.
            if (Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<InstanceData>>.me.GetById(DataManager.getInstaceDescData().curretInstanceId).ConsumeVigour * 1)
            {
                //提示购买或兑换
                if (Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy, null);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }
            }
            else
            {
                GameData.Ins.LoveDialogIndex = 0;
                GameData.Ins.currentInstanceSweepCount = 1;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceSweepPanel, null);
                // Once the refresh event fires, OnUpdateReftimesHandle redraws the remaining count
                // for the selected entry.
                GlobalEventSet.SubscribeEvent(eEventType.UpdateXiuXingZhiDiEvent, OnUpdateReftimesHandle, -1);
            }
        }

        private bool OnUpdateReftimesHandle(EventArgs args)
        {
            // Unregisters the event before refreshing the selected entry's count and stage list.
            GlobalEventSet.me.removeEvent(eEventType.UpdateXiuXingZhiDiEvent);
            UpdateRefTimes(m_Index);
            return true;
        }

        private void OnSelectPassHandle(GameObject go)
        {
            // The stage digit is character 5 of the tapped object's own name; "NanDu1" with
            // m_Index 0 checks vigour against instance 70101.
            if (Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<InstanceData>>.me.GetById(70000 + 100 * (m_Index + 1) + int.Parse(go.name.Substring(5, 1))).ConsumeVigour)
            {
                //提示购买或兑换
                if (Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, 
                            PanelID.VigourGoodsBuy, null);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }
                return;
            }

            if (m_refreshTimes[m_Index] == 0)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name75), 2);
                return;
            }
            // Hides this panel and the main scene panel before switching to the description
            // screen.
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.ActivityMainScenePanel, null);
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Trian;
            // mSecondIndex is written first because the instance id on the next line is built from
            // it.
            DataManager.getActivityData().mSecondIndex=int.Parse(go.name.Substring(5, 1));
            DataManager.getInstaceDescData().curretInstanceId=70000 + 100 * (m_Index + 1) + DataManager.getActivityData().mSecondIndex;
            // Reloads the description data only after the current id is set, so it reads the new
            // stage.
            DataManager.getInstaceDescData().UpdateInstanceData();
            DataManager.getGridData().m_gridType = GridType.TrainGrid;
            GameData.Ins.mCurrentInstanceType = 0;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceDescPanel, null);
        }

        #endregion

        /// <summary>
        /// 是否能进入
        /// </summary>
        private bool isOpen(int index)
        {
            // For example, team level 30 against a NeedLevel of 30 counts as open.
            return Singleton<UserData>.me.player.TeamLevel >= GetOpenLevelById(index);
        }


        private void OnShowTip(GameObject go)
        {
            // The stage digit is read from the name as in OnSelectPassHandle; this handler is only
            // attached to locked stages.
            int id = 70000 + 100 * (m_Index + 1) + int.Parse(go.name.Substring(5, 1));
            InstanceData data = Singleton<Table<InstanceData>>.me.GetById(id);

            string NeedStr = Singleton<StringManager>.me.GetById(StringIndex.Name67) + data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name82);
            GameData.Ins.ShowTips(NeedStr, 2);
        }

        internal void SetState(bool p,int curId)
        {
            // With p true the main view is shown and the detail view hidden, and with p false the
            // reverse, so this call never leaves both active.
            m_MainViews[curId].SetActive(p);
            m_Details[curId].SetActive(!p);
        }

        public void OnBackPrevFrameHandle(GameObject go)
        {
        }

        private void OnPlayForward()
        {
        }
    }
}
