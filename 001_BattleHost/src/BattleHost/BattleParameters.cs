using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 事件类型列表
    /// </summary>
    enum BattleEventType
    {
        /// <summary>
        /// Members have implicit values counting from 0 in declaration order. Inserting or removing
        /// one shifts every later value.
        /// </summary>
        RoleBeCure,             // 被治疗
        RoleBeDamage,           // 被击中
        RoleBeHit,              // 受到攻击
        RoleReadyToDeath,       // 被击杀
        RoleDeath,              // 别立刻
        RoleDodge,              // 闪避
        RoleStateChanged,       // 角色动作改变
        RoleModelLoaded,        // 角色模型加载完毕   ---
        RoleBuffAttached,       // Buff被附加 
        RoleBuffRemoved,        // Buff被移除
        RolePropertyChanged,    // 角色属性被改变
        RoleShot,               // 放出大招
        RoleMaskChanged,        // 角色模型
        RoleEnterBattle,        // 角色进入战场
        RoleLeaveBattle,        // 角色离开战场
        BattleInit,             // 初始化战场 
        BattleStart,            // 战场战斗开始
        BattleOver,             // 战场战斗结束
        BattleSucceed,          // 战场战斗胜利
        BattleFailed,           // 战场战斗失败
        BanchStart,             // 战场准备结束开始战斗
        BanchOver,              // 战场准备结束
        RoundStart,             // 战场回合战斗开始
        RoundOver,              // 战场回合战斗结束
        StepStart,              // PVP方第几轮次开始
        StepOver,               // PVP方第几轮次结束
        AnimalToBattle,         // 召唤兽上场
        AnimalOffBattle,        // 召唤兽下场
        BigSkillQueueChanged,   // 大招队列变化
        BattleModeChanged,      // 战斗模式变化
        PlayPauseChanged,       // 战斗暂停变化
        TimeScaleChanged,       // 时间流速变化
        AccelerateChanged,      // 战斗倍速变化 ---
        AddRole,                //添加一个角色
        RemoveRole,             //删除一个角色
        CallMonsterDeath,
        PreFireSkill,           // 技能施放设置
        PostFireSkill,          // 技能施放恢复
        RoleLevelUp,
        RoleAnimationSpeedChange, // 角色动作繁盛变化
        Ticker,                     // 时间间隔

    }

    /// <summary>
    /// 战斗中可能出现的几个阶段
    /// </summary>
    enum BattleState
    { 
        /// <summary>
        /// None is 0, so a BattleState field that was never assigned reads as None.
        /// </summary>
        None,               // 无状态，初始状态
        BattleStart,        // 战斗开始
        StepStart,          // Setp回合开始
        StepOver,           // Step回合结束
        BattleOver,         // 战斗结束
    }

    /// <summary>
    /// 技能表达式使用场合
    /// </summary>
    enum SkillExpType
    { 
        /// <summary>
        /// Values are explicit, so each kind keeps its number even if entries are inserted or
        /// reordered.
        /// </summary>
        PlayAnimation = 0,      // 角色动作
        PlaySound = 1,          // 音效播放
        PlayEffect = 2,         // 特效播放
        PlayLift = 3,
        PlayCutin = 4,          // 技能CutIn
        SwitchCamera = 5,       // 切换相机
        SwitchVisible = 6,
        FloatEffect = 7,        // 飘字
        CameraShake = 8,        // 相机震动
        MoveRole = 9,           // 角色移动
        Jump = 10,              // 角色跳跃
        ResetRole = 11,         // 角色重置，对应于上面的MoveRole和Jump
        TimeScale = 12,         // 场景特效震动
        ChangeColor = 13,       // 场景变色
        FireBullet = 14,        // 发射子弹
        ReleaseBuff = 15,
        ReleaseSkill = 16,
        BeHitEffect = 17,
        AnimEffect = 18,
        FlyStart = 19,
        RepeatFly = 20,
        ReleaseFly = 21,
        AddAttackDown = 22,
        PlayCameraTexture = 23,       // 屏幕特效
        RotateModel = 24,
    }

    /// <summary>
    /// 技能处理过程中的几个阶段
    /// </summary>
    enum SkillProcessType
    { 
        SelectorTarget = 0,         //  目标选择
        ParsingSkillExpression = 1,  // 整体施放技能过程
        ReleaseBullets = 2,       // 施放子弹
        ReleaseBuffs = 3,         // 施放Buff
    }


    /// <summary>
    /// BattleController接口定义
    /// </summary>
    interface BattleController : EventReceiver
    {
        /// <summary>
        /// 重置Step操作
        /// </summary>
        void ResetStep();
    }

    /// <summary>
    /// EventReceiver接口
    /// </summary>
    interface EventReceiver
    {
        /// <summary>
        /// 接收事件
        /// </summary>
        /// <param name="evt">事件</param>
        void onEvent(BattleEvent evt);
    }

    /// <summary>
    /// Operation操作
    /// </summary>
    interface Operation
    {
        /// <summary>
        /// 执行
        /// </summary>
        void Do();
    }

    /// <summary>
    /// 角色站位
    /// </summary>
    enum Row
    { 
        /// <summary>
        /// Row and Column are 0-based and differ from Stations.FrontRow/BackRow (21, 22) and
        /// LeftColumn to RightColumn (23 to 25). Map between them by name; never cast one to the
        /// other.
        /// </summary>
        FrontRow = 0,           // 前排
        BackRow = 1,            // 后排
    }

    /// <summary>
    /// 角色站位
    /// </summary>
    enum Column
    { 
        LeftColumn = 0,         // 左列
        MiddleColumn = 1,       // 中间
        RightColumn = 2,        // 右列
    }

    /// <summary>
    /// 场景中的几个标记
    /// </summary>
    enum SceneTag
    { 
        Camera = 0,             // 相机
        Effect = 1,
        Scene = 2,              // 场景
        CameraAnchor = 3,
    }

    /// <summary>
    /// 角色掩模
    /// </summary>
    enum RoleMask
    { 
        /// <summary>
        /// Each member is a single bit, so masks combine with | and test with &amp;. A new entry
        /// needs the next unused bit, 1&lt;&lt;3.
        /// </summary>
        ShowBuffEffect = (1<<0),          // 显示Buff特效
        BigSkillInQueue = (1<<1),         // 大招开始
        ModelVisible = (1<<2),            // 角色模型可见
    }

    enum BulletTrackType
    { 
        BulletLine = 0,         // 直线发射
        BulletParabola = 1      // 抛物线
    }

    enum BulletType
    { 
        Bullet = 0,             // 子弹
        Bomb = 1,               // 炸弹
    }

    interface IGetRole
    {
        Role GetRole();
    }

    interface IGetSkill
    {
        Skill GetSkill();
    }

    interface IGetAttacker
    { 
        Role GetAttacker();
    }

    enum BattleResultType
    {
        /// <summary>
        /// Explicit values. BattleBreak (2) is a separate outcome from BattleFailed (1).
        /// </summary>
        BattleSucceed = 0,  // 战斗胜利
        BattleFailed = 1,   // 战斗失败
        BattleBreak = 2,    // 战斗超时
    }
}
