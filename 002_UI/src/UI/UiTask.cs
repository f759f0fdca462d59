/*
 * Task list panel with two tabs: 0 for daily quests (RiChangButton) and 1 for main quests
 * (ZhuXianButton), kept in m_questType. On show, CheckMQuestType picks the tab from team level and
 * red-point state, and OnCheckQuesetType highlights it. updateTaskList then filters the quest
 * data, rebuilds one item per quest, toggles scrolling and refreshes both red points. Finally it
 * springs the list to its origin and starts the task guide. Below team level 10, OnTabClick only
 * accepts the main tab.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.Data;
using DataMgr;
namespace UI
{
    public class UiTask : PanelBase
    {
        private enum Icontype
        {
            icon1,
            icon2
        }
        const PanelID id = PanelID.TaskPanel;
        public TaskItemdata taskItemdata;
        public GameObject TaskItem;//预设
        UIScrollView scrollView;
        public GameObject grid;
        List<GameObject> ItemArr;//遍历时创建的物体
        GameObject suo;//控制哪个界面没有开的小锁
        public int m_questType;//获取主线或日常
        private GameObject m_AllGetBtn;
        public GameObject m_closeBtnGuide;
        private GameObject RiChangRedP;
        private GameObject ZhuXianRedP;
        /// <summary>
        /// The array index equals TaskTabBtn.id: 0 is daily and 1 is main.
        /// </summary>
        TaskTabBtn[] mBtnList = new TaskTabBtn[2];
        
        public override string GetResPath()
        {
            return "UiTask.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.TaskPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // Needs at least two loaded prefabs, since the item template is the second one.
            TaskItem = prefabs[1];
            ItemArr = new List<GameObject>();
            // The same back button is stored both as the base close button and as the public
            // m_closeBtnGuide.
            m_closeBtnGuide = m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            grid = PanelTools.Find(Root, "ScrollView_zhangjieSelect/ScrollView/Grid");
            scrollView = PanelTools.Find<UIScrollView>(Root, "ScrollView_zhangjieSelect/ScrollView");
            // TaskTabBtn is attached at runtime, and each component looks up its own selected and
            // unselected children.
            mBtnList[0] = PanelTools.Find(Root, "RiChangButton").AddComponent<TaskTabBtn>();
            mBtnList[1] = PanelTools.Find(Root, "ZhuXianButton").AddComponent<TaskTabBtn>();
            m_AllGetBtn = PanelTools.Find(Root, "YiJianLingQu");
            UIEventListener.Get(m_AllGetBtn).onClick = OnAllGetBtnHandle;
            m_AllGetBtn.SetActive(false);
            RiChangRedP = PanelTools.Find(Root, "RiChangButton/RedPoint");
            ZhuXianRedP = PanelTools.Find(Root, "ZhuXianButton/RedPoint");
            suo = PanelTools.Find(Root, "RiChangButton/Suo");
            // Ids match the array slots, which OnCheckQuesetType and OnTabClick compare against.
            for (int i = 0; i < 2; i++)
            {
                mBtnList[i].id = i;
                UIEventListener.Get(mBtnList[i].gameObject).onClick = OnTabClick;
            }
            SetVisible(false);
        }

        /// <summary>
        /// 一键领取按钮
        /// </summary>
        /// <param name="go"></param>
        void OnAllGetBtnHandle(GameObject go)
        {
            // Players below VIP 3 get localized tip Name977 instead of a claim. VIP 3 and above
            // call GetAllReward.
            if (Singleton<UserData>.me.player.Vip<3)
            {
                string prompt = Singleton<StringManager>.me.GetById(StringIndex.Name977);
                GameData.Ins.ShowTips(prompt, 2);
            }
            else
            {
                DataManager.getQuestData().GetAllReward();
            }
        }
        private void OnTabClick(GameObject go)
        {
            var taskTabBtn = go.GetComponent<TaskTabBtn>();
            // At team level 10 or more either tab can be chosen. The clicked one is highlighted,
            // the other cleared, and the list rebuilt.
            if (Singleton<UserData>.me.player.TeamLevel >= 10)
            {
                for (int i = 0; i < 2; i++)
                {
                    if (mBtnList[i].id == taskTabBtn.id)
                    {
                        mBtnList[i].SetSate(true);
                    }
                    else
                    {
                        mBtnList[i].SetSate(false);
                    }
                }

                m_questType = taskTabBtn.id;
                updateTaskList();
            }
            else
            {
                // Below level 10 only the main tab, matched by GameObject name, does anything, so
                // daily clicks are ignored.
                if (go.name == "ZhuXianButton")
                {
                    if (mBtnList[1].id == taskTabBtn.id)
                    {
                        mBtnList[1].SetSate(true);
                    }
                    else
                    {
                        mBtnList[1].SetSate(false);
                    }
                    m_questType = taskTabBtn.id;
                    updateTaskList();
                }
            }
        }

        protected override void onShow()
        {
            base.onShow();
           
            // Increments the depth counter before GameUIManager sets the scroll view's panel
            // depth.
            mDepthCount++;
           Singleton<GameUIManager>.me.SetUIPanelDepth(scrollView.gameObject);
            CheckMQuestType();
            OnCheckQuesetType(m_questType);
            updateTaskList();
        }

        /// <summary>
        /// 检查主线或日常
        /// </summary>
        /// <returns></returns>
        int CheckMQuestType()
        {
            if (Singleton<UserData>.me.player.TeamLevel >= 10)
            {
                suo.SetActive(false);
                bool isRiChangRed= DataManager.getQuestData().CheckRiChangRedP();
                bool isZhuXianRed= DataManager.getQuestData().CheckZhuXianRedP();
                bool isDaliyNULL= DataManager.getQuestData().isDaliyNull();
                // && binds before || and ?:, so this reads (main red and not daily red) or daily
                // empty → 1. For example, both red gives 0, only main red gives 1, and an empty
                // daily list gives 1 whatever the red points are.
                m_questType = isZhuXianRed && !isRiChangRed || isDaliyNULL ? 1 : 0;
            }
            else
            {
                // Below level 10 the lock on the daily tab is shown and the main tab is forced.
                suo.SetActive(true);
                m_questType = 1;
            }
            return m_questType;
        }
        /// <summary>
        /// 选中页签
        /// </summary>
        /// <param name="index"></param>
        public void OnCheckQuesetType(int index) 
        {
            for (int i = 0; i < 2; i++)
            {
                if (mBtnList[i].id == index)
                {
                    mBtnList[i].SetSate(true);
                }
                else
                {
                    mBtnList[i].SetSate(false);
                }
            }
            // Only the highlight and the type change here. The list itself is rebuilt by
            // updateTaskList.
            m_questType = index;
        }

        /// <summary>
        /// 红点刷新
        /// </summary>
        public void RefreshRedPoint()
        {
            UpdateRedPoint(RiChangRedP, DataManager.getQuestData().CheckRiChangRedP());
            UpdateRedPoint(ZhuXianRedP, DataManager.getQuestData().CheckZhuXianRedP());           
        }

        void UpdateRedPoint(GameObject pRedObj, bool p)
        {
            pRedObj.SetActive(p);
        }


        public void updateTaskList()
        {
            m_AllGetBtn.SetActive(Singleton<UserData>.me.player.Vip >= 2 ? false : false);
            if (m_questType == 0)
            {
                // The filter is set before CheckTaskState, and listArea.quests is read only after
                // both.
                DataManager.getQuestData().SetFilter(UiQuestData.ListArea.Filter.DailyQuest);
                DataManager.getQuestData().CheckTaskState();
            }
            else
            {
                DataManager.getQuestData().SetFilter(UiQuestData.ListArea.Filter.CommonQuest);//主线任务 任务过滤显示
                DataManager.getQuestData().CheckTaskState();//主线任务 任务过滤显示
            }
            // Removes the previous tab's items before building new ones.
            ClearItems();
            for (int i = 0; i < DataManager.getQuestData().listArea.quests.Count; i++)
            {
                Quest q = DataManager.getQuestData().listArea.quests[i];//因为循环的缘故 所以只能来个中间变量接收
                GameObject gotask = PanelTools.AddChild(grid, TaskItem);
                // Items are stacked 150 units apart going down, so the third item (i = 2) sits at
                // y −300.
                gotask.transform.localPosition = new Vector3(0, -150 * i, 0);
                gotask.SetActive(true);
                gotask.name = "item" + i;
                ItemArr.Add(gotask);
                taskItemdata = gotask.GetComponent<TaskItemdata>();
                // TaskId is the value getFixTaskItem matches on.
                taskItemdata.TaskId = q.data.Id;// 相当于纪录下预设里的一个
                taskItemdata.mTaskData = q.data;
                taskItemdata.init(q);//这里才是真正的赋的数据  按钮，图标等等
            }

            // Scrolling is enabled only with more than three quests. Three or fewer keep the list
            // fixed.
            if (DataManager.getQuestData().listArea.quests.Count > 3)
            {
                scrollView.enabled = true;
            }
            else
            {
                scrollView.enabled = false;
            }
            RefreshRedPoint();
            UpdateTaskListPos();
        }
        /// <summary>
        /// Returns the first built item whose TaskId equals id, or null when none matches or no
        /// items exist.
        /// </summary>
        public GameObject getFixTaskItem(int id)
        {
            for (int i = 0; i < ItemArr.Count; i++)
            {
                if (ItemArr[i].GetComponent<TaskItemdata>().TaskId == id)
                {
                    return ItemArr[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 修正任务列表 归位
        /// </summary>
        void UpdateTaskListPos()
        {
            // Springs the scroll view back to its local origin at strength 8. Its finish callback
            // starts the task guide, so the guide begins after the movement ends.
            SpringPanel sp = SpringPanel.Begin(scrollView.gameObject, new Vector3(0, 0, 0), 8);
            sp.onFinished = OnGuideHandle;
        }
        void OnGuideHandle()
        {
            Singleton<GuideManager>.me.StartGuide(GuideType.Task);
        }

        /// <summary>
        /// 清除item
        /// </summary>
        void ClearItems()
        {
            for (int i = 0; i < ItemArr.Count; i++)
            {
                GameObject go = ItemArr[i];
                // Unity destroys these at the end of the frame, while ItemArr is emptied right
                // away.
                Destroy(go);
            }
            ItemArr.Clear();
        }

        public void CloseViewByGuide()
        {
            // Passes null as the clicked object, so the base close handler must not depend on it.
            OnCloseBtnClick(null);
        }
    }
}
