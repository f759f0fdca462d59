/*
 * Sets up the world boss attack variant of the grid panel on top of UIGridBase, with the
 * recommendation display turned off. initCardList copies the god cards and the normal cards into
 * this panel's own lists and sorts only the copy. It then loads the saved layout stored under the
 * attack key and the current boss ID into GameData.Ins.m_gridTempArr. The attack-up display starts
 * hidden, and its button is shown instead.
 */
using System.Collections.Generic;

using UnityEngine;


using Client.Data;
using Common;

namespace UI
{

    public class UIGridWorldBoss : UIGridBase
    {

        private const PanelID id = PanelID.GridWorldBoss;

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridWorldBoss;
        }

        protected override void initCardList()
        {
            this.isShowTuiJian = false;
            // Builds new lists from arrays, so sorting pListAllCards leaves the order of the
            // shared CardList unchanged.
            this.pListAllGodCards = new System.Collections.Generic.List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            this.pListAllCards = new System.Collections.Generic.List<Card>(Singleton<CardList>.me.cards.ToArray());
            this.pListAllCards.Sort(new System.Comparison<Card>(Utils.CompareByHeroCards));
            GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridWorldBossAttack, DataMgr.DataManager.getWordBossData().m_WorldBossInfo.WorldBoss.BossID.ToString(), 7);
        }

        protected override void InitAttackUpShow()
        {
            this.objAttackUp.SetActive(false);
            this.objAttackUpButton.SetActive(true);
        }
    }
}
