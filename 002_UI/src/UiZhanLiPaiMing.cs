/*
 * Binds the ranking list to OptimizeScroll, which calls OnItemBack to fill each row it shows.
 */
using Common;
using UI;
using UnityEngine;
using DataMgr;
using Net.Data;
using Client.Data;

/// <summary>
/// 战力比拼  排名
/// </summary>
public class UiZhanLiPaiMing : UiCommon 
{
    public OptimizeScroll mScroll;
    public UIScrollView mScrollView;
    public UIGrid mGrid;
    public GameObject ItemPrefab;

    public override void UpdateUi()
    {
        Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView.gameObject);
        mScroll.SetData<EventFp>(OnItemBack, DataManager.getNewActivityData().zhanLiData, ItemPrefab);
        mScrollView.ResetPosition();
        mGrid.Reposition();
    }

    void OnItemBack(GameObject go, int index, object obj)
    {
        PaiMingItem item = go.GetComponent<PaiMingItem>();
        // Ranks are 1-based: data index 0 is shown as rank 1, so indexes 0 to 2 get the medals in
        // PaiMingItem.
        item.UpdateUi(DataManager.getNewActivityData().zhanLiData[index], (index + 1));
    }
}
