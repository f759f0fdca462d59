/*
 * Instance panel for choosing a god card on the shared UIGrid prefab. Unlike the other grid panels
 * here, it turns on the recommendation list and sets it for the current instance id. It seeds the
 * working formation from the locally saved seven-entry GridGodAnimalLast array.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using SLG;

namespace UI
{
    /// <summary>
    /// 副本中神兽选择
    /// </summary>
    public class UIGrid1GodAimal : UIGridBase
    {
        private const PanelID id = PanelID.GridGodAnimalPanel;

        public override PanelID GetPanelID()
        {
            return PanelID.GridGodAnimalPanel;
        }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        /// <summary>
        /// 初始化显示卡牌
        /// </summary>
        protected override void initCardList()
        {
            isShowTuiJian = true;//显示推荐列表
            // The recommendation set is keyed by the instance the player is currently in.
            GameData.Ins.SetGridTuiJian(DataMgr.DataManager.getInstaceDescData().curretInstanceId);

            pListAllGodCards = new List<Client.Data.Card>(Client.Data.CardList.me.mGodCards.ToArray());
            pListAllCards = new List<Client.Data.Card>(Client.Data.CardList.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);

            GameData.Ins.m_gridTempArr = PlayerPrefabManager.me.GetFromLocalIntArray(PlayerPreName.GridGodAnimalLast, 7);
        }



    }
}
