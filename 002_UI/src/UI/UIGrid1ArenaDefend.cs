/*
 * Arena defense formation panel on the shared UIGrid prefab. It seeds the working formation from a
 * copy of the player's stored defense embattle. It shows only the save button, which is wired to
 * OnBattleHandle. Its ToNextPanel sends the embattle message through the arena data rather than
 * opening another panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using System.Linq;
using SLG;

namespace UI
{
    public class UIGrid1ArenaDefend:UIGridBase
    {
        private const PanelID id = PanelID.GridArenaDefendPanel;

        public override PanelID GetPanelID()
        {
            return PanelID.GridArenaDefendPanel;
        }

        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        protected override void initCardList()
        {
            this.isShowTuiJian = false;//不显示推荐数据

            pListAllGodCards = new List<Client.Data.Card>(Client.Data.CardList.me.mGodCards.ToArray());
            pListAllCards = new List<Client.Data.Card>(Client.Data.CardList.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);

            // Cloning lets m_gridTempArr be edited without changing the player's stored defense
            // array.
            GameData.Ins.m_gridTempArr = Client.Data.UserData.me.player.Arena.DefenseEmbattle.Clone() as int[];
        }


        protected override void InitNextBtnShow()
        {
            // The save button replaces the next button for this panel.
            UIEventListener.Get(PanelTools.FindChild(this.Root, "QueDingButton")).onClick = OnBattleHandle;
            this.m_BtnNext.SetActive(false);
            this.m_BtnSave.SetActive(true);
        }

        protected override void ToNextPanel()
        {
            DataMgr.DataManager.getArenaData().SendEmbattleMsg();
        }
    }
}
