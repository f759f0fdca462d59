/*
 * Static settings and path building for resource loading. s_mapPrefix and s_mapPostfix give each
 * type a folder and an extension. GetURL chooses between a forced-local StreamingAssets path, a
 * copy saved under persistentDataPath whose recorded version matches the server's, and the HTTP
 * server. SaveDownloadToLocal writes downloaded bytes to that saved location. Version bookkeeping
 * goes to the shared s_ResLoadVerControl, and most wrappers forward only when IsDownloadToLocal is
 * true. m_sbIsForceLocal and m_sbIsUseBundle have no setter here and start false.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class ResourceLoadConfig
{
    /// <summary>
    /// Sets the size of ResourceLoadManager's processor pool and the ceiling for setThreadNum.
    /// </summary>
    public const int MAX_THREAD_NUM = 5;
    /// <summary>
    /// Placed between the file name and the random value in GetURLWithRandomVer.
    /// </summary>
    public const string SEPARATOR = "?"; 

    /// <summary>
    /// For example, Actor with the name "Hero" becomes "Actor/hero.unity3d" through
    /// GetFileNameContainPrefix. Text resources use ".txt" instead.
    /// </summary>
    public static Dictionary<ResourceLoadType, string> s_mapPrefix = new Dictionary<ResourceLoadType, string>()
    {
        { ResourceLoadType.Text, "Text/" },
        { ResourceLoadType.Table, "CsvData/" },
        { ResourceLoadType.Audio, "Audios/" },
        { ResourceLoadType.Actor, "Actor/" },
        { ResourceLoadType.Level, "Level/" },
    };

    public static Dictionary<ResourceLoadType, string> s_mapPostfix = new Dictionary<ResourceLoadType, string>()
    {
        { ResourceLoadType.Text, ".txt" },
        { ResourceLoadType.Table, ".unity3d" },
        { ResourceLoadType.Audio, ".unity3d" },
        { ResourceLoadType.Actor, ".unity3d" },
        { ResourceLoadType.Level, ".unity3d" },
    };

    // 战斗过程登出的音效，需要下载的Resource文件夹
    public static string[] AUDIO_SUB_DIR_ARRAY = new string[]{ "battle","bgm/uibgm", "skill", "cutin" };

    private const string HTTP_RESOURCE_PATH = "203.0.113.6:10080/BundleResources/android";

    private static string m_ResourcesURLPath = string.Empty;
    public static string ResourcesURLPath
    {
        set
        {
            m_ResourcesURLPath = value;
        }
        get
        {
            // A null or empty value set here also falls back to the built-in path.
            if (string.IsNullOrEmpty(m_ResourcesURLPath))
            {
                return HTTP_RESOURCE_PATH;
            }
            return m_ResourcesURLPath;
        }
    }

    private static bool m_sbIsForceLocal = false;

    /// <summary>
    /// 获取资源的使用路径
    /// </summary>
    public static string GetURL(ResourceLoadType typeRes,string strName)
    {
        string strURLReturn = string.Empty;

        if (m_sbIsForceLocal)   // 强制使用本地文件
        {
            strURLReturn = GetForceLocalResPath(typeRes, strName);
        }
        else
        {
            // A saved copy is used only when local download is enabled, the file exists, and its
            // recorded version equals the server's current version.
            if (IsFitLocalResExist(typeRes,strName))    // 本地资源存在并且是最新的
            {
                return GetLocalDownloadResFilePath(typeRes, strName);
            }

            strURLReturn = "http://" + ResourcesURLPath + "/" + GetFileNameContainPrefix(typeRes, strName);
        }

        return strURLReturn;
    }

    public static string GetURLWithRandomVer(ResourceLoadType typeRes, string strName)
    {
        if (m_sbIsForceLocal)
        {
            return GetForceLocalResPath(typeRes, strName);
        }

        // The appended Random.value makes each URL distinct, for example
        // "…/Actor/hero.unity3d?0.4213".
        return "http://" + ResourcesURLPath + "/" + GetFileNameContainPrefix(typeRes, strName) + SEPARATOR + UnityEngine.Random.value;
    }

    /// <summary>
    /// 获取强制使用本地资源的文件路径
    /// </summary>
    private static string GetForceLocalResPath(ResourceLoadType typeRes, string strName)
    {
        string strURLReturn = string.Empty;

        string strBaseResDirPath = Application.streamingAssetsPath;
        if (Application.isEditor) // StreamingAssets文件夹不支持导入包
        {
            // In the editor, ".../Project/Assets/StreamingAssets" becomes ".../Project/" and then
            // ".../Project/Export", so files are read from an Export folder beside Assets.
            strBaseResDirPath = strBaseResDirPath.Replace("Assets/StreamingAssets", string.Empty);
            strBaseResDirPath += "Export";
        }

        if (Application.platform == RuntimePlatform.Android) // Android上不加"file://"前缀
        {
            strURLReturn = strBaseResDirPath;
        }
        else
        {
            strURLReturn = "file://" + strBaseResDirPath;
        }
        if (!strURLReturn.EndsWith("/")) { strURLReturn += "/"; }

        strURLReturn += GetFileNameContainPrefix(typeRes, strName);

        return strURLReturn;
    }

    /// <summary>
    /// 获取包含前缀的文件名
    /// </summary>
    public static string GetFileNameContainPrefix(ResourceLoadType typeRes, string strName)
    {
        // Only the name is lower-cased; the prefix keeps its case. A null name throws.
        return s_mapPrefix[typeRes] + strName.ToLower() + s_mapPostfix[typeRes];
    }

    /// <summary>
    /// 保存资源到本地
    /// </summary>
    public static void SaveDownloadToLocal(ResourceLoadType typeRes, string strName, byte[] aTextContent)
    {
        if (m_sbIsForceLocal == false)    // 强制使用本地文件时不下载
        {
            if (IsDownloadToLocal() == false)  // 没下载到本地
            {
                return;
            }

            // A save is skipped only when the recorded version is current and the file is still on
            // disk. Otherwise the file is rewritten.
            if (s_ResLoadVerControl.IsLocalVerExist(typeRes, strName))
            {
                if (IsLocalResFileExist(typeRes, strName))
                {
                    return;
                }
            }

            string strLowerName = strName.ToLower();
            string strFileName = GetLocalResFilePath(typeRes, strLowerName);

            // Cutting "name+extension" from the full path leaves the type folder. For example,
            // ".../Actor/hero/a.unity3d" minus "hero/a.unity3d" leaves ".../Actor/".
            string strResDirePath = strFileName.Replace(strLowerName + s_mapPostfix[typeRes], string.Empty);
            if (Directory.Exists(strResDirePath) == false)
            {
                Directory.CreateDirectory(strResDirePath);
            }

            if (strLowerName.Contains("/"))
            {
                int nLastIndex = strLowerName.LastIndexOf("/");
                // For names with slashes, the sub-folder is created too, for example
                // ".../Actor/hero/".
                string strSecDirName = strResDirePath + strLowerName.Substring(0, nLastIndex + 1);
                if (Directory.Exists(strSecDirName) == false)
                {
                    Directory.CreateDirectory(strSecDirName);
                }
            }

            Debug.Log("SaveDownloadToLocal:strFileName(" + strFileName + "),aTextContent(" + aTextContent.Length + ")");
            // FileMode.Create overwrites any existing file.
            FileStream aFileStream = new FileStream(strFileName, FileMode.Create);
            aFileStream.Write(aTextContent, 0, aTextContent.Length);
            aFileStream.Close();

            string strFilePreFix = GetFileNameContainPrefix(typeRes, strLowerName);
            // The version entry is recorded after the write. It takes the server's version, or
            // "None" when the server list has no entry.
            s_ResLoadVerControl.ProcessDownloadFile(strFilePreFix);
        }
    }

    /// <summary>
    /// 获取本地资源的路径
    /// </summary>
    public static string GetLocalResFilePath(ResourceLoadType typeRes, string strName)
    {
        return GetLocalResDirPath() + GetFileNameContainPrefix(typeRes, strName);
    }

    /// <summary>
    /// 获取本地资源路径的文件夹路径
    /// </summary>
    public static string GetLocalResDirPath()
    {
        string strDir = Application.persistentDataPath;
        if (strDir.EndsWith("/") == false)
        {
            strDir += "/";
        }

        return strDir;
    }

    /// <summary>
    /// 获取本地某类型资源路径的文件夹路径
    /// </summary>
    public static string GetLocalResDirPath(ResourceLoadType typeRes)
    {
        string strDir = GetLocalResDirPath() + s_mapPrefix[typeRes];
        return strDir;
    }

    /// <summary>
    /// 是否强制使用本地资源文件
    /// </summary>
    public static bool IsForceLocal()
    {
        return m_sbIsForceLocal;
    }

    public static void ProcessCurVerInfo(string strContent)
    {
        if (IsDownloadToLocal())
        {
            s_ResLoadVerControl.ProcessCurVerInfo(strContent);
        }
    }

    public static void SaveVerFile()
    {
        if (IsDownloadToLocal())
        {
            s_ResLoadVerControl.SaveVerFile();
        }
    }

    public static void LoadVerFile()
    {
        if (IsDownloadToLocal())
        {
            s_ResLoadVerControl.LoadVerFile();
        }
    }

    private static bool m_sbIsDownloadToLocal = true;
    public static bool IsDownloadToLocal()
    {
        bool bIsDown2Local = m_sbIsDownloadToLocal;

        // Web player platforms and forced-local mode both disable saving, even if
        // m_sbIsDownloadToLocal is true.
        if (Application.platform == RuntimePlatform.OSXWebPlayer
            || Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            bIsDown2Local = false;
        }

        if (m_sbIsForceLocal)
        {
            bIsDown2Local = false;
        }

        return bIsDown2Local;
    }

    public static bool IsLocalResFileExist(ResourceLoadType typeRes, string strName)
    {
        bool bReturn = false;

        string strLocalResPath = GetLocalResFilePath(typeRes, strName);
        if (File.Exists(strLocalResPath))
        {
            bReturn = true;
        }

        return bReturn;
    }

    public static bool IsFitLocalResExist(ResourceLoadType typeRes,string strName)
    {
        if (IsDownloadToLocal() && IsLocalResFileExist(typeRes,strName)
            && s_ResLoadVerControl.IsLocalVerExist(typeRes,strName))    // 本地存在资源文件,并且本地资源是最新的
        {
            return true;
        }

        return false;
    }

    public static string GetLocalDownloadResFilePath(ResourceLoadType typeRes, string strName)
    {
        string strLowerName = strName.ToLower();
        // Lower-cases the name the same way SaveDownloadToLocal does, so the path points to the
        // saved file.
        string strURLReturn = "file:///" + GetLocalResFilePath(typeRes, strLowerName);
        return strURLReturn;
    }

    public static string GetResFileString(ResourceLoadType typeRes, string strName)
    {
        string strReadFileName = GetLocalResFilePath(typeRes, strName);

        string strReturn = string.Empty;
        if (strReadFileName != string.Empty)
        {
            FileStream aFileStream = new FileStream(strReadFileName, FileMode.Open);
            // Reads with the system default encoding.
            StreamReader rd = new StreamReader(aFileStream, System.Text.Encoding.Default);
            strReturn = rd.ReadToEnd();
            aFileStream.Close();
            aFileStream.GetHashCode();
        }

        return strReturn;
    }

    public static void ResetResource(ResourceLoadType typeRes, string strName)
    {
        if (IsDownloadToLocal())
        {
            string strFilePreFix = GetFileNameContainPrefix(typeRes, strName);
            // Only the version record is dropped; the file stays on disk. IsLocalVerExist becomes
            // false, so the next download overwrites it.
            s_ResLoadVerControl.RemoveVerInfo(strFilePreFix);
        }
    }

    public static void SetResourceVersionRand(string strResourceName)
    {
        // Unlike the neighbouring wrappers, this forwards even when local download is disabled.
        s_ResLoadVerControl.SetResourceVersionRand(strResourceName);
    }

    public static bool IsUseBundle()
    {
        return m_sbIsUseBundle;
    }

    private static bool m_sbIsUseBundle = false;

    public static ResourceLoadVerControl s_ResLoadVerControl = new ResourceLoadVerControl();
}
