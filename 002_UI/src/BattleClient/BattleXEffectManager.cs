/*
 * Spawns pooled battle effects at a position and returns each one to the pool once its lifetime
 * has run out. PlayEffect wraps every spawned object in an EffectLifeCtrl that counts elapsed
 * time. OnUpdate must be called each frame: it advances every controller and releases the dead
 * ones.
 */
using System.Collections.Generic;
using UnityEngine;
using BattleInterface;

namespace BattleClient
{
/// <summary>
/// Tracks one effect's age; it becomes dead on the first update where the accumulated time reaches
/// the lifetime, so a 2.5 second life updated in 1 second steps dies on the third update, at 3.0.
/// </summary>
public class EffectLifeCtrl
{		
	private GameObject			m_objEffect;
	private float				m_fLifeTime;
	private float				m_fElapseTime;
	private bool				m_bIsDead;
	/// <summary>
	/// Pool path the object was created from, handed back to the pool when the effect is released.
	/// </summary>
	public string				m_strEffectPath = "Effects/s_buff/";
	
	public EffectLifeCtrl(GameObject objEffect, float fLifeTime)
	{
		m_objEffect = objEffect;
		
		m_fLifeTime = fLifeTime;
		m_fElapseTime = 0;
		
		m_bIsDead = false;
	}
	
	public void OnUpdate(float deltaTime)
	{
		m_fElapseTime += deltaTime;
		
		if( m_fElapseTime >= m_fLifeTime )
		{
			m_bIsDead = true;
		}
	}
	
	public bool IsDead()
	{
		return m_bIsDead;
	}
	
	public GameObject GetEffectObject()
	{
		return m_objEffect;
	}
}

// 战斗过程中的特效
public class BattleXEffectManager
{
	public List<string> effectPrefabPath = new List<string>();
	public Dictionary<string, GameObject> prefabDic;

    List<EffectLifeCtrl> m_listEffects = new List<EffectLifeCtrl>();
    List<EffectLifeCtrl> m_listCollectEffects = new List<EffectLifeCtrl>();
			
	void Awake()
	{

	}
	
	void Start () 
	{
	
	}
	
	/// <summary>
	/// prefabDic must be assigned before this runs; each prefab is loaded from "Effects/" plus the
	/// path but is stored under the bare path.
	/// </summary>
	public void Init()
	{
		for( int i = 0; i < effectPrefabPath.Count; i++ )
		{
			string strPath = effectPrefabPath[i];
			GameObject objPrefab = Singleton<ResourceManager>.me.Load<GameObject>("Effects/" + strPath);
			
			prefabDic[strPath] = objPrefab;
		}
	}
	
	public void PlayEffect(string strEffectName, Vector3 pos, Quaternion rotation, float fLifeTime=2.5f, string strEffectPath="Effects/s_buff/")
	{
		if( strEffectName == null )
		{
			return ;
		}
        GameObject cacheObject = ObjectsPoolMgr.me.CreateEffectObject(strEffectPath, strEffectName, true);
        
		if( cacheObject != null )
		{
            cacheObject.transform.localScale = Vector3.one;
            cacheObject.transform.position = pos;
            cacheObject.transform.rotation = rotation;

			EffectLifeCtrl eEffect = new EffectLifeCtrl(cacheObject, fLifeTime);
			eEffect.m_strEffectPath = strEffectPath;
			m_listEffects.Add(eEffect);


		}
	}
	
	public void ClearEffects( )
	{

	}
	
	/// <summary>
	/// Dead effects are gathered first and removed in a second pass, because removing from
	/// m_listEffects while indexing through it would skip the entry after each removal.
	/// </summary>
	public void OnUpdate()
	{

        for (int i = 0; i < m_listEffects.Count; i++)
        {
            EffectLifeCtrl eEffect = m_listEffects[i];
            eEffect.OnUpdate(Time.deltaTime);

            if (eEffect.IsDead())
            {
                m_listCollectEffects.Add(eEffect);
            }
        }


        for (int i = 0; i < m_listCollectEffects.Count; i++)
        {
            EffectLifeCtrl eEffect = m_listCollectEffects[i];
            ObjectsPoolMgr.me.ProcessEffectObjectDead(eEffect.GetEffectObject(), eEffect.m_strEffectPath, false);



            m_listEffects.Remove(eEffect);
        }


        if (m_listCollectEffects.Count > 0)
        {
            m_listCollectEffects.Clear();
        }


	}
}
}
