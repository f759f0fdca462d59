/*
 * Panel that lists the heads the player may use and changes the team head when one is tapped. Each
 * show rebuilds the grid from GetCanUseHeadList, destroying the earlier entries first. Each entry
 * gets a HeadTeamItem that sets its sprite and passes its head id to OnClick, which calls
 * ChangeHead. The panel stays open after a choice until ButtonBack is tapped.
 */
using System.Collections.Generic;
using Common;
using UI;
using UnityEngine;
using Client.Data;
using DataMgr;
using Client;

namespace UI
{
    public class UiModifyIcon : PanelBase
    {
        const PanelID id = PanelID.TeamNameHeadPanel;

        /// <summary>
        /// ScrolleView下的Panle，计算size；
        /// </summary>
        private GameObject mItemGridItem;
        private GameObject mItem;
        private GameObject mScrollView;
        private List<GameObject> mGameObjectList;

        public override string GetResPath()
        {
            return "UiModifyIcon.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.TeamNameHeadPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mGameObjectList = new List<GameObject>();
            // prefabs[1] is the entry template, so the panel needs at least two prefabs.
            mItem = prefabs[1];
            m_clostBtn = PanelTools.FindChild(Root, "ButtonBack");
            mScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");
            mItemGridItem = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mScrollView);
            CreateList();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        /// <summary>
        /// 创建list列表
        /// </summary>
        private void CreateList()
        {
            // Destroying the earlier objects and clearing the list stops each show from stacking a
            // second copy of the grid.
            PanelTools.DestroyGameObject(mGameObjectList);
            mGameObjectList.Clear();
            List<HeadListData> headList = DataMgr.DataManager.getTeamInfoData().GetCanUseHeadList();
            for (int i = 0; i < headList.Count; i++)
            {
                GameObject obj = PanelTools.AddChild(mItemGridItem, mItem);
                mGameObjectList.Add(obj);
                // Lays entries in four columns 120 units apart, with rows going down. For example,
                // i = 5 is placed at (120, -120).
                obj.transform.localPosition = new Vector3((i%4)*120, -(i / 4) * 120, 0);
                // The HeadTeamItem is not stored; the click delegate on the object's
                // UIEventListener keeps it alive.
                new HeadTeamItem(obj, headList[i], OnClick);
            }
        }

        private void OnClick(int id)
        {
            DataMgr.DataManager.getTeamInfoData().ChangeHead(id);
        }

        /// <summary>
        /// Binds one grid object to one head: it shows datas.icon on the "TouXiang" sprite and
        /// reports datas.id when tapped.
        /// </summary>
        private class HeadTeamItem
        {
            public delegate void OnDelegateHandle(int id);
            public OnDelegateHandle OnClick;
            private int mId;
            public HeadTeamItem(GameObject go, HeadListData datas, OnDelegateHandle onClick)
            {
                OnClick = onClick;
                this.mId = datas.id;
                UIEventListener.Get(go).onClick = OnClickHandle;
                PanelTools.Find<UISprite>(go, "TouXiang").spriteName = datas.icon;
            }
            private void OnClickHandle(GameObject go)
            {
                OnClick(mId);
            }
        }
    }


}
