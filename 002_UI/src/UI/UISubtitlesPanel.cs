/*
 * Shows a sequence of subtitle lines one at a time. Each line slides up into place, holds, then
 * slides up and out before the next one. Say stores the lines and the callback, shows the panel
 * and starts the show phase. update advances a small state machine held in action on each frame.
 * Next, called when the hold times out or the background is clicked, starts the hide phase. After
 * the last line hides, finishCallBack runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;
using BattleClient;
using System;

namespace UI
{
    public class UISubtitlesPanel : PanelBase
    {

        private const PanelID id = PanelID.SubtitlesPanel;

        private UILabel label;
        public string[] txs;
        public int txsIndex;
        public float hideDuation = 0.5f;
        public float showDuation = 0.5f;
        public float yDist = 50f;

        public System.Action finishCallBack;

        public TimePoint timeToNext = new TimePoint();

        public float timeToHide;
        public float timeToShow;

        /// <summary>
        /// State driven by update: 1 slides the current line in, 0 holds it until timeToNext fires
        /// or the background is clicked, 2 slides it out, and -1 means all lines are done and
        /// update does nothing.
        /// </summary>
        public int action;

        public GameObject Bg;

        public UISubtitlesPanel()
            : base()
        {
        }

        #region PanelBase
        // 获取资源路径
        public override string GetResPath()
        {
            return "UiSubtitles.prefab";
        }
        #endregion

        #region PanelBase
        //获取面板ID
        public override PanelID GetPanelID()
        {
            return PanelID.SubtitlesPanel;
        }
        #endregion

        #region 实现从基类继承的方法
        /// <summary>
        /// 初始化面板显示
        /// </summary>
        /// <param name="prefabs"></param>
        /// <returns></returns>
        protected override void Initimp(List<GameObject> prefabs)
        {
            label = Root.transform.Find("Clip/Desc").GetComponent<UILabel>();
           
            Bg = PanelTools.FindChild(Root, "Bg");
            UIEventListener.Get(Bg).onClick = OnBgClick;
            SetVisible(false);
        }

        /// <summary>
        /// 当界面显示时
        /// </summary>
        protected override void onShow()
        {
            base.onShow();

        }
        #endregion
        public void Say(string txt, System.Action finishCallBack = null)
        {
            Say(new string[] { txt }, finishCallBack);
        }
        /// <summary>
        /// txs must hold at least one line, because the first is put on the label at once; the
        /// panel is switched in before the text is set.
        /// </summary>
        public void Say(string[] txs, System.Action finishCallBack = null)
        {
            this.txs = txs;
            this.finishCallBack = finishCallBack;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.SubtitlesPanel, null);
            txsIndex = 0;
            timeToHide = hideDuation;
            timeToShow = showDuation;
            action = 1;

            label.text = txs[0];
            // Restarts the hold timer that update polls in state 0.
            timeToNext.Reset(3);
        }
        public void Next()
        {
            timeToNext.Reset(3);
            timeToHide = hideDuation;
            timeToShow = showDuation;
            action = 2;
        }
        private void OnBgClick(GameObject go)
        {
            // Clicks during a slide are ignored, so a line cannot be skipped mid-animation.
            if (action == 0)
            {
                Next();
            }
        }
        public override void update()
        {

            if (action == 0)
            {
                if (timeToNext.Try())
                {
                    Next();
                    return;
                }
            }
            else if (action == 2)
            {
                timeToHide -= Time.deltaTime;
                if (timeToHide < 0)
                {
                    // Decrementing 2 gives 1, so the next line enters the show phase. Example with
                    // three lines: the hide after index 2 makes txsIndex 3, which ends the
                    // sequence, sets -1 and calls finishCallBack.
                    action--;
                    ++txsIndex;
                    if (txsIndex >= txs.Length)
                    {
                        action = -1;
                        if (finishCallBack != null)
                        {
                            finishCallBack();
                        }
                        return;
                    }
                    label.text = txs[txsIndex];
                    return;
                }
                else
                {
                    // Moves the label up from 0 towards yDist as the hide runs; with the defaults,
                    // timeToHide 0.25 gives 50 * 0.25 / 0.5 = 25.
                    label.transform.localPosition = new Vector3(0, yDist * (hideDuation - timeToHide) / hideDuation, 0);
                }
            }
            // A plain if, not else-if: it is reached with action still 1 only when action was 1 on
            // entry, because the branches above return whenever they change the state.
            if (action == 1)
            {
                timeToShow -= Time.deltaTime;
                if (timeToShow < 0)
                {
                    action--;
                }
                else
                {
                    // Slides the label from -yDist up to 0 as timeToShow runs down; with the
                    // defaults, timeToShow 0.5 places it at -50.
                    label.transform.localPosition = new Vector3(0, -yDist * timeToShow / hideDuation, 0);
                }
            }

        }
    }
}
