using UnityEngine;

/// <summary>
/// One file the resource loader fetches, named by its kind (type) and name. ResourceLoadManager
/// queues it (IsPrior ones first, delayed ones held back while their delay runs), a
/// ResourceLoadProcesser downloads it from URL and hands the result to loadCompletedHandler;
/// ResourceStorage waits until readyToUse. A failed download is queued again after a delay
/// (ResetResource).
/// </summary>
public abstract class Resource : IResource
{
    /// <summary>
    /// Seconds a resource waits before it is downloaded again after a failure.
    /// </summary>
    public const float RETRY_DELAY = 3f;

    public ResourceLoadType type;
    public string name;

    /// <summary>
    /// Set when the download could not be started.
    /// </summary>
    public bool error;

    float mDelay;

    public virtual string URL
    {
        get
        {
            return ResourceLoadConfig.GetURL(type, name);
        }
    }

    /// <summary>
    /// True once the downloaded content can be used.
    /// </summary>
    public abstract bool readyToUse();

    public abstract void loadCompletedHandler(WWW www);

    public virtual void loadErrorHandler()
    {
        error = true;
        Singleton<ResourceDownManager>.me.loadError(type, name);
    }

    /// <summary>
    /// Asset bundles (every kind but text) are published encrypted; text files are plain.
    /// </summary>
    public bool IsEncrypted()
    {
        return type != ResourceLoadType.Text;
    }

    /// <summary>
    /// Called each frame with the downloaded bytes of an encrypted resource until it returns true;
    /// a resource with nothing to decrypt is done at once.
    /// </summary>
    public virtual bool IsDecryptedCompleted(byte[] aEncryptedData)
    {
        return true;
    }

    /// <summary>
    /// Drops what was downloaded and queues the file again after the retry delay.
    /// </summary>
    public virtual void ResetResource()
    {
        ResourceLoadConfig.ResetResource(type, name);
        SetDelay();
        Singleton<ResourceLoadManager>.me.addResource(this);
    }

    /// <summary>
    /// The file's path below the resource root, e.g. "Audios/bgm03.unity3d".
    /// </summary>
    public string GetFileNameContainPrefix()
    {
        return ResourceLoadConfig.GetFileNameContainPrefix(type, name);
    }

    /// <summary>
    /// Tables and texts are small and needed before anything else, so they go to the front of
    /// the queue.
    /// </summary>
    public bool IsPrior()
    {
        return type == ResourceLoadType.Table || type == ResourceLoadType.Text;
    }

    public void SetDelay()
    {
        mDelay = RETRY_DELAY;
    }

    public void UpdateDelayTime(float deltaTime)
    {
        if (mDelay > 0f)
        {
            mDelay -= deltaTime;
        }
    }

    /// <summary>
    /// True while the resource still waits out its delay.
    /// </summary>
    public bool GetDelay()
    {
        return mDelay > 0f;
    }
}
