/*
 * Popup panel that shows one feature-unlock message and runs a callback when it is closed.
 * setlable stores the text and the callback. Tapping the "Bg" object hides the panel and then
 * calls that callback, which ShowSystemOpen uses to show the next unlock. Each show after init
 * puts the panel at top depth and asks GuideManager to send its save.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class UIUnlockFunPanel : PanelBase
    {
        public override string GetResPath()
        {
            return "UiTeamUpdate.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.UnlockFunPanel;
        }

        const PanelID id = PanelID.UnlockFunPanel;
        private UILabel mLable;
        private int mCurLevel;
        protected override void Initimp(List<UnityEngine.GameObject> prefabs)
        {
            mLable = PanelTools.FindChild(Root, "WenZi").GetComponent<UILabel>();
            m_clostBtn = PanelTools.FindChild(Root,"Bg");
            m_IsCanSetDepth = true;
            SetVisible(false);
        }
        protected override void OnCloseBtnClick(UnityEngine.GameObject go)
        {            
            SetVisible(false);
            // The callback is optional; with none set, the close only hides the panel.
            if (mBack != null)
                mBack();
        }

        protected override void onShow()
        {
            if (isInit)
            {
                mDepthCount = 0;
                Singleton<Common.GameUIManager>.me.SetTopPanelDepth(Root, 10);                
                Singleton<GuideManager>.me.SendToSeverSave();
            }
        }

        private Action mBack;
        /// <summary>
        /// Call this after SwitchPanel has shown the panel, because mLable is only found in
        /// Initimp.
        /// </summary>
        public void setlable(string lable,Action back)
        {
            mBack = back;
            mLable.text = lable;
        }
    }
}
