/*
 * Runs the card-selection grid for attacking a ship. It restores the last team saved locally under
 * GridEscortShip as a 7-slot array, shows no recommendation markers and hides the one-key button.
 * Everything else is left to UIGridBase.
 */
using System.Collections.Generic;

using DataMgr;
using Client.Data;

namespace UI
{
    public class UIGrid1SeawayAtcShip : UIGridBase
    {
        const PanelID id = PanelID.GridEscortAttackShip;

        public UIGrid1SeawayAtcShip()
        { }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridEscortAttackShip;
        }

        protected override void initCardList()
        {
            isShowTuiJian = false;
            pListAllGodCards = new List<Card>(Singleton<CardList>.me.mGodCards.ToArray());
            pListAllCards = new List<Card>(Singleton<CardList>.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);
            GameData.Ins.m_gridTempArr = Singleton<PlayerPrefabManager>.me.GetFromLocalIntArray(PlayerPreName.GridEscortShip, 7);
        }

        protected override void SetYiJianShow()
        {
            SetObjShow(objYiJian, false);
        }
    }
}
