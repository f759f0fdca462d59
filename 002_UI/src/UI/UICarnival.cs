/*
 * Fills the carnival panel from the carnival data and opens the final reward panel. Initimp finds
 * the labels and the button under Root and leaves the panel hidden. Each onShow reads the progress
 * again, so the numbers are current whenever the panel opens.
 */
using UnityEngine;
using System.Collections.Generic;
using DataMgr;

namespace UI
{
    /// <summary>
    /// The carnival: how many of its tasks are done and how many rewards wait, and the way to its final reward.
    /// </summary>
    public class UICarnival : PanelBase
    {
        private const PanelID id = PanelID.CarnivalPanel;

        //进度
        private UILabel labelJinDu;
        //可领取数量
        private UILabel labelNum;

        public override string GetResPath()
        {
            return string.Empty;
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CarnivalPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            labelJinDu = PanelTools.Find<UILabel>(Root, "JinDu/Label");
            labelNum = PanelTools.Find<UILabel>(Root, "KeLingQu/Label");
            UIEventListener.Get(PanelTools.Find(Root, "FinalRewardButton")).onClick = OnFinalRewardClick;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Index 0 is the done count, 1 the total and 2 the rewards waiting. For example, {3,
            // 10, 2} shows "3/10" and "2".
            int[] nums = DataManager.getCarnivalData().GetFinalProgressAndNum();
            labelJinDu.text = nums[0] + "/" + nums[1];
            labelNum.text = nums[2].ToString();
        }

        private void OnFinalRewardClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CarnivalFinalRewardPanel);
        }
    }
}
