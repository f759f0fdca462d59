/*
 * Shows the KOF rule text in a scroll view; the panel starts hidden and its close button only
 * hides it again.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace UI
{
    /// <summary>
    /// 竞技规则类
    /// </summary>
    public class UIKOFRule : PanelBase
    {
        const PanelID id = PanelID.KOFRulePanel;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFRule.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.KOFRulePanel;
        }


        GameObject m_scollView;

        protected override void Initimp(List<GameObject> prefabs)
        {
           m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
            m_scollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");

            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();

            // Re-applies the UI panel depth to the scroll view through GameUIManager on every
            // show.
            GameUIManager.me.SetUIPanelDepth(m_scollView);

        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="go"></param>
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }


    }
}
