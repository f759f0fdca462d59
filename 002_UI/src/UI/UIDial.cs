/*
 * Runs a 14-cell prize wheel panel. Clicking a spin button records the current cell in lastTemp
 * and sends a roll request. BeginRoll then builds the path of cells from that cell to the player's
 * new roulette index, and update steps a highlight along it with growing delays. When the path
 * ends, PlayDrawOver refreshes the log, re-enables the top buttons that were disabled during the
 * roll and opens the reward panel if there are reward items. onShow also starts an activity
 * countdown through Game.Ins.UpdateCDTimeDo, which onHide removes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Client.Data;
using Common;
using Net.Data;
using DataMgr;


namespace UI
{
    /// <summary>
    /// 转盘界面
    /// </summary>
    public class UIDial : PanelBase
    {
        private const PanelID id = PanelID.DialMain;

        private UIScrollView scroll;

        private UIPanel logPanel;

        private UILabel labelLog;

        private GameObject effectSmall;

        private UILabel labelTimes;

        private UILabel labelEndTime;
        //存储每个格子的坐标
        private Vector3[] vecPos = new Vector3[15];

        /// <summary>
        /// True while the highlight is moving; it blocks both spin buttons and makes update disable
        /// the top colliders.
        /// </summary>
        private bool canRoll;


        /// <summary>
        /// Cell numbers, 1 to 14, that the highlight visits in order during a roll.
        /// </summary>
        private List<int> pList = new List<int>();

        /// <summary>
        /// Roulette index at the moment a spin button was clicked, used by BeginRoll as the
        /// starting cell.
        /// </summary>
        private int lastTemp;

        private BoxCollider backColiider;
        private BoxCollider coinCollider;
        private BoxCollider diamondCollider;
        private BoxCollider vigourC0llider;

        UILabel needDiamond;

        /// <summary>
        /// Number of wheel cells; Initimp expects children named Item1 to Item14.
        /// </summary>
        private int allCount = 14;
        private List<UISprite> itemSpr = new List<UISprite>();
        private List<UILabel> itemLab = new List<UILabel>();
        private List<UISprite> itemKuang = new List<UISprite>();
        /// <summary>
        /// Step boundaries of the speed phases, replaced in BeginRoll. param_2 holds the delay for
        /// each phase, and update reads it from index 1 onward.
        /// </summary>
        private int[] param_1 = new int[3];
        private float[] param_2 = new float[] { 0, 0.05f, 0.1f, 0.3f };
        /// <summary>
        /// Seconds left until the next highlight step, and the position in pList of that step.
        /// </summary>
        private float ncountTime = 0;
        private int countIndex = 0;


        #region 面板继承方法 



        public override PanelID GetPanelID()
        {
            return PanelID.DialMain;
        }

        public override string GetResPath()
        {
            return "UIDial.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/Button_Back");
            labelTimes = PanelTools.Find<UILabel>(Root, "ShengCiShu/Times");
            labelEndTime = PanelTools.FindChild<UILabel>(Root, "EndTime");
            scroll = PanelTools.Find<UIScrollView>(Root, "XiaoXi/ScrollViewBody/ScrollView");
            logPanel = PanelTools.Find<UIPanel>(Root, "XiaoXi/ScrollViewBody/ScrollView");


            UIEventListener.Get(PanelTools.FindChild(Root, "PuTongXuYuan")).onClick = NormalDialClickHandle;
            UIEventListener.Get(PanelTools.FindChild(Root, "GaoJiXuYuan")).onClick = HighDialClickHandle;
            labelLog = PanelTools.Find<UILabel>(Root, "XiaoXi/ScrollViewBody/ScrollView/Log");
            backColiider = PanelTools.Find<BoxCollider>(Root, "AnchorTopLeft/Button_Back");
            coinCollider = PanelTools.Find<BoxCollider>(Root, "UiTopMoney/CoinSprite/JiaSprite");
            diamondCollider = PanelTools.Find<BoxCollider>(Root, "UiTopMoney/DiamoadSprite/JiaSprite");
            vigourC0llider = PanelTools.Find<BoxCollider>(Root, "UiTopMoney/VigourSprite/JiaSprite");
            // Cell i reads ItemN, with N = i + 1, for its position, icon, name label and frame
            // sprite.
            for (int i = 0; i < allCount; i++)
            {
                vecPos[i] = PanelTools.Find(Root, "ZhuanPan/Item" + (i + 1)).transform.localPosition;
                itemSpr.Add(PanelTools.Find<UISprite>(Root, "ZhuanPan/Item" + (i + 1)));
                itemLab.Add(PanelTools.Find<UILabel>(Root, "ZhuanPan/Item" + (i + 1) + "/Label"));
                itemKuang.Add(PanelTools.Find<UISprite>(Root, "ZhuanPan/Item" + (i + 1) + "/Sprite"));
            }

            effectSmall = PanelTools.Find(Root, "ZhuanPan/small");
            needDiamond = PanelTools.Find<UILabel>(Root, "GaoJiXuYuan/NeedDiamond");
            SetVisible(false);
        }


        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(
                PanelTools.Find(Root, "XiaoXi/ScrollViewBody/ScrollView"));
            UpdateDailyTime();
            // A roll left over from an earlier opening is dropped, and the highlight is reset to
            // the stored index below.
            canRoll = false;

            UpdateTimePoint();
            DataMgr.DataManager.getDialData().SendPanelOpen();
            DataManager.getDialData().SendRoulItemInfo();
            ResetPosition();
            // The diamond cost is only written when the dial config is present; otherwise the
            // label keeps its existing text.
            if (DataMgr.DataManager.getNewActivityData().cfDail != null)
            {
                needDiamond.text = DataMgr.DataManager.getNewActivityData().cfDail.NeedDiamond.ToString();
            }
        }

        /// <summary>
        /// info[i] fills cell Item(i + 1), so info must hold at least allCount entries in cell
        /// order.
        /// </summary>
        public void UpdateIconInfo(RoulItemInfo[] info)
        {
            for (int i = 0; i < allCount; i++)
            {
                itemSpr[i].atlas = PanelTools.GetUIAtlas(info[i].IconGroup);
                itemSpr[i].spriteName = info[i].Icon;
                itemLab[i].text = info[i].ItemName;
            }
        }


        protected override void onHide()
        {
            base.onHide();
            canRoll = false;
            // Removes the countdown added in UpdateTimePoint.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;

        }
        #endregion

        private void ResetPosition()
        {
            SetPosition(Singleton<UserData>.me.player.Event.Roulette.Index);
        }
        /// <summary>
        /// 设定位置
        /// </summary>
        /// <param name="pIndex"></param>
        private void SetPosition(int pIndex)
        {
            // pIndex is 1-based: index 1 places the highlight on the first cell.
            effectSmall.transform.localPosition = vecPos[pIndex - 1];
        }

        private void UpdateTimePoint()
        {
            // Removing before adding keeps a single subscription across repeated openings.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
        }

        private void UpdateActivityTime()
        {
            // Remaining time is the activity end time minus the current server time.
            long endTime = DataManager.getNewActivityData().GetActiviyEndTime(ActivityType.Dial) -
                           Singleton<ServerTime>.me.serverTime;
            labelEndTime.text = Singleton<StringManager>.me.GetById(StringIndex.Name962) + Utils.GetTimeActivity(endTime);
        }


        /// <summary>
        /// 刷新日志
        /// </summary>
        public void UpdateLogs()
        {
            // logs is read as a ring starting at firstIndex: with 5 entries and firstIndex 3, the
            // order is 3, 4, 0, 1, 2. Empty entries are skipped, and lines are joined with
            // newlines.
            string labelText = string.Empty;
            int length = DataMgr.DataManager.getDialData().logs.Length;
            for (int i = DataMgr.DataManager.getDialData().firstIndex; i < length; i++)
            {
                string log = DataMgr.DataManager.getDialData().logs[i];
                if (log.Equals(string.Empty)) continue;
                labelText += (i == DataMgr.DataManager.getDialData().firstIndex) ? log : "\n" + log;
            }
            for (int i = 0; i < DataMgr.DataManager.getDialData().firstIndex; i++)
            {
                string log = DataMgr.DataManager.getDialData().logs[i];
                if (log.Equals(string.Empty)) continue;
                labelText += "\n" + log;
            }
            labelLog.text = labelText;
            scroll.ResetPosition();
            //当前行减去容器总高度为实际距离 > 0 则显示滚轮
            if (labelLog.height > logPanel.height)
                scroll.SetDragAmount(0, 1, false);
        }

        /// <summary>
        /// 刷新剩余次数
        /// </summary>
        public void UpdateDailyTime()
        {
            labelTimes.text = DataManager.getDialData().GetDailyTime().ToString();
        }

        public void PlayDrawOver()
        {
            UpdateLogs();

            // Restores the colliders that update disables on every frame of a roll.
            backColiider.enabled = true;
            coinCollider.enabled = true;
            diamondCollider.enabled = true;
            vigourC0llider.enabled = true;
            // With no reward items there is no popup.
            if (DataManager.getRewardBaseData().mItemList.Count == 0)
                return;
            UIRewardBase dialReward = PanelManage.me.GetPanel<UIRewardBase>(PanelID.RewardBase);
            // The reward panel is cleared and refilled from the reward data before the switch to
            // it.
            dialReward.ClearUI();
            dialReward.UpdateUIList();
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.RewardBase);
        }
        #region 按钮事件方法


        /// <summary>
        /// 普通酒馆转盘点击事件
        /// </summary>
        /// <param name="go"></param>
        private void NormalDialClickHandle(GameObject go)
        {
            if (canRoll)
                return;
            // Only the normal spin checks the daily count; the high spin has no such check here.
            if (DataManager.getDialData().GetDailyTime() <= 0)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name961), 2);
                return;
            }
            // Storing the current index before the request lets BeginRoll start the path from it.
            lastTemp = Singleton<UserData>.me.player.Event.Roulette.Index;
            DataManager.getDialData().SendClickRoll(2);
        }

        /// <summary>
        /// 高级酒馆转盘点击事件
        /// </summary>
        /// <param name="go"></param>
        void HighDialClickHandle(GameObject go)
        {
            if (canRoll)
                return;
            lastTemp = Singleton<UserData>.me.player.Event.Roulette.Index;
            DataManager.getDialData().SendClickRoll(1);
        }
        #endregion







        /// <summary>
        /// 开始滚动
        /// </summary>
        public void BeginRoll()
        {
            // The new index is already in player data; the path runs from lastTemp + 1 up to round
            // * 14 + mCur, wrapped into 1..14.
            int mCur = Singleton<UserData>.me.player.Event.Roulette.Index;

            pList.Clear();
            // Two full laps when the target is at or after the start, three when it is before, so
            // a roll takes 28 to 41 steps. Going from 5 to 3 runs i = 6..45, which is 40 steps
            // ending at 45 % 14 = 3.
            int round = lastTemp <= mCur ? 2 : 3;
            for (int i = lastTemp + 1; i <= round * allCount + mCur; i++)
            {
                // Multiples of 14 map to cell 14 instead of 0.
                int index = i % allCount == 0 ? allCount : i % allCount;
                pList.Add(index);
            }
            canRoll = true;
            // A zero delay makes the first step happen on the next update.
            ncountTime = 0;
            countIndex = 0;
            // Steps 0 to 19 wait 0.05 s, steps up to the last six wait 0.1 s and the last six wait
            // 0.3 s. With 30 steps that is 20 fast, 4 medium and 6 slow; since every path has at
            // least 28 steps, the middle boundary stays above 20.
            param_1 = new int[4] { 0, 20, pList.Count - 6, pList.Count };
        }

        public override void update()
        {
            base.update();
            if (canRoll)
            {
                ncountTime -= Time.deltaTime;
                backColiider.enabled = false;
                coinCollider.enabled = false;
                diamondCollider.enabled = false;
                vigourC0llider.enabled = false;
                if (ncountTime <= 0)
                {
                    // Finds the phase that contains countIndex and takes its delay for the step
                    // about to be shown.
                    for (int i = 0; i < param_1.Length - 1; i++)
                    {
                        if (countIndex >= param_1[i] && countIndex < param_1[i + 1])
                        {
                            ncountTime = param_2[i + 1];
                            break;
                        }
                    }
                    SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0036", AudioManager.ChannelName.Sound);
                    SetPosition(pList[countIndex]);
                    countIndex++;
                    // After the last cell the roll stops and the result is shown.
                    if (countIndex >= pList.Count)
                    {
                        canRoll = false;
                        PlayDrawOver();
                    }
                }
            }
        }
    }
}
