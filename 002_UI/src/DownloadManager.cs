/*
 * Starts Unity WWW downloads as coroutines on a singleton component and hands each finished
 * request to a callback supplied by the caller. Download builds its URL from Game.Ins.Urlpath,
 * then the folder in paths chosen by the ResourceType's ordinal, then the name. The two notice
 * methods fetch fixed static addresses instead and only pass type and name through. Each callback
 * runs after its request finishes, with the WWW object, and no error check is made first.
 */
using UnityEngine;
using System.Collections;

public class DownloadManager : SingletonMonoBehaviour<DownloadManager>
{
    public enum ResourceType
    {
        Texture,
        Role
    };

    public delegate void DwonloadCallback(ResourceType type, string name, WWW w);

    /// <summary>
    /// Indexed by (int)ResourceType, so the order must match the enum: Texture is 0 and maps to
    /// "texture/", Role is 1 and maps to "role/". An enum member without a matching entry here
    /// throws IndexOutOfRangeException.
    /// </summary>
    public string[] paths = {
                                "texture/",
                                "role/"
                            };

    public IEnumerator Downloading(ResourceType type, string name, DwonloadCallback cb)
    {
        Debug.Log(Game.Ins.Urlpath + paths[(int)type] + name);
        WWW w = new WWW(Game.Ins.Urlpath + paths[(int)type] + name);
        yield return w;
        cb(type, name, w);
    }

    public void Download(ResourceType type, string name, DwonloadCallback cb)
    {
        StartCoroutine(Downloading(type, name, cb));
    }

    public void DownNotifyload(ResourceType type, string name, DwonloadCallback cb)
    {
        StartCoroutine(DownNotifyloading(type, name, cb));
    }

    /// <summary>
    /// The notice's address: a setting, so a start can point it at another server.
    /// </summary>
    public static string NotifyAddress = "http://203.0.113.6:10080/notify";
    public static string TWNotifyAddress = "http://api.publisher.example/mobile/user/kr_sgl.htm";

    /// <summary>
    /// Fetches NotifyAddress. The type and name are only passed back to the callback.
    /// </summary>
    public IEnumerator DownNotifyloading(ResourceType type, string name, DwonloadCallback cb)
    {
        // The static field is read when the coroutine starts, so reassigning NotifyAddress later
        // does not change a request already begun.
        string strNotifyAddress = NotifyAddress;
        Debuger.Log("DownNotifyloading:" + strNotifyAddress);
        WWW w = new WWW(strNotifyAddress);
        yield return w;
        cb(type, name, w);
    }

    public void DownTWNotifyload(ResourceType type, string name, DwonloadCallback cb)
    {
        StartCoroutine(DownTWNotifyloading(type, name, cb));
    }

    public IEnumerator DownTWNotifyloading(ResourceType type, string name, DwonloadCallback cb)
    {
        // TW
        string strNotifyAddress = TWNotifyAddress;
        Debuger.Log("DownNotifyloading:" + strNotifyAddress);
        WWW w = new WWW(strNotifyAddress);
        yield return w;
        cb(type, name, w);
    }
}
