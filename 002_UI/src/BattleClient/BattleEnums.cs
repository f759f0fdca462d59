/*
 * Holds the named choices the battle client picks between, such as skill expression actions,
 * settlement judgement steps, camera targets and visibility changes. Members without an explicit
 * value are numbered from 0 in declaration order.
 */
namespace BattleClient
{
    public enum OtherBuffTextType
    {
        None,
        RanShao,
        ZhongDu,
        LiuXue,
    }

    public enum RoleStatusChangeType
    {
        /// <summary>
        /// Numbering starts at 1, so default(RoleStatusChangeType), which is 0, matches neither
        /// member.
        /// </summary>
        Add = 1,
        Remove = 2,
    }

    public enum SceneTag
    {
        Camera,
        Effect,
        Scene,
        CameraAnchor,
    }

    public enum SettlementType
    {
        AssistAttackJudgement,
        ImmuneJudgement,
        DodgeJudgement,
        CriticalJudgement,
        DamageSettlement,
    }

    /// <summary>
    /// Members are numbered 0 to 27 by position, from PlayAnimation at 0 through DestEffect at 27,
    /// so inserting one renumbers every later member.
    /// </summary>
    public enum SkillExpType
    {
        PlayAnimation,
        PlaySound,
        PlayEffect,
        PlayLift,
        PlayCutin,
        SwitchCamera,
        SwitchVisible,
        FloatEffect,
        CameraShake,
        MoveRole,
        Jump,
        ResetRole,
        TimeScale,
        ChangeColor,
        FireBullet,
        ReleaseBuff,
        ReleaseSkill,
        BehitEffect,
        AnimEffect,
        FlyStart,
        RepeatFly,
        ReleaseFly,
        AddAttackDown,
        PlayCameraTexture,
        RotateModel,
        LinkCtrl,
        BulletEffect,
        DestEffect,
    }

    internal enum SkillProcessType
    {
        SelectorTarget,
        ParsingSkillExpression,
        ReleaseBullets,
        ReleaseBuffs,
    }

    public enum SwitchTo
    {
        SkillCamera,
        SceneCamera,
    }

    public enum UiFloatEffectType
    {
        Text,
        Graphic,
        Mixed,
        TextA,
    }

    public enum VisibleChangeType
    {
        Show,
        Hide,
        FadeIn,
        FadeOut,
    }

    public enum VisibleObjects
    {
        /// <summary>
        /// Each nonzero value is a separate bit, so a set of objects is built with | and tested
        /// with &amp;; for example AttacksModel | SceneFog is 17.
        /// </summary>
        None = 0,
        AttacksModel = 1,
        ExceptAttackAndTarget = 2,
        SceneModel = 4,
        SceneEffects = 8,
        SceneFog = 16,
        BattleUi = 32,
        SceneModel1 = 64,
        AllExceptAttacker = 128,
        AttacksBuffEffect = 256,
    }
}
