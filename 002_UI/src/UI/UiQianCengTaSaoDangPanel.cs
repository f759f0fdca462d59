using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The tower sweep: the swept floors come in one step after another (rows "Steps/Step0",
    /// "Steps/Step1", ..., each brought in by its tweens), and between steps the buff page
    /// (UiQCTSweepBuffBuy) offers buffs. When the buying is over, ResetTweener plays step index
    /// in and puts the buff page away.
    /// </summary>
    public class UiQianCengTaSaoDangPanel : PanelBase
    {
        const PanelID id = PanelID.QCTSaoDang;

        UiQCTSweepBuffBuy mBuffPage;
        GameObject mSteps;

        public override string GetResPath()
        {
            return "UiQCTSaoDang.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.QCTSaoDang;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "ButtonClose");
            mSteps = PanelTools.Find(Root, "Steps");
            mBuffPage = PanelTools.FindChild<UiQCTSweepBuffBuy>(Root, "BuffBuy");
        }

        protected override void onShow()
        {
            base.onShow();
            if (mBuffPage != null)
            {
                mBuffPage.Show();
                mBuffPage.UpdateUi();
            }
        }

        /// <summary>
        /// Plays step index in again from its start and hides the buff page.
        /// </summary>
        public void ResetTweener(int index)
        {
            if (!isInit)
            {
                return;
            }
            if (mBuffPage != null)
            {
                mBuffPage.Hide();
            }
            GameObject step = PanelTools.Find(mSteps, "Step" + index);
            if (step == null)
            {
                return;
            }
            step.SetActive(true);
            UITweener[] tweens = step.GetComponents<UITweener>();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].ResetToBeginning();
                tweens[i].PlayForward();
            }
        }
    }
}
