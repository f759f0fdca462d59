/*
 * Sets up the world boss defence variant of the grid panel on top of UIGridBase. Its layout is
 * loaded and saved under the defend key plus the current boss ID, kept apart from the attack
 * layout. The confirm button is wired to OnBattleHandle, and the save button is shown in place of
 * the next button. ToNextPanel stores the current m_gridTempArr back under the same key before
 * switching panels, so the next initCardList reads back what was saved.
 */
using System.Collections.Generic;

using UnityEngine;


using Client.Data;
using Common;

namespace UI
{

    public class UIGridWorldBossDefend : UIGridBase
    {

        private const PanelID id = PanelID.GridWorldBossDefend;

        public override PanelID GetPanelID()
        {
            return PanelID.GridWorldBossDefend;
        }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        protected override void initCardList()
        {
            this.isShowTuiJian = false;
            this.pListAllGodCards = new System.Collections.Generic.List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            this.pListAllCards = new System.Collections.Generic.List<Card>(Singleton<CardList>.me.cards.ToArray());
            this.pListAllCards.Sort(new System.Comparison<Card>(Utils.CompareByHeroCards));
            // Uses the defend key, so each boss keeps a defence layout separate from its attack
            // layout.
            GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridWorldBossDefend, DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.BossID.ToString(), 7);
        }

        

        protected override void InitNextBtnShow()
        {
            // Rebinds the confirm button to OnBattleHandle instead of leaving its previous
            // handler.
            UIEventListener okListener = UIEventListener.Get(PanelTools.FindChild(this.Root, "QueDingButton"));
            okListener.onClick = new UIEventListener.VoidDelegate(this.OnBattleHandle);
            this.m_BtnNext.SetActive(false);
            this.m_BtnSave.SetActive(true);
        }

        protected override void ToNextPanel()
        {
            // Saves under the same key and boss ID string that initCardList reads from, and does
            // so before the panel is hidden.
            Singleton<PlayerPrefabManager>.me.SetToLocalIntArray(PlayerPreName.GridWorldBossDefend, DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.BossID.ToString(), GameData.Ins.m_gridTempArr);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GridWorldBossDefend, null, true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
        }
    }
}
