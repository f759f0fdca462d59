/*
 * Builds the loot rows from LabourData.mInsChapterData each time the panel is shown and routes the
 * rows' two events. An apply goes to the server and redraws the rows on reply; a details request
 * stores the item and slot in LabourData.bootyData before opening the detail panel.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The loot of the open guild instance chapter: one row per item the chapter holds (its slot
    /// index is its place in the loot table). A row's button applies for the item, its details
    /// button lists who applied (LabourInsBootyDetail); UpdateItem redraws the rows after a
    /// change.
    /// </summary>
    public class UiLabourInsBooty : PanelBase
    {
        const PanelID id = PanelID.LabourInsBooty;

        /// <summary>
        /// Rows are this far apart, top to bottom.
        /// </summary>
        const float ROW_HEIGHT = 110f;

        GameObject mItemPrefab;
        GameObject mGrid;
        List<UiLabourInsBootyItem> mItems = new List<UiLabourInsBootyItem>();

        public override string GetResPath()
        {
            return "UiLabourInstanceBooty.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsBooty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mItemPrefab = prefabs[1];
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            mGrid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
        }

        protected override void onShow()
        {
            base.onShow();
            BuildItems();
        }

        void BuildItems()
        {
            // Old rows are destroyed first, so a chapter with no loot table leaves the list empty
            // rather than stale.
            for (int i = 0; i < mItems.Count; i++)
            {
                Object.Destroy(mItems[i].gameObject);
            }
            mItems.Clear();
            Net.Data.LabourInstanceChapter data = DataManager.getLabourData().mInsChapterData;
            if (data == null || data.LootsTable == null)
            {
                return;
            }
            int index = 0;
            // Rows follow the table's enumeration order; the key becomes the row's item id and the
            // running count its slot index, so the third row gets index 2 and y = -220.
            foreach (KeyValuePair<int, int> loot in data.LootsTable)
            {
                GameObject go = PanelTools.AddChild(mGrid, mItemPrefab);
                go.transform.localPosition = new Vector3(0f, -index * ROW_HEIGHT, 0f);
                UiLabourInsBootyItem item = go.GetComponent<UiLabourInsBootyItem>();
                item.id = loot.Key;
                item.index = index;
                // Handlers are added to fresh rows only; rows from an earlier build are destroyed
                // along with theirs.
                item.SendMsg += OnApply;
                item.ShowXiangQing += OnShowDetail;
                item.UpdateUI();
                mItems.Add(item);
                index++;
            }
        }

        public void UpdateItem()
        {
            // A hidden panel skips the redraw; onShow rebuilds the rows anyway.
            if (!IsVisible())
            {
                return;
            }
            for (int i = 0; i < mItems.Count; i++)
            {
                mItems[i].UpdateUI();
            }
        }

        void OnApply(int index)
        {
            // The chapter is sent as mOpenId minus 300, with the slot index of the pressed row.
            DataManager.getLabourData().SendLabourLootSorder(OnApplyBack, DataManager.getLabourData().mOpenId - 300, index);
        }

        void OnApplyBack(List<Net.MsgData> data)
        {
            UpdateItem();
        }

        void OnShowDetail(int itemId, int index)
        {
            // The switch below passes null, so the item id and slot are stored in bootyData before
            // the detail panel opens.
            DataManager.getLabourData().bootyData.id = itemId;
            DataManager.getLabourData().bootyData.index = index;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBootyDetail, null, true);
        }
    }
}
