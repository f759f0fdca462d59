/*
 * Per-type cache of Resource objects keyed by name. getResource returns the cached entry, or
 * builds the subclass for the storage's type, names it, queues it with ResourceLoadManager and
 * tracks it in updateList. update polls updateList and, once a resource is ready, reports
 * completion through ResourceDownManager.loadCompleted. Entries stay in storage after completion
 * until removeResource drops them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 某类资源的储存
/// </summary>
public class ResourceStorage
{
    /// <summary>
    /// Resource资源类型
    /// </summary>
    public ResourceLoadType type;

    /// <summary>
    /// 文件名称
    /// </summary>
    public Dictionary<string, Resource> storage = new Dictionary<string, Resource>();

    /// <summary>
    /// 后台正在加载的列表
    /// </summary>
    protected List<Resource> updateList = new List<Resource>();

    /// <summary>
    /// 添加资源
    /// </summary>
    public bool addResource(Resource resource)
    {
        // Unlike getResource, this neither queues the resource nor tracks it for completion.
        if (storage.ContainsKey(resource.name))
        {
            return false;
        }
        storage[resource.name] = resource;
        return true;
    }

    /// <summary>
    /// 移除资源
    /// </summary>
    public bool removeResource(Resource resource)
    {
        // Removal is by name alone, so a different instance with the same name is also removed.
        if (storage.ContainsKey(resource.name))
        {
            return storage.Remove(resource.name);
        }

        return false;
    }

    /// <summary>
    /// 是否已加载
    /// </summary>
    public bool isResourceLoaded(string name)
    {
        // True as soon as a name has been requested, even before its download has finished.
        if (storage.ContainsKey(name))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取资源
    /// </summary>
    public Resource getResource(string name)
    {
        Resource ret = null;
        // Keys are case-sensitive. "Hero" and "hero" become separate entries, even though both map
        // to the same lower-cased file name.
        if (storage.ContainsKey(name))
        {
            ret = storage[name];
        }
        else
        {
            switch (type)
            {
                case ResourceLoadType.Table:
                    ret = new TableResource();
                    break;
                case ResourceLoadType.Text:
                    ret = new TextResource();
                    break;
                case ResourceLoadType.Audio:
                    ret = new AudioResource();                    
                    break;
                case ResourceLoadType.Actor:
                    ret = new ActorResource();
                    break;
                case ResourceLoadType.Level:
                    ret = new LevelResource();
                    break;
                default:
                    ret = new AssemblyResource();
                    break;
            }
            ret.type = type;
            ret.name = name;
            // Queued before it is stored, so it is already waiting when getResource returns.
            Singleton<ResourceLoadManager>.me.addResource(ret);
            storage[name] = ret;
            updateList.Add(ret);
        }
        return ret;
    }

    /// <summary>
    /// 等待资源加载
    /// </summary>
    public void update()
    {
        Resource resource;
        int i = 0;
        while (i < updateList.Count)
        {
            resource = updateList[i];
            // For AssemblyResource this means the bundle is set. Failed loads are reset and queued
            // again, so they stay in the list until one attempt succeeds.
            if (resource.readyToUse())
            {
                // The index is not advanced after RemoveAt, because the next entry shifts into
                // slot i.
                updateList.RemoveAt(i);
                completedHandler(resource);
            } else
            {
                i++;
            }
        }
    }

    // 加载处理
    public bool completedHandler(Resource resource)
    {
        // The resource has already left updateList, so one that reports an error here never raises
        // a completion event.
        if (resource.error)
        {
            Debug.LogError("download error: " + resource.name);
            return false;
        }
        Singleton<ResourceDownManager>.me.loadCompleted(resource.type, resource.name);
        return true;
    }

}
