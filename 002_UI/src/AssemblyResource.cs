/*
 * Keeps an AssetBundle that was fetched through WWW and gives out its first asset. For encrypted
 * downloads, ResourceLoadProcesser polls IsDecryptedCompleted, which decodes the bytes once and
 * starts an async in-memory bundle load. loadCompletedHandler then takes the bundle from that
 * request, or straight from the WWW when the data is not encrypted. On success it keeps the raw
 * bytes, raises the download-count decrement, and may save the bytes locally. On any failure
 * ResetResource clears the version record, randomises the current version and queues the resource
 * again. m_bDecryptedReady and m_acrBundle are shared across those calls and are cleared on each
 * retry.
 */
using UnityEngine;

public class AssemblyResource : Resource
{
    /// <summary>
    /// A non-null bundle is the readiness test used by readyToUse and by ResourceStorage.update; it
    /// is set only on a successful load.
    /// </summary>
    public AssetBundle bundle = null;
    protected bool isDone;
    /// <summary>
    /// Downloaded bytes as received. For encrypted resources these are the still-encoded bytes, and
    /// they are also what gets saved to disk.
    /// </summary>
    private byte[] m_aResContent = null;
    /// <summary>
    /// Makes IsDecryptedCompleted decode and start the bundle load only once per download attempt,
    /// even though it is polled every update.
    /// </summary>
    private bool m_bDecryptedReady = false;
    private AssetBundleCreateRequest m_acrBundle = null;

    public override string URL
    {
        get
        {
            return ResourceLoadConfig.GetURL(type,name);
        }
    }

    public override bool readyToUse()
    {
        return bundle != null;
    }

    public Object mainData
    {
        get
        {
            if (readyToUse())
            {
                // Only the asset named at index 0 is returned, so the bundle is expected to hold
                // at least one asset.
                string[] stringNames = bundle.GetAllAssetNames();
                return bundle.LoadAsset(stringNames[0]);
            }
            return null;
        }
    }

    public Object createPrefab()
    {
        // The implicit bool conversion on a Unity Object is false for null.
        if (mainData)
        {
            return GameObject.Instantiate(mainData);
        }
        return null;
    }

    public override void loadCompletedHandler(WWW www)
    {
        if (www != null)
        {
            if (www.error != null)
            {
                Debug.LogError(www.error + "_url("+ www.url + ")");
                ResetResource();
            }
            else
            {
                bool bCanUse = true;
                if (IsEncrypted())
                {
                    if (m_acrBundle != null && m_acrBundle.assetBundle != null)
                    {
                        bundle = m_acrBundle.assetBundle;
                        bundle.LoadAllAssets();
                    }
                    else
                    {
                        Debug.LogWarning("loadCompletedHandler:m_acrBundle.assetBundle == null!_" + www.url);
                        bCanUse = false;
                    }
                }
                else
                {
                    if (www.assetBundle != null)
                    {
                        bundle = www.assetBundle;
                    }
                    else
                    {
                        Debug.LogWarning("loadCompletedHandler:www.assetBundle == null!_" + www.url);
                        bCanUse = false;
                    }
                }

                if (bCanUse)
                {
                    m_aResContent = www.bytes;
                    // Raised only on success. A failed load is re-queued through ResetResource
                    // instead, and addResource raises the increment again only if the resource was
                    // not already waiting.
                    ResourceClientEvent.DoDownloadCountDec(GetFileNameContainPrefix());

                    if (ResourceLoadConfig.IsDownloadToLocal())
                    {
                        ResourceLoadConfig.SaveDownloadToLocal(type, name, m_aResContent);
                    }
                }
                else
                {
                    ResetResource();
                }
            }
        }
        else
        {
            bundle = null;
            Debug.Log("loadCompletedHandler:www == null");
            ResetResource();
        }
    }

    public override void loadErrorHandler()
    {
        base.loadErrorHandler();
        bundle = null;
    }

    public byte[] TextContent
    {
        get
        {
            if (readyToUse())
            {
                return m_aResContent;
            }
            return null;
        }
    }

    public override bool IsDecryptedCompleted(byte[] aEncryptedData)
    {
        if (m_bDecryptedReady == false)
        {
            byte[] aDecryptedData = Decryption(aEncryptedData);
            m_acrBundle = AssetBundle.LoadFromMemoryAsync(aDecryptedData);
            m_bDecryptedReady = true;
        }

        // Returning true here lets the processor finish. loadCompletedHandler then finds no
        // request, sets bCanUse false and resets, so the download is retried.
        if (m_acrBundle == null)
        {
            Debug.LogWarning("IsDecryptedCompleted:m_acrBundle == null!");
            return true;
        }

        // Both checks must pass before the bundle is treated as ready to take.
        return m_acrBundle.isDone && m_acrBundle.progress >= 1;
    }

    /// <summary>
    /// Inverts every bit of each byte and drops the final two bytes. For example, 10 input bytes
    /// give 8 output bytes, and 0x3C becomes 0xC3. Input shorter than two bytes gives a negative
    /// array length and throws.
    /// </summary>
    private byte[] Decryption(byte[] data)
    {
        byte[] aDecryptedData = new byte[data.Length - 2];
        for (int i = 0; i < data.Length - 2; ++i)
        {
            aDecryptedData[i] = (byte)~data[i];
        }

        return aDecryptedData;
    }

    /// <summary>
    /// Removing the local version record and randomising the current one makes IsFitLocalResExist
    /// false, so the retry URL points at the server. The decryption state is cleared so the next
    /// download is decoded afresh. SetDelay matters because ResourceLoadManager.update skips
    /// waiting resources whose GetDelay is true.
    /// </summary>
    public override void ResetResource()
    {
        ResourceLoadConfig.ResetResource(type, name);
        ResourceLoadConfig.SetResourceVersionRand(GetFileNameContainPrefix());

        Debug.LogWarning("loadCompletedHandler:Re_download(" + URL + ")");
        SetDelay();
        Singleton<ResourceLoadManager>.me.addResource(this);
        m_bDecryptedReady = false;
        m_acrBundle = null;
    }
}
