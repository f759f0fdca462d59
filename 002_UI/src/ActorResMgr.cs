/*
 * Caches actor prefabs loaded from bundles and hands each one to callbacks queued by callers. In
 * bundle mode, LoadActorModel queues an ActorModelInfo per model name and calls dataLoaded at once
 * if the resource is already ready; otherwise ResourceDownManager calls dataLoaded when the load
 * completes. dataLoaded stores the prefab once, rebinds its shaders, invokes every queued callback
 * and empties the queue. Without bundles, prefabs come straight from Resources/Actor and callbacks
 * run synchronously. Init must be called first so finished downloads reach dataLoaded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Placement parameters that travel with a model request and are handed back unchanged to the
/// callback once the prefab is available.
/// </summary>
public class ModelObjectInfo
{
    public Vector3 vecPos;
    public Vector3 vecScale;
    public float fAngle;
    public Transform tranParent;
    public string strModelName;
    public int iID;
    public bool bIsMyHero = false;
};

public class ActorModelInfo
{
    /// <summary>
    /// 存储模型参数的数据类
    /// </summary>
    public ModelObjectInfo objectInfo;

    public delegate void CallBack(GameObject objPreb, ModelObjectInfo objectInfo);
    public CallBack callBack;

    /// <summary>
    /// Passes the prefab together with this request's objectInfo; callBack must be set, since
    /// invoking a null delegate throws NullReferenceException.
    /// </summary>
    public void InvokeInfo(GameObject objPreb)
    {
        callBack(objPreb, objectInfo);
    }
};

//加载模型资源，加载完调用回调类
public class ActorResMgr : Singleton<ActorResMgr>
{
    Dictionary<string, GameObject> m_mapActors = new Dictionary<string, GameObject>();
    Dictionary<string, List<ActorModelInfo>> m_mapModelInfos = new Dictionary<string, List<ActorModelInfo>>();


	/// <summary>
	/// Subscribes dataLoaded to download completion, so requests queued by LoadActorModel are
	/// flushed when their bundle finishes.
	/// </summary>
	public void Init()
	{
		ResourceDownManager.me.addEvent(new ResourceDownManager.loadCompleteddelegate(dataLoaded));
	}

	~ActorResMgr()
	{
		ResourceDownManager.me.removeEvent(new ResourceDownManager.loadCompleteddelegate(dataLoaded));
	}

	public void dataLoaded(ResourceLoadType eType, string strName)
	{
		if (eType == ResourceLoadType.Actor)
		{
			// The prefab is cached and its materials reset only on the first completion for a
			// name; later completions reuse the cached object.
			if (!m_mapActors.ContainsKey(strName))
			{
				ActorResource act = ResourceDownManager.me.getResource(ResourceLoadType.Actor, strName) as ActorResource;
				GameObject actObj = act.mainData as GameObject;
				m_mapActors[strName] = actObj;
                SetGameOjbectMaterialsReset(actObj);
			}

            // Creating the list here lets a completion with no prior request still leave an entry
            // that later LoadActorModel calls append to.
            List<ActorModelInfo> listInfos = null;
            if(!m_mapModelInfos.TryGetValue(strName, out listInfos))
            {
                listInfos = new List<ActorModelInfo>();
                m_mapModelInfos.Add(strName, listInfos);
            }

            if(listInfos.Count > 0)
            {
                for (int i = 0; i < listInfos.Count; ++i)
                {
                    ActorModelInfo infoTmp = listInfos[i];
                    infoTmp.InvokeInfo(m_mapActors[strName]);
                }
                // Clearing after the loop makes each queued request fire exactly once; a later
                // LoadActorModel adds a fresh entry.
                listInfos.Clear();
            }
		}
	}

    //判断是使用标准资源还是bundle，有bundle取bundle
    public GameObject GetActorRes(string strModelName)
    {
        GameObject resGameObj = null;
        // In bundle mode only prefabs already delivered through dataLoaded are returned; a name
        // not yet cached logs a warning and yields the Other/actorProxy placeholder instead of
        // null.
        if (ResourceLoadConfig.IsUseBundle())
        {
            if (m_mapActors.ContainsKey(strModelName))
            {
                resGameObj = m_mapActors[strModelName];
            }
            else
            {
                Debuger.LogWarning("GetActorRes:Model(" + strModelName + ")");
                resGameObj = Resources.Load<GameObject>("Other/actorProxy");
            }
        }
        else
        {
            // Resources.Load returns null when no prefab exists at Actor/<name>.
            resGameObj = Resources.Load<GameObject>("Actor/" + strModelName);
        }
        return resGameObj;
    }

    //判断是使用标准资源还是bundle，有bundle取bundle
    public void LoadActorModel(string strModelName, ActorModelInfo animCtrl)
    {
        if (ResourceLoadConfig.IsUseBundle())
        {
            List<ActorModelInfo> listInfos = null;
            if (!m_mapModelInfos.TryGetValue(strModelName, out listInfos))
            {
                listInfos = new List<ActorModelInfo>();
                m_mapModelInfos.Add(strModelName, listInfos);
            }

            // The request is queued before the readiness check, so an already loaded resource is
            // served through the same dataLoaded path as one that finishes later.
            listInfos.Add(animCtrl);
            ActorResource act = ResourceDownManager.me.getResource(ResourceLoadType.Actor, strModelName) as ActorResource;
            if (act.readyToUse())
            {
                dataLoaded(ResourceLoadType.Actor, strModelName);
            }
        }
        else
        {
            // Resources.Load is synchronous, so the callback runs before this method returns,
            // possibly with null if the prefab is missing.
            GameObject resGameObj = Resources.Load<GameObject>("Actor/" + strModelName);
            animCtrl.InvokeInfo(resGameObj);
        }
    }

    /// <summary>
    /// 替换模型材质球为unity自带标准材质球
    /// </summary>
    /// <param name="objInput"></param>
    public void SetGameOjbectMaterialsReset(GameObject objInput)
    {
        if (objInput == null)
        {
            return;
        }

        // The non-generic GetComponentsInChildren includes the object itself but skips inactive
        // children.
        List<Component> arrRenderer = new List<Component>(objInput.transform.GetComponentsInChildren(typeof(Renderer)));
        List<Renderer> arrMeshRenderer = arrRenderer.ConvertAll<Renderer>(delegate(Component c) { return (Renderer)c; });
        for (int i = 0; i < arrMeshRenderer.Count; i++)
        {
            Renderer smrSelect = arrMeshRenderer[i];
            SetRenderMaterialsReset(smrSelect);
        }
    }

    /// <summary>
    /// 替换材质球为unity自带标准材质球
    /// 只替代当前材质的
    /// </summary>
    /// <param name="smr"></param>
    public void SetRenderMaterialsReset(Renderer smr)
    {
        Material[] listUsedMat = smr.GetComponent<Renderer>().sharedMaterials;

        foreach (Material mtl in listUsedMat)
        {
            if (mtl != null)
            {
                Shader shaderTmp = mtl.shader;
                if (shaderTmp != null)
                {
                    // Rebinds each shared material to whatever Shader.Find returns for the same
                    // shader name; because sharedMaterials are used, every object sharing that
                    // material asset is affected.
                    mtl.shader = Shader.Find(shaderTmp.name);
                }
            }
        }
    }
}
