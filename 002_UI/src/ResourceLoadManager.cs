/*
 * Download scheduler built on a fixed pool of ResourceLoadProcesser objects. The constructor
 * creates MAX_THREAD_NUM idle processors. addResource places resources in waitedResources, with
 * prior ones at the front. update runs from ResourceDownManager.Update. It first returns finished
 * processors to the idle queue and advances the delay timers of waiting resources. It then starts
 * at most one new download per call, taking the first waiting resource that is not delayed.
 * m_listDisconnectResources is only filled and cleared here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 管理资源下载
/// </summary>
public class ResourceLoadManager : Singleton<ResourceLoadManager>
{
    /// <summary>
    /// The pool size is fixed at construction, so the count of running processors can never exceed
    /// the processors created.
    /// </summary>
    public int allowThreadNum = ResourceLoadConfig.MAX_THREAD_NUM;

    public Queue<ResourceLoadProcesser> idleProcessers = new Queue<ResourceLoadProcesser>();
    public List<ResourceLoadProcesser> runningProcessers = new List<ResourceLoadProcesser>();
    public List<Resource> waitedResources = new List<Resource>();

    public List<Resource> m_listDisconnectResources = new List<Resource>();

    /// <summary>
    /// 场景完成一个物体进行读取的进度
    /// </summary>
    public const float PER_NUM_RES_SCENE = 10;
    
    public ResourceLoadManager()
    {
        for (var i = 0; i < allowThreadNum; i++)
        {
            var processer = new ResourceLoadProcesser();
            idleProcessers.Enqueue(processer);
        }
    }

    /// <summary>
    /// 设置线程数量
    /// </summary>
    public void setThreadNum(int threadNum)
    {
        // For example, setThreadNum(8) gives 5, while setThreadNum(2) lets at most 2 run and
        // leaves 3 idle.
        allowThreadNum = Mathf.Min(threadNum, ResourceLoadConfig.MAX_THREAD_NUM);
    }

    /// <summary>
    /// 添加资源
    /// </summary>
    public bool addResource(Resource resource)
    {
        Debug.Log("ResourceLoadManager.addResource:" + resource.URL);

        // A resource already waiting is neither added twice nor counted twice. The method returns
        // true in every case.
        if (!waitedResources.Contains(resource))
        {
            if (resource.IsPrior())
            {
                // Each new priority resource goes to index 0, so the most recent one is started
                // first.
                waitedResources.Insert(0,resource);
            }
            else
            {
                waitedResources.Add(resource);    
            }

            ResourceClientEvent.DoDownloadCountInc(resource.GetFileNameContainPrefix());
        }

        return true;
    }

    /// <summary>
    /// 移除资源
    /// </summary>
    public bool removeResource(Resource resource)
    {
        if (waitedResources.Contains(resource))
        {
            waitedResources.Remove(resource);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public bool update()
    {
        ResourceLoadProcesser processer = null;
        int i = 0;
        while (i < runningProcessers.Count)
        {
            processer = runningProcessers[i];
            // The index is not advanced after a removal, because the next processor shifts into
            // slot i.
            if (processer.update())
            {
                runningProcessers.Remove(processer);
                idleProcessers.Enqueue(processer);
            }
            else
            {
                i++;
            }
        }

        for (int n = 0; n < waitedResources.Count; n++)
        {
            Resource res = waitedResources[n];
            // Delays count down in frame time.
            res.UpdateDelayTime(Time.deltaTime);
        }

        // Only one download starts per call, so filling five processors takes five updates.
        if (waitedResources.Count > 0 && idleProcessers.Count > 0 && runningProcessers.Count < allowThreadNum)
        {
            for (int n = 0; n < waitedResources.Count; n++)
            {
                Resource res = waitedResources[n];
                if (!res.GetDelay())
                {
                    // Removing inside the loop is fine because the loop breaks right after.
                    waitedResources.Remove(res);
                    processer = idleProcessers.Dequeue();
                    processer.downLoad(res);
                    runningProcessers.Add(processer);
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 获得下载进度
    /// </summary>
    public float progress(Dictionary<string,bool> resources)
    {
        // Sums WWW progress over unfinished running downloads whose prefixed file name is a key in
        // resources; the bool values are ignored. For example, matching downloads at 0.5 and 0.25
        // give 0.75. The result can exceed 1.
        float ret = 0f;

        foreach (ResourceLoadProcesser processer in runningProcessers)
        {
            if (string.IsNullOrEmpty(processer.url))
            {
                continue;
            }

            if (!processer.IsCompleted())
            {
                var res = processer.GetResource();
                if (res != null && resources.ContainsKey(res.GetFileNameContainPrefix()))
                {
                    float progress = processer.progress();
                    ret += progress;
                }
            }
        }

        return ret;
    }

    public void Reset()
    {
        waitedResources.Clear();
        m_listDisconnectResources.Clear();
        ResourceLoadProcesser processer = null;
        // Processors are returned to the idle queue without clearing their request or resource;
        // downLoad drops both on next use.
        while (runningProcessers.Count > 0)
        {
            processer = runningProcessers[0];
            runningProcessers.Remove(processer);
            idleProcessers.Enqueue(processer);
        }
    }

    public bool AddDisconnectResource(Resource resource)
    {
        Debug.Log("ResourceLoadManager.AddDisconnectResource:" + resource.URL);

        // Duplicates are ignored; the method returns true in every case.
        if (!m_listDisconnectResources.Contains(resource))
        {
            m_listDisconnectResources.Add(resource);
        }

        return true;
    }
}
