/*
 * Shows the labour instance loot allocation log in a recycled scroll list. Initimp caches the list
 * collider, the grid, the grid's OptimizeScroll and the row prefab taken from prefabs[1]. UpdateUi
 * scans the server messages. For each one with MsgId 186 it deserializes a LabourInsLootsLogMsg,
 * refills the shared logData list, sorts it with Utils.CompareBySeverTime and hands it to
 * OptimizeScroll, which calls ItemSet to fill each row by its index.
 */
using System;
using System.Collections.Generic;
using Common;
using Net;
using UnityEngine;
using Net.Data;
using Client.Data;

namespace UI
{
    public class UiLabourInsAllotRecordPanel : PanelBase
    {
        public override String GetResPath()
        {
            return "UiUiLabourInstanceAllotRecord" + ".prefab";
        }

        private const PanelID id = UI.PanelID.LabourInsAllotRecordPanel;
        public override PanelID GetPanelID()
        {
            return UI.PanelID.LabourInsAllotRecordPanel;
        }

        private GameObject allotItem;
        private GameObject mGrid;
        private OptimizeScroll myScoll;
        private BoxCollider ItemList;

        protected override void Initimp(List<GameObject> prefabs)
        {
            ItemList = PanelTools.Find<BoxCollider>(Root, "List");
            mGrid = PanelTools.Find(Root, "List/ScrollView/Grid");
            myScoll = mGrid.GetComponent<OptimizeScroll>();

            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            // prefabs[1] is the row prefab, so the prefab list must hold at least two entries.
            allotItem = prefabs[1];
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            //设置UI深度
            Singleton<GameUIManager>.me.SetUIPanelDepth(mGrid.transform.parent.gameObject);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        public void UpdateUi(List<MsgData> data)
        {
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].MsgId == 186)
                {
                    LabourInsLootsLogMsg msg = MsgJson.JsonDeserializeObject<LabourInsLootsLogMsg>(data[i].Data);
                    // logData is cleared and refilled in place rather than replaced, so ItemSet
                    // keeps indexing the same list that was passed to SetData.
                    DataMgr.DataManager.getLabourData().logData.Clear();
                    DataMgr.DataManager.getLabourData().logData.AddRange(msg.LootsLog);
                    DataMgr.DataManager.getLabourData().logData.Sort(Utils.CompareBySeverTime);

                    // The scroll receives the sorted list, and each row it lays out is filled
                    // through ItemSet.
                    myScoll.SetData(ItemSet, DataMgr.DataManager.getLabourData().logData, allotItem);


                    mGrid.GetComponent<UIGrid>().repositionNow = true;
                    mGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
                    // The list's BoxCollider is enabled only when there are more than 4 entries: 5
                    // entries enable it, and 4 or fewer disable it.
                    if (DataMgr.DataManager.getLabourData().logData.Count > 4)
                    {
                        ItemList.enabled = true;
                    }
                    else
                    {
                        ItemList.enabled = false;
                    }
                }
            }
        }

        private void ItemSet(GameObject arg1, int arg2, object arg3)
        {
            // arg2 is the row index into logData, so it must lie within the list that was passed
            // to SetData.
            var variable = arg1.GetComponent<UiLabourInsAllotItem>();
            variable.UpdateUI(DataMgr.DataManager.getLabourData().logData[arg2]);
        }
    }
}
