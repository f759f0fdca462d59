/*
 * Power reward tab: CreatList builds one ZLRewardItem row per EventFpData entry of Type 2, keeping
 * rows and records in parallel lists. UpdateList sorts only the records, with
 * Utils.CompareByZhanLi, and hands them to the rows by position, so row i shows the i-th sorted
 * record; it then refreshes the ZhanLiBiPin panel's red point. CallBackDo registers UpdateList
 * with the activity data. Item presses behave as on the rank reward tab.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using UI;
using UnityEngine;
using DataMgr;
using Net.Data;

/// <summary>
/// 战力比拼 奖励
/// </summary>
public class UiZhanLiReward : UiCommon
{
    public GameObject fpRewardItem;
    public UIScrollView mScrollView;
    public GameObject mGrid;
    public UILabel mFp;
    UiItemTips tips = null;
    UiHeadTips tipscard = null;
      
    List<ZLRewardItem> mItem = new List<ZLRewardItem>(); 

    /// <summary>
    /// Filled together with mItem in CreatList; UpdateList reads it by mItem's index, so both lists
    /// must stay the same length.
    /// </summary>
    List<EventFpData> mdataList = new List<EventFpData>();


    public override void UpdateUi()
    {
        Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView.gameObject);
        mScrollView.ResetPosition();
        UpdateList();

        // Name878 is formatted with the player's historical power.
        mFp.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name878), Singleton<UserData>.me.player.HistoryFp);
        
    }

    public void UpdateList()
    {
        // While the tab's object is inactive all work is skipped, including the red point refresh.
        if (!this.gameObject.activeSelf)
            return;
        // Sorting runs on each refresh before records are assigned, so rows follow the current
        // order and are never rebuilt.
        mdataList.Sort(Utils.CompareByZhanLi);   
        for (int i = 0; i < mItem.Count; i++)
        {
            mItem[i].UpdateRewardData(mdataList[i]);
        }

        //刷新红点
        ZhanLiBiPinPanel zlbpPanel = PanelManage.me.GetPanel<ZhanLiBiPinPanel>(PanelID.ZhanLiBiPin);
        zlbpPanel.UpdateRedPoint(); //检查领奖红点
    }

    public void CallBackDo()
    {
        // Passes UpdateList as the activity data's callback; it still returns early while the tab
        // is hidden.
        DataManager.getNewActivityData().SetCallBack(UpdateList);
    }

    public void CreatList()
    {
        List<EventFpData> tempdataList = Singleton<Table<EventFpData>>.me.GetAllDataList();
        int index = 0;
        for (int i = 0; i < tempdataList.Count; i++)
        {
            if (tempdataList[i].Type == 2)
            {
                GameObject _listItem = PanelTools.AddChild(mGrid.gameObject, fpRewardItem);
                // Rows stack 115 units apart from y 0, counting only Type 2 entries.
                _listItem.transform.localPosition = new Vector3(0, 0 - 115 * index, 0);
                ZLRewardItem tempitem = new ZLRewardItem();
                tempitem.Init(_listItem, OnItemPress);

                 mItem.Add(tempitem);

                 mdataList.Add(tempdataList[i]);

                index++;
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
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
        Client.Data.Item data = go.GetComponent<BagItem>().ItemData;

        tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
        tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);

        if (boolen)
        {
            // A card with count 1 gets the card tip; anything else gets the item tip with the bag
            // count, or 0 when the bag has none.
            if (data.IsCard && data.count == 1)
            {
                CardTableData card = Singleton<Table<CardTableData>>.me.GetById(data.item.Id);
                tipscard.Display(card, card.Level, go, 120);
            }
            else
            {
                int num = Client.Data.UserData.me.player.Bag.Item.ContainsKey(data.item.Id) ? Client.Data.UserData.me.player.Bag.Item[data.item.Id] : 0;
                tips.Display((int)num, data.item, go, 0, 40);
            }
        }
        else
        {
            tips.Hide();
            tipscard.Hide();
        }
    }
}
