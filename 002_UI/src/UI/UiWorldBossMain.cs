/*
 * Main world boss screen: it shows the boss model and name, a 50-row damage ranking, the rank
 * reward table, the remaining challenge count, the next purchase cost and a countdown. It lets the
 * player buy a challenge, start one, or book an automatic challenge with a saved defend formation.
 * Initimp finds the widgets, wires every handler and builds the reward rows once from
 * WorldBossRewardData. onShow calls SendWorldBossOpen, sets panel depths and selects the damage
 * tab. UpdateUI redraws everything else from m_WorldBossInfo, and update refreshes the countdown
 * text. Most handlers check the server time against WorldBossOpenTime and WorldBossCloseTime, or
 * whether an Appointment exists, before acting.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Client.Data;


namespace UI
{

    public class UiWorldBossMain : PanelBase
    {
        public UILabel label;
        private const PanelID id = PanelID.WorldBossMain;

        /// <summary>
        /// Auto-buy choice for the booking dialog. ZiDongClickHandle copies it from an existing
        /// Appointment, AutoToggleClick flips it, and AutoConfirmClickHandle sends it and uses it
        /// to pick the diamond threshold.
        /// </summary>
        private bool isClickAutoBuy;//是否自动
        private UILabel labelBossName;//boss名称
        private UILabel labelTime;//购买剩余时间
        private UILabel labelReleaseCount;//剩余购买次数
        private UILabel labelPaiMing;
        private UILabel labelPaiMing1;
        private UILabel labelPaiMing2;
        private UILabel labelBossTip;//boss名称提示

        private UILabel labelSelfRank;//个人伤害排名
        private UILabel labelSelfDamage;//个人伤害

        private UILabel labelBuyUseDiamond;//花费元宝

        private global::UiCardModel mModel;//卡牌模型
        private GameObject objBossTip;//点击BOSS名字提示框
        private GameObject objHelpTip;//玩法说明
        private GameObject AutoPanel;//自动挑战界面
        private UIScrollView scrollLabelPanel;//滑动界面

        /// <summary>
        /// Backgrounds of the buy, start and auto buttons. UpdateUI swaps their atlas between
        /// normal and grey according to time and booking state.
        /// </summary>
        private UISprite greyIcon0;
        private UISprite greyIcon1;
        private UISprite greyIcon2;
        private GameObject objShuChu;//输出排名界面
        private GameObject objJiangLi;//排名奖励界面

        /// <summary>
        /// Template cloned once per reward table row.
        /// </summary>
        private GameObject mRewardItem;//排名奖励item
        private UIScrollView scrollRewardPanel;

        private UIButton bgShuChu;
        private UIButton bgJiangLi;

        private UIToggle toggleAuto;

        /// <summary>
        /// Tick mark, kept active exactly when isClickAutoBuy is true.
        /// </summary>
        private GameObject duihao;
        private UILabel labelAutoButton;

        public override string GetResPath()
        {
            return "UiWorldBossMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }


        protected override void Initimp(List<GameObject> prefabs)
        {
            mRewardItem = prefabs[1];
            m_clostBtn = Find(Root, "AnchorTopLeft/ButtonBack");
            labelBossName = Find<UILabel>(Root, "Title/Label_Name");

            labelTime = FindChild<UILabel>(Root, "ShengYuShiJian");
            labelReleaseCount = FindChild<UILabel>(Root, "ShengYuCiShu");
            labelPaiMing = Find<UILabel>(Root, "PaiMing/ShuChu/ScrollViewBody/Scroll View/Label");
            labelPaiMing1 = Find<UILabel>(Root, "PaiMing/ShuChu/ScrollViewBody/Scroll View/Label1");
            labelPaiMing2 = Find<UILabel>(Root, "PaiMing/ShuChu/ScrollViewBody/Scroll View/Label2");
            scrollLabelPanel = Find<UIScrollView>(Root, "PaiMing/ShuChu/ScrollViewBody/Scroll View");

            objShuChu = Find(Root, "PaiMing/ShuChu");
            objJiangLi = Find(Root, "PaiMing/JiangLi");
            scrollRewardPanel = Find<UIScrollView>(Root, "PaiMing/JiangLi/ScrollViewBody/Scroll View");

            AutoPanel = FindChild(Root, "UiAutomaticChallenge");

            mModel = Find<global::UiCardModel>(Root, "UiBossModel");
            objBossTip = Find(Root, "Title/BossTip");
            labelBossTip = Find<UILabel>(Root, "Title/BossTip/Label");

            objHelpTip = FindChild(Root, "Tips");

            greyIcon0 = Find<UISprite>(Root, "GouMaiCiShu/Background");
            greyIcon1 = Find<UISprite>(Root, "KaiShiTiaoZhan/Background");
            greyIcon2 = Find<UISprite>(Root, "ZiDongTiaoZhan/Background");

            labelSelfRank = Find<UILabel>(Root, "PaiMing/Bottom/PaiMingLabel");
            labelSelfDamage = Find<UILabel>(Root, "PaiMing/Bottom/ShuChuLabel");

            labelBuyUseDiamond = Find<UILabel>(Root, "GouMaiCiShu/Num");

            bgShuChu = Find<UIButton>(Root, "ShuChuButton");
            bgJiangLi = Find<UIButton>(Root, "JiangLiButton");

            UIEventListener.Get(Find(Root, "Title/Bg")).onPress = BossNamePressHandle;
            UIEventListener.Get(FindChild(Root, "GouMaiCiShu")).onClick = BuyClickHandle;
            UIEventListener.Get(FindChild(Root, "ShuoMing")).onClick = HelpClickHandle;
            UIEventListener.Get(Find(Root, "Tips/Sprite")).onClick = CancelHelpClickHandle;
            UIEventListener.Get(FindChild(Root, "KaiShiTiaoZhan")).onClick = KaiShiClickHandle;
            UIEventListener.Get(FindChild(Root, "ZiDongTiaoZhan")).onClick = ZiDongClickHandle;

            UIEventListener.Get(FindChild(Root, "ShuChuButton")).onClick = PaiMingShuChuClickHandle;
            UIEventListener.Get(FindChild(Root, "JiangLiButton")).onClick = PaiMingJiangLiClickHandle;

            labelAutoButton = Find<UILabel>(Root,"UiAutomaticChallenge/ZiDongTiaoZhan/Label");
            duihao = Find(Root, "UiAutomaticChallenge/GouMaiCiShu/DuiGou/DuiHao");
            UIEventListener.Get(Find(Root, "UiAutomaticChallenge/GouMaiCiShu/DuiGou")).onClick = AutoToggleClick;
            UIEventListener.Get(Find(Root, "UiAutomaticChallenge/Cancel")).onClick = AutoCancelClickHandle;
            UIEventListener.Get(Find(Root, "UiAutomaticChallenge/ZiDongTiaoZhan")).onClick = AutoConfirmClickHandle;
            UIEventListener.Get(Find(Root, "UiAutomaticChallenge/ZhenRongTiaoZheng")).onClick = AutoGridClickHandle;

            // A TopMoney bar is added under Root from the resource pool.
            GameObject topMoney = Singleton<ResourcesPoolMgr>.me.GetResource("UIPrefab/TopMoney/UiTopMoney");
            GameObject tmGo = PanelTools.AddChild(Root, topMoney);
            tmGo.AddComponent<TopMoney>();


            // Reward rows are built only here, once at init. onShow and UpdateUI never rebuild
            // them.
            UpdatePaiMingReward();
			
			SetVisible(false);
        }

        //更新排名奖励
        private void UpdatePaiMingReward()
        {
            ArrayList list = Singleton<Table<WorldBossRewardData>>.me.GetAllData();

            for (int i = 0; i < list.Count; i++)
            {
                WorldBossRewardData data = list[i] as WorldBossRewardData;

                GameObject go = NGUITools.AddChild(scrollRewardPanel.gameObject, mRewardItem);
                // Rows are stacked by hand 110 apart starting at y = 10: row 0 sits at 10, row 1
                // at -100 and row 2 at -210.
                go.transform.localPosition = new Vector3(0, 10 - i * 110, 0);
                UpdateRewardItem(go, data);
            }
        }

        void UpdateRewardItem(GameObject go, WorldBossRewardData _data)
        {
            // Rank text follows three cases. When LevelTop equals LevelBottom, a single rank is
            // formatted with Name1041 (for example 1 and 1 gives rank 1). When LevelTop is above
            // 1000, the fixed Name1054 text is used. Otherwise Name1055 is formatted with the
            // range, for example 4 and 10.
            FindChild<UILabel>(go, "MingCi").text = _data.LevelTop == _data.LevelBottom ? string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name1041), _data.LevelTop) : _data.LevelTop > 1000 ? Singleton<StringManager>.me.GetById(StringIndex.Name1054) : string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name1055), _data.LevelTop, _data.LevelBottom);
           
            // Each row has three slots. UiBagItem1 and UiBagItem2 show Item[0] and Item[1] with
            // ItemCount[0] and ItemCount[1], and UiBagItem3 always shows the coin reward built by
            // Utils.CreateClientItem.
            for (int i = 0; i < 3; i++)
            {
                BagItem bagItem = FindChild<BagItem>(go, "UiBagItem" + (i + 1));
                Item item;
                if (i == 2)
                {
                    item = Utils.CreateClientItem(_data.Coin, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000, false);
                }
                else           
                {
                    item = new Client.Data.Item();                    
                    item.item = Singleton<Table<ItemData>>.me.GetById(_data.Item[i]);                    
                    item.count = _data.ItemCount[i];
                }
                bagItem.InitShow(item,true);
                UIEventListener.Get(bagItem.gameObject).onPress = OnItemPress;

            }
        }

        /// <summary>
        /// Same tip logic as the finish screen, but at offset 0, 0. Press shows the bag count, or 0
        /// when the id is absent, and release hides the tips.
        /// </summary>
        void OnItemPress(GameObject go, bool b)
        {
            UiItemTips itemTips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                BagItem bagItem = go.GetComponent<BagItem>();
                int count = 0;

                if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(bagItem.mItemData.Id))
                    count = (int)Singleton<UserData>.me.player.Bag.Item[bagItem.mItemData.Id];
                itemTips.Display(count, bagItem.mItemData, go, 0, 0);
            }
            else
            {
                itemTips.Hide();
            }
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<GuideManager>.me.ActivityTextTips();
            // This only sends the request. UpdateUI is not called here, so the labels keep their
            // earlier values until UpdateUI runs.
            DataMgr.DataManager.getWordBossData().SendWorldBossOpen();
            // mDepthCount is raised before each of the four nested panels is passed to
            // SetUIPanelDepth, so each one gets its own step.
            mDepthCount += 1;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(scrollLabelPanel.gameObject);
            mDepthCount += 1;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(scrollRewardPanel.gameObject);
            mDepthCount += 1;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(objHelpTip);
            mDepthCount += 1;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(AutoPanel);

            // Both pop-ups start closed on every show.
            AutoPanel.SetActive(false);
            objHelpTip.SetActive(false);

            // Selects the damage tab. The handler ignores its argument, so passing null works.
            PaiMingShuChuClickHandle(null);
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="go"></param>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // After the base close runs, a nonzero GainData m_panelType also switches to GainPanel
            // in the main scene.
            if (DataMgr.DataManager.getGainData().m_panelType != 0)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel, GameData.MainSceneName, true);
                return;
            }
        }

        #region 界面响应

        /// <summary>
        /// boss名称提示框
        /// </summary>
        /// <param name="go"></param>
        /// <param name="state"></param>
        private void BossNamePressHandle(GameObject go, bool state)
        {
            // The tip stays visible only while the title background is held down.
            objBossTip.SetActive(state);
        }

        /// <summary>
        /// 购买
        /// </summary>
        /// <param name="go"></param>
        private void BuyClickHandle(GameObject go)
        {
            // Buying is allowed only from WorldBossOpenTime to WorldBossCloseTime, both ends
            // included. Outside that window a tip is shown and nothing is sent.
            if (Singleton<ServerTime>.me.serverTime < Singleton<UserData>.me.player.Ext.WorldBossOpenTime || Singleton<ServerTime>.me.serverTime > Singleton<UserData>.me.player.Ext.WorldBossCloseTime)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1053), 2);
                return;
            }
            DataMgr.DataManager.getWordBossData().SendWorldBossBuyTime();
        }

        /// <summary>
        /// 玩法说明
        /// </summary>
        /// <param name="go"></param>
        private void HelpClickHandle(GameObject go)
        {
            objHelpTip.SetActive(true);
        }
        private void CancelHelpClickHandle(GameObject go)
        {
            objHelpTip.SetActive(false);
        }

        /// <summary>
        /// 开始挑战
        /// </summary>
        /// <param name="go"></param>
        private void KaiShiClickHandle(GameObject go)
        {
            // Checks run in this order: a booked auto challenge blocks a manual one, then the open
            // window (both ends included) is checked, then at least one LeftTimes is required.
            if (DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.Appointment != null)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1042), 2);
                return;
            }

            if (Singleton<ServerTime>.me.serverTime < Singleton<UserData>.me.player.Ext.WorldBossOpenTime || Singleton<ServerTime>.me.serverTime > Singleton<UserData>.me.player.Ext.WorldBossCloseTime)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1043), 2);
                return;
            }

            if (DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.LeftTimes <= 0)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1044), 2);
                return;
            }
            // Scene type and grid type are set before the switch, so they are already in place
            // when GridWorldBoss opens.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_WorldBoss;
            DataMgr.DataManager.getGridData().m_gridType = GridType.WorldBossGrid;
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridWorldBoss, null, true);
        }

        /// <summary>
        /// 自动挑战
        /// </summary>
        /// <param name="go"></param>
        private void ZiDongClickHandle(GameObject go)
        {
            // 之间相差半小时
            if (Singleton<ServerTime>.me.serverTime >= Singleton<UserData>.me.player.Ext.WorldBossOpenTime - 30 * 60 && Singleton<ServerTime>.me.serverTime < Singleton<UserData>.me.player.Ext.WorldBossCloseTime+10*60)
            {
                // Booking is refused from 30*60 = 1800 server-time units before opening until
                // 10*60 = 600 after closing. For example, with open at 10000 and close at 20000,
                // any time from 8200 to 20599 shows this tip.
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1045), 2);
                return;
            }


            // With no booking, the dialog opens in booking mode with auto-buy off and Name1048 on
            // its button. With a booking, it shows the saved AutoBuy and Name1049, and confirming
            // will cancel the booking.
            if (DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.Appointment == null)
            {
                isClickAutoBuy = false;
                duihao.SetActive(false);
                labelAutoButton.text = Singleton<StringManager>.me.GetById(StringIndex.Name1048);
            }
            else
            {
                isClickAutoBuy = DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.Appointment.AutoBuy;
                duihao.SetActive(DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.Appointment.AutoBuy);
                labelAutoButton.text = Singleton<StringManager>.me.GetById(StringIndex.Name1049);

            }
            AutoPanel.SetActive(true);
        }



        private void PaiMingShuChuClickHandle(GameObject go)
        {
            // The selected tab's button gets Basic100 and the other gets Basic99. The scroll view
            // is reset so its list starts from the beginning.
            bgShuChu.normalSprite = "Basic100";
            bgJiangLi.normalSprite = "Basic99";
            objShuChu.SetActive(true);
            objJiangLi.SetActive(false);
            scrollLabelPanel.ResetPosition();
        }

        private void PaiMingJiangLiClickHandle(GameObject go)
        {
            bgShuChu.normalSprite = "Basic99";
            bgJiangLi.normalSprite = "Basic100";
            objShuChu.SetActive(false);
            objJiangLi.SetActive(true);
            scrollRewardPanel.ResetPosition();
        }

        private void AutoCancelClickHandle(GameObject go)
        {
            AutoPanel.SetActive(false);
        }

        private void AutoConfirmClickHandle(GameObject go)
        {

            // Without a booking, confirming books one; with a booking, confirming cancels it.
            if (DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.Appointment == null)
            {
                // Reads the saved 7-slot defend formation stored under this boss's BossID.
                int[] list = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridWorldBossDefend, DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.BossID.ToString(), 7);
                // Booking needs 150 diamonds when auto-buy is ticked and 50 otherwise.
                if (Singleton<UserData>.me.player.Diamond < (isClickAutoBuy ? 150 : 50))
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1047), 2);
                    return;
                }

                // A formation whose 7 slots are all 0 is refused.
                if (System.Array.TrueForAll(list, x => x == 0))
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1050), 2);
                    return;
                }

                // The dialog closes only after both checks pass, so a refused booking leaves it
                // open.
                AutoPanel.SetActive(false);
                DataMgr.DataManager.getWordBossData().SendWorldApointment(isClickAutoBuy, list);
            }

            else
            {
                AutoPanel.SetActive(false);
                DataMgr.DataManager.getWordBossData().SendCancelWorldApointment();
            }
        }

        private void AutoGridClickHandle(GameObject go)
        {
            // The formation can't be edited while a booking exists.
            if (DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.Appointment!=null)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1046), 2);
                return;
            }
            // Unlike starting a fight, this sets Battle_Result_To_Default and the defend grid type
            // before opening GridWorldBossDefend.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Default;
            DataMgr.DataManager.getGridData().m_gridType = GridType.WorldBossDefendGrid;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridWorldBossDefend, null, true);
        }

        private void AutoToggleClick(GameObject go)
        {
            // The auto-buy tick is locked while a booking exists.
            if (DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.Appointment != null)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name1046), 2);
                return;
            }
            isClickAutoBuy = !isClickAutoBuy;
            duihao.SetActive(isClickAutoBuy);
        }

        private void OnAutoToggle()
        {
            if (toggleAuto.value)
            {
                isClickAutoBuy = true;
            }
            else
            {
                isClickAutoBuy = false;
            }
        }

        #region 更新界面

        public void UpdateUI()
        {
            Net.Data.TWorldBossInfo info = DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss;
            BattleClient.InstanceData instanceData = Singleton<Table<BattleClient.InstanceData>>.me.GetById(info.BossID);                   //副本
            BattleClient.MonsterGroupData stageData = Singleton<Table<BattleClient.MonsterGroupData>>.me.GetById(instanceData.Step1);         //场景波数
            int BossCardId = 0;
            // The boss card is found by following tables from BossID: InstanceData, then its Step1
            // monster group, whose Boss1 value (1 to 6) picks which of M1..M6 is the boss. Any
            // other value leaves the id at 0 for the card lookup.
            switch (stageData.Boss1)                                                                                //boss
            {
                case 1:
                    BossCardId = stageData.M1;
                    break;
                case 2:
                    BossCardId = stageData.M2;
                    break;
                case 3:
                    BossCardId = stageData.M3;
                    break;
                case 4:
                    BossCardId = stageData.M4;
                    break;
                case 5:
                    BossCardId = stageData.M5;
                    break;
                case 6:
                    BossCardId = stageData.M6;
                    break;
                default:
                    break;
            }
            CardTableData card = Singleton<Table<CardTableData>>.me.GetById(BossCardId);
            labelBossName.text = card.CardName;
            mModel.SetRendTex(1024, 1024, 8);
            // The model shows the first FosterModelName of the boss card, scaled down to 0.3.
            mModel.SwitchModel(card.FosterModelName[0]);
            mModel.model.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);

            labelBossTip.text = card.Desc;

            SystemRefreshCostData refreshCost = Singleton<Table<SystemRefreshCostData>>.me.GetById(21);

            // The next purchase cost is NeedMoney[BuyTimes], capped at the last entry. With a
            // 3-entry list, BuyTimes 1 shows entry 1 and BuyTimes 5 shows entry 2.
            labelBuyUseDiamond.text = info.BuyTimes >= refreshCost.NeedMoney.Length ? refreshCost.NeedMoney[refreshCost.NeedMoney.Length - 1].ToString() : refreshCost.NeedMoney[info.BuyTimes].ToString();
            labelReleaseCount.text = Singleton<StringManager>.me.GetById(StringIndex.Name1040) + info.LeftTimes;

            string labelPaiMingString = string.Empty;
            string labelPaiMing1String = string.Empty;
            string labelPaiMing2String = string.Empty;


            // Three columns are built as parallel strings with one line per rank. A newline goes
            // before every line except the first, so the columns stay aligned.
            for (int i = 0; i < info.Top.Length; i++)
            {
                if (i != 0)
                {
                    labelPaiMingString += "\n";
                    labelPaiMing1String += "\n";
                    labelPaiMing2String += "\n";
                }
                labelPaiMingString += string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name1041), info.Top[i].Rank);
                labelPaiMing1String += info.Top[i].Nick;
                labelPaiMing2String += info.Top[i].Damage.ToString();
            }
            // Pads the ranking to 50 rows. With 3 entries in Top, rows 4 to 50 show their rank
            // number and "--". With 50 or more entries, nothing is added.
            for (int i = info.Top.Length; i < 50; i++)
            {
                if (i != 0)
                {
                    labelPaiMingString += "\n";
                    labelPaiMing1String += "\n";
                    labelPaiMing2String += "\n";
                }
                labelPaiMingString += string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name1041), (i + 1));
                labelPaiMing1String += "--";
                labelPaiMing2String += "--"; ;
            }

            labelPaiMing.text = labelPaiMingString;
            labelPaiMing1.text = labelPaiMing1String;
            labelPaiMing2.text = labelPaiMing2String;
            scrollLabelPanel.ResetPosition();

            // Buy is grey outside the open window and start is grey while a booking exists. Auto
            // is grey inside the same extended window that ZiDongClickHandle refuses.
            greyIcon0.atlas = (Singleton<ServerTime>.me.serverTime >= Singleton<UserData>.me.player.Ext.WorldBossOpenTime && Singleton<ServerTime>.me.serverTime < Singleton<UserData>.me.player.Ext.WorldBossCloseTime) ? Game.Ins.atlasBasic : Game.Ins.atlasBasicGrey;
            greyIcon1.atlas = (info.Appointment == null) ? Game.Ins.atlasBasic : Game.Ins.atlasBasicGrey;
            greyIcon2.atlas = (Singleton<ServerTime>.me.serverTime >= Singleton<UserData>.me.player.Ext.WorldBossOpenTime - 30 * 60 && Singleton<ServerTime>.me.serverTime < Singleton<UserData>.me.player.Ext.WorldBossCloseTime + 10 * 60) ? Game.Ins.atlasBasicGrey : Game.Ins.atlasBasic;

            // When SelfDamage is null, both the rank and damage labels show "--".
            labelSelfRank.text = info.SelfDamage == null ? "--" : info.SelfDamage.Rank.ToString();
            labelSelfDamage.text = info.SelfDamage == null ? "--" : info.SelfDamage.Damage.ToString();
        }


        public override void update()
        {
            base.update();
            // The countdown has three states. Within 1800 units before opening, it shows Name1037
            // plus GetOpenTimeD. While open, it shows Name1038 plus GetCloseTimeD. Otherwise, it
            // shows the fixed Name1039 text.
            if (Singleton<ServerTime>.me.serverTime >= Singleton<UserData>.me.player.Ext.WorldBossOpenTime - 30 * 60 && Singleton<ServerTime>.me.serverTime<Singleton<UserData>.me.player.Ext.WorldBossOpenTime)
            {
                labelTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name1037) + DataMgr.DataManager.getWordBossData().GetOpenTimeD();
            }
            else if (Singleton<ServerTime>.me.serverTime >= Singleton<UserData>.me.player.Ext.WorldBossOpenTime && Singleton<ServerTime>.me.serverTime < Singleton<UserData>.me.player.Ext.WorldBossCloseTime)
            {
                labelTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name1038) + DataMgr.DataManager.getWordBossData().GetCloseTimeD();               
            }
            else
            {
                labelTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name1039);
            }
        }
        #endregion

        #endregion
    }
}
