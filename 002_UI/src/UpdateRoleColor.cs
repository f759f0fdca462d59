/*
 * Makes a role's skinned meshes flash on each hit. RoleBeDamage sets their _AddColor to white and
 * stamps the time, and OnUpdate, which has to be called every frame, fades it to black over
 * duation1 seconds. The constructor also shows or hides the model's renderers and particle
 * emission according to isInBattle.
 */
using UnityEngine;
using BattleClient;
public class UpdateRoleColor
{
    public ClientRole m_curRole;
    SkinnedMeshRenderer[] smrs;
    float startTime1;
    float duation1 = 0.5f;

    public UpdateRoleColor(ClientRole role)
    {
        m_curRole = role;
        Init();
    }

    void Start()
    {
    }

    public void Init()
    {
        SetVisible(m_curRole.isInBattle);
        // Renderers come from realmodel, while visibility works on model; RoleModelChanged
        // refreshes this list.
        smrs =  m_curRole.realmodel.GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    public void OnUpdate()
    {
        if (smrs != null)
            for (int i = 0; i < smrs.Length; i++)
            {
                SkinnedMeshRenderer smr = smrs[i];
                float usedTime = Time.time - startTime1;
                // Example: 0.25 s after a hit t is 0.5 and the colour is mid grey; from 0.5 s on
                // it is clamped to black. Before any hit startTime1 is 0, so the colour is black
                // once Time.time passes 0.5.
                float t = usedTime / duation1;
                t = Mathf.Clamp01(t);
                Color newColor = Color.Lerp(Color.white, Color.black, t);
                // Renderer.material gives each renderer its own material instance, so the colour
                // is not written to the shared asset.
                smr.material.SetColor("_AddColor", newColor);
            }
    }

    private void SetVisible(bool visible)
    {
        GameObject model = m_curRole.model;
        Renderer[] rds = model.GetComponentsInChildren<Renderer>();
        foreach (Renderer rd in rds)
        {
            rd.enabled = visible;
        }
        ParticleSystem[] pses = model.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in pses)
        {
            var emission = ps.emission;
            emission.enabled = visible;
        }
    }


    private void OnBehit()
    {
        if (smrs != null)
            for (int i = 0; i < smrs.Length; i++)
            {
                SkinnedMeshRenderer smr = smrs[i];
                smr.material.SetColor("_AddColor", Color.white);
                startTime1 = Time.time;
            }
    }

    public void onEvent(BattleEvent evt)
    {
        if (evt.eventType == BattleEventType.RoleBeDamage)
        {
            OnBehit();
        }
        else if (evt.eventType == BattleEventType.RoleModelChanged)
        {
            smrs = m_curRole.realmodel.GetComponentsInChildren<SkinnedMeshRenderer>();
        }
    }
}
