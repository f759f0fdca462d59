/*
 * Panel listing the spend rewards of the activity stored under key 4000, with a countdown to its
 * end. Initimp fills the title and description, caches widgets, and takes prefabs[1] as the row
 * template. onShow subscribes the timer and either builds the rows once through CreatList or
 * rebinds them through UpdateList. Each row is a CFCallChargeDiamondRewardItem; itemList and
 * conData grow together, so after each sort row i shows the i-th gift. Rows call back into
 * SetCallBack and ClosePanel. OnItemPress shows item or card tips while a reward slot is held.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using DataMgr;
using Net;
using Net.Data;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Class UiCfRechargePanel.
    /// </summary>
    public class UiCfRechargePanel : PanelBase
    {
        const PanelID id = PanelID.CfRechargePanel;

        GameObject rewardItem;
        UIGrid mGrid;
        GameObject mScrollView;

        /// <summary>
        /// The row wrappers stay in creation order; only conData is sorted, and the rows are
        /// rebound to its new order.
        /// </summary>
        List<CFCallChargeDiamondRewardItem> itemList = new List<CFCallChargeDiamondRewardItem>();
        List<ConsumGift> conData = new List<ConsumGift>();
        UILabel cdTime;
        /// <summary>
        /// tips and tipscard stay null until the first press, and onHide checks for that.
        /// </summary>
        UiItemTips tips;
        UiHeadTips tipscard;

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="UiCfRechargePanel"/> class.
        /// </summary>
        public UiCfRechargePanel()
        {

        }

        /// <summary>
        /// Gets the resource path.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string GetResPath()
        {
            return "UiDiamondCallReward.prefab";
        }

        /// <summary>
        /// Gets the panel ID.
        /// </summary>
        /// <returns>PanelID.</returns>
        public override PanelID GetPanelID()
        {
            return PanelID.CfRechargePanel;
        }

        /// <summary>
        /// Initimps the specified prefabs.
        /// </summary>
        /// <param name="prefabs">The prefabs.</param>
        protected override void Initimp(List<GameObject> prefabs)
        {
            UiNewActivityData AData = DataManager.getNewActivityData();
            PanelTools.Find<UILabel>(Root, "Bg /Label").text =
                AData.activityIds[4000].mData.Name;
            PanelTools.Find<UILabel>(Root, "MiaoShu").text =
               AData.activityIds[4000].mData.Desc; 

            cdTime = PanelTools.Find<UILabel>(Root, "Time");
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            // prefabs must hold at least two entries, because index 1 is the row template.
            Debuger.Log(prefabs.Count + "~~~~" + prefabs[0]);
            rewardItem = prefabs[1];//列表项item
            mScrollView = PanelTools.Find(Root,"ScrollViewBody/ScrollView");
            mGrid = PanelTools.Find<UIGrid>(Root,"ScrollViewBody/ScrollView/Grid");
            SetVisible(false);
        }

        #endregion

        #region fuction

        /// <summary>
        /// Ons the show.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            Game.Ins.UpdateCDTimeDo -= this.UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += this.UpdateActivityTime;
            Game.Ins.InvokeRepet();

            // The scroll view's UI panel depth is set on each show, before the rows are built or
            // refreshed.
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mScrollView);

            // Rows are built only on the first show; later shows reuse them and just rebind the
            // data.
            if (itemList.Count == 0)
            {
                CreatList();
            }
            else
            {
                UpdateList();
            }

        }

        //初始化列表
        private void CreatList()
        {

            // Each entry's Value becomes one row. The row is created, registered and initialised
            // before its gift is added, so both lists stay the same length.
            foreach (var item in DataManager.getNewActivityData().cfRecharge.Reward)
            {

                GameObject b = PanelTools.AddChild(mGrid.gameObject, rewardItem);
                CFCallChargeDiamondRewardItem items = new CFCallChargeDiamondRewardItem();
                itemList.Add(items);
                items.Init(b, OnItemPress);
                conData.Add(item.Value);
            }

            // Binds the data before resetting the scroll position and repositioning the grid, so
            // the layout uses the populated rows.
            UpdateList();
            mScrollView.GetComponent<UIScrollView>().ResetPosition();
            mGrid.Reposition();
        }

        public void SetCallBack()
        {
            // Hands UpdateList to the activity data; the row items call this just before sending
            // their request.
            DataManager.getNewActivityData().SetCallBack(UpdateList);

        }
        public void ClosePanel()
        {
            // Resets panel state, hides this panel and closes the action panel; the row items call
            // this when the player goes back to the main panel.
            Game.Ins.RestPanel();
            SetVisible(false);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
        private void UpdateList()
        {
            // conData is re-sorted in place on every refresh with Utils.CompareByCFRechargeDia, so
            // the order of the rows can change as the gifts' states change.
            conData.Sort(Utils.CompareByCFRechargeDia);

            for (int i = 0; i < conData.Count; i++)
            {
                // itemList is always at least as long as conData, because CreatList adds to both
                // together.
                itemList[i].UpdateRewardData(conData[i]);
            }
            // Refreshes the action panel's red point for this activity type after every rebind.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.CfRecharge);
        }

        /// <summary>
        /// Called when [close button click].
        /// </summary>
        /// <param name="go">The go.</param>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        /// <summary>
        /// Ons the hide.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
            Game.Ins.UpdateCDTimeDo -= this.UpdateActivityTime;
            if (tips != null)
            {
                tips.Hide();
            }
            if (tipscard!=null)
            {
                tipscard.Hide();
            }
        }

        //显示物品信息
        private void OnItemPress(GameObject go, bool boolen)
        {
            // The pressed GameObject is a reward slot, so its BagItem holds the item to describe.
            Client.Data.Item itemData = go.GetComponent<BagItem>().ItemData;
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (boolen )
            {
                //任职卡判断
                if (itemData.IsCard && itemData.count == 1)
                {
                    CardTableData cardItemTable = Singleton<Table<CardTableData>>.me.GetById(itemData.item.Id);
                    tipscard.Display(cardItemTable, cardItemTable.Level, go, 120);//显示物品tips
                }
                else
                {
                    // Owned quantity comes from the player's bag, or 0 when the item Id is
                    // missing.
                    int itemNum = Singleton<UserData>.me.player.Bag.Item.ContainsKey(itemData.item.Id) ? Singleton<UserData>.me.player.Bag.Item[itemData.item.Id] : 0;
                    tips.Display(itemNum, itemData.item, go);//显示物品tips
                }
            }
            else
            {
                // Releasing the press hides both tip panels, whichever one was shown.
                tips.Hide();
                tipscard.Hide();
            }
        }

        private void UpdateActivityTime()
        {
            // Remaining time is activity 4000's endTime minus the server time; once it is no
            // longer positive, the handler writes the final value and detaches.
            long time = DataManager.getNewActivityData().activityIds[4000].endTime - Singleton<ServerTime>.me.serverTime;
            if (time > 0)
            {
                cdTime.text = Utils.GetTimeActivity(time);
            }
            else
            {
                cdTime.text = Utils.GetTimeActivity(time);
                Game.Ins.UpdateCDTimeDo -= this.UpdateActivityTime;
            }

        }
        #endregion
    }
}
