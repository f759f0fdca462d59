using UnityEngine;

/// <summary>
/// The version check that runs before the tables are read from bundles: it loads the local
/// record of downloaded files (lastVer), then fetches the server's list of the current file
/// versions (Text/version.txt beside the bundles) and hands it to ResourceLoadConfig, which then
/// takes a local bundle only when its version is current. A list that cannot be fetched is
/// logged, and every bundle is then downloaded anew.
/// </summary>
public class VersionResourceCtrl
{
    public const string VersionListName = "version";

    WWW m_www;
    bool m_bEnd;

    public void StartUp()
    {
        m_bEnd = false;
        ResourceLoadConfig.LoadVerFile();
        m_www = new WWW(ResourceLoadConfig.GetURLWithRandomVer(ResourceLoadType.Text, VersionListName));
    }

    public bool IsEnd()
    {
        if (m_bEnd)
        {
            return true;
        }
        if (m_www == null || !m_www.isDone)
        {
            return false;
        }
        if (m_www.error == null)
        {
            ResourceLoadConfig.ProcessCurVerInfo(m_www.text);
        }
        else
        {
            Debug.LogWarning("VersionResourceCtrl: " + m_www.url + ": " + m_www.error);
        }
        m_www = null;
        m_bEnd = true;
        return true;
    }
}
