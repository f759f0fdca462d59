using UnityEngine;
using System.Collections.Generic;
using BattleInterface;
using BattleClient;

/// <summary>
/// Loads the models of a battle's roles ahead of its scene (Game waits for IsEnd before it
/// loads the scene): every role of both sides, of every monster wave and the called monster.
/// Nothing asked, nothing pending: IsEnd is true until a StartUp.
/// </summary>
public class SceneResPreLoad : Singleton<SceneResPreLoad>
{
    private List<string> m_listPending = new List<string>();

    public void StartUp(BattleData battleData)
    {
        m_listPending.Clear();
        List<string> listModels = new List<string>();
        AddModels(listModels, battleData.roles);
        AddModels(listModels, battleData.oppositeRoles);
        for (int i = 0; i < battleData.monsterDatas.Count; i++)
        {
            AddModels(listModels, battleData.monsterDatas[i].mosnterCardsData);
        }
        AddModels(listModels, new RoleData[] { battleData.callRole });

        m_listPending.AddRange(listModels);
        Debuger.Log("SceneResPreLoad.StartUp:models(" + listModels.Count + ")");
        for (int i = 0; i < listModels.Count; i++)
        {
            ActorModelInfo info = new ActorModelInfo();
            info.objectInfo = new ModelObjectInfo();
            info.objectInfo.strModelName = listModels[i];
            info.callBack = OnModelLoaded;
            Singleton<ActorResMgr>.me.LoadActorModel(listModels[i], info);
        }
    }

    public bool IsEnd()
    {
        return m_listPending.Count == 0;
    }

    private static void AddModels(List<string> listModels, RoleData[] roles)
    {
        if (roles == null)
        {
            return;
        }
        for (int i = 0; i < roles.Length; i++)
        {
            if (roles[i] == null || roles[i].Model == null)
            {
                continue;
            }
            foreach (string model in roles[i].Model)
            {
                if (!string.IsNullOrEmpty(model) && !listModels.Contains(model))
                {
                    listModels.Add(model);
                }
            }
        }
    }

    private void OnModelLoaded(GameObject objPreb, ModelObjectInfo objectInfo)
    {
        m_listPending.Remove(objectInfo.strModelName);
    }
}
