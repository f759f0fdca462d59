/*
 * Plays a one-shot fade each time the battle-start panel is shown, and hides the panel when the
 * fade finishes. Initimp caches the first TweenAlpha under Root and registers tweenFinish on it,
 * so Initimp must run before onShow.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UiBattleStart : PanelBase
    {
        private const PanelID id = PanelID.BattleStartPanel;

        /// <summary>
        /// Static, so every instance shares it and the last Initimp to run sets it.
        /// </summary>
        private static TweenAlpha tween;

        public override string GetResPath()
        {
            return "UiBattleStart.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.BattleStartPanel;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            tween = Root.GetComponentInChildren<TweenAlpha>();
            tween.onFinished.Add(new EventDelegate(tweenFinish));
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Resets before playing forward, so every showing replays the fade from the start.
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        private void tweenFinish()
        {
            SetVisible(false);
        }
    }
}
