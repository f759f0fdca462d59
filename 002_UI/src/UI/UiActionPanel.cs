/*
 * Activity menu panel. Each time it is shown, it rebuilds one tab per entry of the activity data's
 * activityPanels, skipping main-panel activities, and places the tabs 150 apart. When there are
 * more than five tabs, two arrow buttons page the clipped scroll view in steps of 145. SetTag can
 * jump the view straight to a given activity. Clicking a tab opens that activity's own panel
 * through the data manager. Red-point and state refreshes are passed on to the tab components, and
 * hiding the panel refreshes the main panel's red points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using Client;
using DataMgr;
namespace UI
{
    public class UiActionPanel : PanelBase
    {
        public const PanelID id = PanelID.ActionPanel;
        private GameObject activityItem;
        private UIGrid mGrid;
        private GameObject ScrollObj;
        private GameObject jianTouRight;
        private GameObject jianTouLeft;
        
        /// <summary>
        /// Tab components in build order, used for red-point and state refreshes; cleared on each
        /// rebuild.
        /// </summary>
        private List<SingleActivityData> mTabItems = new List<SingleActivityData>();

        private UIPanel ScrollPanel;
        /// <summary>
        /// Number of tabs actually built by the last UpdateList.
        /// </summary>
        private int acItemNum;
        /// <summary>
        /// Horizontal step per arrow click and per tab when computing scroll limits.
        /// </summary>
        private  float moveDic = 145;
        /// <summary>
        /// Number of tabs that fit in view; below or at this count the arrows are hidden and
        /// scrolling is skipped.
        /// </summary>
        private int minNum = 5;

        public override PanelID GetPanelID()
        {
            return PanelID.ActionPanel;
        }

        public override string GetResPath()
        {
            return "UiOperateMain.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            
            // prefabs[1] is the template cloned for each tab.
            activityItem = prefabs[1];
            mGrid = PanelTools.Find<UIGrid>(Root,"ScrollView/ScrollViewBody/Grid");
            ScrollObj = PanelTools.Find(Root,"ScrollView/ScrollViewBody");
            jianTouRight = PanelTools.Find(Root,"ButtonXia/Background (1)");
            jianTouLeft = PanelTools.Find(Root, "ButtonXia/Background");
            UIEventListener.Get(jianTouRight).onClick = OnJianTouClick;
            UIEventListener.Get(jianTouLeft).onClick = OnJianTouClick;
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            SetVisible(false);
            // When onDragFinished is already set on entry, the method returns here, so ScrollPanel
            // is assigned only when it was null. The arrow handler and SetTag both depend on
            // ScrollPanel.
            if (ScrollObj.GetComponent<UIScrollView>().onDragFinished != null)
            {
                return;
            }
            ScrollObj.GetComponent<UIScrollView>().onDragFinished += delegate()
            {
            };
            ScrollPanel = ScrollObj.GetComponent<UIPanel>();
        }

        /// <summary>
        /// The button whose name contains "1" scrolls forward (dic = 1) and the other one scrolls
        /// back.
        /// </summary>
        private void OnJianTouClick(GameObject go)
        {
            if (acItemNum <= minNum) return;
            int dic=1;
            if (!go.name.Contains("1"))
            {
                dic = -1;
            }
            //左右两个移动控制范围
            float scrollMoveRange = ( acItemNum-minNum )* moveDic;
            // The content and the clip window move by opposite amounts, so the clip stays over the
            // same screen area while the tabs slide.
            ScrollObj.transform.localPosition -=new Vector3(moveDic,0,0)*dic;
            ScrollPanel.clipOffset += new Vector2(moveDic, 0f)*dic;
            // Clamps at either end; both stops keep position.x and clipOffset.x summing to zero.
            if (ScrollObj.transform.localPosition.x >= -11)
            {
                ScrollObj.transform.localPosition = new Vector3(-11, ScrollObj.transform.localPosition.y, 0);
                ScrollPanel.clipOffset = new Vector3(11, 0);
            }
            if (ScrollObj.transform.localPosition.x <= -11 - scrollMoveRange)
            {
                ScrollObj.transform.localPosition = new Vector3(-11 - scrollMoveRange, ScrollObj.transform.localPosition.y, 0);
                ScrollPanel.clipOffset = new Vector3(11 + scrollMoveRange, 0);
            }
        }

        /// <summary>
        /// Scrolls so that the tab for type sits at the right edge of the five visible tabs.
        /// </summary>
        public void SetTag( ActivityType type )
        {
            int showcount = 0; 
            // showcount is the 1-based position of type among all activityPanels entries,
            // including main-panel ones that UpdateList skips; if type is absent, it is the total
            // count.
            foreach (var item in DataManager.getNewActivityData().activityPanels)
            {
                showcount++;
                if (item.Key == type)
                {
                    break;
                }
            }
              if (showcount <= minNum) return;
              // Example: type in 7th place gives (7-5)*145 = 290, so x becomes -301 and clipOffset
              // 301. At 5 or fewer, the view is left where it was.
              float scrollMoveRange = ( showcount-minNum )* moveDic;
              ScrollObj.transform.localPosition = new Vector3(-11- Mathf.Abs(scrollMoveRange), 0, 0);
              ScrollPanel.clipOffset = new Vector2(11+ scrollMoveRange, 0f);
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateList();
        }


        /// <summary>
        /// Rebuilds all tabs from the current activity data and resets the scroll view to its
        /// start.
        /// </summary>
        public void UpdateList()
        {
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(ScrollObj);
            PanelTools.DestroyGameObject(mGrid.gameObject);
            mTabItems.Clear();
            
            ScrollObj.GetComponent<UIScrollView>().ResetPosition();
            int index = 0;
            //----------------------------不显示七天活动重开----------------
            if (DataManager.getNewActivityData().CheckMainBtnShow())
            {
                // This removes SevenBags from the shared activityPanels collection itself, so
                // every later reader of that collection no longer sees it either.
                DataManager.getNewActivityData().activityPanels.Remove(ActivityType.SevenBags);
            }


            foreach (var item in DataManager.getNewActivityData().activityPanels)
            {
                // Main-panel activities get no tab here and do not advance index, so tab slots
                // stay contiguous.
                if (DataManager.getNewActivityData().IsMainPanelActivity(item.Key))
                {
                    continue;
                }
                GameObject activeItem = PanelTools.AddChild(mGrid.gameObject, activityItem);
                // Tab x runs -300, -150, 0, 150, 300, and so on for index 0, 1, 2, 3, 4.
                activeItem.transform.localPosition = new Vector3(-300 + 150 * index, 0, 0);
                SingleActivityData itemData = activeItem.GetComponent<SingleActivityData>();
                // The tab stores the activity type as an int; OnItemHandle casts it back.
                itemData.id = (int)item.Key;
                mTabItems.Add(itemData);
                UIEventListener.Get(activeItem).onClick = OnItemHandle;
                index++;
            }
            // Drives both the arrow visibility and the scroll limit in OnJianTouClick.
            acItemNum = index;
            jianTouRight.SetActive(index>minNum?true:false);
            jianTouLeft.SetActive(index>minNum?true:false);
        }

        void OnItemHandle(GameObject go)
        {
            DataManager.getNewActivityData().OpenSingleActivityPanel((ActivityType)go.GetComponent<SingleActivityData>().id);
        }
        
        public void UpdateTabState()
        {
            for (int i = 0; i < mTabItems.Count; i++)
                mTabItems[i].ShowState();

        }
        /// <summary>
        /// Only hides the panel; it skips the base close-button handling that OnCloseBtnClick runs.
        /// </summary>
        public void Close()
        {
          
          
            SetVisible(false);

        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Also hides the single-activity panel that the activity data records as currently
            // shown.
            PanelManage.me.getPanelById(DataManager.getNewActivityData().nowShow).SetVisible(false);
        }

        protected override void onHide()
        {
            base.onHide();
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).RefreshRedPoint();
        }

        /// <summary>
        /// Refreshes only the first tab whose id matches; does nothing if no tab matches.
        /// </summary>
        public void UpdateSingleRedPoint( ActivityType eventid )
        {
            
            for (int i = 0; i < mTabItems.Count; i++)
            {
                if (mTabItems[i].id == (int)eventid)
                {
                    mTabItems[i].UpdateRedPoint();
                    break;
                }
            }
        }

       
    }
}
