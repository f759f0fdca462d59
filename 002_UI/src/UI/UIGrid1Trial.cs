/*
 * Trial lineup panel on UIGridBase, working like the training panel. For activity index 3, only
 * cards with CardSex 1 are listed. The previous lineup is restored from a separate local key for
 * each index from 1 to 3.
 */
using UnityEngine;
using System.Collections.Generic;
using DataMgr;
using Client.Data;
using Client;
using SLG;

namespace UI
{
    /// <summary>
    /// 试练界面
    /// </summary>
    public  class UIGrid1Trial : UIGridBase
    {
        private const PanelID id = PanelID.GridTrialPanel;
        public UIGrid1Trial()
        {
        }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridTrialPanel;
        }

        protected override void initCardList()
        {
            isShowTuiJian = true;
            GameData.Ins.SetGridTuiJian(DataManager.getInstaceDescData().curretInstanceId);

            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            // The existing list is cleared and refilled rather than replaced, so pListAllCards
            // must already exist when this runs.
            pListAllCards.Clear();
            for(int i=0;i<Singleton<CardList>.me.cards.Count;i++)
            {
                Card card = Singleton<CardList>.me.cards[i];
                // && binds tighter than ||. The test therefore reads as (index 3 and CardSex 1) or
                // index not 3: filtering applies only under index 3.
                if(DataManager.getActivityData().mFirstIndex==3 && Singleton<CardList>.me.cards[i].data.CardSex==1
                    ||DataManager.getActivityData().mFirstIndex!=3)
                {
                    pListAllCards.Add(Singleton<CardList>.me.cards[i]);
                }
            }
            pListAllCards.Sort(new System.Comparison<Client.Data.Card>(Utils.CompareByHeroCards));
            // Indices other than 1–3 leave m_gridTempArr holding whatever lineup was there before.
            switch (DataManager.getActivityData().mFirstIndex)
            {
                case 1:
                    GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridTrailLast1, 7);
                    break;
                case 2:
                    GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridTrailLast2, 7);
                    break;
                case 3:
                    GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridTrailLast3, 7);
                    break;
            }
        }
    }
}
