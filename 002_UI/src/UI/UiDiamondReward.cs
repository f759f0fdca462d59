/*
 * Shows the diamond-draw activity as a scrolling list of DiamondRewardItem rows, one per
 * DiamondRollRewardData entry, using the same prefab path as the diamond-spending panel. Rows are
 * created once at init. UpdateList sorts the data and rebinds rows by index, both on every show
 * and when the activity data invokes the callback set by SetCallBack. While shown, a countdown to
 * the activity's end ticks through Game.Ins.UpdateCDTimeDo.
 */
using System;
using System.Collections.Generic;
using Common;
using Net;
using Client.Data;
using System.Collections;
using UnityEngine;
using DataMgr;

namespace UI
{
    public class UiDiamondReward : PanelBase
    {
        private const PanelID id = (PanelID)217;

        private GameObject rewardItem;

        private UIGrid mGrid;

        private GameObject mScrollView;

        private UILabel cdTime;
        /// <summary>
        /// Grows together with listData in CreateList, so index i pairs a row with its entry.
        /// </summary>
        private List<DiamondRewardItem> itemList = new List<DiamondRewardItem>();
        private List<DiamondRollRewardData> listData = new List<DiamondRollRewardData>();

        private UiItemTips tips;
        private UiHeadTips tipscard;

        public UiDiamondReward()
            : base()
        {
        }

        public override PanelID GetPanelID()
        {
            return PanelID.DiamondReward;
        }

        public override string GetResPath()
        {
            return ("UiDiamondCallReward.prefab");
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            PanelTools.Find<UILabel>(Root, ("Bg /Label")).text = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DiamondCallRewards].mData.Name;
            PanelTools.Find<UILabel>(Root, ("MiaoShu")).text = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DiamondCallRewards].mData.Desc;
            cdTime = PanelTools.Find<UILabel>(Root, ("Time"));
            m_clostBtn = PanelTools.Find(Root, ("CloseButton"));
            // Row template from the second loaded prefab, so the list must hold at least two.
            rewardItem = prefabs[1];
            mGrid = PanelTools.Find<UIGrid>(Root, ("ScrollViewBody/ScrollView/Grid"));
            mScrollView = PanelTools.Find(Root, ("ScrollViewBody/ScrollView"));
            SetVisible(false);
            CreateList();
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView);
            // Removing before adding keeps one subscription across repeated shows.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            // Rows hold no data until this first UpdateList after showing.
            UpdateList();
        }
        public void SetCallBack()
        {
            DataManager.getNewActivityData().SetCallBack(UpdateList);
        }

        /// <summary>
        /// Closes through Game.Ins.RestPanel, then hides this panel and the action panel.
        /// </summary>
        public void ClosePanel()
        {
            Game.Ins.RestPanel();
            SetVisible(false);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        /// <summary>
        /// Remaining time is end time minus server time. At zero or below, the text is written once
        /// more and the handler unsubscribes itself until the next onShow.
        /// </summary>
        private void UpdateActivityTime()
        {
            long lastime = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DiamondCallRewards].endTime - ServerTime.me.serverTime;
            if (lastime > 0)
            {
                cdTime.text = Utils.GetTimeActivity(lastime);
            }
            else
            {
                cdTime.text = Utils.GetTimeActivity(lastime);
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
        }

        /// <summary>
        /// One row per table entry under the grid, wired to OnItemPress, with entries kept in table
        /// order. Scroll reset and grid reposition run once after all rows exist.
        /// </summary>
        private void CreateList()
        {
            ArrayList dataList = Singleton<Table<DiamondRollRewardData>>.me.GetAllData();
            for (int i = 0; i < dataList.Count; i++)//礼包类型
            {
                DiamondRollRewardData data = dataList[i] as DiamondRollRewardData;
                GameObject tempObj = PanelTools.AddChild(mGrid.gameObject, rewardItem);
                DiamondRewardItem newItem = new DiamondRewardItem();
                itemList.Add(newItem);
                newItem.Init(tempObj, OnItemPress);
                listData.Add(data);
            }
            mScrollView.GetComponent<UIScrollView>().ResetPosition();
            mGrid.Reposition();
        }

        private void UpdateList()
        {
            // Sorts listData in place with Utils.CompareByDiamRoll; row i then receives the i-th
            // sorted entry.
            listData.Sort(Utils.CompareByDiamRoll);//排序
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].UpdateRewardData(listData[i]);
            }
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.DiamondCallRewards);
        }

        /// <summary>
        /// Closing also closes the action panel that hosts this one.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        protected override void onHide()
        {
            base.onHide();
            // Stops the countdown while hidden and closes any tip left open by a press.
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
        /// A press shows the card tip for a single card, or the item tip with the owned count (0 if
        /// absent); a release hides both tips.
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

    
}
