/*
 * Lists limited-time discount offers in six fixed slots and ticks two countdowns while shown.
 * UpdateList asks the activity data to rebuild its items for the current xianShiDay. It then fills
 * one LimitItem per offer and hides the unused slots. Each LimitItem shows its prices and the
 * remaining purchases, taken from the player's LimitItemCount. Clicking a slot stores its data in
 * buyData and opens UiXianShiBuyPanel, which reads that field. UpdateTime shows the time left in
 * the activity and the time until the next daily refresh.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using UnityEngine;
using Net;
using Client;
using BM = DataMgr.DataManager;
using DataMgr;

namespace UI
{
    /// <summary>
    /// One offer as shown in a slot and in the buy dialog. Id is also the outer key of the player's
    /// LimitItemCount, whose inner key is the item id.
    /// </summary>
    public class LimitItemData
    {
        public int Id;

        public int nowSell;

        public int shouldSell;

        public Item item;

        public int maxTimes;
    }

    /// <summary>
    /// 优惠等你拿
    /// </summary>
    public class UiXianShiPanel : PanelBase
    {
        private const PanelID id = PanelID.XianShiPanel;

        private UILabel overTime;

        private UILabel shuaXinTime;

        /// <summary>
        /// The panel holds exactly six slots, matching the six UiXianShiRewardItem children of the
        /// grid.
        /// </summary>
        private LimitItem[] mItems = new LimitItem[6];

        private GameObject limitItem;

        private GameObject mGrid;

        private GameObject mScrollView;

        public UiXianShiPanel()
            : base()
        {

        }

        public override PanelID GetPanelID()
        {
            return PanelID.XianShiPanel;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            mGrid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            // Uses prefabs[1], so the prefab list needs at least two entries.
            limitItem = prefabs[1];
            overTime = PanelTools.Find<UILabel>(Root, "HuoDongJieShu/Date");
            shuaXinTime = PanelTools.Find<UILabel>(Root, "ShuaXinLiBao/Time");
            mScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");
            // Slot i binds to the child named UiXianShiRewardItem(i + 1), so the children are
            // numbered 1 to 6.
            for (int i = 0; i < 6; i++)
            {
                mItems[i] = new LimitItem();
                mItems[i].Init(PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid/UiXianShiRewardItem" + (i + 1)));
            }
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            GameUIManager.me.SetUIPanelDepth(mScrollView);
            Game.Ins.UpdateCDTimeDo -= UpdateTime;
            Game.Ins.UpdateCDTimeDo += UpdateTime;
            Game.Ins.InvokeRepet();
            UpdateList();
        }

        /// <summary>
        /// Public so the buy dialog can redraw the list. If CheckXianShiData fails, it returns
        /// early and leaves the slots as they were. Only the first six offers can show, and any
        /// further entries in items are not displayed.
        /// </summary>
        public void UpdateList()
        {
            if (!DataManager.getNewActivityData().CheckXianShiData())
                return;
            DataManager.getNewActivityData().UpdateItemsData(DataManager.getNewActivityData().xianShiDay);
            for (int i = 0; i < 6; i++)
            {
                if (i < DataManager.getNewActivityData().items.Count)
                {
                    mItems[i].SetActiveObj(true);
                    mItems[i].UpdateShow(DataManager.getNewActivityData().items[i]);
                }
                else
                {
                    mItems[i].SetActiveObj(false);
                }
            }
        }

        private void UpdateTime()
        {
            // Time left until the DiscountGift activity ends, measured against the server clock.
            long countDown = DataManager.getNewActivityData().GetActiviyEndTime(ActivityType.DiscountGift) - ServerTime.me.serverTime;
            if (countDown > (long)0)
            {
                overTime.text = Utils.GetTimeActivity(countDown);
                // hasTime is the entry keyed 109's end time minus the account CreateTime, minus
                // the countdown. The refresh countdown is what remains of the current 86400-second
                // day. For example, hasTime 90000 gives 90000 % 86400 = 3600, so 82800 is shown.
                // The formatted text drops its first two characters.
                long hasTime = DataManager.getNewActivityData().activityIds[109].endTime - UserData.me.player.User.CreateTime -countDown;
                long date = 86400 - (hasTime % 86400);
                if (date >0)
                {
                    shuaXinTime.text = Utils.GetTimeActivity(date).Substring(2);
                }
            }
            else
            {
                // At the end both labels show zero and the handler unsubscribes itself until the
                // next onShow.
                overTime.text = Utils.GetTimeActivity(0);
                shuaXinTime.text = Utils.GetTimeActivity(0).Substring(2);
                Game.Ins.UpdateCDTimeDo -= UpdateTime;
            }
        }

        protected override void onHide()
        {
            base.onHide();
            Game.Ins.UpdateCDTimeDo -= UpdateTime;
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
    }

    public class LimitItem
    {
        private GameObject obj;

        private BagItem bagitem;

        private GameObject buyBtn;

        private UILabel nowSell;

        private UILabel shouldSell;

        private UILabel times;

        private LimitItemData mData;

        private GameObject sellTag;

        /// <summary>
        /// Must run before UpdateShow, which uses every field found here.
        /// </summary>
        public void Init(GameObject obj)
        {
            this.obj = obj;
            bagitem = PanelTools.Find<BagItem>(obj, "UiBagItem");
            buyBtn = PanelTools.Find(obj, "Button");
            nowSell = PanelTools.Find<UILabel>(obj, "JiaGe/XianJia");
            shouldSell = PanelTools.Find<UILabel>(obj, "JiaGe/YuanJia");
            times = PanelTools.Find<UILabel>(obj, "XianGouCiShu/CiShu");
            sellTag = PanelTools.Find(obj, "SellTag");
        }

        public void UpdateShow(LimitItemData data)
        {
            // The click handler is attached to the slot's root object each time data is assigned.
            // The click opens the buy dialog with this slot's data.
            UIEventListener.Get(obj).onClick = OnBtnCLick;
            // Slots are reused across refreshes, so the sold-out tag is cleared before the new
            // state is decided.
            sellTag.SetActive(false);
            mData = data;
            bagitem.InitShow(data.item, true);
            nowSell.text = string.Format(StringManager.me.GetById(StringIndex.Name871), data.nowSell);
            shouldSell.text = string.Format(StringManager.me.GetById(StringIndex.Name872), data.shouldSell);
            // With no purchase record at all, or none for this offer or item, the full allowance
            // is shown as "max/max".
            if (UserData.me.player.Event.LimitItemCount == null)
            {
                times.text = data.maxTimes + "/" + data.maxTimes;
                return;
            }
            if (UserData.me.player.Event.LimitItemCount.ContainsKey(data.Id))
            {
                if (UserData.me.player.Event.LimitItemCount[data.Id].ContainsKey(data.item.item.Id))
                {
                    // Remaining purchases equal maxTimes minus the recorded count. For example,
                    // maxTimes 3 with 1 bought shows "2/3", and with 3 bought shows "0/3", clears
                    // the button's click handler and shows the sold-out tag.
                    if (data.maxTimes - UserData.me.player.Event.LimitItemCount[data.Id][data.item.item.Id] <= 0)
                    {
                        times.text = "0/"+data.maxTimes;
                        UIEventListener.Get(buyBtn).onClick = null;
                        sellTag.SetActive(true);
                    }
                    else
                    {
                        times.text = (data.maxTimes - UserData.me.player.Event.LimitItemCount[data.Id][data.item.item.Id]) + "/" + data.maxTimes;
                    }
                }
                else
                {
                    times.text = data.maxTimes + "/"+ data.maxTimes;
                }
            }
            else {
                times.text = data.maxTimes + "/" + data.maxTimes;
            }
        }


        public void SetActiveObj(bool boolen)
        {
            obj.SetActive(boolen);
        }

        void OnBtnCLick(GameObject go)
        {
            // The buy dialog reads buyData in its onShow, so it must be set before the switch.
            DataManager.getNewActivityData().buyData = mData;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.XianShiBuyPanel);
        }
    }
}
