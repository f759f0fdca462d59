/*
 * Runs a five-digit diamond roll activity stored under activity entry 5000. It shows the rolls
 * left against a VIP-based limit, the cost and top reward of the next roll, a countdown, the date
 * range and a log of past results. A roll passes the isClick, activity-open and diamond checks and
 * then goes to the server. MsgBack stores the returned diamonds, logs, reward value and roll count
 * in shared data, and CallBack starts the reels and the showRes coroutine. That coroutine reveals
 * the reward digit by digit, plays the tween and effect, refreshes labels and logs, and opens the
 * mail reward panel. Closing the panel or leaving for the VIP panel clears isShowReward, which
 * makes a running showRes skip its remaining reveals, the effect and the reward panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataMgr;
using Net;
using Net.Data;
using UnityEngine;
using Client.Data;
using Client;
using Common;
using Item = Client.Data.Item;

namespace UI
{
    public class UiCfRollDiamondPanel : PanelBase
    {
        private const PanelID id = PanelID.XiMeiFuLi;                                    // 界面ID 
        private GameObject scroll;
        private UIScrollView showResultScroll;
        private UILabel leftNum;
        private UILabel needDiamond;
        private UILabel myDiamond;
        private UILabel maxDiamond;
        private UILabel leftTime;
        private UILabel activityTime;
        private UILabel labelLog;
        private UIPanel logPanel;
        private GameObject obj1;
        private GameObject obj2;
        private UILabel tishi;
        private UILabel tishi2;
        private GameObject labObj;
        private GameObject chongZhi;
        private UILabel dataTimeLab;
        private GameObject effect;
        private GameObject mask;
        private UITweener posTween;

        /// <summary>
        /// Five digit reels found as Num1..Num5. Index 0 shows the ten-thousands digit and index 4
        /// the units digit.
        /// </summary>
        private UiCfRollDiamondItem[] items = new UiCfRollDiamondItem[5];
        /// <summary>
        /// Cleared when a roll request is sent and set again only after the result animation
        /// finishes, so a second roll cannot start mid-animation.
        /// </summary>
        private bool isClick = true;
        /// <summary>
        /// Set to false when the panel is closed or the player leaves for the VIP panel, and back
        /// to true by onShow. showRes checks it before revealing digits, playing the effect and
        /// opening the reward panel.
        /// </summary>
        private bool isShowReward = true;
        /// <summary>
        /// Seconds showRes waits after the effect before refreshing labels and opening the reward
        /// panel.
        /// </summary>
        private float waitTime = 0.4f;

        public UiCfRollDiamondPanel()
        {
        }

        public override PanelID GetPanelID()
        {
            return PanelID.XiMeiFuLi;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            posTween = PanelTools.Find<TweenPosition>(Root, "JiangLi/Parent");
            mask = PanelTools.Find(Root, "Container");
            mask.SetActive(false);
            dataTimeLab = PanelTools.Find<UILabel>(Root, "Time/Time1Num");
            chongZhi = PanelTools.Find(Root, "ChongZhi/Button");
            UIEventListener.Get(chongZhi).onClick = OnChongZhiClick;
            labObj = PanelTools.Find(Root, "ChongZhi/Title");
            obj1 = PanelTools.Find(Root, "JieMianXinXi");
            obj2 = PanelTools.Find(Root, "ChongZhi");
            scroll = PanelTools.Find(Root, "JiangLi");
            tishi = PanelTools.Find<UILabel>(Root, "ChongZhi/Vip");
            tishi2 = PanelTools.Find<UILabel>(Root, "ChongZhi/Title1");
            showResultScroll = PanelTools.Find<UIScrollView>(Root, "Scroll View");
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            UIEventListener.Get(PanelTools.Find(Root, "JieMianXinXi/Button")).onClick = OnRollButtonClick;

            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<UiCfRollDiamondItem>(Root, "JiangLi/Parent/Num" + (i + 1));
            }
            labelLog = PanelTools.Find<UILabel>(Root, "Scroll View/Label");
            leftNum = PanelTools.Find<UILabel>(Root, "JieMianXinXi/XinXi/ShengYuNum");
            needDiamond = PanelTools.Find<UILabel>(Root, "JieMianXinXi/XinXi/NeedNum");
            myDiamond = PanelTools.Find<UILabel>(Root, "JieMianXinXi/XinXi/ShengYuZuanNum");
            leftTime = PanelTools.Find<UILabel>(Root, "Time/Time2Num");
            activityTime = PanelTools.Find<UILabel>(Root, "Time/Time1Num");
            maxDiamond = PanelTools.Find<UILabel>(Root, "JieMianXinXi/ZuiGaoJiangLi/ZuiGaoNum");
            logPanel = showResultScroll.GetComponent<UIPanel>();
            effect = PanelTools.Find(Root, "JiangLi/UI_Effect_ZhuanPan_LaoHuJi02");
            SetVisible(false);
        }

        /// <summary>
        /// Tells the VIP panel whether to open in detail mode, which depends on whether the clicked
        /// object's name contains "Vip". Clearing isShowReward keeps an in-flight roll animation
        /// from opening the reward panel over the VIP panel.
        /// </summary>
        private void OnChongZhiClick(GameObject go)
        {
            SetVisible(false);
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(!go.name.Contains("Vip"));
            isShowReward = false;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel, null, true);
        }

        protected override void onShow()
        {
            base.onShow();
            effect.SetActive(false);
            isClick = true;
            Singleton<GameUIManager>.me.SetUIPanelDepth(scroll);
            Singleton<GameUIManager>.me.SetUIPanelDepth(showResultScroll.gameObject);
            UpdateLabelShow();
            // Removing before adding keeps exactly one countdown subscription however many times
            // the panel is shown.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            UpdateLogs();
            DateTime tmpStartTime = Utils.GetTime(DataManager.getNewActivityData().activityIds[5000].startTime.ToString());
            DateTime tmpEndTime = Utils.GetTime(DataManager.getNewActivityData().activityIds[5000].endTime.ToString());

            isShowReward = true;
            // Fills the date label with the start month and day and the end month and day of the
            // activity.
            dataTimeLab.text = string.Format(StringManager.me.GetById(StringIndex.Name974), tmpStartTime.Month, tmpStartTime.Day, tmpEndTime.Month, tmpEndTime.Day);
        }

        /// <summary>
        /// Treats logs as a ring whose oldest entry is at firstIndex. It reads from firstIndex to
        /// the end, then from 0 up to firstIndex, and skips empty entries. For example, with five
        /// entries and firstIndex 3, the order is 3, 4, 0, 1, 2. When the text is taller than the
        /// panel, the view scrolls to the end so the newest entries are visible.
        /// </summary>
        public void UpdateLogs()
        {
            string tLog = string.Empty;
            for (int i = DataManager.getNewActivityData().logs.Length, j = DataManager.getNewActivityData().firstIndex; j < i; j++)
            {
                string log = DataManager.getNewActivityData().logs[j];
                if (log.Equals(string.Empty))
                    continue;
                tLog += j == DataManager.getNewActivityData().firstIndex ? log : "\n" + log;
            }
            for (int i = 0; i < DataManager.getNewActivityData().firstIndex; i++)
            {
                string log = DataManager.getNewActivityData().logs[i];
                if (log.Equals(string.Empty))
                    continue;
                tLog = tLog + "\n" + log;
            }
            labelLog.text = tLog;
            showResultScroll.ResetPosition();
            if (labelLog.height > logPanel.height)
                showResultScroll.SetDragAmount(0f, 1f, false);
        }

        /// <summary>
        /// Remaining time is the activity end time minus server time. Once it reaches zero or
        /// below, the value is shown one last time and the method unsubscribes itself, so the
        /// countdown stops updating.
        /// </summary>
        private void UpdateActivityTime()
        {
            long leftTimes = DataManager.getNewActivityData().activityIds[5000].endTime - Singleton<ServerTime>.me.serverTime;
            if (leftTimes > 0)
            {
                leftTime.text = Utils.GetTimeActivity(leftTimes);
            }
            else
            {
                leftTime.text = Utils.GetTimeActivity(leftTimes);
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
        }

        /// <summary>
        /// Clearing isShowReward makes showRes skip its remaining work. Each reel is then stopped
        /// on its final digit of the stored reward value, so the panel shows the full result when
        /// it next opens.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            Game.Ins.StopCoroutine(showRes());
            SetVisible(false);
            isShowReward = false;
            for (int i = 0; i < items.Length; i++)
            {
                items[i].isPlay = false;
                ShowResults(i, DataManager.getNewActivityData().getValue);
            }
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
        }

        /// <summary>
        /// Picks digit i of a five-digit number: tmpRes is 10000 / 10^i, and the digit is (Num %
        /// (tmpRes*10)) / tmpRes. For Num = 38216, i = 0 gives 38216 / 10000 = 3, i = 2 gives 216 /
        /// 100 = 2, and i = 4 gives 6. Values of 100000 or more show only their lower five digits.
        /// </summary>
        private void ShowResults(int i, int Num)
        {
            int tmpNum = 1;
            for (int j = 0; j < i; j++)
            {
                tmpNum *= 10;
            }
            int tmpRes = 10000 / tmpNum;

            items[i].isPlay = false;
            items[i].ResState((Num % (tmpRes * 10)) / tmpRes);
        }

        private void OnRollButtonClick(GameObject go)
        {
            if (isClick == false)
                return;
            if (!DataManager.getNewActivityData().activityIds[5000].CheckActivityOpen())
            {
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name971));
                return;
            }
            // The cost is read back from the label that UpdateLabelShow filled from the Reward2
            // table.
            if (int.Parse(needDiamond.text) > Singleton<UserData>.me.player.Diamond)
            {
                PanelManage.me.ShowCommonTips(StringManager.me.GetById(StringIndex.Name863));
                return;
            }

            // Cleared before sending so repeated taps cannot queue extra requests. showRes or the
            // next onShow sets it back to true.
            isClick = false;
            HttpMgr.me.SendMsg("event/cfgfinesister", MsgBack);
        }

        public void MsgBack(List<MsgData> listData)
        {
            isClick = false;
            // Both reward lists are emptied so the reward panel shows only this roll's result.
            DataManager.getMailData().mItemList.Clear();
            DataManager.getCallRewardData().mCardList.Clear();
            for (int i = 0; i < listData.Count; i++)
            {
                int msgid = listData[i].MsgId;
                if (msgid == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    BaseNetData res = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    if (res.Changed > 0)
                    {
                        // The displayed amount adds the cost back onto Changed; for example,
                        // Changed 300 with a cost of 200 shows 500. needDiamond still holds this
                        // roll's cost because UpdateLabelShow runs later, at the end of showRes. A
                        // Changed of zero or less adds no diamond entry.
                        Item mTempItem = Utils.CreateClientItem(res.Changed + int.Parse(needDiamond.text), 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001);
                        Utils.AddToArrayList(mTempItem, DataManager.getMailData().mItemList);
                    }
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_EVENT_FINESISTERINFO))
                {
                    DialInfo res = MsgJson.JsonDeserializeObject<DialInfo>(listData[i].Data);
                    DataManager.getNewActivityData().logs = res.Info;
                    DataManager.getNewActivityData().firstIndex = res.First;
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_EVENT_FINESISTER))
                {
                    FineSister res = MsgJson.JsonDeserializeObject<FineSister>(listData[i].Data);
                    // Reward is the five-digit value the reels reveal, and Times is the roll count
                    // that UpdateLabelShow subtracts from the VIP limit.
                    DataManager.getNewActivityData().getValue = res.Reward;
                    Singleton<UserData>.me.player.Event.CnfFineSister = res.Times;
                }
            }
            CallBack();
        }

        /// <summary>
        /// Sets every reel spinning and shows the mask object, which showRes hides again when it
        /// finishes.
        /// </summary>
        private void CallBack()
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].isPlay = true;
            }
            mask.SetActive(true);
            Game.Ins.StartCoroutine(showRes());
        }

        /// <summary>
        /// Timeline: 1.5 s of spinning, then digits 0 to 4 stop in order unless the panel was
        /// closed. Next comes the position tween and a 0.3 s wait, then the effect, then waitTime.
        /// Finally the labels and logs refresh, and if still shown the roll button is re-enabled
        /// and the reward panel opens.
        /// </summary>
        private IEnumerator showRes()
        {
            yield return new WaitForSeconds(1.5f);
            for (int i = 0; i < 5; i++)
            {
                if (isShowReward == false)
                    break;

                ShowResults(i, DataManager.getNewActivityData().getValue);
            }
            posTween.ResetToBeginning();
            posTween.PlayForward();
            yield return new WaitForSeconds(0.3f);
            if (isShowReward == true)
            {
                // Deactivating before activating restarts the effect even if it is still active
                // from the previous roll.
                effect.SetActive(false);
                effect.SetActive(true);
            }

            yield return new WaitForSeconds(waitTime);

            UpdateLabelShow();
            UpdateLogs();
            if (isShowReward == true)
            {
                isClick = true;
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0011");
                UIMailReward uiMailReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
                uiMailReward.ClearUI();
                uiMailReward.UpdateUIList();
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel, null, true);

            }
            mask.SetActive(false);
        }

        /// <summary>
        /// Rolls left are the VIP limit from times() minus the rolls already used. At zero the info
        /// section gives way to the recharge section. VIP 14 or above gets only a final message;
        /// lower VIP levels see the next VIP tier that raises the limit. For example, VIP 8 has a
        /// limit of 5 and is shown VIP10, which allows 6.
        /// </summary>
        private void UpdateLabelShow()
        {
            int leftTime = times() - Singleton<UserData>.me.player.Event.CnfFineSister;
            if (leftTime == 0)
            {
                obj1.SetActive(false);
                obj2.SetActive(true);
                if (Singleton<UserData>.me.player.Vip >= 14)
                {
                    tishi2.text = StringManager.me.GetById(StringIndex.Name973);
                    tishi2.gameObject.transform.localPosition = new Vector3(268, -151f, 0);
                    tishi.gameObject.SetActive(false);
                    labObj.SetActive(false);
                    chongZhi.SetActive(false);
                }
                else
                {
                    tishi2.gameObject.transform.localPosition = new Vector3(266, -108f, 0);
                    tishi2.text = StringManager.me.GetById(StringIndex.Name972);
                    tishi.gameObject.SetActive(true);
                    chongZhi.SetActive(true);
                    labObj.SetActive(true);
                    if (Singleton<UserData>.me.player.Vip >= 12)
                    {
                        tishi.text = "VIP14";
                    }
                    else if (Singleton<UserData>.me.player.Vip >= 10)
                    {
                        tishi.text = "VIP12";
                    }
                    else if (Singleton<UserData>.me.player.Vip >= 7)
                    {
                        tishi.text = "VIP10";
                    }
                    else if (Singleton<UserData>.me.player.Vip >= 5)
                    {
                        tishi.text = "VIP7";
                    }
                    else
                    {
                        tishi.text = "VIP5";
                    }
                }
            }
            else
            {
                obj1.SetActive(true);
                obj2.SetActive(false);
                leftNum.text = leftTime.ToString();
                myDiamond.text = Singleton<UserData>.me.player.Diamond.ToString();
                // Cost and top reward come from the Reward2 entry for the next roll: with 2 rolls
                // used the key is 3. If that key is missing, both labels keep their previous text.
                if (DataManager.getNewActivityData().cfXiMei.Reward2.ContainsKey(Singleton<UserData>.me.player.Event.CnfFineSister + 1))
                {
                    needDiamond.text = DataManager.getNewActivityData().cfXiMei.Reward2[Singleton<UserData>.me.player.Event.CnfFineSister + 1].NDiamond.ToString();
                    maxDiamond.text = DataManager.getNewActivityData().cfXiMei.Reward2[Singleton<UserData>.me.player.Event.CnfFineSister + 1].MDiamond.ToString();
                }

            }
        }

        /// <summary>
        /// Daily roll limit by VIP level: below 5 it is 3, 5 to 6 is 4, 7 to 9 is 5, 10 to 11 is 6,
        /// 12 to 13 is 7, and 14 or above is 8. These thresholds match the tier names
        /// UpdateLabelShow displays.
        /// </summary>
        private int times()
        {
            if (Singleton<UserData>.me.player.Vip >= 14)
            {
                return 8;
            }
            if (Singleton<UserData>.me.player.Vip >= 12)
            {
                return 7;
            }
            if (Singleton<UserData>.me.player.Vip >= 10)
            {
                return 6;
            }
            if (Singleton<UserData>.me.player.Vip >= 7)
            {
                return 5;
            }
            if (Singleton<UserData>.me.player.Vip >= 5)
            {
                return 4;
            }
            return 3;
        }

    }
}
