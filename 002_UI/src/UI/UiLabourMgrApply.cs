using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild's applications, one row per player asking to join (head, team level, name and
    /// VIP level) with buttons to let the player in or to turn the application down; the guild
    /// data redraws it when an answer comes back.
    /// </summary>
    public class UiLabourMgrApply : PanelBase
    {
        const PanelID id = PanelID.LabourMgrApplyPanel;

        /// <summary>
        /// Rows are this far apart, top to bottom.
        /// </summary>
        const float ROW_HEIGHT = 90f;

        GameObject mItemPrefab;
        GameObject mGrid;
        List<GameObject> mItems = new List<GameObject>();

        public override string GetResPath()
        {
            return "UiLabourMgrApply.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMgrApplyPanel;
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
            UpdateUiFromLabour();
        }

        public void UpdateUiFromLabour()
        {
            if (!IsVisible())
            {
                return;
            }
            PanelTools.DestroyGameObject(mItems);
            mItems.Clear();
            Dictionary<int, Net.Data.LabourApplyer> applyers = UserData.me.player.Labour.Applyers;
            if (applyers == null)
            {
                return;
            }
            int index = 0;
            foreach (KeyValuePair<int, Net.Data.LabourApplyer> pair in applyers)
            {
                GameObject go = PanelTools.AddChild(mGrid, mItemPrefab);
                go.transform.localPosition = new Vector3(0f, -index * ROW_HEIGHT, 0f);
                LabourMgrApplyItem item = go.GetComponent<LabourMgrApplyItem>();
                item.id = pair.Key;
                item.IconSp.spriteName = UserData.me.GetHeadPort(pair.Value.HeadPort);
                item.Lv.text = pair.Value.TeamLevel.ToString();
                item.ItemName.text = pair.Value.Nick;
                item.Vip.text = pair.Value.Vip.ToString();
                int pid = pair.Key;
                UIEventListener.Get(item.AgreeBtn.gameObject).onClick = delegate(GameObject btn) { DataManager.getLabourData().GetLabourAddMsg(pid); };
                UIEventListener.Get(item.HulueBtn.gameObject).onClick = delegate(GameObject btn) { DataManager.getLabourData().GetLabourRefuse(pid); };
                mItems.Add(go);
                index++;
            }
        }
    }
}
