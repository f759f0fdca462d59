/*
 * Team level-up panel that shows before and after values for team level, vigour cap, vigour, hero
 * level cap and god-beast level cap. SetTeamData fills each pair from the level table rows of the
 * previous and current levels. onShow moves the panel to the top and shows the god-beast row only
 * when that system can open. The confirm button closes the panel and then starts the system unlock
 * display. When the level-up came from a task, that display waits until the task reward panel
 * closes.
 */
using Common;
using UnityEngine;

namespace UI
{
    public class UiTeamUpdate : PanelBase
    {
        private const PanelID id = PanelID.TeamUpdatePanel;

        private UILabel TeamLv;
        private UILabel NextTeamLv;
        private UILabel VigourLimit;
        private UILabel NextVigourLimit;
        private UILabel VigourReturn;
        private UILabel NextVigourReturn;
        private UILabel HeroLvLimit;
        private UILabel NextHeroLvLimit;
        private UILabel GodLvLimit;
        private UILabel NextGodLvLimit;
        /// <summary>
        /// Parent of both god-beast labels, so they are shown or hidden together.
        /// </summary>
        private GameObject m_godLabel;

        public override string GetResPath()
        {
            return "UiTeamUpdate.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.TeamUpdatePanel;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            GameObject groupLifeStrip = PanelTools.FindChild(Root, "XinXi");

            TeamLv = PanelTools.FindChild(groupLifeStrip, "Dengji").GetComponent<UILabel>();
            NextTeamLv = PanelTools.FindChild(groupLifeStrip, "NextDengji").GetComponent<UILabel>();
            VigourLimit = PanelTools.FindChild(groupLifeStrip, "TiLi").GetComponent<UILabel>();
            NextVigourLimit = PanelTools.FindChild(groupLifeStrip, "NextTiLi").GetComponent<UILabel>();
            VigourReturn = PanelTools.FindChild(groupLifeStrip, "TiLiHuiFu").GetComponent<UILabel>();
            NextVigourReturn = PanelTools.FindChild(groupLifeStrip, "NextTiLiHuiFu").GetComponent<UILabel>();
            HeroLvLimit = PanelTools.FindChild(groupLifeStrip, "YingXiongDengJiShangXian").GetComponent<UILabel>();
            NextHeroLvLimit = PanelTools.FindChild(groupLifeStrip, "NextYingXiongDengJiShangXian").GetComponent<UILabel>();
            m_godLabel = PanelTools.FindChild(groupLifeStrip, "godAnimal");
            GodLvLimit = PanelTools.FindChild(m_godLabel, "ShenShouDengJiShangXian").GetComponent<UILabel>();
            NextGodLvLimit = PanelTools.FindChild(m_godLabel, "NextShenShouDengJiShangXian").GetComponent<UILabel>();
            m_clostBtn = PanelTools.FindChild(Root, "ButtonQueDing");
            m_IsCanSetDepth = true;
            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
            // For a level-up that came from a task, the unlock display is handed to the task
            // reward panel to run when it closes. The origin flag is then reset to Null, so a
            // later level-up takes the direct path.
            if (GameData.Ins.m_TeamUpdteFrom == TeamUpdtaFromType.Task)
            {
                PanelManage.me.GetPanel<UiTaskReward>(PanelID.TaskRewardPanel).WaitClose(Singleton<SystemUnlockShowData>.me.ShowSystemOpen);
                GameData.Ins.m_TeamUpdteFrom = TeamUpdtaFromType.Null;
            }else
            {
                Singleton<SystemUnlockShowData>.me.ShowSystemOpen();
            }
        }

        protected override void onShow()
        {
            if (isInit)
            {
                mDepthCount = 0;
                Singleton<GameUIManager>.me.SetTopPanelDepth(Root, 10);
                // Runs only after Initimp has finished. CanOpen is called with false as its second
                // argument; the god-beast row is shown when it returns true and hidden otherwise.
                if(Singleton<SystemUnlockShowData>.me.CanOpen(SystemUnlockType.GodSystemOpen,false))
                {
                    m_godLabel.SetActive(true);
                }else
                {
                    m_godLabel.SetActive(false);
                }
            }
        }

        /// <summary>
        /// _addvigour is the gain, so the earlier vigour is worked out from it: current 60 with a
        /// gain of 12 shows 48, then 60. Both levels need rows in the level table, because their
        /// fields are read directly.
        /// </summary>
        public void SetTeamData(int _prevlv, int _curlv, int _curvigour, int _addvigour)
        {
            LevelData _prevlevelData = Singleton<Table<LevelData>>.me.GetById(_prevlv);
            LevelData _curlevelData = Singleton<Table<LevelData>>.me.GetById(_curlv);
            // Adding string.Empty turns each number into text. The god-beast lines use ToString
            // for the same result.
            TeamLv.text = _prevlv + string.Empty;
            NextTeamLv.text = _curlv + string.Empty;
            VigourLimit.text = _prevlevelData.Vigour_Max + string.Empty;
            NextVigourLimit.text = _curlevelData.Vigour_Max + string.Empty;
            VigourReturn.text = (_curvigour - _addvigour) + string.Empty;
            NextVigourReturn.text = _curvigour + string.Empty;
            HeroLvLimit.text = _prevlevelData.CardLvl_Max + string.Empty;
            NextHeroLvLimit.text = _curlevelData.CardLvl_Max + string.Empty;
            GodLvLimit.text = _prevlevelData.AnimalLvl_Max.ToString();
            NextGodLvLimit.text = _curlevelData.AnimalLvl_Max.ToString();
        }
    }
}
