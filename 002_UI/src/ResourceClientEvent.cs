/*
 * Static helpers that raise the download-count increment and decrement events on the Singleton
 * instance, skipping the call when no handler is attached. ResourceLoadManager.addResource raises
 * the increment, and AssemblyResource raises the decrement after a successful load.
 */
using UnityEngine;

public class ResourceClientEvent : Singleton<ResourceClientEvent>
{
    public delegate void OnDownloadCountInc(string url);
    public event OnDownloadCountInc DownloadCountInc;

    public delegate void OnDownloadCountDec(string url);
    public event OnDownloadCountDec DownloadCountDec;

    public static void DoDownloadCountInc(string url)
    {
        if (Singleton<ResourceClientEvent>.me.DownloadCountInc != null)
        {
            Singleton<ResourceClientEvent>.me.DownloadCountInc(url);
        }
    }

    public static void DoDownloadCountDec(string url)
    {
        if (Singleton<ResourceClientEvent>.me.DownloadCountDec != null)
        {
            Singleton<ResourceClientEvent>.me.DownloadCountDec(url);
        }
    }
}
