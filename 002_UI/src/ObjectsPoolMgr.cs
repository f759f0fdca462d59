/*
 * Pools Unity GameObjects in three independent ways so that effects are reused instead of
 * instantiated again. Particle-trail objects move between a living list, which caps how many can
 * be out at once, and a dead list matched by object name. Other effects are stored inactive in
 * lists keyed by resource path plus name, and must come back with the same path for the next
 * CreateEffectObject call to find them. A separate queue recycles every handed-out item at once
 * through RevoveryToPool. RemoveAll destroys the trail and effect pools and the children of the
 * pool root object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Holoville.HOTween;

public class ObjectsPoolMgr : Singleton<ObjectsPoolMgr>
{
    /// <summary>
    /// Root objects are looked up by these names first, so a scene object that already has the name
    /// is reused instead of a second root being created.
    /// </summary>
    private const string POOL_NAME = "PoolObjects";
    private const string Seaway_POOL_NAME = "SeawayPoolObjects";    //海啸贴图缓存池

    private GameObject m_objPool = null;
    private GameObject m_seawayObjPool = null;       //海啸物体对象池
    #region ParticlesTrail
    /// <summary>
    /// Trails handed out by CreateParticlesTrailObject; only this list counts toward the cap.
    /// </summary>
    List<GameObject> m_listParticlesTrailDeads = new List<GameObject>();
    /// <summary>
    /// Inactive trails returned through ProcessParticlesTrailDead, waiting to be reused by name.
    /// </summary>
    List<GameObject> m_listParticlesTrailLivings = new List<GameObject>();
    #endregion
    /// <summary>
    /// Key is resource path + object name; the value holds inactive instances ready for reuse.
    /// </summary>
    Dictionary<string, List<GameObject>> m_mapEffectObjectPool = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Scratch list used only inside PreCreatePoolObjects.
    /// </summary>
    List<GameObject> m_listPreCreate = new List<GameObject>();

    /// <summary>
    /// Only forgets pooled references; objects already in the scene are not destroyed here, unlike
    /// in RemoveAll.
    /// </summary>
    public void Init()
    {
        m_listParticlesTrailDeads.Clear();
        m_listParticlesTrailLivings.Clear();
        m_mapEffectObjectPool.Clear();
        m_objPool = GetPoolContainObject();
    }
    /// <summary>
    /// The item queue, its in-use list and the seaway root are left alone; m_objPool itself is kept
    /// and only emptied of its children.
    /// </summary>
    public void RemoveAll()
    {
        RemoveAllDeadObjects(m_listParticlesTrailLivings);
        RemoveAllDeadObjects(m_listParticlesTrailDeads);
        foreach (List<GameObject> listDeadObjects in m_mapEffectObjectPool.Values)
        {
            RemoveAllDeadObjects(listDeadObjects);
        }
        m_mapEffectObjectPool.Clear();
        ParameterDef.RemoveChildrenNodes(m_objPool);
    }

    public GameObject GetPoolContainObject()
    {
        // The root is resolved once and cached; a newly created root sits at the world origin with
        // no rotation.
        if (m_objPool == null)
        {
            m_objPool = GameObject.Find(POOL_NAME);
            if (m_objPool == null)
            {
                m_objPool = new GameObject(POOL_NAME);
                m_objPool.transform.position = Vector3.zero;
                m_objPool.transform.rotation = Quaternion.identity;
            }
        }
        return m_objPool;
    }

    //海啸物体对象池
    public GameObject GetSeawayPoolContainObject()
    {
        // Same lookup-or-create as GetPoolContainObject, but for the separate seaway root.
        if (m_seawayObjPool == null)
        {
            m_seawayObjPool = GameObject.Find(Seaway_POOL_NAME);
            if (m_seawayObjPool == null)
            {
                m_seawayObjPool = new GameObject(Seaway_POOL_NAME);
                m_seawayObjPool.transform.position = Vector3.zero;
                m_seawayObjPool.transform.rotation = Quaternion.identity;
            }
        }
        return m_seawayObjPool;
    }

    #region ParticlesTrail
    /// <summary>
    /// Destroys every object in the given list and empties it; RemoveAll also uses it for the
    /// living trail list.
    /// </summary>
    private void RemoveAllDeadObjects(List<GameObject> listDeadObjects)
    {
        for (int i = 0; i < listDeadObjects.Count; i++)
        {
            GameObject.Destroy(listDeadObjects[i]);
        }
        listDeadObjects.Clear();
    }
    public GameObject CreateParticlesTrailObject(string strName, Vector3 vecInitPos)
    {
        // Cap on trails out at once: 20, halved to 10 when render efficiency is Low. Example: on
        // Low with 10 living trails and no dead match, the next request returns null.
        int MAX_TRAIL_OBJ_COUNT = 20;
        if (ParameterDef.s_eRenderEfficient == ERenderEfficient.Low)
        {
            MAX_TRAIL_OBJ_COUNT /= 2;
        }
        if (string.IsNullOrEmpty(strName))
        {
            return null;
        }
        GameObject objFindDead = null;
        for (int i = 0; i < m_listParticlesTrailDeads.Count; i++)
        {
            GameObject objDead = m_listParticlesTrailDeads[i];
            // Reuse takes the first dead trail whose name equals strName, and reuse does not check
            // the cap.
            if (objDead.name == strName)
            {
                objFindDead = objDead;
                m_listParticlesTrailDeads.Remove(objDead);
                break;
            }
        }
        if (objFindDead == null)
        {
            if (m_listParticlesTrailLivings.Count < MAX_TRAIL_OBJ_COUNT)
            {
                // New trails load from UIPrefab/Effect/UI_Effect/ plus the name, and only while
                // the living count is under the cap.
                GameObject objCreateItem = Resources.Load<GameObject>("UIPrefab/Effect/UI_Effect/" + strName);
                objFindDead = GameObject.Instantiate(objCreateItem, vecInitPos, Quaternion.identity) as GameObject;
                // Instantiate renames the clone, so the name is reset to strName so that later
                // matches against the dead list succeed.
                objFindDead.name = strName;
            }
            else
            {
                return null;
            }
        }
        else
        {
            objFindDead.transform.position = vecInitPos;
            objFindDead.transform.rotation = Quaternion.identity;
            // Reused trails come back inactive at the new position, so the caller has to activate
            // them.
            objFindDead.SetActive(false);
        }
        m_listParticlesTrailLivings.Add(objFindDead);

        return objFindDead;
    }
    public bool ProcessParticlesTrailDead(GameObject objDead)
    {
        if (objDead == null)
        {
            return false;
        }
        // The object goes on to the dead list even if it was never in the living list.
        if (m_listParticlesTrailLivings.Contains(objDead))
        {
            m_listParticlesTrailLivings.Remove(objDead);
        }
        // Only active ParticleSystems are found, because this overload leaves out inactive ones.
        List<Component> compNodes = new List<Component>(objDead.transform.GetComponentsInChildren(typeof(ParticleSystem)));
        List<ParticleSystem> componentsInChildren = compNodes.ConvertAll<ParticleSystem>((c) => { return (ParticleSystem)c; });
        //----------------------------
        for (int i = 0; i < componentsInChildren.Count; i++)
        {
            ParticleSystem particle = componentsInChildren[i];
            // Clear(true) also clears child systems; resetting time and stopping leaves the trail
            // ready to start fresh when it is reused.
            particle.Clear(true);
            particle.time = 0f;
            particle.Stop();
        }
        //----------------------------
        objDead.transform.position = Vector3.zero;
        //----------------------------
        //kill Trail object has Tween
        HOTween.Kill(objDead.transform);
        // Any HOTween tweens on the transform were killed just before this, so a parked trail does
        // not keep moving while it waits in the dead list.
        objDead.SetActive(false);
        m_listParticlesTrailDeads.Add(objDead);
        return true;
    }
    public int GetParticleCount(GameObject objSel)
    {
        // Sums the live particle count of every active ParticleSystem in the hierarchy, the root
        // included.
        int iCountNode = 0;
        List<Component> compNodes = new List<Component>(objSel.transform.GetComponentsInChildren(typeof(ParticleSystem)));
        List<ParticleSystem> componentsInChildren = compNodes.ConvertAll<ParticleSystem>((c) => { return (ParticleSystem)c; });
        //----------------------------
        for (int i = 0; i < componentsInChildren.Count; i++)
        {
            ParticleSystem particle = componentsInChildren[i];
            iCountNode += particle.particleCount;
        }
        return iCountNode;
    }
    #endregion
    //----------------------------
    //创建Effect并存储起来
    //----------------------------
    public GameObject CreateEffectObject(string strPath, string strName, bool bNeedPool)
    {
        // An empty name returns null before any pool entry is made; otherwise an empty list is
        // registered for the key on first use.
        if (string.IsNullOrEmpty(strName))
        {
            return null;
        }
        List<GameObject> listDeadObjects = null;
        string storePathName = strPath + strName;
        if (!m_mapEffectObjectPool.TryGetValue(storePathName, out listDeadObjects))
        {
            listDeadObjects = new List<GameObject>();
            m_mapEffectObjectPool.Add(storePathName, listDeadObjects);
        }
        //----------------------------
        GameObject objEffect = null;
        for (int i = 0; i < listDeadObjects.Count; i++)
        {
            // Dead entries must match by name. Those with DestroyByTimeCtrl are only reused after
            // Time.time passes GetDeadTime; for example, a dead time of 5.0 skips the object at
            // 4.8 and takes it at 5.1.
            if (listDeadObjects[i] != null && listDeadObjects[i].name == strName)
            {
                DestroyByTimeCtrl destroyTime = listDeadObjects[i].GetComponent<DestroyByTimeCtrl>();
                if (destroyTime != null)
                {
                    if (Time.time > destroyTime.GetDeadTime())
                    {
                        objEffect = listDeadObjects[i];
                    }
                }
                else
                {
                    objEffect = listDeadObjects[i];
                }
                if (objEffect != null)
                {
                    listDeadObjects.Remove(objEffect);
                    break;
                }
            }
        }
        if (objEffect == null)
        {
            // With no reusable entry, the prefab loads from path + name; a missing prefab logs an
            // error and null is returned.
            GameObject objEffectPrefab = Resources.Load<GameObject>(storePathName);
            if (objEffectPrefab != null)
            {
                objEffect = (GameObject)GameObject.Instantiate(objEffectPrefab);
                // Renamed so that the name still matches when the object comes back through
                // ProcessEffectObjectDead.
                objEffect.name = strName;
            }
            else
            {
                Debuger.LogError("can't find the effect,the path is =====>>>>>>>" + storePathName);
            }
        }
        else
        {
            // Reused effects with a TrailRenderer somewhere below them stay inactive and must be
            // activated by the caller; all other reused effects are reactivated here.
            TrailRenderer trailRenderer = objEffect.GetComponentInChildren<TrailRenderer>();
            if (trailRenderer == null)
            {
                objEffect.SetActive(true);
            }
        }
        if (bNeedPool)
        {
            if (objEffect != null)
            {
                objEffect.transform.parent = GetPoolContainObject().transform;
                // Layer 20 is passed to ParameterDef.SetChildLayer only for objects parented under
                // the pool root.
                ParameterDef.SetChildLayer(objEffect.transform, 20);
            }
        }
        return objEffect;
    }
    public bool ProcessEffectObjectDead(GameObject objDead, string strPath, bool bLocateZero = false)
    {
        // Null returns false. The key is strPath + the object's current name, so strPath must
        // equal the path used at creation and the name must be unchanged; otherwise the object
        // lands under a key that CreateEffectObject never reads.
        if (objDead == null) { return false; }
        objDead.SetActive(false);
        if (bLocateZero)
        {
            objDead.transform.position = Vector3.zero;
        }
        List<GameObject> listDeadObjects = null;
        string storePathName = strPath + objDead.name;
        if (!m_mapEffectObjectPool.TryGetValue(storePathName, out listDeadObjects))
        {
            listDeadObjects = new List<GameObject>();
            m_mapEffectObjectPool.Add(storePathName, listDeadObjects);
        }
        listDeadObjects.Add(objDead);
        return true;
    }
    int GetDeadObjectsCount()
    {
        int iCount = 0;
        foreach (KeyValuePair<string, List<GameObject>> kvp in m_mapEffectObjectPool)
        {
            iCount += kvp.Value.Count;
        }
        return iCount;
    }
    public void PreCreatePoolObjects(int iPreCreateCount, string strEffectPath, string strEffectName, bool bNeedPool = true)
    {
        // All instances are taken before any is returned, so the loop never reuses its own
        // objects. Example: a count of 3 with 1 pooled entry reuses it, instantiates 2 more and
        // ends with 3 inactive entries under strEffectPath + strEffectName.
        m_listPreCreate.Clear();
        for (int i = 0; i < iPreCreateCount; i++)
        {
            GameObject objCreated = ObjectsPoolMgr.me.CreateEffectObject(strEffectPath, strEffectName, bNeedPool);
            objCreated.SetActive(true);
            m_listPreCreate.Add(objCreated);
        }
        for (int i = 0; i < m_listPreCreate.Count; i++)
        {
            ObjectsPoolMgr.me.ProcessEffectObjectDead(m_listPreCreate[i], strEffectPath, false);
        }
    }

    public void SelGameObjectClearParticles(GameObject objSel)
    {
        // Same particle reset as in ProcessParticlesTrailDead, without touching any pool list.
        List<Component> compNodes = new List<Component>(objSel.transform.GetComponentsInChildren(typeof(ParticleSystem)));
        List<ParticleSystem> componentsInChildren = compNodes.ConvertAll<ParticleSystem>((c) => { return (ParticleSystem)c; });
        //----------------------------
        for (int i = 0; i < componentsInChildren.Count; i++)
        {
            ParticleSystem particle = componentsInChildren[i];
            particle.Clear(true);
            particle.time = 0f;
            particle.Stop();
        }
    }
    #region 旅团战活动中预创建了多个小怪进行测试，所以这里需要统一创建统一回收。

    /// <summary>
    /// Inactive items waiting for getPoolItem; the queue is not keyed by prefab.
    /// </summary>
    Queue<GameObject> mItemPool = new Queue<GameObject>();

    //正在使用的
    List<GameObject> AllCreateItem = new List<GameObject>();

    /// <summary>
    /// 从集合中取出object
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public GameObject getPoolItem(GameObject prefab)
    {
        // The prefab is only used when the queue is empty; otherwise the oldest queued object is
        // returned, whatever prefab was passed. Each result is active and tracked in
        // AllCreateItem.
        GameObject mCachedObj;

        if (mItemPool.Count == 0)
        {
            mCachedObj = GameObject.Instantiate(prefab) as GameObject;
        }
        else
        {
            mCachedObj = mItemPool.Dequeue();
        }
        mCachedObj.SetActive(true);
        AllCreateItem.Add(mCachedObj);
        return mCachedObj;
    }

    /// <summary>
    /// 将所有在使用的加入到资源池
    /// </summary>
    public void RevoveryToPool()
    {
        // Items cannot be returned one at a time: every item handed out since the last call is
        // deactivated and queued here at once.
        for (int i = 0; i < AllCreateItem.Count; i++)
        {
            AllCreateItem[i].SetActive(false);
            mItemPool.Enqueue(AllCreateItem[i]);
        }
        AllCreateItem.Clear();
    }
    #endregion
}
