/*
 * Turns a role's ChiBi-shaded skinned meshes grey while the role has the ShiHua status, and back
 * afterwards. When the status is added, each matching material's _Color and _AddColor are saved to
 * a ShiHuaShaderParam on the renderer's GameObject before the grey shader and fixed colours are
 * applied. On removal, or when the battle ends, the normal shader is set and the saved colours are
 * written back.
 */
using UnityEngine;
using BattleClient;

public class UpdateRoleShader
{
    ClientRole m_curRole;
    GameObject gameObject;
	
    Shader m_shaderShiHua;
    Shader m_shaderNormal;

    Color colorShiHua = new UnityEngine.Color(0.25098039f, 0.25098039f, 0.25098039f);
    Color colorAdd = new UnityEngine.Color(0f, 0f, 0f);

    public UpdateRoleShader(ClientRole role)
    {
        m_curRole = role;
        Init();
    }

    public void Init()
    {
        gameObject = m_curRole.model;
        // Both shaders are looked up by name once; the grey shader's name also contains ChiBi,
        // which is what lets ChangeShaderToNormal match greyed materials.
        m_shaderShiHua = UnityEngine.Shader.Find("TXWS_Battle_Specular_ChiBiGray");
        m_shaderNormal = UnityEngine.Shader.Find("TXWS_Battle_Specular_ChiBi");
    }

    private void ChangeShaderToShiHua()
	{
		if(gameObject == null)
		{
			Debuger.LogError("Should not be called after the game object has been destroyed.");
			return;
		}
		
		// true includes inactive children, so meshes that are hidden at the moment are switched
		// too.
		var skins = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		foreach (SkinnedMeshRenderer smr in skins)
		{
            // Only materials whose shader name contains "ChiBi" are touched; materials already
            // using the grey shader are skipped so their stored colours are kept.
            if (smr.material.shader.name.Contains("ChiBi") && smr.material.shader != m_shaderShiHua)
            {
                
                ShiHuaShaderParam param = Utils.getComponentSingleton<ShiHuaShaderParam>(smr.gameObject);
                param.mainColor = smr.material.GetColor("_Color");
                param.addColor = smr.material.GetColor("_AddColor");
                smr.material.shader = m_shaderShiHua;
                smr.material.SetColor("_Color",colorShiHua);
                smr.material.SetColor("_AddColor", colorAdd);
            }
		}
	}
    private void ChangeShaderToNormal()
	{
		if(gameObject == null)
		{
			Debuger.LogError("Should not be called after the game object has been destroyed.");
			return;
		}
		
		var skins = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		foreach (SkinnedMeshRenderer smr in skins)
		{
            // Matches both the normal and the grey shader. Colours are only restored where a
            // ShiHuaShaderParam exists; otherwise the material keeps the colours it has.
            if (smr.material.shader.name.Contains("ChiBi"))
			{
                smr.material.shader = m_shaderNormal;
                ShiHuaShaderParam param = smr.gameObject.GetComponent<ShiHuaShaderParam>();
                if (param != null)
                {
                    smr.material.SetColor("_Color", param.mainColor);
                    smr.material.SetColor("_AddColor", param.addColor);
                }
			}
		}
	}
    
    public void onEvent(BattleEvent evt)
    {
        if (evt.eventType == BattleEventType.RoleStateChanged)
        {
            BattleEvent_RoleStateChanged sevent = (BattleEvent_RoleStateChanged)evt;
            if (sevent.status == BattleInterface.BuffStatusType.ShiHua)
            {
                // Any change type other than Add restores the normal shader.
                if (sevent.changeType == RoleStatusChangeType.Add)
                    ChangeShaderToShiHua();
                else
                {
                    ChangeShaderToNormal();
                }
            }
        }
        else if(evt.eventType == BattleEventType.BattleOver)
        {
            ChangeShaderToNormal();
        }
    }
}
