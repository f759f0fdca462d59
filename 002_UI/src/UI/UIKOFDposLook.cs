/*
 * Lists every KOF grade row from the KofReward table in a scroll grid, one prefab copy per row,
 * and marks the row whose Id equals the player's current grade. Each show destroys the copies from
 * the last show and builds them again, so the list follows the table and the player's grade at
 * that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using DataMgr;

namespace UI
{
    /// <summary>
    /// 段位查看: the KOF grades (KofReward rows) with their points and daily rewards, the player's own grade marked;
    /// opened by the KOF screen's grade button (UIKOFMain.OnRewardPreviewHandle).
    /// </summary>
    public class UIKOFDposLook : PanelBase
    {
        const PanelID id = PanelID.KOFDposLookPanel;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFDposLook.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.KOFDposLookPanel;
        }

        GameObject m_gPrefabItem;
        GameObject m_gGrid;
        List<GameObject> m_Items = new List<GameObject>();

        protected override void Initimp(List<GameObject> prefabs)
        {
            // prefabs[1] is the row template, so Initimp needs at least two prefabs here.
            m_gPrefabItem = prefabs[1];
            m_gGrid = PanelTools.Find(Root, "ScrollView/Grid");
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Rows from the last show are destroyed first so repeated shows don't stack duplicates
            // in the grid.
            PanelTools.DestroyGameObject(m_Items);
            m_Items.Clear();
            List<KofRewardData> grades = Singleton<Table<KofRewardData>>.me.GetAllDataList();
            for (int i = 0; i < grades.Count; i++)
            {
                GameObject item = PanelTools.AddChild(m_gGrid, m_gPrefabItem);
                item.name = "grade" + grades[i].Id;
                m_Items.Add(item);
                PanelTools.Find<UILabel>(item, "DuanWei").text = grades[i].GradeName;
                // The point range is shown as bottom-top; for example, PointBottom 1000 and
                // PointTop 1499 give "1000-1499".
                PanelTools.Find<UILabel>(item, "JiFen").text = grades[i].PointBottom + "-" + grades[i].PointTop;
                PanelTools.Find<UILabel>(item, "ZuanShi").text = grades[i].DailyDiamond.ToString();
                PanelTools.Find<UILabel>(item, "JinBi").text = grades[i].DailyCoin.ToString();
                PanelTools.Find<UISprite>(item, "icon").spriteName = "KOF/" + grades[i].GradeIcon;
                // Only the row whose Id equals Top.DPos shows the current marker; if no row
                // matches, none is marked.
                PanelTools.Find(item, "DangQian").SetActive(grades[i].Id == DataManager.getKofData().GetKofData.Top.DPos);
            }
            // The grid lays out the new children on its next update.
            m_gGrid.GetComponent<UIGrid>().repositionNow = true;
        }
    }
}
