/*
 * Front end for resource requests. The constructor creates one ResourceStorage for each of five
 * ResourceLoadType values. getResource forwards to the matching storage, which creates and queues
 * a new resource on first request. Update lets every storage report finished resources through
 * loadCompleted, then advances ResourceLoadManager's download queue. Listeners subscribe with
 * addEvent and removeEvent. Reset removes from the storages every resource still waiting,
 * disconnected or held by a running processor, then clears the load manager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 资源管理
/// </summary>
public class ResourceDownManager : Singleton<ResourceDownManager>
{
    /// <summary>
    /// Raised once per resource, from ResourceStorage.completedHandler, when its bundle becomes
    /// ready without error.
    /// </summary>
    public delegate void loadCompleteddelegate(ResourceLoadType type,string name);
    public event loadCompleteddelegate loadCompletedHandler;

    /// <summary>
    /// The bool returned by handlers is discarded by loadError.
    /// </summary>
    public delegate bool loadErrorEvent(ResourceLoadType type, string name);
    public event loadErrorEvent loadErrorHandler;

    public delegate void versionsFixedDelegate();

    public bool versionsFixed = false;

    /// <summary>
    /// 资源分类列表
    /// </summary>
    public Dictionary<ResourceLoadType, ResourceStorage> resourceStorage = new Dictionary<ResourceLoadType, ResourceStorage>();

    public ResourceDownManager()
    {
        resourceStorage[ResourceLoadType.Table] = createResourceStorage(ResourceLoadType.Table);
        resourceStorage[ResourceLoadType.Text] = createResourceStorage(ResourceLoadType.Text);
        resourceStorage[ResourceLoadType.Audio] = createResourceStorage(ResourceLoadType.Audio);
        resourceStorage[ResourceLoadType.Actor] = createResourceStorage(ResourceLoadType.Actor);
        resourceStorage[ResourceLoadType.Level] = createResourceStorage(ResourceLoadType.Level);
    }

    #region 初始化与还原

    // 初始化
    public void Init()
    {
        
    }
    // 反初始化
    public void Destroy()
    {
    }

    /// <summary>
    /// 构建资源存储
    /// </summary>
    public ResourceStorage createResourceStorage(ResourceLoadType type)
    {
        return new ResourceStorage { type = type };
    }
    #endregion

    #region 查询与反馈
    /// <summary>
    /// 获取资源
    /// </summary>
    public Resource getResource(ResourceLoadType eType,string strName)
    {
        // A null or empty name, or a type without a storage, is logged and yields null.
        if (resourceStorage.ContainsKey(eType) && !string.IsNullOrEmpty(strName))
        {
            return resourceStorage[eType].getResource(strName);
        }

        Debug.LogError("Error getResource:eType(" + eType + "),strName(" + strName + ")");
        return null;
    }

    /// <summary>
    /// 是否已加载
    /// </summary>
    public bool isResourceLoaded(ResourceLoadType type,string name)
    {
        if (resourceStorage.ContainsKey(type))
        {
            return resourceStorage[type].isResourceLoaded(name);
        }

        return false;
    }

    public bool completedHandler()
    {
        return false;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public void Update()
    {
        // Storages are checked before the load manager runs. A resource that finishes during this
        // call's manager update is therefore reported on the next Update.
        foreach (ResourceLoadType key in resourceStorage.Keys)
        {
            resourceStorage[key].update();
        }

        Singleton<ResourceLoadManager>.me.update();
    }

    public void loadCompleted(ResourceLoadType type,string name)
    {
        if (loadCompletedHandler != null)
        {
            loadCompletedHandler(type, name);
        }
    }

    public void loadError(ResourceLoadType type, string name)
    {
        if (loadErrorHandler != null)
        {
            loadErrorHandler(type,name);
        }
    }

    public void addEvent(loadCompleteddelegate de)
    {
        loadCompletedHandler += de;
    }

    public void removeEvent(loadCompleteddelegate de)
    {
        loadCompletedHandler -= de;
    }

    #endregion

    public bool RemoveResource(Resource resResource)
    {
        var bReturn = false;
        if (resResource != null && resourceStorage.ContainsKey(resResource.type)
            && !string.IsNullOrEmpty(resResource.name))
        {
            // Removal from the storage means a later getResource for the same name builds a new
            // Resource object and queues it again.
            bReturn = resourceStorage[resResource.type].removeResource(resResource);
        }

        return bReturn;
    }

    public void Reset()
    {
        // Must run before ResourceLoadManager.Reset, because it reads the lists that Reset clears.
        for (var i = 0 ; i < Singleton<ResourceLoadManager>.me.waitedResources.Count; i++)
        {
            var res = Singleton<ResourceLoadManager>.me.waitedResources[i];
            RemoveResource(res); 
        }

        for (var i = 0; i < Singleton<ResourceLoadManager>.me.m_listDisconnectResources.Count; i++)
        {
            var res = Singleton<ResourceLoadManager>.me.m_listDisconnectResources[i];
            RemoveResource(res);
        }

        for (var i = 0; i < Singleton<ResourceLoadManager>.me.runningProcessers.Count; i++)
        {
            // A processor that already finished holds no resource; RemoveResource returns false
            // for null.
            var res = Singleton<ResourceLoadManager>.me.runningProcessers[i].GetResource();
            RemoveResource(res);
        }

        Singleton<ResourceLoadManager>.me.Reset();
    }
}
