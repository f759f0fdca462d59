/*
 * Lineup panel for hero-train challenges on the shared UIGrid prefab; it copies and sorts the
 * player's cards and shows recommendations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using UI;
using Client;

namespace UI
{
    public class UiGridHeroTrain : UIGridBase
    {
        const PanelID id = PanelID.GridHeroTrain;

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.GridHeroTrain;
        }

        protected override void initCardList()
        {
            isShowTuiJian = true;
         

            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>(Singleton<CardList>.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);
            // The 7-entry lineup is not read from storage: index 1 holds the challenge card's id
            // and every other entry is 0.
            GameData.Ins.m_gridTempArr = new int[]{0, DataMgr.DataManager.getChallengeData().cardData.data.Id, 0, 0, 0, 0, 0};
        }



    }
}
