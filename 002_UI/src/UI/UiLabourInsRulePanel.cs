/*
 * Shows the labour instance rule text in a scroll view, and hides itself on init and when the
 * close button is pressed.
 */
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UiLabourInsRulePanel : PanelBase
    {
        private PanelID id = PanelID.LabourInsRulePanel;
        private GameObject mScroll;

        public override PanelID GetPanelID()
        {
            return id;
        }

        public override string GetResPath()
        {
            return "UiLabourInstanceRule";
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {

            // Kept so onShow can give the scroll view its own panel depth each time the panel
            // opens.
            mScroll = PanelTools.Find(Root, "GuiZeShuoMing/ScrollView");
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            SetVisible(false);

        }


        protected override void onShow()
        {
            base.onShow();
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mScroll);
        }

        /// <summary>
        /// Closing only hides the panel, so the found objects stay cached for the next show.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
