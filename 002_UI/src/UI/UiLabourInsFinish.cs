/*
 * Shows the result of a labour instance battle, reading coin, single-hit damage, total damage and
 * remaining boss HP from the labour finish data each time the panel is shown. The stats button
 * opens the battle stats panel. The back button pops two panels, hides this one, clears the
 * back-jump state and switches to the main scene with the chapter panel.
 */
using System.Collections.Generic;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UiLabourInsFinish : PanelBase
    {
        const PanelID id = PanelID.LabourInsBattleFinishPanel;

        GameObject scrollRewardsObj;
        GameObject scrollBossIconObj;
        UILabel labelCoin;
        UILabel labelOnceDamage;
        UILabel labelBossHpPersent;
        UILabel labelAddedDamage;
        UISlider sliderBossHpPersent;

        public override string GetResPath()
        {
            return "UiLabourInstanceWin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourInsBattleFinishPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            scrollRewardsObj = PanelTools.FindChild(Root, "Rewards");
            scrollBossIconObj = PanelTools.FindChild(Root, "BossIcon");
            labelCoin = PanelTools.FindChild<UILabel>(Root, "JinBiShu");
            labelOnceDamage = PanelTools.FindChild<UILabel>(Root, "DanCiShangHai");
            labelBossHpPersent = PanelTools.Find<UILabel>(Root, "ShengYuXueLiang/Label");
            labelAddedDamage = PanelTools.FindChild<UILabel>(Root, "LeiJiShangHai");
            sliderBossHpPersent = PanelTools.FindChild<UISlider>(Root, "ShengYuXueLiang");

            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = onButttonStatHandle;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorTopLeft/ButtonBack")).onClick = onButttonBackHandle;
            SetVisible(false);
        }
        
        private void onButttonStatHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.LabourInsBattleFinishStatsPanel);
        }
        private void onButttonBackHandle(GameObject go)
        {
            PanelManage.me.BackPrevPanelDel(2);
            SetVisible(false);
            Game.Ins.BackJumpInitNull();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.LabourInsChapter, GameData.MainSceneName);
        }

        protected override void onShow()
        {
            base.onShow();
            // mDepthCount is raised before each SetUIPanelDepth call, so the rewards object and
            // the boss icon object are handled with different counts.
            mDepthCount++;
            Common.GameUIManager.me.SetUIPanelDepth(scrollRewardsObj);
            mDepthCount++;
            Common.GameUIManager.me.SetUIPanelDepth(scrollBossIconObj);
            // Values are read fresh on every show, so the finish data has to be filled before this
            // panel is switched to.
            UpdateUI();
        }
        private void UpdateUI()
        {
            labelCoin.text = DataManager.getLabourInsFinishData().curCoin.ToString();
            labelOnceDamage.text = DataManager.getLabourInsFinishData().onceDamage.ToString();
            // bossHpPersent is a 0–1 fraction. The label multiplies it by 100 with two decimals
            // (0.4567 gives "45.67%"), while the slider takes the raw value.
            labelBossHpPersent.text = (DataManager.getLabourInsFinishData().bossHpPersent*100).ToString("0.00") + "%";
            labelAddedDamage.text = DataManager.getLabourInsFinishData().allDamage.ToString();
            sliderBossHpPersent.value = DataManager.getLabourInsFinishData().bossHpPersent;
        }
    }
}
