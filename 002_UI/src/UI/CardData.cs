namespace UI
{
    /// <summary>
    /// A card's properties as break-through data numbers them (ChallengeData.breakData
    /// BreakProperties): 1 attack to 12 energy recovery; 6 and 7 (crit and crit defence) are
    /// percentages.
    /// </summary>
    public class CardData
    {
        public enum PropertyEnums
        {
            Atk = 1,        // 攻击
            PhysicalDef,    // 物防
            MagicDef,       // 法防
            Hp,             // 生命
            Move,           // 速度
            CTR,            // 暴击
            Pen,            // 抗暴
            Rps,            // 命中
            Dodge,          // 闪避
            InitEnergy,     // 初始怒气
            HpRecover,      // 回血
            EnergyRecover,  // 回怒
        }
    }
}
