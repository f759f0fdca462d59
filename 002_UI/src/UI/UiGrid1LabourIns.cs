/*
 * Lineup panel for labour instances. initCardList turns recommendation markers off and registers
 * the instance id (open id times 100 plus boss id). It also copies and sorts the player's cards
 * and restores a 7-entry lineup saved locally under GridLabourInstance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using UI;
using Client;

namespace UI
{
    public class UiGrid1LabourIns : UIGridBase
    {
        const PanelID id = PanelID.GridLabourInstance;
        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.GridLabourInstance;
        }

        protected override void initCardList()
        {
            isShowTuiJian = false;
            GameData.Ins.SetGridTuiJian(DataMgr.DataManager.getLabourData().mOpenId*100 + DataMgr.DataManager.getLabourData().mBossId);//获取当前副本推荐卡牌
            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards =new List<Card>( Singleton<CardList>.me.cards.ToArray());
            // Only the regular cards are sorted; the god card copy keeps CardList order.
            pListAllCards.Sort(Utils.CompareByHeroCards);
            GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridLabourInstance, 7);//从本地保存的值读取更换阵容


        }



    }
}
