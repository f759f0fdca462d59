/*
 * Lists every row of the recharge reward table for activity 115, together with the activity's
 * name, description and a countdown to its end. Initimp creates one row object per table entry
 * from the second prefab. Each show sorts the data and pushes it into the rows by index. The
 * countdown runs on Game.Ins.UpdateCDTimeDo, subscribed while the panel is shown and dropped on
 * hide or once time runs out. Pressing an item shows a card or item tip, and releasing it hides
 * both.
 */
using UnityEngine;
using System.Collections;
using SLG;
using Client.Data;
using System.Collections.Generic;
using DataMgr;
using System;

namespace UI
{
    public class UIDiamondRewardTotal : PanelBase
    {
        const PanelID id = PanelID.DiamondRechargeTotal;
        public override string GetResPath() { return "UiDiamondCallReward.prefab"; }
        public override PanelID GetPanelID() { return PanelID.DiamondRechargeTotal; }
        GameObject rewardItem;
        UIGrid mGrid;
        GameObject mScrollView;
        UILabel cdTime;
        UiItemTips tips;
        UiHeadTips tipscard;
        /// <summary>
        /// itemList and listData grow together in CreatList, so index i in each pairs a row with
        /// its data.
        /// </summary>
        List<CallChargeDiamondRewardItem> itemList = new List<CallChargeDiamondRewardItem>();
       public List<RechargeRewardData> listData = new List<RechargeRewardData>();
        protected override void Initimp(List<GameObject> prefabs)
        {
            PanelTools.Find<UILabel>(Root, "Bg /Label").text = DataManager.getNewActivityData().activityIds[115].mData.Name;
            PanelTools.Find<UILabel>(Root, "MiaoShu").text = DataManager.getNewActivityData().activityIds[115].mData.Desc;
            cdTime = PanelTools.Find<UILabel>(Root, "Time");
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            Debuger.Log(prefabs.Count + "~~~~" + prefabs[0]);

            // prefabs needs at least two entries, because the second one is the row template.
            rewardItem = prefabs[1];
            mGrid = PanelTools.Find<UIGrid>(Root, "ScrollViewBody/ScrollView/Grid");
            mScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");
            SetVisible(false);
            CreatList();
        }
        protected override void onShow()
        {
            base.onShow();
            // Removing before adding keeps a single subscription when the panel is shown
            // repeatedly.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mScrollView);
            UpdateList();
        }
        /// <summary>
        /// 此界面是动态生成item 生成礼包个数
        /// </summary>
        void CreatList()
        {
            // The row count follows the table's row count, so an empty table yields an empty grid.
            ArrayList _list = Singleton<Table<RechargeRewardData>>.me.GetAllData();
            for (int i = 0; i < _list.Count; i++)
            {
                GameObject itemGo = PanelTools.AddChild(mGrid.gameObject, rewardItem);
                CallChargeDiamondRewardItem item = new CallChargeDiamondRewardItem();
                item.Init(itemGo, OnItemPress);
                listData.Add(_list[i] as RechargeRewardData);
                itemList.Add(item);
            }
            mScrollView.GetComponent<UIScrollView>().ResetPosition();
            mGrid.Reposition();
        }
        public void SetCallBack()
        {
            // Registers UpdateList as the activity data's callback.
            DataManager.getNewActivityData().SetCallBack(UpdateList);
        }
        void UpdateList()
        {
            // Sorting reorders only the data; the row objects stay in place, and row i receives
            // whatever sorts into position i.
            listData.Sort(Utils.CompareByRechargeDiam);
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].UpdateRewardData(listData[i]);
            }

        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Closing also closes the action panel.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
        protected override void onHide()
        {
            base.onHide();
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
        void OnItemPress(GameObject go, bool boolen)
        {
            // boolen is true on press, which shows a tip, and false on release, which hides both
            // tips.
            Item item = go.GetComponent<BagItem>().ItemData;
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (boolen)
            {
                // A single card is shown as a card at its table level; anything else is shown as
                // an item with the count the player owns, which is 0 when it is absent from the
                // bag.
                if (item.IsCard && item.count == 1)
                {
                    CardTableData card = Singleton<Table<CardTableData>>.me.GetById(item.item.Id);
                    tipscard.Display(card, card.Level, go, 120);
                }
                else
                {
                    int count = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.item.Id) ? Singleton<UserData>.me.player.Bag.Item[item.item.Id] : 0;
                    tips.Display(count, item.item, go, 0, 40);
                }
            }
            else
            {
                tips.Hide();
                tipscard.Hide();
            }
        }
        void UpdateActivityTime()
        {
            // Remaining time is the activity's end time minus the server time.
            long time = DataManager.getNewActivityData().activityIds[115].endTime - Singleton<ServerTime>.me.serverTime;
            if (time > 0)
            {
                cdTime.text = Utils.GetTimeActivity(time);
            }
            else
            {
                cdTime.text = Utils.GetTimeActivity(time);
                // At zero or below, the label shows the final value once and the handler
                // unsubscribes, which stops further ticks.
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
        }
    }
}
