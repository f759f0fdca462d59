/*
 * Rebuilds the member rows from LabourData whenever the panel is shown, after asking LabourData to
 * refresh LabourMemList, and fills each row's widgets directly from one LabourMember. Last-online
 * text is worked out here from the server clock, and the rank number is turned into a string-table
 * entry by ProfessionName.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The guild master's member list: one row per member, highest rank first (head, team
    /// level, name, rank, and online or how long ago the member was last on).
    /// </summary>
    public class UiLabourMember : PanelBase
    {
        const PanelID id = PanelID.LabourMgrMemberPanel;

        /// <summary>
        /// Rows are this far apart, top to bottom.
        /// </summary>
        const float ROW_HEIGHT = 90f;

        GameObject mItemPrefab;
        GameObject mGrid;
        List<GameObject> mItems = new List<GameObject>();

        public override string GetResPath()
        {
            return "UiLabourMember.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourMgrMemberPanel;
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
            // A hidden panel is left alone; onShow calls this again, so nothing is lost.
            if (!IsVisible())
            {
                return;
            }
            // Old rows go first, so a list that has shrunk leaves no extra rows.
            PanelTools.DestroyGameObject(mItems);
            mItems.Clear();
            // UpdateLabourMemList runs before LabourMemList is read, so the rows show the
            // refreshed list.
            DataManager.getLabourData().UpdateLabourMemList();
            List<Net.Data.LabourMember> members = DataManager.getLabourData().LabourMemList;
            for (int i = 0; i < members.Count; i++)
            {
                Net.Data.LabourMember member = members[i];
                GameObject go = PanelTools.AddChild(mGrid, mItemPrefab);
                // Rows step down 90 units each: the fourth member (i = 3) sits at y = -270.
                go.transform.localPosition = new Vector3(0f, -i * ROW_HEIGHT, 0f);
                LabourMemberItem item = go.GetComponent<LabourMemberItem>();
                item.Pid = member.Pid;
                item.time = member.LastOnlineTime;
                item.isOnline = member.OnlineState;
                item.IconSp.spriteName = UserData.me.GetHeadPort(member.HeadPort);
                item.Lv.text = member.TeamLevel.ToString();
                item.ItemName.text = member.Nick;
                item.Zhiwu.text = Singleton<StringManager>.me.GetById(ProfessionName(member.Profession));
                // Only OnlineState 1 counts as online; any other value shows the time since
                // LastOnlineTime.
                if (member.OnlineState == 1)
                {
                    item.TimeLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name32);
                }
                else
                {
                    // A last-online time ahead of the server clock gives a negative gap, which is
                    // shown as 0: serverTime 1000 and LastOnlineTime 1300 give -300, drawn as 0.
                    long ago = Singleton<ServerTime>.me.serverTime - member.LastOnlineTime;
                    item.TimeLabel.text = Utils.GetTimeDiffFormatString(ago > 0 ? ago : 0);
                }
                mItems.Add(go);
            }
        }

        /// <summary>
        /// The rank's name: member, manager, master.
        /// </summary>
        static StringIndex ProfessionName(byte profession)
        {
            // Ranks 1 and 2 have their own strings; 0 and every other value fall back to Name28.
            switch (profession)
            {
                case 1:
                    return StringIndex.Name29;
                case 2:
                    return StringIndex.Name30;
                default:
                    return StringIndex.Name28;
            }
        }
    }
}
