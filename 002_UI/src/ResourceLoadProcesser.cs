/*
 * One download slot. downLoad starts a WWW for a resource's URL. update polls it and returns true
 * once the slot can be freed: after a failed start, a WWW error, an unencrypted finish, or an
 * encrypted finish whose decryption bundle load is done. ProcessLoadCompleted passes the WWW to
 * the resource, or resets the resource on error, and then drops both references.
 */
using UnityEngine;

/// <summary>
/// 每个线程控制器对象，一个线程同时加载一个资源
/// </summary>
public class ResourceLoadProcesser
{
    private Resource resource;
    private WWW wwwRequest;

    private bool completed = false;
    private bool loadFailed = false;

    public string url
    {
        get
        {
            if (resource != null)
            {
                return resource.URL;
            }

            return null;
        }
    }

    /// <summary>
    /// 加载某个资源
    /// </summary>
    /// <param name="res"></param>
    public void downLoad(Resource res)
    {
        if (wwwRequest != null)
        {
            // A previous request is only dropped, not disposed.
            wwwRequest = null;
            resource = null;
        }

        try
        {
            wwwRequest = new WWW(res.URL);
            resource = res;
            completed = false;
            loadFailed = false;
        }
        catch
        {
            if (wwwRequest != null)
            {
                wwwRequest = null;
            }
            Debug.LogError("error url: " + res.URL + " and resource name: " + res.name);
            // A failed start still reports to the resource. loadFailed makes the next update free
            // this slot.
            res.loadErrorHandler();
            resource = null;
            completed = true;
            loadFailed = true;
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public bool update()
    {
        if (loadFailed)
        {
            // Cleared so that the failure frees the slot just once.
            loadFailed = false;
            return true;
        }
        if (!completed && wwwRequest != null 
            && wwwRequest.url.Length > 0 && wwwRequest.isDone)
        {
            if (wwwRequest.error != null)
            {
                // The error path goes to ResetResource, which queues the resource again.
                ProcessLoadCompleted();
                return true;
            }

            if (resource.IsEncrypted())
            {
                // Polled every update with the same bytes; AssemblyResource decodes only on the
                // first call.
                if (resource.IsDecryptedCompleted(wwwRequest.bytes))
                {
                    ProcessLoadCompleted();
                    return true;
                }
            }
            else
            {
                ProcessLoadCompleted();
                return true;
            }
        }

        return false;
    }

    public float progress()
    {
        // With no active request, progress is 0.
        if (wwwRequest != null && !string.IsNullOrEmpty(wwwRequest.url))
        {
            return wwwRequest.progress;
        }

        return 0;
    }

    public Resource GetResource()
    {
        return resource;
    }

    public bool IsCompleted()
    {
        return completed;
    }

    void ProcessLoadCompleted()
    {
        // Set before the handlers run. Clearing resource afterwards makes GetResource return null,
        // and url return null, for this slot until it is reused.
        completed = true;
        if (wwwRequest.error != null)
        {
            Debug.LogError("ProcessLoadCompleted:error(" + wwwRequest.error + "),url(" + wwwRequest.url + ")");
            resource.ResetResource();
        }
        else
        {
            resource.loadCompletedHandler(wwwRequest);
        }
        wwwRequest = null;
        resource = null;
    }
}
