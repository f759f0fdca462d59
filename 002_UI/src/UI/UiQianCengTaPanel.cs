/*
 * Shows the tower hub from the player's Tower record and sends the player on to a fight, the buff
 * shop, the sweep or the ranking. Picking an enemy stores the team index in the tower data and
 * sets the scene and grid types for a tower fight before the tower grid opens. The panel starts
 * hidden, and it hides itself before each switch except the sweep and ranking ones.
 */
using System.Collections.Generic;
using Client.Data;
using Net.Data;
using UnityEngine;

namespace UI
{
    //千层塔
    public class UiQianCengTaPanel : PanelBase
    {
        /// <summary>
        /// The tower: the floor and stars of this run and its mode from the player's Tower record,
        /// the enemy teams to fight (the hard team, EnemyIndex 3, in hard mode), and the way to the
        /// buff shop, the sweep and the ranking.
        /// </summary>
        const PanelID id = PanelID.QianCengTaPanel;

        private UILabel floor;
        private UILabel stars;
        private UILabel mode;
        /// <summary>
        /// Enemy1 to Enemy3, in order; OnEnemyClick takes a team's index from its place in this
        /// array.
        /// </summary>
        private GameObject[] enemyBtns = new GameObject[3];

        public override PanelID GetPanelID()
        {
            return PanelID.QianCengTaPanel;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            floor = PanelTools.Find<UILabel>(Root, "CengShu");
            stars = PanelTools.Find<UILabel>(Root, "XingShu");
            mode = PanelTools.Find<UILabel>(Root, "MoShi");
            for (int i = 0; i < 3; i++)
            {
                enemyBtns[i] = PanelTools.Find(Root, "Enemy" + (i + 1));
                UIEventListener.Get(enemyBtns[i]).onClick = OnEnemyClick;
            }
            UIEventListener.Get(PanelTools.Find(Root, "BuffButton")).onClick = OnBuffClick;
            UIEventListener.Get(PanelTools.Find(Root, "SaoDangButton")).onClick = OnSaoDangClick;
            UIEventListener.Get(PanelTools.Find(Root, "TopButton")).onClick = OnTopClick;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Tower tower = UserData.me.player.Tower;
            floor.text = tower.OneceProgress.ToString();
            // Stars still to spend: with 30 gained this run and 12 used, 18 are shown.
            stars.text = (tower.OneceGetStar - tower.ConsumStar).ToString();
            mode.text = tower.HardMode ? "Hard" : "Normal";
            // In hard mode only Enemy1 shows; otherwise as many buttons show as EnemyCards holds,
            // e.g. two teams show Enemy1 and Enemy2, and a null EnemyCards shows none.
            for (int i = 0; i < 3; i++)
            {
                // Hard mode has the one hard team; otherwise one team a difficulty.
                enemyBtns[i].SetActive(tower.HardMode ? i == 0 : tower.EnemyCards != null && i < tower.EnemyCards.Length);
            }
        }

        private void OnEnemyClick(GameObject go)
        {
            int index = System.Array.IndexOf(enemyBtns, go);
            // Hard mode stores 3, the hard team, whatever button was pressed; normal mode stores
            // the button's index, 0 to 2.
            DataMgr.DataManager.getQCTdata().EnemyIndex = UserData.me.player.Tower.HardMode ? 3 : index;
            // Both types are set before the grid panel opens, so what follows is handled as a
            // tower fight.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_ThousandLayersTower;
            DataMgr.DataManager.getGridData().m_gridType = GridType.ThousandLayersTower;
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridQianCengTa);
        }

        private void OnBuffClick(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QianCengTaBuffPanel);
        }

        private void OnSaoDangClick(GameObject go)
        {
            // The sweep page starts from its first entry each time it is opened from here.
            DataMgr.DataManager.getQCTdata().sweepIndex = 0;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QCTSaoDang);
        }

        private void OnTopClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.QCTTop);
        }

        /// <summary>
        /// Closing hides the panel and calls SwitchHidePanel with PanelID.Null rather than leaving
        /// the close to the base handling.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.Null, null, false);
        }
    }
}
