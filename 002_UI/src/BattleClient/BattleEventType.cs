namespace BattleClient
{
    /// <summary>
    /// The kinds of presentation event the client passes between its role updaters, the battle
    /// system, the drop manager and the battle panels (BattleEvent.eventType).
    /// </summary>
    public enum BattleEventType
    {
        RoleBeDamage,               // 被击中
        RoleDeath,                  // 死亡
        RoleStateChanged,           // 角色状态(Buff类型)改变
        RoleModelLoaded,            // 角色模型加载完毕
        RoleModelChanged,           // 角色模型切换
        RoleBuffAttached,           // Buff被附加
        RoleBuffRemoved,            // Buff被移除
        RolePropertyChanged,        // 角色属性被改变
        RoleMaskChanged,            // 角色掩码改变
        RoleEnable,                 // 角色进入战场
        RoleDisable,                // 角色离开战场
        RoleAnimationSpeedChange,   // 角色动作速度变化
        ShowDanger,                 // 危险警告
        BattleStart,                // 战斗开始
        BattleOver,                 // 战斗结束
        BattleSucceed,              // 战斗胜利
        BattleFailed,               // 战斗失败
        BanchOver,                  // 一波结束
        RoundOver,                  // 轮次结束
        StepOver,                   // 回合结束
    }
}
