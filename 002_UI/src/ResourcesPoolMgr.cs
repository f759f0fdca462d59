/*
 * Caches loaded prefab assets and pools their instances. GetResource keeps each loaded asset under
 * its name. Instances live in two pools keyed by path plus name. The general pool is optionally
 * parented under ObjectsPoolMgr's pool root, and the seaway pool always goes under
 * ObjectsPoolMgr's seaway root. An instance must go back through the return method of the pool it
 * came from, with the same path, for the matching instantiate call to find it. Init and RemoveAll
 * cover only the asset cache and the general pool, leaving the seaway pool as it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesPoolMgr : Singleton<ResourcesPoolMgr>
{
    /// <summary>
    /// Loaded prefab assets by name, filled by GetResource.
    /// </summary>
    Dictionary<string, GameObject> m_mapResourcesPool = new Dictionary<string, GameObject>();
    Dictionary<string, List<GameObject>> m_mapPrebObjectsPool = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Kept apart from the general pool, so seaway objects only come back out through
    /// InstantiateSeaObjectFromPathName.
    /// </summary>
    Dictionary<string, List<GameObject>> m_SeawayObjectsPool = new Dictionary<string, List<GameObject>>();    //海啸物体池
    List<GameObject> m_listPreCreate = new List<GameObject>();

    public void Init()
    {
        m_mapResourcesPool.Clear();
        m_mapPrebObjectsPool.Clear();
    }
    public void RemoveAll()
    {
        foreach (GameObject obj in m_mapResourcesPool.Values)
        {
            GameObject.Destroy(obj);
        }
        m_mapResourcesPool.Clear();
        foreach (List<GameObject> listDeadObjects in m_mapPrebObjectsPool.Values)
        {
            RemoveAllDeadObjects(listDeadObjects);
        }
        m_mapPrebObjectsPool.Clear();
    }
    private void RemoveAllDeadObjects(List<GameObject> listDeadObjects)
    {
        for (int i = 0; i < listDeadObjects.Count; i++)
        {
            GameObject.Destroy(listDeadObjects[i]);
        }
        listDeadObjects.Clear();
    }

    public GameObject GetResource(string strName)
    {
        GameObject obj = null;
        if (!m_mapResourcesPool.TryGetValue(strName, out obj))
        {
            // A failed load is cached as null too, so the same name keeps returning null without a
            // retry until Init or RemoveAll clears the map.
            obj = Resources.Load(strName, typeof(GameObject)) as GameObject;
            m_mapResourcesPool.Add(strName, obj);
        }
        return obj;
    }

    public GameObject InstantiateObjectFromPathName(string strPath, string strName, bool bNeedPool)
    {
        if (string.IsNullOrEmpty(strName))
        {
            return null;
        }
        string storePathName = strPath + strName;
        List<GameObject> listDeadObjects = null;
        if (!m_mapPrebObjectsPool.TryGetValue(storePathName, out listDeadObjects))
        {
            listDeadObjects = new List<GameObject>();
            m_mapPrebObjectsPool.Add(storePathName, listDeadObjects);
        }
        //----------------------------
        GameObject objInstantiate = null;
        // Takes the first non-null entry; null entries, such as destroyed objects, stay in the
        // list. Unlike ObjectsPoolMgr, there is no name or dead-time check.
        for (int i = 0; i < listDeadObjects.Count; i++)
        {
            objInstantiate = listDeadObjects[i];
            if (objInstantiate != null)
            {
                listDeadObjects.Remove(objInstantiate);
                break;
            }
        }
        if (objInstantiate == null)
        {
            // Loads straight from Resources rather than through GetResource; a missing prefab
            // yields null with no log.
            GameObject objPrefab = Resources.Load<GameObject>(storePathName);
            if (objPrefab != null)
            {
                objInstantiate = (GameObject)GameObject.Instantiate(objPrefab);
                // The clone name from Instantiate is replaced so that ProcessInstantiateObjectDead
                // rebuilds the same key.
                objInstantiate.name = strName;
            }
        }
        // When bNeedPool is false, a reused instance keeps whatever parent it already had.
        if (bNeedPool && objInstantiate != null)
        {
            objInstantiate.transform.parent = ObjectsPoolMgr.me.GetPoolContainObject().transform;
        }
        if (objInstantiate != null)
        {
            objInstantiate.SetActive(true);
        }
        return objInstantiate;
    }

    public GameObject InstantiateSeaObjectFromPathName(string strPath, string strName)
    {
        if (string.IsNullOrEmpty(strName))
        {
            return null;
        }
        string storePathName = strPath + strName;
        List<GameObject> listDeadObjects = null;
        if (!m_SeawayObjectsPool.TryGetValue(storePathName, out listDeadObjects))
        {
            listDeadObjects = new List<GameObject>();
            m_SeawayObjectsPool.Add(storePathName, listDeadObjects);
        }
        //----------------------------
        GameObject objInstantiate = null;
        for (int i = 0; i < listDeadObjects.Count; i++)
        {
            objInstantiate = listDeadObjects[i];
            if (objInstantiate != null)
            {
                listDeadObjects.Remove(objInstantiate);
                break;
            }
        }
        if (objInstantiate == null)
        {
            GameObject objPrefab = Resources.Load<GameObject>(storePathName);
            if (objPrefab != null)
            {
                objInstantiate = (GameObject)GameObject.Instantiate(objPrefab);
                objInstantiate.name = strName;
            }
        }

        if (objInstantiate != null)
        {
            // Seaway instances always go under the seaway root and are active on return.
            objInstantiate.transform.parent = ObjectsPoolMgr.me.GetSeawayPoolContainObject().transform;
            objInstantiate.SetActive(true);
        }
        return objInstantiate;
    }

    public bool ProcessInstantiateObjectDead(GameObject objDead, string strPath)
    {
        if (objDead == null) { return false; }
        objDead.SetActive(false);
        List<GameObject> listDeadObjects = null;
        // Key is strPath + current name; it matches InstantiateObjectFromPathName only if strPath
        // and the name are unchanged.
        string storePathName = strPath + objDead.name;
        if (!m_mapPrebObjectsPool.TryGetValue(storePathName, out listDeadObjects))
        {
            listDeadObjects = new List<GameObject>();
            m_mapPrebObjectsPool.Add(storePathName, listDeadObjects);
        }
        listDeadObjects.Add(objDead);
        return true;
    }

    public bool SeawayProcessInstantiateObjectDead(GameObject objDead, string strPath)
    {
        if (objDead == null) { return false; }
        // Returning seaway objects here rather than through ProcessInstantiateObjectDead keeps
        // them in the pool that InstantiateSeaObjectFromPathName reads.
        objDead.SetActive(false);
        List<GameObject> listDeadObjects = null;
        string storePathName = strPath + objDead.name;
        if (!m_SeawayObjectsPool.TryGetValue(storePathName, out listDeadObjects))
        {
            listDeadObjects = new List<GameObject>();
            m_SeawayObjectsPool.Add(storePathName, listDeadObjects);
        }
        listDeadObjects.Add(objDead);
        return true;
    }
    public void PreInstantiateObjects(int iPreCreateCount, string strEffectPath, string strEffectName, bool bNeedPool = true)
    {
        // A null name returns before anything is created. Instances are all taken first, pooled
        // ones before new ones, and only then returned. Example: a count of 4 with 1 pooled entry
        // reuses it, instantiates 3 and ends with 4 inactive entries.
        m_listPreCreate.Clear();
        if (strEffectName == null)
            return;
        for (int i = 0; i < iPreCreateCount; i++)
        {
            GameObject objCreated = InstantiateObjectFromPathName(strEffectPath, strEffectName, bNeedPool);
            objCreated.SetActive(false);
            m_listPreCreate.Add(objCreated);
        }
        for (int i = 0; i < m_listPreCreate.Count; i++)
        {
            ProcessInstantiateObjectDead(m_listPreCreate[i], strEffectPath);
        }
    }
}
