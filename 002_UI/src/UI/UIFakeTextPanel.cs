/*
 * Shows a text label that fades in, stays visible, then fades out, each step timed by fShowTime,
 * and then hides itself and runs the callback given to Begin. update advances this sequence every
 * frame, so Begin must be called after Initimp has found the label. A click on the background ends
 * the sequence early in the same way. SetText does nothing with its argument.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BattleClient;

namespace UI
{
    public class UIFakeTextPanel : PanelBase
    {
        const PanelID id = PanelID.FakeTextPanel;

        public override string GetResPath()
        {
            return "UiFakeBattleOver.prefab";
        }
        public override PanelID GetPanelID()
        {
            return id;
        }
        UILabel label;
        protected override void Initimp(List<GameObject> prefabs)
        {
            label = PanelTools.Find<UILabel>(Root, "ConTent/Desc");
            UIEventListener.Get(PanelTools.Find(Root, "ConTent/Bg")).onClick = OnClickHandle;
            SetVisible(false);
        }

        void OnClickHandle(GameObject go)
        {
            SetVisible(false);
            if (panelOver != null) panelOver();
        }

        public void SetText(string txt)
        {
        }

        protected override void onShow()
        {
            base.onShow();
        }
        int mStep;
        /// <summary>
        /// Duration in seconds for each step: index 0 is fade-in, 1 is hold, 2 is fade-out.
        /// </summary>
        float[] fShowTime = new float[] { 0, 3, 0 };
        TimePoint tempTime = new TimePoint();
        /// <summary>
        /// Callback run once the panel hides; it stays null until Begin is called, so a click
        /// before then only hides the panel.
        /// </summary>
        System.Action panelOver;
        /// <summary>
        /// Starts the fade. mStep is reset here, so a second Begin starts again from the first
        /// step.
        /// </summary>
        public void Begin(System.Action action)
        {
            mStep = 0;
            label.alpha = 0.1f;
            tempTime.Reset(fShowTime[0]);
            panelOver = action;
        }
        public override void update()
        {
            base.update();
            // When the timer expires, the step advances and the timer restarts with that step's
            // duration; once mStep reaches 3 there is no duration left, so the timer is not
            // restarted.
            if (tempTime.Try())
            {
                mStep++;
                if (mStep < 3) tempTime.Reset(fShowTime[mStep]);
            }
            switch (mStep)
            {
                case 0:
                    {
                        // Alpha rises at 1/duration per second, so it climbs by about one full
                        // unit over the length of step 0.
                        label.alpha += (1 / fShowTime[0]) * Time.deltaTime;
                        break;
                    }
                case 1:
                    {
                        label.alpha = 1;
                        break;
                    }
                case 2:
                    {
                        label.alpha -= (1 / fShowTime[2]) * Time.deltaTime;
                        break;
                    }
                case 3:
                    {
                        // Step 3 ends the sequence exactly like a background click: hide, then run
                        // panelOver.
                        OnClickHandle(null);
                        break;
                    }
                default:
                    break;
            }
        }
    }

}
