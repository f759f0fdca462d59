/*
 * Records battle step output, writes it to disk as JSON together with the battle client's role
 * grouping, and reads it back so a battle can be replayed step by step from a file. Steps enter
 * through AddOutStepData and leave in order through GetNextStepData, which treats
 * m_listAllStepData as a queue. Saving turns each step into a flat save record in which every
 * output event is stored as its own JSON string tagged with its type. Loading reverses this by
 * switching on the tag to pick the concrete type to deserialize. The role group is read from the
 * BattleClient singleton on save and handed back to it on load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Net;

namespace BattleClient
{
    public class BattleFakeManage
    {
        /// <summary>
        /// Shared queue of recorded or loaded steps: index 0 is the next step GetNextStepData
        /// returns, and both AddOutStepData and LoadFakeBattleData append to the end.
        /// </summary>
        public List<BattleInterface.OutStepData> m_listAllStepData = new List<BattleInterface.OutStepData>();
        /// <summary>
        /// The field initializer already gives an empty list, so Init here clears a list that is
        /// already empty; a later call to Init drops any queued steps.
        /// </summary>
        public BattleFakeManage()
        {
            Init();
        }
        /// <summary>
        /// Empties the queue only; the role group held by the BattleClient singleton is left as it
        /// is.
        /// </summary>
        public void Init()
        {
            m_listAllStepData.Clear();
        }
        /// <summary>
        /// Appends in call order, so steps must be added in the order they should replay. The list
        /// stores the reference it is given, so later changes to the passed step object still show
        /// in the queue.
        /// </summary>
        public void AddOutStepData(BattleInterface.OutStepData outStepData)
        {
            m_listAllStepData.Add(outStepData);
        }
        /// <summary>
        /// Serializes the queue as it stands, together with the current role group, and leaves
        /// m_listAllStepData unchanged.
        /// </summary>
        public void SaveBattleData()
        {
            // In the editor Application.dataPath points at the project's Assets folder, so the
            // file lands in a Resources/Csv folder that Resources.Load can reach.
            // File.WriteAllText needs this folder to exist already and replaces any file of the
            // same name.
            string path = Application.dataPath + "/Resources/Csv/";
            // The saved name ends in _new while LoadFakeBattleData reads Csv/FakeBattleData, so a
            // recording is only picked up on load once it is stored under that name. The content
            // is JSON despite the .csv extension.
            string pathfile = System.IO.Path.Combine(path, "FakeBattleData_new.csv");
            Debuger.Log("SaveBattleData:" + pathfile);
            BattleSaveData dataBattleSave = new BattleSaveData();
            // The role group is taken from the singleton at the moment of saving, not from the
            // recorded steps.
            dataBattleSave.mapRoleGroup = Singleton<BattleClient>.me.GetRoleGroup();
            for (int i = 0; i < m_listAllStepData.Count; i++)
            {
                BattleInterface.OutStepData curStepData = m_listAllStepData[i];
                // Each step goes through ChangeStepDataToSaveData, which leaves out OutAddRole
                // events, so those never reach the file.
                OutStepSaveData saveData = ChangeStepDataToSaveData(curStepData);
                dataBattleSave.listAllStepData.Add(saveData);
            }
            StringBuilder val = new StringBuilder();
            // The outer JSON holds each event's own JSON as a string field, so the file contains
            // JSON nested inside string values; the StringBuilder only wraps this one string.
            string ret = Net.MsgJson.
                JsonSerializeObject<BattleSaveData>(dataBattleSave);

            val.Append(ret);
            System.IO.File.WriteAllText(pathfile, val.ToString());
        }
        /// <summary>
        /// LoadFakeBattleData
        /// </summary>
        public void LoadFakeBattleData()
        {
            // Resources.Load takes a path relative to a Resources folder and without the file
            // extension, so this finds Resources/Csv/FakeBattleData when Unity has imported it as
            // a TextAsset.
            string path = "Csv/FakeBattleData";
            UnityEngine.Debug.Log("LoadFakeBattleData:" + path);

            TextAsset text = (TextAsset)Resources.Load<TextAsset>(path);
            // A missing asset is logged, and the method returns before touching the queue or the
            // role group.
            if (text == null)
            {
                Debuger.LogError("Error LoadFakeBattleData:" + path);
                return;
            }
            string json = text.text;
            Debuger.Log(json);
            var config = new BattleSaveData();
            // Replaces the empty object made above with the deserialized one; the counts logged
            // next come from this result.
            config = MsgJson.JsonDeserializeObject<BattleSaveData>(json);
            Debuger.Log("m_BattleAllData:m_listAllStepData(" +
                config.listAllStepData.Count + "),m_BattleAllData(" + config.mapRoleGroup.Count + ")");
            ShowBattleSaveData(config);
            // Loaded steps are appended after whatever is already queued, so Init has to run first
            // if the queue should hold only the file's contents.
            for (int i = 0; i < config.listAllStepData.Count; i++)
            {
                OutStepSaveData dataSave = config.listAllStepData[i];
                BattleInterface.OutStepData curStepData = ChangeSaveDataToStepData(dataSave);
                m_listAllStepData.Add(curStepData);
            }

            // Hands the file's role group to the BattleClient singleton, only after all steps are
            // queued.
            Singleton<BattleClient>.me.SetRoleGroup(config.mapRoleGroup);
        }
        #region changeToStepSaveData
        /// <summary>
        /// Copies the step's counters and flow switch type field by field, then converts each event
        /// in outqueue in order, so the saved list keeps the original order minus skipped entries.
        /// </summary>
        private OutStepSaveData ChangeStepDataToSaveData(BattleInterface.OutStepData curStepData)
        {
            OutStepSaveData curSaveData = new OutStepSaveData();
            curSaveData.iStep = curStepData.step;
            curSaveData.iRound = curStepData.round;
            curSaveData.iKofRound = curStepData.kofround;
            curSaveData.iBanch = curStepData.banch;
            curSaveData.eFlowSwitchType = curStepData.flowSwitchType;
            for (int i = 0; i < curStepData.outqueue.Count; i++)
            {
                BattleInterface.OutBase baseOut = curStepData.outqueue[i];
                // For example, a step with three events, one of them OutAddRole, is saved with
                // two.
                if (baseOut.outType == BattleInterface.OutType.OutAddRole)
                {
                    continue;
                }
                OutSaveBase saveData = ChangeOutBaseToOutSaveBase(baseOut);
                curSaveData.listOutDatas.Add(saveData);
            }
            return curSaveData;
        }
        /// <summary>
        /// Each event is serialized as its concrete class, picked from outType, so the fields of
        /// the derived type are written, not only those of OutBase. The as cast yields null if the
        /// object's class does not match its outType.
        /// </summary>
        private OutSaveBase ChangeOutBaseToOutSaveBase(BattleInterface.OutBase baseOut)
        {
            string strContent = String.Empty;
            switch (baseOut.outType)
            {
                case BattleInterface.OutType.OutFireSkill:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutFireSkill>(baseOut as BattleInterface.OutFireSkill);
                    break;
                case BattleInterface.OutType.OutReleaseSkill:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutReleaseSkill>(baseOut as BattleInterface.OutReleaseSkill);
                    break;
                case BattleInterface.OutType.OutRolePropertityChanged:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutRolePropertityChanged>(baseOut as BattleInterface.OutRolePropertityChanged);
                    break;
                case BattleInterface.OutType.OutBuffChanged:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutBuffChanged>(baseOut as BattleInterface.OutBuffChanged);
                    break;
                case BattleInterface.OutType.OutRoleDeath:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutRoleDeath>(baseOut as BattleInterface.OutRoleDeath);
                    break;
                case BattleInterface.OutType.OutBattleResult:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutBattleResult>(baseOut as BattleInterface.OutBattleResult);
                    break;
                case BattleInterface.OutType.OutRoleEnterBattle:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutRoleEnterBattle>(baseOut as BattleInterface.OutRoleEnterBattle);
                    break;
                case BattleInterface.OutType.OutRoleLeaveBattle:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutRoleLeaveBattle>(baseOut as BattleInterface.OutRoleLeaveBattle);
                    break;
                case BattleInterface.OutType.OutAnimalEnter:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutAnimalEnter>(baseOut as BattleInterface.OutAnimalEnter);
                    break;
                case BattleInterface.OutType.OutAnimalLeave:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutAnimalLeave>(baseOut as BattleInterface.OutAnimalLeave);
                    break;
                case BattleInterface.OutType.OutAddRole:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutAddRole>(baseOut as BattleInterface.OutAddRole);
                    break;
                case BattleInterface.OutType.OutRemoveRole:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutRemoveRole>(baseOut as BattleInterface.OutRemoveRole);
                    break;
                case BattleInterface.OutType.OutAddSkill:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutAddSkill>(baseOut as BattleInterface.OutAddSkill);
                    break;
                case BattleInterface.OutType.OutRemoveSkill:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutRemoveSkill>(baseOut as BattleInterface.OutRemoveSkill);
                    break;
                case BattleInterface.OutType.OutChangeSkill:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutChangeSkill>(baseOut as BattleInterface.OutChangeSkill);
                    break;
                case BattleInterface.OutType.OutRoleSwitchScript:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutRoleSwitchScript>(baseOut as BattleInterface.OutRoleSwitchScript);
                    break;
                case BattleInterface.OutType.OutBuffTrigger:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutBuffTrigger>(baseOut as BattleInterface.OutBuffTrigger);
                    break;
                case BattleInterface.OutType.OutCombo:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutCombo>(baseOut as BattleInterface.OutCombo);
                    break;
                case BattleInterface.OutType.OutShowDanger:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutShowDanger>(baseOut as BattleInterface.OutShowDanger);
                    break;
                case BattleInterface.OutType.OutSacrifice:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutSacrifice>(baseOut as BattleInterface.OutSacrifice);
                    break;
                case BattleInterface.OutType.OutSpeciallBoss:
                    strContent = Net.MsgJson.JsonSerializeObject<BattleInterface.OutSpeciallBoss>(baseOut as BattleInterface.OutSpeciallBoss);
                    break;
                // An outType without a case logs an error but still produces a record carrying
                // that type, with no serialized content.
                default:
                    UnityEngine.Debug.LogError("Error ChangeOutBaseToString:outType(" + baseOut.outType + ")");
                    break;
            }
            // The tag stored in eOutType is what ChangeOutSaveToOutBaseBase switches on when
            // loading, so the tag and the JSON content must describe the same class.
            OutSaveBase curSaveData = new OutSaveBase() { eOutType = baseOut.outType, strContent = strContent };
            return curSaveData;
        }

        /// <summary>
        /// Mirrors ChangeStepDataToSaveData: copies the counters back and builds outqueue as a
        /// fresh list, with one event per saved entry in saved order.
        /// </summary>
        private BattleInterface.OutStepData ChangeSaveDataToStepData(OutStepSaveData dataSave)
        {
            Debuger.Log("ChangeSaveDataToStepData:iStep(" + dataSave.iStep + "),iRound(" +
                dataSave.iRound + "),listOutDatas.Count(" + dataSave.listOutDatas.Count + ")");
            BattleInterface.OutStepData curStepData = new BattleInterface.OutStepData();
            curStepData.step = dataSave.iStep;
            curStepData.round = dataSave.iRound;
            curStepData.kofround = dataSave.iKofRound;
            curStepData.banch = dataSave.iBanch;
            curStepData.flowSwitchType = dataSave.eFlowSwitchType;
            curStepData.outqueue = new List<BattleInterface.OutBase>();
            for (int i = 0; i < dataSave.listOutDatas.Count; i++)
            {
                OutSaveBase baseSave = dataSave.listOutDatas[i];
                // A saved entry whose type has no case comes back as null and is still added, so
                // outqueue can contain null entries.
                BattleInterface.OutBase baseOut = ChangeOutSaveToOutBaseBase(baseSave);
                curStepData.outqueue.Add(baseOut);
            }
            return curStepData;
        }
        /// <summary>
        /// Deserializes strContent into the class chosen by eOutType and returns it as OutBase; for
        /// example, an entry tagged OutRoleDeath yields an OutRoleDeath object.
        /// </summary>
        private BattleInterface.OutBase ChangeOutSaveToOutBaseBase(OutSaveBase baseSave)
        {
            string strContent = baseSave.strContent;
            BattleInterface.OutBase baseOut = null;
            switch (baseSave.eOutType)
            {
                case BattleInterface.OutType.OutFireSkill:
                    var config1 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutFireSkill>(strContent);
                    baseOut = config1;
                    break;
                case BattleInterface.OutType.OutReleaseSkill:
                    var config2 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutReleaseSkill>(strContent);
                    baseOut = config2;
                    break;

                case BattleInterface.OutType.OutRolePropertityChanged:
                    var config3 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutRolePropertityChanged>(strContent);
                    baseOut = config3;
                    break;
                case BattleInterface.OutType.OutBuffChanged:
                    var config4 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutBuffChanged>(strContent);
                    baseOut = config4;
                    break;
                case BattleInterface.OutType.OutRoleDeath:
                    var config5 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutRoleDeath>(strContent);
                    baseOut = config5;
                    break;
                case BattleInterface.OutType.OutBattleResult:
                    var config6 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutBattleResult>(strContent);
                    baseOut = config6;
                   
                    break;
                case BattleInterface.OutType.OutRoleEnterBattle:
                    var config7 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutRoleEnterBattle>(strContent);
                    baseOut = config7;
                    break;
                case BattleInterface.OutType.OutRoleLeaveBattle:
                    var config8 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutRoleLeaveBattle>(strContent);
                    baseOut = config8;
                    break;
                case BattleInterface.OutType.OutAnimalEnter:
                    var config9 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutAnimalEnter>(strContent);
                    baseOut = config9;
                    break;
                case BattleInterface.OutType.OutAnimalLeave:
                    var config10 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutAnimalLeave>(strContent);
                    baseOut = config10;
                    break;
                case BattleInterface.OutType.OutAddRole:
                    var config11 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutAddRole>(strContent);
                    baseOut = config11;
                    break;
                case BattleInterface.OutType.OutRemoveRole:
                    var config12 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutRemoveRole>(strContent);
                    baseOut = config12;
                    break;
                case BattleInterface.OutType.OutAddSkill:
                    var config13 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutAddSkill>(strContent);
                    baseOut = config13;
                    break;
                case BattleInterface.OutType.OutRemoveSkill:
                    var config14 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutRemoveSkill>(strContent);
                    baseOut = config14;
                    break;
                case BattleInterface.OutType.OutChangeSkill:
                    var config15 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutChangeSkill>(strContent);
                    baseOut = config15;
                    break;
                case BattleInterface.OutType.OutRoleSwitchScript:
                    var config16 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutRoleSwitchScript>(strContent);
                    baseOut = config16;
                    break;
                case BattleInterface.OutType.OutBuffTrigger:
                    var config17 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutBuffTrigger>(strContent);
                    baseOut = config17;
                    break;
                case BattleInterface.OutType.OutCombo:
                    var config18 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutCombo>(strContent);
                    baseOut = config18;
                    break;
                case BattleInterface.OutType.OutShowDanger:
                    var config101 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutShowDanger>(strContent);
                    baseOut = config101;
                    break;
                case BattleInterface.OutType.OutSacrifice:
                    var config102 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutSacrifice>(strContent);
                    baseOut = config102;
                    break;

                case BattleInterface.OutType.OutSpeciallBoss:
                    var config103 = Net.MsgJson.JsonDeserializeObject<BattleInterface.OutSpeciallBoss>(strContent);
                    baseOut = config103;
                    break;
                // An unknown tag logs an error and leaves baseOut null.
                default:
                    UnityEngine.Debug.LogError("Error ChangeOutBaseToString:outType(" + baseSave.eOutType + ")");
                    break;
            }
            return baseOut;
        }
        /// <summary>
        /// Logs the round, step and event count for every saved step, then each role group entry as
        /// its int key and bool value; nothing is changed.
        /// </summary>
        private void ShowBattleSaveData(BattleSaveData dataBattleSave)
        {
            Debuger.Log("ShowBattleSaveData:");
            for (int i = 0; i < dataBattleSave.listAllStepData.Count; i++)
            {
                OutStepSaveData stepdata = dataBattleSave.listAllStepData[i];
                List<OutSaveBase> outqueue = stepdata.listOutDatas;
                Debuger.Log("iRound(" + stepdata.iRound + "),iStep(" + stepdata.iStep + "),outqueue(" + outqueue.Count + ")");
            }
            foreach (KeyValuePair<int, bool> kv in dataBattleSave.mapRoleGroup)
            {
                Debuger.Log("Key(" + kv.Key + "):" + kv.Value);
            }
        }
        /// <summary>
        /// Returns and removes the oldest queued step, or null once the queue is empty; null
        /// therefore means there are no more steps.
        /// </summary>
        public BattleInterface.OutStepData GetNextStepData()
        {
            Debuger.LogWarning("GetNextStepData:" + m_listAllStepData.Count);
            BattleInterface.OutStepData outStep = null;
            if (m_listAllStepData.Count > 0)
            {
                outStep = m_listAllStepData[0];
                // List.Remove searches from the start, so it removes the item at index 0 that was
                // just read; each call shortens the queue by one.
                m_listAllStepData.Remove(outStep);
            }
            return outStep;
        }
        /// <summary>
        /// Logs one step in its saved JSON form without queueing it. Because it goes through
        /// ChangeStepDataToSaveData, OutAddRole events are left out of the log.
        /// </summary>
        public void ShowOutStepData(BattleInterface.OutStepData dataStep)
        {
            OutStepSaveData dataSave = ChangeStepDataToSaveData(dataStep);
            string jsonStr = Net.MsgJson.JsonSerializeObject<OutStepSaveData>(dataSave);
            Debuger.Log("ShowOutStepData:" + jsonStr);
        }
        #endregion
    }
}
