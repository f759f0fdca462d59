/*
 * Short toast prompt. SetPromopt only records the text and ErrorID and sets a dirty flag. The
 * panel's update hook later applies them through _SetPromopt, which sizes the label and its
 * border. SetTween replays the fade and slide tweens and hides the panel when the fade finishes.
 * onShow clears the text and requests top depth for the root.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
namespace UI
{
    public class UiPromopt : PanelBase
    {
        const PanelID id = PanelID.PromptPanel;
        public UILabel lbPromopt;
        public UISprite spBg;
        public GameObject BgSp;
        TweenAlpha tweenA;
        TweenPosition tweenP;
        private ErrorID ErrorId = 0; 

        public override string GetResPath()
        {
            return "UiPromopt.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.PromptPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            
            BgSp = PanelTools.FindChild(Root, "Sprite");
            tweenA = BgSp.GetComponent<TweenAlpha>();
            tweenP = BgSp.GetComponent<TweenPosition>();
            lbPromopt = PanelTools.Find<UILabel>(Root, "Sprite/TipsLabel");
            spBg = PanelTools.Find<UISprite>(Root, "Sprite/BianKuang");
            m_IsCanSetDepth = true;
            SetVisible(false);
        }

        protected override void onShow()
        {
            lbPromopt.text = string.Empty;
            if (isInit)
            {
                mDepthCount = 0;
                // Once initialized, each show resets the depth counter and asks GameUIManager to
                // set top panel depth 25 on the root.
                Singleton<GameUIManager>.me.SetTopPanelDepth(Root, 25);
            }
        }
        
        public void SetTween()
        {
            tweenA.ResetToBeginning();
            tweenA.PlayForward();
            tweenP.ResetToBeginning();
            tweenP.PlayForward();
            // Hooks the hide onto the fade tween's finish, so the panel hides once the alpha tween
            // completes.
            tweenA.onFinished.Add(new EventDelegate(OnTweenAlphaComplete));
        }

        void OnTweenAlphaComplete()
        {
            SetVisible(false);
        }
        
        public void Update()
        {
        }
        /// <summary>
        /// Set by SetPromopt and cleared by update after applying. Several calls within one frame
        /// therefore show only the last text.
        /// </summary>
        bool dirty = false;
        string promopt;
        ErrorID eId;
        public override void update()
        {
            if (dirty)
            {
                _SetPromopt(promopt, eId);
                dirty = false;
            }
        }
        public void SetPromopt(string promopt, ErrorID eId)
        {
            dirty = true;
            this.promopt = promopt;
            this.eId = eId;
        }
        public void _SetPromopt(string promopt, ErrorID eId)
        {
            ErrorId = eId;
            lbPromopt.text = promopt;
            // Texts over 16 characters let the label grow taller, while shorter ones shrink to fit
            // the existing box.
            if (promopt.Length > 16)
            {
                lbPromopt.overflowMethod = UILabel.Overflow.ResizeHeight;
            }
            else
            {
                lbPromopt.overflowMethod = UILabel.Overflow.ShrinkContent;
            }
            // Keeps the border 65 units taller than the label. For example, a label 40 high gives
            // a border of 105.
            spBg.height = lbPromopt.height + 65;
        }
    }
}
