using Net.Data;

namespace Client.Data
{
    /// <summary>
    /// State of the thousand-layer tower screens: the enemy team picked (EnemyIndex, 3 meaning the
    /// hard team), the buff being bought for one hero, the ranking shown, the sweep step, whether
    /// the tower scene still has to set itself up, and where the tower was entered from.
    /// </summary>
    public class QianCengTaData
    {
        public int EnemyIndex;
        public QCTBuffData buffdata;
        public TowerTopData[] topData = new TowerTopData[0];
        public int sweepIndex;
        public int stateIndex;
        public int[] m_gridTempArr;
        public bool isInitSceneCs;
        public bool IsFromActivity;

        public void Init()
        {
            EnemyIndex = 0;
            buffdata = null;
            sweepIndex = 0;
            stateIndex = 0;
            isInitSceneCs = false;
            IsFromActivity = false;
        }

        /// <summary>
        /// Entering the tower (true) makes the tower scene set itself up anew; coming back from a
        /// fight or the buff shop (false) keeps what it shows.
        /// </summary>
        public void UpdatePanelState(bool enter)
        {
            isInitSceneCs = enter;
            if (enter)
            {
                stateIndex = 0;
            }
        }

        int StarsLeft()
        {
            Tower tower = Singleton<UserData>.me.player.Tower;
            return tower.OneceGetStar - tower.ConsumStar;
        }

        /// <summary>
        /// True when the buff shop has nothing left to sell: every offered buff is bought or costs
        /// more stars than are left.
        /// </summary>
        public bool IsCloseBuffPanel()
        {
            Tower tower = Singleton<UserData>.me.player.Tower;
            if (tower.Buff == null)
            {
                return true;
            }
            foreach (var pair in tower.Buff)
            {
                QCTBuffData data = Singleton<Table<QCTBuffData>>.me.GetById(pair.Key);
                if (!pair.Value && data != null && data.NeedStar <= StarsLeft())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when leaving the buff shop would give up buffs: none bought yet while one is
        /// still affordable.
        /// </summary>
        public bool IsOverBuyBuffPanel()
        {
            Tower tower = Singleton<UserData>.me.player.Tower;
            if (tower.Buff == null)
            {
                return false;
            }
            foreach (var pair in tower.Buff)
            {
                if (pair.Value)
                {
                    return false;
                }
            }
            return !IsCloseBuffPanel();
        }

        /// <summary>
        /// The name of the property a buff raises.
        /// </summary>
        public string getValueType(int property)
        {
            return property >= 1 && property <= 13 ? Singleton<UserData>.me.GetpropertyById(property) : string.Empty;
        }
    }
}
