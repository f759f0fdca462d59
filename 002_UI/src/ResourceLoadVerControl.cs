/*
 * Version bookkeeping keyed by prefixed file names such as "Actor/hero.unity3d". m_mapLocalFiles
 * holds versions of files saved on disk and is stored as "name = version" lines in the Text folder
 * under persistentDataPath. m_mapCurVerFiles holds the server's current versions, parsed by
 * ProcessCurVerInfo. A saved file counts as usable only when both maps hold the same version
 * string. LoadVerFile and ProcessCurVerInfo have to run before URLs are resolved for saved copies
 * to be used, and SaveVerFile persists records added by ProcessDownloadFile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

// 资源更新控制逻辑:
//	服务器上有个静态文件，用ｔｘｔ记录所有文件的版本号
//	客户端下载一个文件到本地磁盘时，记录到一个文本文件lastVer.txt文件中
//	下载资源的时候，客户端在内存缓存一份资源文件版本表m_mapCurVerFiles
//	资源下载时，需要判断如何设定下载路径
//		资源存在磁盘上且版本号一致，则从磁盘读取
//		否则从服务器下载

/// <summary>
/// 资源比对
/// </summary>
public class ResourceLoadVerControl
{
    /// <summary>
    /// Suffix added to a current version so that it no longer matches the recorded local version.
    /// </summary>
    public const string RAND_SIGN = "_rand_";
    private const string VER_FILENAME = "lastVer";

    private Dictionary<string, string> m_mapLocalFiles = new Dictionary<string, string>();
    private Dictionary<string, string> m_mapCurVerFiles = new Dictionary<string, string>();

    public ResourceLoadVerControl()
    {
        Init();
    }

    private void Init()
    {
        m_mapLocalFiles.Clear();
        m_mapCurVerFiles.Clear();
    }

    private void AddLocalFile(string strFileName, string strVer)
    {
        if (m_mapLocalFiles.ContainsKey(strFileName))
        {
            m_mapLocalFiles[strFileName] = strVer;
        }
        else
        {
            m_mapLocalFiles.Add(strFileName, strVer);
        }
    }

    /// <summary>
    /// 写本地资源文件
    /// </summary>
    public void SaveVerFile()
    {
        // An empty map writes nothing, so any existing version file is left unchanged.
        if (m_mapLocalFiles.Count == 0)
        {
            return;
        }

        // Resolves to "<persistentDataPath>/Text/lastver.txt", lower-cased by
        // GetFileNameContainPrefix.
        string strFileName = ResourceLoadConfig.GetLocalResFilePath(ResourceLoadType.Text, VER_FILENAME);
        Debug.Log("SaveVerFile:" + strFileName);

        string strDir = ResourceLoadConfig.GetLocalResDirPath(ResourceLoadType.Text);
        if (Directory.Exists(strDir) == false)
        {
            Directory.CreateDirectory(strDir);
        }

        Debug.Log("SaveVerFile:" + strDir);
        var content = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in m_mapLocalFiles)
        {
            // Writes rows such as "Actor/hero.unity3d = 3", which AnalyzeData can read back.
            string strRow = kv.Key + " = " + kv.Value;
            content.AppendLine(strRow);
        }

        File.WriteAllText(strFileName, content.ToString());
    }

    /// <summary>
    /// 读取本地资源文件
    /// </summary>
    public void LoadVerFile()
    {
        Debug.Log("LoadVerFile:");

        // 从本地加载版本文件
        if (ResourceLoadConfig.IsLocalResFileExist(ResourceLoadType.Text,VER_FILENAME))
        {
            string strResDescInfo = ResourceLoadConfig.GetResFileString(ResourceLoadType.Text,VER_FILENAME);
            // The map is replaced only when the file exists; otherwise it keeps its current
            // entries.
            AnalyzeData(strResDescInfo, ref m_mapLocalFiles);
        }
    }

    private bool IsLastVerResFile(string strFileName, string strVer)
    {
        bool bReturn = false;

        // True only when a record exists and equals strVer exactly.
        if (m_mapLocalFiles.ContainsKey(strFileName) && m_mapLocalFiles[strFileName] == strVer)
        {
            bReturn = true;
        }

        return bReturn;
    }

    public void RemoveVerInfo(string strFileName)
    {
        Debug.Log("RemoveVerInfo:strFileName(" + strFileName + ")");
        if (m_mapLocalFiles.ContainsKey(strFileName))
        {
            m_mapLocalFiles.Remove(strFileName);
        }
    }

    /// <summary>
    /// 加载远程服务器的版本更新列表文件
    /// </summary>
    public void ProcessCurVerInfo(string strContent)
    {
        AnalyzeData(strContent, ref m_mapCurVerFiles);
    }

    /// <summary>
    /// 根据“＝”分割txt关系表
    /// </summary>
    public bool AnalyzeData(string strData, ref Dictionary<string, string> mapParamMap)
    {
        // Null input returns false and leaves the map untouched. Any other input clears the map
        // first.
        if (strData != null)
        {
            mapParamMap.Clear();
            char[] splitRow = { '\r', '\n' };
            string[] stringRows = strData.Split(splitRow, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string row in stringRows)
            {
                if (!row.StartsWith("#"))
                {
                    char[] splitEqual = { ' ', '=' };
                    // Spaces and '=' both split, so "Actor/hero.unity3d = 3" gives exactly two
                    // tokens. Rows with any other token count, such as names containing spaces,
                    // are skipped. A repeated name makes Dictionary.Add throw ArgumentException.
                    string[] equalRow = row.Split(splitEqual, System.StringSplitOptions.RemoveEmptyEntries);
                    if (equalRow.Length == 2)
                    {
                        mapParamMap.Add(equalRow[0], equalRow[1]);
                    }
                }
            }

            return true;
        }

        return false;
    }

    public void ProcessDownloadFile(string strFilePreFix)
    {
        // With no server entry, "None" is recorded. IsLocalVerExist still needs a server entry, so
        // such a file is not chosen as a saved copy.
        string strVer = "None";

        if (m_mapCurVerFiles.ContainsKey(strFilePreFix))
        {
            strVer = m_mapCurVerFiles[strFilePreFix];
        }

        AddLocalFile(strFilePreFix, strVer);
    }

    /// <summary>
    /// 本地资源是否存在,并且是最新的
    /// </summary>
    public bool IsLocalVerExist(ResourceLoadType typeRes, string strName)
    {
        string strFileName = ResourceLoadConfig.GetFileNameContainPrefix(typeRes , strName);
        if (m_mapLocalFiles.ContainsKey(strFileName) && m_mapCurVerFiles.ContainsKey(strFileName)
            && m_mapLocalFiles[strFileName] == m_mapCurVerFiles[strFileName])//资源存在且时最新的
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// For example, "3" becomes "3_rand_0.42". A second call strips everything from "_rand_" onward
    /// first, giving something like "3_rand_0.87" rather than a growing string. Names missing from
    /// the server list are left alone.
    /// </summary>
    public void SetResourceVersionRand(string strResourceName)
    {
        if (m_mapCurVerFiles.ContainsKey(strResourceName) == false)
        {
            return;
        }

        string strVersion = m_mapCurVerFiles[strResourceName];
        int nIndex = strVersion.IndexOf(RAND_SIGN);
        if (nIndex != -1)
        {
            strVersion = strVersion.Substring(0,nIndex);
        }

        m_mapCurVerFiles[strResourceName] = strVersion + RAND_SIGN + Random.value;
    }
}
