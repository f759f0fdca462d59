/*
 * Plays the opening story as a series of title segments, then hands off to the text panel and
 * loading. Initimp instantiates five StartTitle prefabs under Root and keeps their TitlePartCtrl
 * components in order. onShow resets to the first segment, and update drives the current segment
 * each frame, moving on when it reports IsEnd. After the last segment, or when the next button is
 * pressed, ProcessEnd hides this panel, shows FakeTextPanel alone and starts the loading panel
 * once that story finishes.
 */
using Client;
using UnityEngine;
using Client.Data;
using DataMgr;
using System.Collections.Generic;

namespace UI
{
    public class UiTitles : PanelBase
    {
        private const PanelID id = PanelID.StartTitles;

        //剧情显示状态
        private bool m_bStartShow = false;
        //剧情结束
        private bool m_bEndShow = false;
        /// <summary>
        /// Segments in playing order. A prefab without a TitlePartCtrl is still added under Root
        /// but is left out of this list, so it never plays.
        /// </summary>
        private List<TitlePartCtrl> m_listTitleCtrls = new List<TitlePartCtrl>();
        /// <summary>
        /// Index of the playing segment; it equals the list count once every segment has ended.
        /// </summary>
        private int m_curTitleIndex = 0;

        public UiTitles()
        {
        }
        public override string GetResPath()
        {
            return "UiTitles.prefab";
        }
        public override PanelID GetPanelID()
        {
            return id;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            SetVisible(false);
            m_listTitleCtrls.Clear();
            ProcessStartTitleObject("StartTitle01");
            ProcessStartTitleObject("StartTitle02");
            ProcessStartTitleObject("StartTitle03");
            ProcessStartTitleObject("StartTitle04");
            ProcessStartTitleObject("StartTitle05");
        }
        protected override void onShow()
        {
            base.onShow();
            m_bStartShow = true;
            m_bEndShow = false;
            // Every show restarts from the first segment and activates and initialises it.
            m_curTitleIndex = 0;
            InitCurTitleCtrl();
            AudioManager.me.Play("Audios/battle/battle3", AudioManager.ChannelName.BgMusic, true, false);
            // The next button skips all remaining segments and goes straight to the end, not to
            // the following segment.
            UIEventListener.Get(PanelTools.Find(Root, "AnchorBottomRight/btnNext")).onClick = OnClickHandle; ;
        }
        public override void update()
        {
            // Nothing advances before onShow, or after ProcessEnd has set the end flag, so update
            // cannot reach ProcessEnd a second time.
            if (m_bStartShow == false || m_bEndShow == true)
                return;
            ProcessTitleUpdate();


         }
        /// <summary>
        /// 剧情开始处理
        /// </summary>
        private void ProcessStartTitleObject(string strTitle)
        {


        // Loaded by name from Resources under UIPrefab/StartTitles. The instance is parented to
        // Root and kept inactive until its turn.
        GameObject star = Resources.Load<GameObject>("UIPrefab/StartTitles/" + strTitle);
            GameObject objStartTitle = GameObject.Instantiate(star) as GameObject;
        if (objStartTitle != null)
        {
             PanelTools.AddChildGameObject(Root, objStartTitle);
            TitlePartCtrl ctrl = objStartTitle.GetComponent<TitlePartCtrl>();
            if (ctrl != null)
            {
                m_listTitleCtrls.Add(ctrl);
            }
            objStartTitle.SetActive(false);
        }
        else
        {
            Debuger.LogWarning("ProcessStartTitleObject:objStartTitle == null");
        }
    }
        private void ProcessTitleUpdate()
        {
            TitlePartCtrl currCtrl = m_listTitleCtrls[m_curTitleIndex];
            // The active segment gets this frame's delta time. When it ends it is deactivated and
            // the next one started, so only one segment is active at a time.
            currCtrl.OnUpdate(Time.deltaTime);
            if (currCtrl.IsEnd() == true)
            {
                //进入下段剧情显示
                m_curTitleIndex++;
                currCtrl.gameObject.SetActive(false);
                InitCurTitleCtrl();
            }
        }
        private void InitCurTitleCtrl()
        {
            // Past the last segment there is nothing to start, so the sequence ends; with an empty
            // list this happens at once on show.
            if (m_curTitleIndex >= m_listTitleCtrls.Count)
            {
                ProcessEnd();
                return;
            }
            m_listTitleCtrls[m_curTitleIndex].gameObject.SetActive(true);
            m_listTitleCtrls[m_curTitleIndex].Init();
        }
        private void ProcessEnd()
        {
            m_bEndShow = true;
            // Hide this panel, show FakeTextPanel as the only panel, and start it with
            // OnStory0Finish as its callback, which opens the loading panel.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, id);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.FakeTextPanel);
            UIFakeTextPanel pPanel = PanelManage.me.GetPanel<UIFakeTextPanel>(PanelID.FakeTextPanel);
            pPanel.Begin(OnStory0Finish);
        }

        private void OnStory0Finish()
        {
            Game.Ins.StartLoadingPanel();
        }

        private bool IsMouseDown()
        {
            bool isClick = false;
            // On Android and iOS a click is the first touch entering Began. Elsewhere Fire1 must
            // be held while the left mouse button goes down this frame.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                        isClick = true;
                }
            }
            else if (Input.GetButton("Fire1") && Input.GetMouseButtonDown(0))
            {
                isClick = true;
            }
            return isClick;
        }
        private void ProcessNextPage()
        {
            // Does nothing once the sequence has finished. Otherwise the current segment is forced
            // to end, and the next update moves on to the following segment.
            if (m_curTitleIndex >= m_listTitleCtrls.Count)
                return;
            TitlePartCtrl currCtrl = m_listTitleCtrls[m_curTitleIndex];
            currCtrl.ForceEnd();
        }
        private void OnClickHandle(GameObject go)
        {
            ProcessEnd();
        }

    }
}
