/*
 * Preloads login-time resources and lets a coroutine wait until they finish. When bundles are in
 * use, StartUp subscribes onDateLoaded to ResourceDownManager completions. It then requests two
 * audio tracks and every distinct card model name, counting each request in m_iTotalCount. Each
 * completion event increments m_iCuLoadCount; when it reaches the total, the handler unsubscribes
 * and sets m_bIsEnd. PreLoad calls StartUp and then polls m_bIsEnd every 0.1 seconds. m_bIsStart
 * is never cleared, so StartUp does its work only once per instance.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 预加载资源类
/// </summary>
public class LoginResPreLoad : Singleton<LoginResPreLoad>
{
    private bool m_bIsStart;
    private bool m_bIsEnd;
    private int m_iTotalCount;
    private int m_iCuLoadCount;

    public IEnumerator PreLoad()
    {
        StartUp();

        while (!m_bIsEnd)
        {
            // Completions arrive only from ResourceDownManager.Update, so the wait spans frames
            // rather than blocking.
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    public void StartUp()
    {
        if( !m_bIsStart )
        {
            m_bIsStart = true;
            m_bIsEnd = false;
            m_iTotalCount = 0;
            m_iCuLoadCount = 0;

            if (ResourceLoadConfig.IsUseBundle() == true)
            {
                // The handler is attached before any request is made.
                Singleton<ResourceDownManager>.me.addEvent(onDateLoaded);
                PreLoadAllResource();
            }

            // Covers bundles being off, or nothing being requested; without this the coroutine
            // would wait forever.
            if ( m_iTotalCount == 0 )
            {
                m_bIsEnd = true;
            }
        }
    }

    /// <summary>
    /// 加载单个资源完成回调
    /// </summary>
    public void onDateLoaded(ResourceLoadType eType, string strName)
    {
        Debuger.Log("ResourcesPreLoad.onDateLoaded:type(" + eType + "),strName(" + strName + ")");

        // Every completion broadcast by ResourceDownManager is counted, including completions of
        // resources not requested here. For example, with a total of 5, the fifth event ends the
        // wait.
        m_iCuLoadCount++;
        if (m_iCuLoadCount >= m_iTotalCount)
        {
            Singleton<ResourceDownManager>.me.removeEvent(onDateLoaded);
            m_bIsEnd = true;
        }
    }

    /// <summary>
    /// 预加载所有资源
    /// </summary>
    void PreLoadAllResource()
    {
        PreLoadResource(ResourceLoadType.Audio, "bgm/uibgm/denglu");
        PreLoadResource(ResourceLoadType.Audio, "bgm/uibgm/main");
        PreLoadAllCardModel();
    }

    /// <summary>
    /// 预加载资源
    /// </summary>
    void PreLoadResource(ResourceLoadType eType, string strName)
    {
        Singleton<ResourceDownManager>.me.getResource(eType,strName);
        // Counted after the request. getResource on an already-stored name returns the existing
        // resource without queuing it again.
        m_iTotalCount++;
    }

    /// <summary>
    /// 预加载所有卡牌模型
    /// </summary>
    void PreLoadAllCardModel()
    {
        var listActorModels = new List<string>();
        foreach (var data in Table<CardTableData>.me.datas)
        {
            var dataC = data as CardTableData;
            // Both model arrays feed one list without duplicates. This matters because a repeated
            // name reuses the stored resource and yields only one completion event, so counting it
            // twice would leave the total unreachable.
            AddModelNameFromArray(dataC.ModelName,ref listActorModels);
            AddModelNameFromArray(dataC.FosterModelName,ref listActorModels);
        }
        Debuger.Log("listActorModels(" + listActorModels.Count + ")");
        for (var n = 0; n < listActorModels.Count; n++)
        {
            var modelName = listActorModels[n];
            PreLoadResource(ResourceLoadType.Actor, modelName);
        }
    }

    /// <summary>
    /// 添加模型文件名到列表
    /// </summary>
    void AddModelNameFromArray(string[] aModelNames,ref List< string> listActorModels)
    {
        for(var n = 0 ; n < aModelNames.Length; n++)
        {
            var modelName = aModelNames[n];
            if (!listActorModels.Contains(modelName))
            {
                listActorModels.Add(modelName);
            }
        }
    }
}
