/*
 * Floats an effect over a role whenever a buff is attached, once for each of the buff's two effect
 * properties. For each property, the sign of the buff's matching effect value chooses between the
 * gain and loss variant.
 */
using UnityEngine;
using BattleClient;
public class UpdateRolePropertity
{
    ClientRole m_curRole;
    public UpdateRolePropertity(ClientRole role)
    {
        m_curRole = role;
    }

    /// <summary>
    /// 1.reset：变身buff效果
    /// 2.hp_resume：加血buff效果
    /// 3.hp_lose：减血buff效果
    /// 6.attack_physical:加物攻buff效果
    /// 7.attack_magic:加法攻buff效果
    /// 8.defence_physical:加物防buff效果
    /// 9.defence_magic:加法防buff效果
    /// </summary>
    public void FloatBuffEffect(bool promopt, BattleInterface.RoleProperty rolePropertity)
    {
        // Properties not listed here produce nothing. HpLose maps the other way round: a positive
        // value shows HpDOT and a non-positive one HpHOT. For Mp, only a loss shows anything.
        switch (rolePropertity)
        {
            case BattleInterface.RoleProperty.Reset:
                UiFloatEffect.Begin(m_curRole, promopt ? FloatEffectType.ResetAdd : FloatEffectType.ResetSub, 0, false, null);
                break;
            case BattleInterface.RoleProperty.Hp:
                UiFloatEffect.Begin(m_curRole, promopt ? FloatEffectType.HpAdd : FloatEffectType.HpSub, 0, false, null);
                break;
            case BattleInterface.RoleProperty.HpLose:
                UiFloatEffect.Begin(m_curRole, promopt ? FloatEffectType.HpDOT : FloatEffectType.HpHOT, 0, false, null);
                break;
            case BattleInterface.RoleProperty.Ap:
                UiFloatEffect.Begin(m_curRole, promopt ? FloatEffectType.AttackPhysicalAdd : FloatEffectType.AttackPhysicalSub, 0, false, null);
                break;
            case BattleInterface.RoleProperty.MagicAttack:
                UiFloatEffect.Begin(m_curRole, promopt ? FloatEffectType.AttackMagicAdd : FloatEffectType.AttackMagicSub, 0, false, null);
                break;
            case BattleInterface.RoleProperty.Dpp:
                UiFloatEffect.Begin(m_curRole, promopt ? FloatEffectType.DefencePhysicalAdd : FloatEffectType.DefencePhysicalSub, 0, false, null);
                break;
            case BattleInterface.RoleProperty.Dmp:
                UiFloatEffect.Begin(m_curRole, promopt ? FloatEffectType.DefenceMagicAdd : FloatEffectType.DefenceMagicSub, 0, false, null);
                break;
            case BattleInterface.RoleProperty.Mp:
                if (!promopt)
                {
                    UiFloatEffect.Begin(m_curRole, FloatEffectType.SubEngry, 0, false, null);
                }
                break;
        }
    }
    public void onEvent(BattleEvent evt)
    {
        if (evt.eventType == BattleEventType.RoleBuffAttached)
        {
            // as yields null for an event of another class carrying this type, and such an event
            // is ignored.
            BattleEvent_RoleBuffAttached buffEvent = evt as BattleEvent_RoleBuffAttached;
            if (buffEvent != null)
            {
                // Zero counts as not gaining, so a zero value picks the loss variant. Example:
                // EffectProperty1 Ap with EffectValue1 -20 floats AttackPhysicalSub, while
                // EffectValue1 15 floats AttackPhysicalAdd.
                bool promopt = buffEvent.buff.data.EffectValue1 > 0 ? true : false;
                bool promopt2 = buffEvent.buff.data.EffectValue2 > 0 ? true : false;
                FloatBuffEffect(promopt, buffEvent.buff.data.EffectProperty1);
                FloatBuffEffect(promopt2, buffEvent.buff.data.EffectProperty2);
            }
        }
    }
}
