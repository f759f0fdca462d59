/*
 * Training lineup panel on UIGridBase. initCardList turns on recommendations for the current
 * instance and builds sorted copies of the card lists. It then loads the last saved seven‑slot
 * lineup from local storage for activity index 1 or 2. Any other index leaves m_gridTempArr as it
 * was.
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
    /// 训练界面
    /// </summary>
    public  class UIGrid1Train : UIGridBase
    {
        private const PanelID id = PanelID.GridTrainPanel;

        public UIGrid1Train()
        {
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridTrainPanel;
        }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        protected override void initCardList()
        {
            isShowTuiJian=true;
            GameData.Ins.SetGridTuiJian(DataManager.getInstaceDescData().curretInstanceId);

            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>(Singleton<CardList>.me.cards.ToArray());
            pListAllCards.Sort(new System.Comparison<Client.Data.Card>(Utils.CompareByHeroCards));
            // Each activity index reads its own saved key, seven ints long, to match the seven
            // lineup slots.
            switch (DataManager.getActivityData().mFirstIndex)
            {
                case 1:
                    GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridTrainLast1, 7);
                    break;
                case 2:
                    GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridTrainLast2, 7);
                    break;
            }
        }
    }
}
