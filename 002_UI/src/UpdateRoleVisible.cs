/*
 * Shows or hides everything rendered under a role's model in response to battle events: enable and
 * disable, model load, the ModelVisible mask, and death. A death also starts a SwitchModelVisible
 * on the role.
 */
using UnityEngine;
using BattleClient;
public class UpdateRoleVisible
{
    ClientRole m_curRole;
    private SwitchModelVisible deathScript = null;

    public UpdateRoleVisible(ClientRole role)
    {
        m_curRole = role;
        Init();
    }

    void Start()
    {
        SetVisible(m_curRole.isInBattle);
    }

    public void Init()
    {
        SetVisible(m_curRole.isInBattle);
    }

    private void SetVisible(bool visible)
    {
        GameObject model = m_curRole.model;
        // Renderers are toggled directly, but particle systems only have their emission toggled,
        // so particles already emitted live out their lifetime.
        Renderer[] rds = model.GetComponentsInChildren<Renderer>();
        foreach (Renderer rd in rds)
        {
            rd.enabled = visible;
        }
        ParticleSystem[] pses = model.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pses)
        {
            var emission = ps.emission ;
            emission.enabled = visible;
        }
    }


    private void OnRoleDeath()
    {
        // A dying monster also hides the scene effect at its station.
        if (m_curRole.type == RoleType.Monster)
        {
            BattleClientScene.GetInstance().SetMonsterEffectVisable(m_curRole.statioin, false);
        }
        if (deathScript == null)
        {
            // Roles without a death skill use 0.2 s plus the death animation clip length, for
            // example 1.2 s with a 1 s clip; roles with a death skill use only 0.2 s.
            float deathtime = 0.2f;
            if (!m_curRole.isHaveDeathSkill)
            {
                deathtime += m_curRole.realmodel.GetComponent<Animation>().GetClip("death").length;
            }
            
            deathScript = SwitchModelVisible.Begin(m_curRole,deathtime,0.0f,false,true);
        }
        else
        {
            // A later death reuses the script made by the first one and resets it instead of
            // starting another.
            deathScript.Reset();
        }
    }

    public void onEvent(BattleEvent evt)
    {
        if (evt.eventType == BattleEventType.RoleEnable)
        {
            SetVisible(true);
        }
        else if (evt.eventType == BattleEventType.RoleDisable)
        {
            SetVisible(false);
        }
        else if (evt.eventType == BattleEventType.RoleModelLoaded)
        {
            SetVisible(m_curRole.isInBattle);
        }
        else if (evt.eventType == BattleEventType.RoleMaskChanged)
        {
            BattleEvent_RoleMaskChanged eventM = (BattleEvent_RoleMaskChanged)evt;
            if (eventM.mask == RoleMask.ModelVisible)
            {
                SetVisible(eventM.gainlose == BattleInterface.GainLose.Gain ? true : false);
            }
        }
        else if (evt.eventType == BattleEventType.RoleDeath)
        {
            OnRoleDeath();
        }
    }
}
