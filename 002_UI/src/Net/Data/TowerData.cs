using System;
using System.Collections.Generic;

namespace Net.Data
{
    /* 千层塔：玩家的爬塔状态 */
    public class Tower
    {
        public Tower() { }
        /// <summary>
        /// The floors climbed in this run.
        /// </summary>
        public Int32 OneceProgress { get; set; }
        /// <summary>
        /// Stars won in this run, and how many of them were spent on buffs.
        /// </summary>
        public Int32 OneceGetStar { get; set; }
        public Int32 ConsumStar { get; set; }
        /// <summary>
        /// The buffs on offer (QCTBuff id) and whether each was bought.
        /// </summary>
        public Dictionary<int, bool> Buff { get; set; }
        //卡片信息（上次战斗之后的血和蓝）
        public Dictionary<int, TowerCardInfo> CardsInfo { get; set; }
        //买buff得到的蓝
        public Dictionary<int, int> CardsBuffMp { get; set; }
        //敌方阵容（三档难度）
        public PvpData[] EnemyCards { get; set; }
        //敌方阵容卡片信息，与 EnemyCards 同序
        public Dictionary<int, TowerCardInfo>[] EnemyCardsInfo { get; set; }
        //上阵卡片
        public Int32[] Embattle { get; set; }
        //只能上阵的职业
        public Int32[] OnlyProf { get; set; }
        public Int32 SweepBuffIndex { get; set; }
        public Int32 SweepBuffMax { get; set; }
        //是否为困难模式
        public bool HardMode { get; set; }
    }

    public class TowerCardInfo
    {
        public TowerCardInfo() { }
        public Int32 Hp { get; set; }
        public Int32 MaxHp { get; set; }
        public Int32 Mp { get; set; }
    }

    /* 千层塔排行榜中的一名玩家 */
    public class TowerTopData
    {
        public TowerTopData() { }
        public string Nick { get; set; }
        public Int32 Head { get; set; }
        public Int32 Frame { get; set; }
        public string LabourName { get; set; }
        public Int32 Progress { get; set; }
        public Int32 Star { get; set; }
        public Int32 FP { get; set; }
    }

    /* 买千层塔 buff 的回应 */
    public class TowerBuff : NetMsg
    {
        public TowerBuff() { }
        public TowerCardInfo CardInfo { get; set; }
        public Int32 BuffMp { get; set; }
    }

    /* 千层塔战斗开始 */
    public class PVPBattleClientTower : PVPBattleClientStartMsg
    {
        public PVPBattleClientTower() { }
        public bool HardMode { get; set; }
    }

    /* 千层塔战斗结束 */
    public class TowerStop : NetMsg
    {
        public TowerStop() { }
        public bool Win { get; set; }
    }
}
