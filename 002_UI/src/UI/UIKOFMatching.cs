/*
 * Runs the matchmaking screen as a two-phase timer. onShow shows the matching view, reads the
 * opponent's nick, level, head and frame from mKofRandData, picks a random wait of 1 to 9 seconds
 * and stamps the start time. While waiting, update refreshes the elapsed time. Once the wait
 * passes, update switches to the opponent view and counts down 3 seconds on the start button. At
 * zero, or when the button is clicked, OnIntoReadyHandle hides the panel and sends the ready
 * request. Cancel only hides the panel.
 */
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using Common;
using SLG;
using DataMgr;

namespace UI
{
    public class UIKOFMatching : PanelBase
    {
        private const PanelID id = PanelID.KOFMatchingPanel;

        private GameObject m_gMathcCancleBtn;

        private UILabel m_lExpectTime;
        private UILabel m_lRealTime;


        private GameObject m_gMatchingPanel;

        private GameObject m_gMatchingFinishPanel;
        private UILabel m_lplayerNick;
        private UILabel m_lplayerLevel;
        private UISprite m_SplayerHead;
        private UISprite m_SplayerHeadFrame;

        private GameObject m_gStartBtn;
        private UILabel m_lStartBtnCountdown;

        /// <summary>
        /// Unscaled start time of the current phase. It is reset when the opponent view appears, so
        /// both phases ignore time scaling.
        /// </summary>
        private float StartCountDownTime;
        private string Curtime;
        private float RealTime;
        /// <summary>
        /// Used as 30 seconds for the expected-time text and the remaining-time string, and reduced
        /// by 27 to give the 3-second start countdown.
        /// </summary>
        private float TotalCountDown = 30;
        /// <summary>
        /// Random wait in seconds before the opponent view appears. Next(1, 10) gives a value from
        /// 1 to 9.
        /// </summary>
        private int FakeTime;
        private bool IsCanIntoReady;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFMatch.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_gMatchingPanel = PanelTools.FindChild(Root, "matchPanel");
            m_gMathcCancleBtn = PanelTools.FindChild(m_gMatchingPanel, "QuXiaoButton");
            m_lExpectTime = PanelTools.Find<UILabel>(m_gMatchingPanel, "GuJiShiJian/Time");
            m_lRealTime = PanelTools.Find<UILabel>(m_gMatchingPanel, "ShiJianShiJian/Time");

            m_gMatchingFinishPanel = PanelTools.FindChild(Root, "ZhaoDaoDuiShou");
            m_lplayerNick = PanelTools.FindChild<UILabel>(m_gMatchingFinishPanel, "Name");
            m_lplayerLevel = PanelTools.FindChild<UILabel>(m_gMatchingFinishPanel, "Lv");
            m_SplayerHead = PanelTools.Find<UISprite>(m_gMatchingFinishPanel, "TouXiang/Icon");
            m_SplayerHeadFrame = PanelTools.Find<UISprite>(m_gMatchingFinishPanel, "TouXiang/Kuang");
            m_gStartBtn = PanelTools.FindChild(m_gMatchingFinishPanel, "JiuWeiButton");
            m_lStartBtnCountdown = PanelTools.Find<UILabel>(m_gMatchingFinishPanel, "JiuWeiButton/Label");

            UIEventListener.Get(m_gStartBtn).onClick = OnIntoReadyHandle;
            UIEventListener.Get(m_gMathcCancleBtn).onClick = OnCancleHandle;

            m_gMatchingFinishPanel.SetActive(false);
            SetVisible(false);
        }

        private void OnIntoReadyHandle(GameObject go)
        {
            // The panel is hidden before the ready request is sent.
            SetVisible(false);
            DataManager.getKofData().ReadToServer();
        }

        private void OnCancleHandle(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // With TotalCountDown at 30 this shows "00:30".
            m_lExpectTime.text = "00:" + TotalCountDown;
            IsCanIntoReady = false;
            System.Random r = new System.Random();
            FakeTime = r.Next(1, 10);
            m_gMatchingPanel.SetActive(true);
            m_gMatchingFinishPanel.SetActive(false);
            StartCountDownTime = Time.unscaledTime;
            SetPlayerInfo();
        }

        private void SetPlayerInfo()
        {
            m_lplayerNick.text = DataManager.getKofData().mKofRandData.Nick;
            m_lplayerLevel.text = "Lv." + DataManager.getKofData().mKofRandData.Level;
            m_SplayerHead.spriteName = Singleton<UserData>.me.GetHeadPort(DataManager.getKofData().mKofRandData.Head);
            m_SplayerHeadFrame.spriteName = Singleton<UserData>.me.GetFrameHead(DataManager.getKofData().mKofRandData.Frame);
        }

        public override void update()
        {
            if (!IsCanIntoReady)
            {
                RealTime = Time.unscaledTime - StartCountDownTime;
                // Formats the remaining seconds, truncated. For example, 4.6 s elapsed gives
                // (int)25.4 = 25.
                Curtime = Utils.GetTimeDiffFormatString((int)((float)TotalCountDown - RealTime));

                if (RealTime >= FakeTime)
                {
                    IsCanIntoReady = true;
                    // Restarts the clock so the 3-second start countdown is measured from the
                    // moment the opponent view appears.
                    StartCountDownTime = Time.unscaledTime;
                    m_gMatchingPanel.SetActive(false);
                    m_gMatchingFinishPanel.SetActive(true);
                    return;
                }

                // Parses the part after the first ':' of the formatted remaining time. The elapsed
                // label is updated only while that part is nonzero.
                if (int.Parse(Curtime.Split(':')[1]) != 0)
                {
                    m_lRealTime.text = Utils.GetTimeDiffFormatString((int)RealTime);
                }
            }
            else
            {
                // Remaining start time is (30 - 27) minus the time since the switch. For example,
                // 1.2 s after the switch gives 1.8, shown as 1s. Reaching 0 enters the ready step
                // automatically.
                RealTime = (TotalCountDown - 27) - (Time.unscaledTime - StartCountDownTime);
                if (RealTime <= 0)
                {
                    OnIntoReadyHandle(null);
                }
                else
                {
                    m_lStartBtnCountdown.text = Singleton<StringManager>.me.GetById(StringIndex.Name782) + (int)RealTime + "s ";
                }
            }
        }

    }
}
