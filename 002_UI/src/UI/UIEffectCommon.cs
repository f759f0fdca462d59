using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The common gain effect: a short text (what the player got, or a critical exchange) rises
    /// 80 units over one second and fades out above the other screens; then the panel hides.
    /// </summary>
    public class UIEffectCommon : PanelBase
    {
        const PanelID id = PanelID.EffectCommonPanel;

        /// <summary>
        /// How far the text rises and how long it takes.
        /// </summary>
        const float RISE = 80f;
        const float DURATION = 1f;

        UILabel mFlyText;
        UILabel mCritFlyText;

        public override string GetResPath()
        {
            return "UiEffectCommon.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EffectCommonPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mFlyText = PanelTools.Find<UILabel>(Root, "FlyText");
            mCritFlyText = PanelTools.Find<UILabel>(Root, "CritFlyText");
            mFlyText.gameObject.SetActive(false);
            mCritFlyText.gameObject.SetActive(false);
        }

        public void ShowEffectFlyText(string text)
        {
            Fly(mFlyText, text);
        }

        /// <summary>
        /// The same rise for the text of a critical (multiplied) exchange, in its own label.
        /// </summary>
        public void ShowEffectCritFlyText(string text)
        {
            Fly(mCritFlyText, text);
        }

        void Fly(UILabel label, string text)
        {
            GameObject go = label.gameObject;
            go.SetActive(true);
            label.text = text;
            go.transform.localPosition = Vector3.zero;
            label.alpha = 1f;
            TweenPosition move = TweenPosition.Begin(go, DURATION, new Vector3(0f, RISE, 0f), false);
            move.onFinished.Clear();
            move.AddOnFinished(delegate()
            {
                go.SetActive(false);
                if (!mFlyText.gameObject.activeSelf && !mCritFlyText.gameObject.activeSelf)
                {
                    SetVisible(false);
                }
            });
            TweenAlpha.Begin(go, DURATION, 0f);
        }
    }
}
