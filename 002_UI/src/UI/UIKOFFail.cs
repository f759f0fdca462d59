/*
 * Fills the KOF loss screen from the KOF data on each show: the losing streak from the last fight
 * result and the current score. When a series is on (mBonType not 0), it also fills one slot per
 * entry of mBonResult. The next button hides the panel and switches to the KOF main screen while
 * clearing the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DataMgr;

namespace UI//失败面板
{
    /// <summary>
    /// 失败: the KOF fight lost (UiKofData.OnFightHandle opens it): the losing streak, the score now and the series'
    /// games; the button goes back to the KOF screen as the win screen's does.
    /// </summary>
    public class UIKOFFail : PanelBase
    {
        const PanelID id = PanelID.KOFFailPanel;

        public override string GetResPath()
        {
            return "UiKOF/UiKOFFail.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.KOFFailPanel;
        }

        UILabel m_lComboLoseCount;
        UILabel m_lScore;
        GameObject m_gSeries;

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_lComboLoseCount = PanelTools.Find<UILabel>(Root, "failGroup/ChangShu");
            m_lScore = PanelTools.Find<UILabel>(Root, "failGroup/JiFen");
            m_gSeries = PanelTools.FindChild(Root, "JieGuo");
            UIEventListener.Get(PanelTools.FindChild(Root, "ButtonNext")).onClick = OnBackHandle;
            SetVisible(false);
        }

        void OnBackHandle(GameObject go)
        {
            SetVisible(false);
            // SwitchPanelAndClearScene with GameData.DefSceneName leaves the fight scene for the
            // default scene as it opens the KOF main screen.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.KOFMainPanel, GameData.DefSceneName, true);
        }

        protected override void onShow()
        {
            base.onShow();
            m_lComboLoseCount.text = DataManager.getKofData().mKofFightResultData.ComboLoseTimes.ToString();
            m_lScore.text = DataManager.getKofData().GetKofData.Top.Score.ToString();
            // 晋级/保级赛: 1 won, -1 lost, 0 not played
            m_gSeries.SetActive(DataManager.getKofData().mBonType != 0);
            // Slot i+1 shows the child matching its result: Kong for 0, Sheng for 1, Bai for -1.
            // For example, results {1, -1, 0} show a win, a loss and an empty third slot. Any
            // other value shows none of the three.
            for (int i = 0; i < DataManager.getKofData().mBonResult.Length; i++)
            {
                PanelTools.Find(m_gSeries, (i + 1) + "/Kong").SetActive(DataManager.getKofData().mBonResult[i] == 0);
                PanelTools.Find(m_gSeries, (i + 1) + "/Sheng").SetActive(DataManager.getKofData().mBonResult[i] == 1);
                PanelTools.Find(m_gSeries, (i + 1) + "/Bai").SetActive(DataManager.getKofData().mBonResult[i] == -1);
            }
        }
    }
}
