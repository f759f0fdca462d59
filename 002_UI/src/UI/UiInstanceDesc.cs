/*
 * Shows the details of one instance: title, description, vigour cost, monster heads, drop rewards,
 * stars and the elite attempt counter, all read from DataMgr's instance description data. Initimp
 * caches the prefabs and widgets and wires the buttons. Each onShow decides which groups are
 * visible from the scene type, star count and VIP level, then OnTweenComHandle rebuilds the
 * spawned children. The start, single sweep and multi sweep clicks first go through
 * PanelManage.OpenBagOverflow with the real handler as its callback. Each handler checks attempts,
 * vigour and star or VIP rules, then writes a value into GameData and switches to the next panel.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using UnityEngine;

namespace UI
{
    public class UiInstanceDesc : PanelBase
    {
        private const PanelID id = PanelID.InstanceDescPanel;

        /// <summary>
        /// Spawned star, monster head and reward objects. OnTweenComHandle destroys and clears each
        /// list before rebuilding it, so showing the panel again does not stack copies.
        /// </summary>
        private List<GameObject> mStartArr;
        private List<GameObject> mMonsterArr;
        private List<GameObject> mRewardArr;

        private UILabel mTitle;
        private UILabel mDesc;
        private UILabel mCostVigour;
        private UIGrid mRewardGrid;
        private UIScrollView mScrollView;
        private GameObject mStartParent;
        /// <summary>
        /// Public start button; Initimp wires its click to NextClick.
        /// </summary>
        public  GameObject m_battleStartBtn;

        private GameObject mStart;
        private GameObject mItem;
        private GameObject mHead;
        private GameObject mHeadParent;

        /// <summary>
        /// The "SaoDang" group that holds both sweep buttons. SetShowSaoDang and onShow toggle it
        /// as a whole.
        /// </summary>
        private GameObject mDoS;

        /// <summary>
        /// Hidden on every onShow; only UpdateReset shows it again, and only for instance type 1.
        /// </summary>
        private GameObject mJingYing;        //精英副本
        private UILabel mCount;
        private UIButton mBuyBtn;
        /// <summary>
        /// Label on the multi sweep button. UpdateReset fills it with either the remaining attempts
        /// or a fixed string.
        /// </summary>
        private UILabel mSaoDangTime;

        /// <summary>
        /// Same "UiRewards" object that mScrollView is taken from; onShow passes it to
        /// SetUIPanelDepth.
        /// </summary>
        private GameObject mAwardPanel;

        /// <summary>
        /// Disabled after a single sweep so that quick repeated clicks are ignored.
        /// DelayEnableButton or the next onShow turns it back on.
        /// </summary>
        private BoxCollider m_colliderButtonSaoDang;

        public override string GetResPath()
        {
            return "UiInstanceDesc.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.InstanceDescPanel;
        }

        /// <summary>
        /// Expects at least four prefabs: index 1 is the reward item, 2 the star and 3 the monster
        /// head; index 0 is not read here. Every lookup path must match the prefab hierarchy.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mStartArr = new List<GameObject>();
            mMonsterArr = new List<GameObject>();
            mRewardArr = new List<GameObject>();

            mItem = prefabs[1];
            mStart = prefabs[2];
            mHead = prefabs[3];

            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/Button_Back")).onClick = OnClose;
            m_battleStartBtn = PanelTools.FindChild(Root, "StartBattle");
            UIEventListener.Get(m_battleStartBtn).onClick = NextClick;

            mDoS = PanelTools.FindChild(Root, "SaoDang");
            GameObject go = PanelTools.Find(Root, "SaoDang/ButtonSaoDang");
            m_colliderButtonSaoDang = go.GetComponent<BoxCollider>();
            UIEventListener.Get(go).onClick = OnSweepHandle;
            UIEventListener.Get(PanelTools.Find(Root, "SaoDang/ButtonDuoCiSaoDang")).onClick = OnMultSweepHandle;

            mTitle = PanelTools.FindChild(Root, "Title").GetComponent<UILabel>();
            mDesc = PanelTools.FindChild(Root, "DescLbl").GetComponent<UILabel>();
            mCostVigour = PanelTools.FindChild(Root, "VigourLbl").GetComponent<UILabel>();
            mCount = PanelTools.Find(Root, "JingYing/CiShu").GetComponent<UILabel>();
            mRewardGrid = PanelTools.Find(Root, "UiRewards/grid").GetComponent<UIGrid>();
            mScrollView = PanelTools.FindChild<UIScrollView>(Root, "UiRewards");

            mStartParent = PanelTools.FindChild(Root, "Stars");
            mHeadParent = PanelTools.FindChild(Root, "HeadItem");
            mBuyBtn = PanelTools.Find<UIButton>(Root, "JingYing/GouMaiButton");
            mJingYing = PanelTools.FindChild(Root, "JingYing");
            mSaoDangTime = PanelTools.Find<UILabel>(Root, "SaoDang/ButtonDuoCiSaoDang/Label");
            mAwardPanel = PanelTools.FindChild(Root, "UiRewards");

            // The panel starts hidden until it is shown again.
            SetVisible(false);
        }

        /// <summary>
        /// 设置扫荡按钮的显示
        /// </summary>
        private void SetShowSaoDang(bool isRt)
        {
            mDoS.SetActive(isRt);
        }

        /// <summary>
        /// 扫荡
        /// </summary>
        /// <param name="go"></param>
        private void OnSweepHandle(GameObject go)
        {
            // When OpenBagOverflow returns false, the handler is called here directly; when it
            // returns true, running the handler is left to the callback passed in.
            if (!PanelManage.me.OpenBagOverflow(OnBagOverFlowSweepOneHandle))
            {
                OnBagOverFlowSweepOneHandle();
            }
        }

        /// <summary>
        /// Checks run in a fixed order: stars or VIP, then attempts, then vigour. Only a request
        /// that passes all three sets a sweep count of 1 and opens the sweep panel.
        /// </summary>
        private void OnBagOverFlowSweepOneHandle()
        {
            // Refused only when both parts hold. For example, 2 stars with VIP 5 shows tip
            // Name329, while 2 stars with VIP 8, or 3 stars with VIP 0, pass.
            if (DataMgr.DataManager.getInstaceDescData().starNum != 3 && Singleton<UserData>.me.player.Vip < 8)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name329), 2);
                return;
            }
            // The attempt limit is the fixed cap of 3 used elsewhere; a count at or past the cap
            // is refused.
            if(Singleton<UserData>.me.GetRelationRefTimes(GameData.Ins.currentInsanceId) >= 3)
            {
                //精英副本次数达到上限
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name330), ErrorID.Def);
                return;
            }
            // The cost comes from the instance table row for the description data's
            // curretInstanceId, while the attempt count uses GameData.currentInsanceId. With 5
            // vigour and a cost of 6, the buy flow opens instead of the sweep.
            if(Singleton<UserData>.me.player.Vigour.Value<Singleton<Table<BattleClient.InstanceData>>.me.GetById(DataMgr.DataManager.getInstaceDescData().curretInstanceId).ConsumeVigour)
            {
                //弹出购买体力
                if(Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }
                return;
            }
            // The count is stored in GameData before the switch to the sweep panel.
            GameData.Ins.currentInstanceSweepCount = 1;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceSweepPanel);

            // Blocks the button until DelayEnableButton runs through InvokeFun with a delay
            // argument of 1.
            m_colliderButtonSaoDang.enabled = false;
            Game.Ins.InvokeFun(DelayEnableButton, 1);
        }


        /// <summary>
        /// Attached to the buy button by UpdateReset only when no attempts remain.
        /// </summary>
        private void OnInstanceResetClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceResetPanel);
        }

        private void OnMultSweepHandle(GameObject go)
        {
            if (!PanelManage.me.OpenBagOverflow(OnBagOverFlowSweepTenHandle))
            {
                OnBagOverFlowSweepTenHandle();
            }
        }

        /// <summary>
        /// Checks run in order: attempts, then vigour for the whole batch, then VIP. A player with
        /// low VIP and too little vigour therefore sees the vigour prompt first.
        /// </summary>
        private void OnBagOverFlowSweepTenHandle()
        {
            // Remaining elite attempts with a fixed cap of 3, e.g. 1 used gives 2; as in the
            // single sweep, bought resets are not added here.
            int time = 3 - Singleton<UserData>.me.GetRelationRefTimes(GameData.Ins.currentInsanceId);
            if (time <= 0)
            {
                //精英副本次数达到上限
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name330), ErrorID.Def);
                return;
            }
            // Type 0 always asks for 10 sweeps; any other type asks for the remaining attempts.
            // With a cost of 6, type 0 needs 60 vigour, and another type with 1 attempt used needs
            // 2 × 6 = 12.
            int sweepCount = GameData.Ins.mCurrentInstanceType == 0 ? 10 : time;
            if (Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<BattleClient.InstanceData>>.me.GetById(DataMgr.DataManager.getInstaceDescData().curretInstanceId).ConsumeVigour * sweepCount)
            {
                //弹出购买体力
                if (Singleton<BagList>.me.isHaveVigour())
                {
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy);
                }
                else
                {
                    GameData.Ins.ShowVigourPanel();
                }
                return;
            }
            // VIP levels 0 and 1 are refused with error Name331; every other level passes this
            // gate.
            if (Singleton<UserData>.me.player.Vip == 0 || Singleton<UserData>.me.player.Vip == 1)
            {
                PanelManage.me.ShowCommonError(Singleton<StringManager>.me.GetById(StringIndex.Name331), true);
                return;
            }
            GameData.Ins.currentInstanceSweepCount = sweepCount;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.InstanceSweepPanel);
        }

        /// <summary>
        /// Forwards to the base close handling.
        /// </summary>
        private void OnClose(GameObject go)
        {
            OnCloseBtnClick(go);
        }

        /// <summary>
        /// Uses the same bag-overflow gate as the sweep buttons before OnBagOverFlowHandle runs.
        /// </summary>
        public void NextClick(GameObject go)
        {
            if (!PanelManage.me.OpenBagOverflow(OnBagOverFlowHandle))
            {
                OnBagOverFlowHandle();
            }
        }

        /// <summary>
        /// Branches on the current grid type. Only the instance grid checks attempts and vigour;
        /// the trial, train, god animal and hero train grids hide this panel and switch with no
        /// checks. Any other grid type does nothing.
        /// </summary>
        private void OnBagOverFlowHandle()
        {
            if (DataMgr.DataManager.getGridData().m_gridType == GridType.InstanceGrid)
            {
                // Start is blocked at exactly 3 attempts used, without bought resets added.
                if (Singleton<UserData>.me.GetRelationRefTimes(GameData.Ins.currentInsanceId) == 3)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name330), ErrorID.Def);
                    // On refusal the panel is kept visible.
                    SetVisible(true);
                    return;
                }
                if (Singleton<UserData>.me.player.Vigour.Value < Singleton<Table<BattleClient.InstanceData>>.me.GetById(DataMgr.DataManager.getInstaceDescData().curretInstanceId).ConsumeVigour)
                {
                    //弹出购买体力
                    if (Singleton<BagList>.me.isHaveVigour())
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VigourGoodsBuy);
                    }
                    else
                    {
                        GameData.Ins.ShowVigourPanel();
                    }
                    return;
                }
                // The panel is hidden before switching so it does not stay open behind the grid
                // panel.
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridInstancePanel);
            }
            else if (DataMgr.DataManager.getGridData().m_gridType == GridType.TrialGrid)
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridTrialPanel);
            }
            else if (DataMgr.DataManager.getGridData().m_gridType == GridType.TrainGrid)
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridTrainPanel);
            }
            else if (DataMgr.DataManager.getGridData().m_gridType == GridType.GodAnimalGrid)
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridGodAnimalPanel);
            }
            else if (DataMgr.DataManager.getGridData().m_gridType == GridType.HeroTrain)
            {
                SetVisible(false);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridHeroTrain);
            }
        }

        /// <summary>
        /// Re-enabling the collider here clears any block left from an earlier single sweep. The
        /// elite group is hidden first and only UpdateReset can show it again. OnTweenComHandle
        /// runs on every show path, including the three result scene types that hide the stars and
        /// sweep group.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            m_colliderButtonSaoDang.enabled = true;
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(mAwardPanel);
            mJingYing.SetActive(false);
            if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Trial)
            {
                mDoS.SetActive(false);
                mStartParent.SetActive(false);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_Trian)
            {
                mDoS.SetActive(false);
                mStartParent.SetActive(false);
            }
            else if (GameData.Ins.SceneTypeEnum == EnumType.SceneTypeEnum.Battle_Result_To_GodAnimal)
            {
                mDoS.SetActive(false);
                mStartParent.SetActive(false);
            }
            else
            {
                mStartParent.SetActive(true);
                // && binds tighter than ||, so this reads starNum == 3 || (VIP ≥ 8 && 1 ≤ starNum
                // < 3). For example, 2 stars with VIP 8 shows the sweep group, 0 stars with VIP 8
                // hides it, and 3 stars with VIP 0 shows it.
                if (DataMgr.DataManager.getInstaceDescData().starNum == 3 || Singleton<UserData>.me.player.Vip >= 8 && DataMgr.DataManager.getInstaceDescData().starNum < 3 && DataMgr.DataManager.getInstaceDescData().starNum >= 1)
                {
                    SetShowSaoDang(true);
                }
                else
                {
                    SetShowSaoDang(false);
                }
                UpdateReset();
            }
            OnTweenComHandle(null);

            // The result of StartGuide is ignored.
            if (!Singleton<GuideManager>.me.StartGuide(GuideType.InstanceDesc)) { }
        }

        /// <summary>
        /// Writes the same counter text as UpdateReset but leaves the buy button untouched.
        /// </summary>
        private void UpdateJingYingTiem()
        {
            if (GameData.Ins.mCurrentInstanceType == 1)
            {
                //显示次数
                mJingYing.SetActive(true);

                //免费次数
                int rt = 3 - Singleton<UserData>.me.GetRelationRefTimes(GameData.Ins.currentInsanceId);
                mCount.text = rt + "/" + 3;
                mSaoDangTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name332) + rt + Singleton<StringManager>.me.GetById(StringIndex.Name297);
            }
        }


        /// <summary>
        /// For instance type 1, remaining attempts = 3 − used; 2 used gives "1/3". At 0 remaining,
        /// the buy button is shown and wired to the reset panel. Other types only get the fixed
        /// label Name333.
        /// </summary>
        public void UpdateReset()
        {
            if (GameData.Ins.mCurrentInstanceType == 1)
            {
                //显示次数
                mJingYing.SetActive(true);
                int rt = 3 - Singleton<UserData>.me.GetRelationRefTimes(GameData.Ins.currentInsanceId);
                mCount.text = rt + "/" + 3;
                mSaoDangTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name332) + rt + Singleton<StringManager>.me.GetById(StringIndex.Name297);
                if (rt == 0)
                {
                    mBuyBtn.gameObject.SetActive(true);
                    UIEventListener.Get(mBuyBtn.gameObject).onClick = OnInstanceResetClick;
                }
                else
                {
                    mBuyBtn.gameObject.SetActive(false);
                }
            }
            else
            {
                mSaoDangTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name333);
            }
        }

        /// <summary>
        /// The argument is not read. Fills the labels, then rebuilds monsters, rewards and stars,
        /// each by first destroying what the previous call spawned.
        /// </summary>
        private void OnTweenComHandle(object go)
        {
            mTitle.text = DataMgr.DataManager.getInstaceDescData().title;
            mDesc.text = DataMgr.DataManager.getInstaceDescData().Desc;
            mCostVigour.text = DataMgr.DataManager.getInstaceDescData().consumeVigour.ToString();

            #region   怪物
            for (int i = 0; i < mMonsterArr.Count; i++)
            {
                UnityEngine.Object.DestroyObject(mMonsterArr[i]);
            }
            mMonsterArr.Clear();
            for (int i = 0; i < DataMgr.DataManager.getInstaceDescData().monsterID.Count; i++)
            {
                GameObject obj = PanelTools.AddChild(mHeadParent, mHead);
                mMonsterArr.Add(obj);
                // Heads sit 93 apart starting at x = −8: index 0 at −8, 1 at 85, 2 at 178, each
                // scaled to 0.8.
                obj.transform.localPosition = new Vector3(-8 + i * 93, 0, 0);
                obj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

                CardTableData cardTD = DataMgr.DataManager.getInstaceDescData().monsterID[i];
                // Builds a client Card from the table data, paired with a net card that carries
                // only level, star and quality, so HeadItem can draw a monster that the player
                // does not own.
                Client.Data.Card card = new Client.Data.Card();
                card.data = cardTD;
                Net.Data.Card n_card = new Net.Data.Card();
                n_card.Level = cardTD.Level;
                n_card.Star = cardTD.Star;
                n_card.Quality = cardTD.Quality;
                card.card = n_card;

                var item = new HeadItem(obj, card, 0, 2, 1f, true);
                item.m_onPress = onBossHeadPressHandle;
            }
            #endregion
            #region  掉落奖励
            for (int i = 0; i < mRewardArr.Count; i++)
            {
                UnityEngine.Object.Destroy(mRewardArr[i]);
            }
            mRewardArr.Clear();

            // One reward object is spawned per dropitems entry, and its press opens the item tip.
            foreach (KeyValuePair<int, Client.Data.Item> kv in DataMgr.DataManager.getInstaceDescData().dropitems)
            {
                GameObject obj = PanelTools.AddChild(mRewardGrid.gameObject, mItem);
                mRewardArr.Add(obj);
                BagItem it = obj.GetComponent<BagItem>();
                it.InitShow(kv.Value, false);
                UIEventListener.Get(obj).onPress = onRewardPressHandle;
            }
            // Repositioned once, after all rewards are added, then the scroll view is reset to its
            // start.
            mRewardGrid.Reposition();
            mScrollView.ResetPosition();
            #endregion
            #region   星级
            for (int i = 0; i < mStartArr.Count; i++)
            {
                UnityEngine.Object.Destroy(mStartArr[i]);
            }
            mStartArr.Clear();

            for (int i = 0; i < DataMgr.DataManager.getInstaceDescData().starNum; i++)
            {
                GameObject obj = PanelTools.AddChild(mStartParent, mStart);
                mStartArr.Add(obj);
                obj.GetComponent<UIWidget>().width = 50;
                obj.GetComponent<UIWidget>().height = 50;
                // Stars are 50 × 50 and placed 50 apart, so 3 stars sit at x = 0, 50 and 100; a
                // star count of 0 leaves the row empty.
                obj.transform.localPosition = new Vector3(i * 50, 0, 0);
            }
            #endregion
        }

        /// <summary>
        /// On press, shows the item tip with the owned count from UiBagData, or 0 when the item is
        /// not found there. On release, hides the tip.
        /// </summary>
        private void onRewardPressHandle(GameObject go, bool b)
        {
            UiItemTips tipPanel = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                BagItem it = go.GetComponent<BagItem>();
                Client.Data.Item item = Singleton<UiBagData>.me.GetItemDataById(it.ItemData.item.Id);
                int quality = it.ItemData.item.Quality;
                tipPanel.Display(item != null ? item.count : 0, it.ItemData.item, go, 0, 40);
            }
            else
            {
                tipPanel.Hide();
            }
        }

        /// <summary>
        /// On press, shows the head tip for the monster's table data and level; on release, hides
        /// it.
        /// </summary>
        private void onBossHeadPressHandle(GameObject go, Client.Data.Card card, bool b)
        {
            UiHeadTips panel = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (b)
            {
                panel.Display(card.data, card.data.Level, go, 120);
            }
            else
            {
                panel.Hide();
            }
        }

        /// <summary>
        /// 避免多次点击扫荡按钮
        /// </summary>
        public void DelayEnableButton()
        {
            m_colliderButtonSaoDang.enabled = true;
        }
    }
}
