/*
 * Arena attack formation panel on the shared UIGrid prefab. initCardList copies the god and hero
 * card lists without the recommendation list and sorts the heroes. It then seeds the working
 * formation from the locally saved GridArenaLast array.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Client.Data;

namespace UI
{
    /// <summary>
    /// 竞技场攻击阵型
    /// </summary>
    public class UIGrid1ArenaAttack : UIGridBase
    {
        private const PanelID id = PanelID.GridArenaAttackPanel;

        public override PanelID GetPanelID()
        {
            return PanelID.GridArenaAttackPanel;
        }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        protected override void initCardList()
        {
            isShowTuiJian = false;//不显示推荐列表

            pListAllGodCards = new List<Client.Data.Card>(Client.Data.CardList.me.mGodCards.ToArray());
            pListAllCards = new List<Client.Data.Card>(Client.Data.CardList.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);

            // Seven entries are read to match the six hero slots plus the god slot at index 6 used
            // by the grid panels.
            GameData.Ins.m_gridTempArr = PlayerPrefabManager.me.GetFromLocalIntArray(PlayerPreName.GridArenaLast, 7);
        }
    }
}
