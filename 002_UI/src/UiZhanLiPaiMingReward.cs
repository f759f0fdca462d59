/*
 * Rank reward tab: CreatList builds one PMRewardItem row for each EventFpData entry of Type 1,
 * sorted with Utils.CompareByZhanLi1 and stacked 115 units apart, and UpdateUi refreshes those
 * rows and resets the scroll. Pressing a reward icon shows a card tip or an item tip; releasing
 * hides both. CreatList appends to mItem without clearing it, so a second call adds another full
 * set of rows.
 */
using System;
using System.Collections.Generic;
using Common;
using UI;
using UnityEngine;
using DataMgr;
using Net.Data;
using Client.Data;

/// <summary>
/// 战力比拼 排名奖励
/// </summary>
public class UiZhanLiPaiMingReward : UiCommon
{
    public GameObject paiMingRewardItem;
    public UIScrollView mScrollView;
    public GameObject mGrid; 
    /// <summary>
    /// Fetched on the first press so Hide can close them; null until then.
    /// </summary>
    UiItemTips tips = null;
    UiHeadTips tipscard = null;

   List<PMRewardItem> mItem = new List<PMRewardItem>(); 

    public override void UpdateUi()
    {
        Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView.gameObject);
        mScrollView.ResetPosition();
        for (int i = 0; i < mItem.Count; i++)
        {
            mItem[i].UpdateTab();
        }
    }

    public void CreatList()
    {
       List<EventFpData> tempdataList = Singleton<Table<EventFpData>>.me.GetAllDataList();
       tempdataList.Sort(Utils.CompareByZhanLi1);
        
        int index = 0;
        for (int i = 0; i < tempdataList.Count; i++)
        {
            if (tempdataList[i].Type == 1)
            {
                GameObject _listItem = PanelTools.AddChild(mGrid.gameObject, paiMingRewardItem);
                // index counts only kept rows, so the third Type 1 entry sits at y -230 wherever
                // it falls in the table.
                _listItem.transform.localPosition = new Vector3(0, 0 - 115 * index, 0);
                PMRewardItem tempitem = new PMRewardItem();
                tempitem.Init(_listItem, OnItemPress);

                tempitem.UpdateRewardData(tempdataList[i]);
                mItem.Add(tempitem);
                index++;
            }
        }

     
    }

    public override void Hide()
    {
        base.Hide();
        if (tips!= null)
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
        // The pressed object must carry a BagItem; its ItemData decides which tip is shown.
        Client.Data.Item data = go.GetComponent<BagItem>().ItemData;

         tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
         tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);

        if (boolen)
        {
            // A card with count 1 gets the card tip; stacks and other items get the item tip with
            // the bag count, or 0 when the bag has none.
            if (data.IsCard&& data.count == 1)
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
            // Both tips are hidden on release, whichever one was shown.
            tips.Hide();
            tipscard.Hide();
        }
    }
}
