/// <summary>
/// Equipment attributes; the first ones carry the numbers of BattleInterface.RoleProperty.
/// </summary>
public enum PropertyType
{
    PT_NONE = 0,        // 无
    PT_Ap,              // 攻击
    PT_Dpp,             // 物防
    PT_Dmp,             // 法防
    PT_Hp,              // 生命
    PT_Sp,              // 速度
    PT_Cp,              // 暴击
    PT_Dcp,             // 抗暴
    PT_Im,              // 命中
    PT_Dfim,            // 闪避
    PT_Rep,             // 回怒
    PT_Rhp,             // 回血
    PT_RhpInBattle,     // 战斗中回血
    PT_AttackSpeed,     // 攻速
}
