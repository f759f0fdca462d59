/*
 * Runs a collapsible quick menu that slides a content strip out from a menu button and shows red
 * dots for the hero and task entries. While the menu is closed, three summary dots sit by the menu
 * button; opening it hides them and shows the dots on the hero and task buttons instead. Each
 * toggle locks the menu until the slide tween finishes, and onFinish then tries a chain of guide
 * steps. Choosing an entry hides the panel in m_parentID and opens the hero list or task panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.Data;

namespace UI
{
    public class UIQuickMenu: PanelBase
    {
        const PanelID id = PanelID.QuickMenu;
        /// <summary>
        /// The panel hidden when an entry is chosen; it is public, so the opener sets it.
        /// </summary>
        public PanelID m_parentID;
        
        /// <summary>
        /// True from a toggle press until the slide tween's onFinished, so presses during the slide
        /// are ignored.
        /// </summary>
        bool IsLockMenu = false;
        TweenPosition m_tp;
        bool m_openStat = false;
        TweenScale m_arrow;
        GameObject m_mask;

        GameObject redPoint0_1;//主界面菜单栏红点
        GameObject redPoint0_2;//主界面菜单栏红点
        GameObject redPoint0_3;//主界面菜单栏红点
        GameObject redPoint1;//英雄按钮红点
        GameObject redPoint1_1;//英雄按钮红点
        GameObject redPoint2;//任务按钮红点
        public GameObject mMenuBtn;
        public GameObject mMenuCardBtn;
        public GameObject mMenuTaskBtn;

        //英雄碎片
        bool isRtHeroNew;
        bool isRtHeroCard;
        //任务
        bool isRtTask;
        

        public UIQuickMenu()
        {
        }

        public override string GetResPath()
        {
            return "UiQuickList.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.QuickMenu;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            mMenuBtn = PanelTools.FindChild(Root, "menu");
            UIEventListener.Get(mMenuBtn).onClick = OnMenuClick;

            m_tp = PanelTools.FindChild<TweenPosition>(Root, "content");
            // Registered once here. It fires at the end of both forward and reverse plays and
            // releases the lock.
            m_tp.onFinished.Add(new EventDelegate(onFinish));
            m_arrow = PanelTools.Find<TweenScale>(Root, "menu/JianTou");
            m_mask = PanelTools.FindChild(Root, "mask");

            redPoint0_1 = PanelTools.FindChild(Root, "RedPoint_1");
            redPoint0_2 = PanelTools.FindChild(Root, "RedPoint_2");
            redPoint0_3 = PanelTools.FindChild(Root, "RedPoint_3");
            redPoint1 = PanelTools.Find(Root, "content/YingXiongButton/RedPoint");
            redPoint1_1 = PanelTools.Find(Root, "content/YingXiongButton/RedPoint1");
            redPoint2 = PanelTools.Find(Root, "content/RenWuButton/RedPoint");

            mMenuCardBtn = PanelTools.Find(Root, "content/YingXiongButton");
            mMenuTaskBtn = PanelTools.Find(Root, "content/RenWuButton");

            UIEventListener.Get(mMenuCardBtn).onClick = OnMenuCardClick;
            UIEventListener.Get(mMenuTaskBtn).onClick = OnMenuTaskClick;


            SetVisible(false);
        }
        protected override void onShow()
        {
            base.onShow();
            RefreshRedPoint();
            // Each show resets the content position, arrow flip and mask to fixed values, in line
            // with the false m_openStat that onHide leaves.
            m_tp.transform.localPosition = new Vector3(-58, 210, 0);
            m_arrow.transform.localScale = new Vector3(1,-1,1);
            m_mask.SetActive(false);

            // Each StartGuide is tried only if the previous one returned false, so at most one of
            // these guides starts.
            if (GuideManager.me.StartGuide(GuideType.InstanceQuickMenu, null, null))
            { }
            else if (GuideManager.me.StartGuide(GuideType.QuickMenuHero2, null, null))
            { }

        }

        /// <summary>
        /// Re-queries the three data sources and sets the summary dots. If only tasks are pending,
        /// redPoint0_2 and redPoint0_1 show and redPoint0_3 stays off.
        /// </summary>
        private void RefreshRedPoint()
        {
            //红点刷新
            isRtHeroNew = Singleton<UiListHeroData>.me.CheckHeroFrag();        
            isRtHeroCard = Singleton<UiCardData>.me.CheckRedPointForMain();          
            isRtTask = DataMgr.DataManager.getQuestData().CheckRedPoint();          
            UpdateRedPoint(redPoint0_3, isRtHeroNew);           
            UpdateRedPoint(redPoint0_2, isRtTask);          
            UpdateRedPoint(redPoint0_1, isRtHeroNew || isRtHeroCard || isRtTask);
        }

        /// <summary>
        /// Uses the flags cached by the last RefreshRedPoint without re-querying. The hero button
        /// dot shows for fragments or cards; redPoint1_1 shows for fragments only.
        /// </summary>
        private void RefreshRedPointChild()
        {
            UpdateRedPoint(redPoint1, isRtHeroNew || isRtHeroCard);
            UpdateRedPoint(redPoint1_1, isRtHeroNew);
            UpdateRedPoint(redPoint2, isRtTask);
        }

        private void UpdateRedPoint(GameObject pRedObj, bool p)
        {
            pRedObj.SetActive(p);        
        }

        public void OnMenuTaskClick(GameObject go)
        {
            // The parent panel is hidden before the target panel is opened.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, m_parentID, null, true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TaskPanel, null, true);
        }

        public void OnMenuCardClick(GameObject go)
        {
            // Resets the gain data's type before the hero list opens.
            DataMgr.DataManager.getGainData().ResetType();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, m_parentID, null, true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.HeroListPanel, null, true);
        }

        public void OnMenuClick(GameObject go)
        {
            if (IsLockMenu)
                return;
            IsLockMenu = true;
            // Opening hides the summary dots and shows the child dots from cached flags. Closing
            // re-queries the data and restores the summary dots.
            if (m_openStat == false)
            {

                m_openStat = true;
                m_tp.PlayForward();
                m_arrow.PlayForward();
                redPoint0_1.SetActive(false);
                redPoint0_2.SetActive(false);
                redPoint0_3.SetActive(false);
                RefreshRedPointChild();
            }
            else
            {
                m_openStat = false;
                m_tp.PlayReverse();
                m_arrow.PlayReverse();
                RefreshRedPoint();
            }

            // The mask is active only while the menu is open.
            m_mask.SetActive(m_openStat);

        }

        void onFinish()
        {
            IsLockMenu = false;

            // The guide chain runs only after an opening slide; as in onShow, at most one guide
            // starts.
            if (m_openStat)
            {
                if (GuideManager.me.StartGuide(GuideType.QuickMenuheroBtn, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.MainHero1, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.MainTask, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.MainHero2, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.MainHero3, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.QuickMenuHeroList3, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.CardQualityup3, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.MainHero4, null, null))
                { }
                else if (GuideManager.me.StartGuide(GuideType.QuickMenuHeroList4, null, null))
                { }
            }
        }
        protected override void onHide()
        {
            // Hiding resets the open flag without replaying the tween; onShow then snaps the
            // layout back.
            m_openStat = false;
            base.onHide();

        }
    }

}
