/*
 * Shows the daily top-up activity as two fixed reward rows, each driven by a DailyPayItem. One row
 * is for a single day's top-up and the other for a count of days. Initimp fills the title and
 * description from the activity data and builds both rows from the DailyPayRewardData table.
 * onShow hooks the shared countdown tick and asks the server for progress, and the reply refreshes
 * both rows. A row's button either sends a claim request, after this panel registers UpdateUi as
 * the activity-data callback, or closes this panel and the action panel and opens the VIP panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Client.Data;
using Net;
using System.Collections;
using UnityEngine;
using DataMgr;

namespace UI
{
    public class UiDailyPayPanel : PanelBase
    {
        private const PanelID id = (PanelID)228;

        /// <summary>
        /// Row bound to "Task1". CreatItemREwardList gives it the table entry whose Type is 1, and
        /// its IsChongZhi flag decides whether the daily countdown label is filled.
        /// </summary>
        private DailyPayItem oneDayPay = new DailyPayItem();
        /// <summary>
        /// Row bound to "Task2". It receives every table entry whose Type is not 1.
        /// </summary>
        private DailyPayItem fiveDayPay = new DailyPayItem();
        private UILabel cdTime;
        /// <summary>
        /// Countdown label inside "Task1". It is hidden at init and only activated by
        /// UpdateActivityTime once the one-day goal is met and time remains.
        /// </summary>
        private UILabel daoJiShi;
        /// <summary>
        /// The tip panels are fetched on the first item press, so they stay null until then, which
        /// is why onHide checks them.
        /// </summary>
        private UiItemTips tips;
        private UiHeadTips tipscard;

        public UiDailyPayPanel() : base()
        {
        }
      

        public override PanelID GetPanelID()
        {
            return PanelID.DailyPayPanel;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            PanelTools.Find<UILabel>(Root, ("MiaoShu")).text = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DailyPay].mData.Desc;
            PanelTools.Find<UILabel>(Root, ("Bg /Label")).text = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DailyPay].mData.Name;
            m_clostBtn = PanelTools.Find(Root, ("CloseButton"));
            cdTime = PanelTools.Find<UILabel>(Root, ("Time"));
            daoJiShi = PanelTools.Find<UILabel>(PanelTools.Find(Root, ("Task1")),("DaoJiShi"));
            SetVisible(false);
            // Both rows get their controls and reward data here, once; later refreshes only call
            // UpdateState on them.
            CreatItemREwardList();
			daoJiShi.gameObject.SetActive(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Removing before adding keeps a single subscription if the panel is shown again
            // without a hide in between.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            // The reply handler ignores the returned message list. It recomputes both rows from
            // the player's DailyReward data and then updates the action panel's red point for this
            // activity.
            HttpMgr.me.SendMsg("event/dailychargeupdate", UpdateUi, false);
        }
        
        void UpdateUi( List<MsgData> data)
        {
            oneDayPay.UpdateState();
            fiveDayPay.UpdateState();
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.DailyPay);
        }

        /// <summary>
        /// DailyPayItem calls this right before it sends a claim request answered through MsgBack
        /// on the same activity data object.
        /// </summary>
        public void SetCallBack()
        {
            DataManager.getNewActivityData().SetCallBack(UpdateUi);
        }

        /// <summary>
        /// Parameterless twin of the reply handler, in the form that SetCallBack hands to the
        /// activity data.
        /// </summary>
        void UpdateUi()
        {
            oneDayPay.UpdateState();
            fiveDayPay.UpdateState();
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.DailyPay);
        }

        /// <summary>
        /// Runs on each tick of Game.Ins.UpdateCDTimeDo while subscribed, with remaining time as
        /// end time minus server time. At zero or below, the text is still written for that tick
        /// and the handler unsubscribes itself, so the label stops until the next onShow.
        /// </summary>
        private void UpdateActivityTime()
        {
            long lastTime = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DailyPay].endTime - ServerTime.me.serverTime;
            if (lastTime > 0)
            {
                cdTime.text = Utils.GetTimeActivity(lastTime);
            }
            else
            {
                cdTime.text = Utils.GetTimeActivity(lastTime);
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
            // The second countdown applies only to the one-day row, and only after UpdateState has
            // found its top-up goal met; otherwise the label is blanked.
            if (oneDayPay.IsChongZhi)
            {
                long lastTime2 = DataManager.getNewActivityData().GetActiviyEndTime(ActivityType.DailyPay) - ServerTime.me.serverTime;
                Debuger.Log(Singleton<Client.Data.UserData>.me.player.Event.DailyReward.RetTime);
                if (lastTime2>0)
                {
					if (!daoJiShi.gameObject.activeSelf)
					{
						daoJiShi.gameObject.SetActive(true);
					}
                    // Only the remainder below 86400 is formatted: 90000 left gives 3600, while
                    // 500 stays 500.
                    long timeTemp = lastTime2 % 86400;
                    daoJiShi.text = string.Format(Singleton<StringManager>.me.GetById((int)StringIndex.Name879),  Utils.GetTimeDiffFormatString(timeTemp));
                }
                else
                {
                    // Past the end time the text formats zero, and the label's active state is
                    // left as it was.
                    daoJiShi.text = string.Format(Singleton<StringManager>.me.GetById((int)StringIndex.Name879),Utils.GetTimeDiffFormatString(0));
                }
            }
            else
            {
                daoJiShi.text = string.Empty;
            }
           
        }

        /// <summary>
        /// Closing this panel also closes the action panel that hosts it.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        /// <summary>
        /// Used by a row in the "go to" state before switching to the VIP panel; unlike the close
        /// button, it also calls Game.Ins.RestPanel.
        /// </summary>
        public void ClosePanel()
        {
            Game.Ins.RestPanel();
            SetVisible(false);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
        protected override void onHide()
        {
            base.onHide();
            // Stops the tick so the countdown does not run while hidden.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            if (tips != null)
            {
                tips.Hide();
            }
            if (tipscard != null)
            {
                tipscard.Hide();
            }
        }

        /// <summary>
        /// Type 1 entries go to "Task1" and any other Type to "Task2". If two entries share a row,
        /// Init runs again and the later entry's data stays; handlers are assigned, not added, so
        /// they do not stack.
        /// </summary>
        private void CreatItemREwardList()
        {
            ArrayList dataList = Singleton<Table<DailyPayRewardData>>.me.GetAllData();
            for (int i = 0; i < dataList.Count; i++)//礼包类型
            {
                DailyPayRewardData data = dataList[i] as DailyPayRewardData;
                if (data.Type == 1)
                {
                    oneDayPay.Init(PanelTools.Find(Root, ("Task1")), OnItemPress);
                    oneDayPay.UpdateRewardData(data);
                }
                else
                {
                    fiveDayPay.Init(PanelTools.Find(Root, ("Task2")), OnItemPress);
                    fiveDayPay.UpdateRewardData(data);
                }

            }
        }

        /// <summary>
        /// NGUI press handler for reward slots: a press shows a tip anchored to the slot, and a
        /// release hides both tip panels. A single card opens the card tip at its table level;
        /// anything else opens the item tip with the owned count, or 0 when the bag has no entry.
        /// </summary>
        private void OnItemPress(GameObject go, bool boolen)
        {
            Item data = go.GetComponent<BagItem>().ItemData;
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (boolen)
            {
                if (data.IsCard && data.count == 1)
                {
                    CardTableData cData = Singleton<Table<CardTableData>>.me.GetById(data.item.Id);
                    tipscard.Display(cData, cData.Level, go, 120);
                }
                else
                {
                    int a = Singleton<UserData>.me.player.Bag.Item.ContainsKey(data.item.Id) ? Singleton<UserData>.me.player.Bag.Item[data.item.Id] : 0;
                    tips.Display(a, data.item, go, 0, 40);
                }
            }
            else
            {
               
                tips.Hide();
                tipscard.Hide();
            }
        }
    }

    /// <summary>
    /// One reward row made of five reward slots, a condition label, a progress label and a button.
    /// The button's caption, sprite and click action follow state: 1 claimable, 2 claimed, 3 goal
    /// not met.
    /// </summary>
    public class DailyPayItem
    {
        private UILabel TiaoJian;
        private UILabel program;
        private GameObject btn;
        private int state;
        private DailyPayRewardData m_data;
        private UILabel btnName;
        /// <summary>
        /// True only for a Type 1 row whose count has reached its goal. It is reset on every
        /// UpdateState call and read by the panel's countdown.
        /// </summary>
        public bool IsChongZhi;
        private UIButton btnState;

        private BagItem[] items = new BagItem[5];
        /// <summary>
        /// Finds slots UiBagItem1 to UiBagItem5 under the row's grid and gives each the panel's
        /// press handler; the button's click is handled by this row.
        /// </summary>
        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {
            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "ScrollViewBody/Scroll View/Grid/" + "UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = c;
            }
            TiaoJian = PanelTools.Find<UILabel>(obj, ("MingCheng"));
            program = PanelTools.Find<UILabel>(obj, ("JinDu"));
            btn = PanelTools.Find(obj, ("Button"));
            btnName = PanelTools.Find<UILabel>(btn, ("Label"));
            UIEventListener.Get(btn).onClick = OnBtnClick;
            btnState = btn.GetComponent<UIButton>();
        }
        /// <summary>
        /// m_data must be set by UpdateRewardData first. Type 1 compares DailyReward.Count with
        /// Value and checks bit 1 of Bit for claimed. For example, Count 3 with Value 6 shows "3/6"
        /// and state 3, while Count 6 with bit 1 set gives state 2.
        /// </summary>
        public void UpdateState()
        {
			IsChongZhi = false;
            if (m_data.Type == 1)
            {
                program.text = Singleton<UserData>.me.player.Event.DailyReward.Count + "/" + m_data.Value;
               
                if (Singleton<UserData>.me.player.Event.DailyReward.Count >= m_data.Value)
                {
					IsChongZhi = true;
                    state = 1;
                    if ((Singleton<UserData>.me.player.Event.DailyReward.Bit & 1) == 1)
                    {
                        state = 2;
                    }
                }
                else
                {
                    state = 3;
                }
            }
            // Type 2 compares Num with Value and checks bit 2 of Bit for claimed.
            if (m_data.Type == 2)
            {
                // The progress text always uses 5 as its denominator, while the comparison uses
                // Value.
                program.text = Singleton<UserData>.me.player.Event.DailyReward.Num + "/5";
                if (Singleton<UserData>.me.player.Event.DailyReward.Num >= m_data.Value)
                {
                    state = 1;
                    Debuger.Log(Singleton<UserData>.me.player.Event.DailyReward.Bit);
                    if ((Singleton<UserData>.me.player.Event.DailyReward.Bit & 2) == 2)
                    {
                        state = 2;
                    }
                }
                else
                {
                    state = 3;
                }
            }
            // For a Type other than 1 or 2, state keeps its previous value; from the initial 0, no
            // case matches and the button is left unchanged.
            switch(state)
            {
                case 1:
                    btnName.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name859);//领取
                    btnState.normalSprite = "Button14";
                    break;
                case 2:
                    btnName.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name858);//已领取
                    btnState.normalSprite = "ButtonHui";
                    break;
                case 3:
                    btnName.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name271);//前往
                    btnState.normalSprite = "Button13";
                    break;
            }
        }
        /// <summary>
        /// Reward columns 1 to 5 fill slots 0 to 4, and a column that Utils.RewardItem turns into
        /// null hides its slot. The condition text formats Value with one string for Type 1 and
        /// another for any other Type.
        /// </summary>
        public void UpdateRewardData(DailyPayRewardData data)
        {
            m_data = data;
            UpdateShow(0, Utils.RewardItem(data.Reward1));
            UpdateShow(1, Utils.RewardItem(data.Reward2));
            UpdateShow(2, Utils.RewardItem(data.Reward3));
            UpdateShow(3, Utils.RewardItem(data.Reward4));
            UpdateShow(4, Utils.RewardItem(data.Reward5));
            if (data.Type == 1)
            {
                TiaoJian.text = String.Format(Singleton<StringManager>.me.GetById((int)(StringIndex.Name869)), data.Value);
            }
            else
            {
                TiaoJian.text = String.Format(Singleton<StringManager>.me.GetById((int)(StringIndex.Name870)), data.Value);
            }
        }

        private void UpdateShow(int i, Item itemData)
        {
            if (itemData != null)
            {
                items[i].gameObject.SetActive(true);
                items[i].InitShow(itemData, true);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Acts on the last computed state. State 1 registers the panel's refresh callback, then
        /// sends "event/dailycharge" with daytype set to this row's Type; state 2 does nothing.
        /// </summary>
        private void OnBtnClick(GameObject go)
        {
            switch (state)
            {

                case 1:
                    PanelManage.me.GetPanel<UiDailyPayPanel>(PanelID.DailyPayPanel).SetCallBack();
                    HttpMgr.me.SendMsg("event/dailycharge", DataManager.getNewActivityData().MsgBack, false, UrlParam.GenParams("daytype", m_data.Type));
                    break;
                case 2:
                    break;
                // State 3 closes this panel and the action panel and switches to the VIP panel.
                case 3:
                    PanelManage.me.GetPanel<UiDailyPayPanel>(PanelID.DailyPayPanel).ClosePanel();
                    // The VIP panel's details flag is true unless the clicked object's name
                    // contains "Vip".
                    PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(!go.name.Contains("Vip"));
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
                    break;
            }
        }
    }
}
