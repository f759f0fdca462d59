namespace BattleClient
{
    /// <summary>
    /// What a float text above a role shows (UiFloatEffect.Begin): a number, a status or
    /// property icon, or a passive skill's name.
    /// </summary>
    public enum FloatEffectType
    {
        None,

        // 数字
        Damage,                     // 伤害
        Cure,                       // 治疗
        Critical,                   // 暴击伤害
        PlusSignDamage,             // 带加号的伤害
        SubSignDamage,              // 带减号的伤害
        CriticalPlusSignDamage,
        CriticalSubSignDamage,
        AddEnergy,                  // 自身回怒
        ZhongDu,                    // 中毒掉血
        LiuXue,                     // 流血掉血
        RanShao,                    // 燃烧掉血

        // 图标
        MigicImmune,                // 魔法免疫
        PhysicImmune,               // 物理免疫
        SkillImmune,                // 技能免疫
        Invincible,                 // 无敌
        JingHua,                    // 净化
        QuSan,                      // 驱散
        KillEnemyReward,            // 击杀奖励
        AssistAttack,               // 援护
        Dodge,                      // 闪避
        JiSi,                       // 祭祀
        FanJi,                      // 反击
        MianKong,                   // 免控
        AddDamage,                  // 伤害加深
        SubDamage,                  // 伤害减免
        CriticalAddDamage,
        CriticalSubDamage,
        SubEngry,                   // 减怒

        // 属性升降
        ApPromopt,
        ApReduce,
        DppPromopt,
        DppReduce,
        DmpPromopt,
        DmpReduce,
        CpPropmopt,
        CpReduce,
        DcpPromopt,
        DcpReduce,
        TpPromopt,
        TpReduce,
        DtpPromopt,
        DtpReduce,
        ResetAdd,
        ResetSub,
        HpAdd,
        HpSub,
        HpDOT,
        HpHOT,
        AttackPhysicalAdd,
        AttackPhysicalSub,
        AttackMagicAdd,
        AttackMagicSub,
        DefencePhysicalAdd,
        DefencePhysicalSub,
        DefenceMagicAdd,
        DefenceMagicSub,

        PassiveSkill,               // 被动技能名
    }
}
