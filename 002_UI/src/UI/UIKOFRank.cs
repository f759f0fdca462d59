/*
 * Shows the KOF leaderboard. Each time the panel is shown it copies the current mKofRanks array
 * into m_topDatas and hands it to OptimizeScroll. OptimizeScroll calls OnItemBack for every row it
 * creates, and OnItemBack attaches a KofRankitem with a 1-based rank. Dragging is turned off when
 * there are fewer than six entries.
 */
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using Common;
using Net.Data;
using DataMgr;

namespace UI
{
    public class UIKOFRank : PanelBase
    {
        private const PanelID id = PanelID.KOFRankPanel;

        private GameObject m_gPrefabItem;
        private GameObject m_gListContent;
        private UIScrollView m_gListScrollView;
        private GameObject m_item;

        private OptimizeScroll mOptimizeScroll;

        private List<KofTop> m_topDatas;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFRank.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_topDatas = new List<KofTop>();
            // The second loaded prefab is the row and the third is the hero card; each row
            // receives the hero card prefab.
            m_gPrefabItem = prefabs[1];
            m_item = prefabs[2];
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            m_gListScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            m_gListContent = PanelTools.FindChild(m_gListScrollView.gameObject, "Grid");
            mOptimizeScroll = m_gListContent.GetComponent<OptimizeScroll>();
            SetVisible(false);

        }

        private void OnBackHandle(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MainPanel, null, true);
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<GameUIManager>.me.SetUIPanelDepth(m_gListScrollView.gameObject);
            ShowList();
        }

        private void ShowList()
        {
            // Cleared first so that showing the panel again does not append duplicate entries.
            m_topDatas.Clear();
            for (int i = 0; i < DataManager.getKofData().mKofRanks.Length; i++)
            {
                m_topDatas.Add(DataManager.getKofData().mKofRanks[i]);
            }
            mOptimizeScroll.SetData<KofTop>(OnItemBack, m_topDatas, m_gPrefabItem);
            // Fewer than six entries disables the scroll view; six or more enables it.
            if (DataManager.getKofData().mKofRanks.Length < 6)
            {
                m_gListScrollView.enabled = false;
            }
            else
            {
                m_gListScrollView.enabled = true;
            }
        }

        private void OnItemBack(GameObject go, int index, object obj)
        {
            // The index passed in is converted from 0-based to a rank starting at 1, which
            // KofRankitem uses to pick the top-three badges.
            go.AddComponent<KofRankitem>().initData(obj as KofTop, index + 1, m_item, null);
            // Lets drags on a row scroll the parent list.
            go.AddComponent<UIDragScrollView>();
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            // The close button only hides this panel.
            SetVisible(false);
        }
    }
}
