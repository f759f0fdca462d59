/*
 * Drives debug battles. Editable settings in BattleDebugData are turned into host-side InputData
 * and client-side BattleData. A battle then runs in the client, is simulated by a locally
 * initialized server host with logging, or is sent as escaped JSON to a debug server. Role stats
 * are rebuilt from the card table with the same growth curve and passive-skill lookup as Formula.
 * battledbugdata must exist (Initial or ReadData) before any fill, and inputData must be filled
 * before battleclientdata, which is built from its role dictionary.
 */
namespace BattleClient
{
    using System.Collections.Generic;
    using BattleInterface;
    using System.IO;
    using Net;
    using UnityEngine;
    using System.Collections;

    /// <summary>
    /// Scene singleton; battledbugdata starts null, so Initial or ReadData must run before the
    /// other methods.
    /// </summary>
    public class NewBattleDebug : SingletonMonoBehaviour<NewBattleDebug>
    {
        /// <summary>
        /// 更新战斗调试数据
        /// </summary>
        public BattleDebugData battledbugdata;
        /// <summary>
        /// Client-side battle setup built by FillClientStatData from inputData; GetClientBattleData
        /// builds it on first use.
        /// </summary>
        public BattleData battleclientdata;
        /// <summary>
        /// Host-side battle input built from battledbugdata; BattleOverBack also updates it, and
        /// the remote debug path sends it as JSON.
        /// </summary>
        public InputData inputData;

        /// <summary>
        /// Same star and quality factor tables as in Formula, so PropertyFormula gives the same
        /// values as Formula.HpFormula for the same inputs.
        /// </summary>
        private static float[] starParaArr = new float[] { 0, 0.5f, 1f, 1.5f, 2f, 2.5f };
        private static float[] qualityParaArr = new float[] {
            0f,0.1f,0.2f,0.3f,0.4f,0.5f,0.6f,0.7f,0.8f,0.9f,1f,1.1f,1.2f,1.3f
        };
        /// <summary>
        /// Rebuilt on each access; WirteData and ReadData both use this settings file in the Unity
        /// data folder.
        /// </summary>
        private string path { get { return Application.dataPath +"/DebugStartData.txt"; } }

        public void Initial()
        {
            battledbugdata = new BattleDebugData();
        }
        #region 启动运行调试
        /// <summary>
        /// FillData rebuilds both inputData and battleclientdata from the current settings before
        /// the client battle starts, replacing anything left from an earlier run.
        /// </summary>
        public void StartDebugClientBattle()
        {
            FillData();
            BattleClientDebug.GetInstance().StartNewBattleDebug();
        }

        public void StartDebugServerBattle_LocalHost_LocalData()
        {
            // The logger is opened before host initialization because the Log, LogWarning and
            // LogError delegates set below all write through it. It is closed only after the
            // result is shown.
            string filefolder = "D:/BattleCheckLog/";
            string timestrfilename = "Server.log";
            Singleton<Logger>.me.Open(filefolder + timestrfilename);
            
            // Uses inputData from an earlier fill, or fills it now if nothing filled it yet.
            GetInputData().manuals = battledbugdata.manuals;
            // Starts from the default init data and switches it to a server host with debug mode
            // and logging on.
            InitData _data = HostHelper.DefaultInitData();
            _data.hostType = HostType.Server;
            _data.debug = true;         //调试模式
            _data.log = true;           //输出log
            _data.Log = Singleton<Logger>.me.Log;
            _data.LogWarning = Singleton<Logger>.me.Log;
            _data.LogError = Singleton<Logger>.me.Log;
            //对GetHost 初始化
            GetHost.Get().Init(_data);
            //战斗结场输出
            BattleResult _result = GetHost.Get().GetBattleResult(inputData);
            Singleton<BattleClient>.me.ShowHostResult(_result);
            Singleton<Logger>.me.Close();
        }

        public void StartDebugServerBattle_LocalHost_JsonData()
        {

        }

        public void StartDebugServerBattle_Server_LocalData()
        {
            // Unlike the local-host path, this uses inputData directly, so a fill must have run
            // earlier, for example in StartDebugClientBattle. The manual inputs from the settings
            // are copied in before serialization.
            inputData.manuals = battledbugdata.manuals;
            //数据序列化
            string json = Net.MsgJson.JsonSerializeObject(inputData);
            StartCoroutine(CheckBattleSever(json));
        }
        public void StartDebugServerBattle_Server_JsonData()
        {

        }

        public IEnumerator CheckBattleSever(string json)
        {
            // The JSON is escaped and appended to the query string, and the response is ignored.
            string url = "http://192.168.1.51:2090/debug?data=" + WWW.EscapeURL(json);
            WWW www = new WWW(url);
            // Runs as a coroutine started by StartDebugServerBattle_Server_LocalData; the yield
            // suspends until the request finishes.
            yield return www;
        }
        #endregion
        #region 战斗结束返回操作
        /// <summary>
        /// After a battle, stores the recorded manual inputs and summon step in both the settings
        /// and inputData, so a following host run or save reuses them. inputData must already exist
        /// here.
        /// </summary>
        public void BattleOverBack(Queue<BattleInterface.ManualInputData> manuals,int callAnimalStep)
        {
            battledbugdata.manuals = manuals;
            inputData.manuals = manuals;
            battledbugdata.callAnimalStep = callAnimalStep;
            inputData.callAnimalStep = callAnimalStep;
        }
        #endregion
        #region 填充数据
        /// <summary>
        /// Order matters: FillClientStatData reads inputData.roles, which FillInputData has just
        /// rebuilt.
        /// </summary>
        private void FillData()
        {
            FillInputData();
            FillClientStatData();
        }
        private void FillInputData()
        {
            // A fresh InputData each time, so roles from a previous fill are not carried over.
            inputData = new InputData();

            inputData.banchs = battledbugdata.banchs;
            inputData.startbanch = battledbugdata.startbanch;
            inputData.isAutoBattle = battledbugdata.isAutobattle;
            inputData.battleType = battledbugdata.battletype;
            inputData.manuals = battledbugdata.manuals;
            // FillClientStatData casts the same seed for battleclientdata, so client and host
            // receive the same seed value.
            inputData.seed = (ulong)battledbugdata.seed;
            foreach (KeyValuePair<int, SingleRoleData> pair in battledbugdata.debugroleDatas)
            {
                // Each debug slot becomes a full RoleData with stats computed from the card table,
                // stored under the same slot key.
                RoleData roledata = GetRealRoleData(pair.Value);
                inputData.roles.Add(pair.Key, roledata);
            }
        }
        private void FillClientStatData()
        {
            battleclientdata = new BattleData();
            foreach (KeyValuePair<int, RoleData> pair in inputData.roles)
            {
                // Keys 0 to 8 are the own side. Enemy keys run in blocks of nine per wave, and
                // keys at or beyond (banchs + 1) × 9 are ignored.
                if(pair.Key<9)
                {
                    //说明是我方放入；我方阵容只需要放入一次RoleData即可，无需放入怪物数据
                    battleclientdata.roles[pair.Key] = pair.Value;
                }
                else if(pair.Key< (battledbugdata.banchs+1)*9)
                {
                    // Keys 9–17 are wave 1, 18–26 wave 2 and every key from 27 up is wave 3; e.g.
                    // key 20 is wave 2 at position 20 − 18 = 2.
                    int round = 1;
                    if (pair.Key < 18)
                        round = 1;
                    else if (pair.Key < 27)
                        round = 2;
                    else
                        round = 3;
                    // oppositeRoles is indexed by position within the wave, so enemies at the same
                    // position in different waves share one index and the last one written stays.
                    battleclientdata.oppositeRoles[pair.Key - round * 9] = pair.Value;
                    // Round entries are added only up to this monster's wave; only index
                    // round - 1 is written.
                    while (battleclientdata.monsterDatas.Count < round)
                        battleclientdata.monsterDatas.Add(new BattleMosnterRoundData());
                    battleclientdata.monsterDatas[round - 1].mosnterCardsData[pair.Key - round * 9] = pair.Value;
                    
                }

            }
            // The remaining fields copy from the settings, and replay is always false here.
            battleclientdata.randomSeed = (ulong)battledbugdata.seed;
            battleclientdata.replay = false;
            battleclientdata.waveCount = battledbugdata.banchs;
            battleclientdata.battlecameratype = BattleCameraType.CameraMain;
            battleclientdata.battleType = battledbugdata.battletype;
            battleclientdata.battleSceneForOnlyOneWave = battledbugdata.sceneName;
        }
        #endregion
        #region 获取客户端可用的BattleData
        /// <summary>
        /// Builds the client data on first use. It reads inputData.roles, so inputData must have
        /// been filled first.
        /// </summary>
        public BattleData GetClientBattleData()
        {
            if(battleclientdata==null)
            {
                FillClientStatData();
            }
            return battleclientdata;
        }
        #endregion
        #region 获取服务端端可用的BattleData
        /// <summary>
        /// Builds inputData from the settings if no fill has run. An existing inputData is returned
        /// unchanged, even if the settings changed since.
        /// </summary>
        public InputData GetInputData()
        {
            if (inputData == null)
            {
                FillInputData();
            }
            return inputData;
        }
        #endregion
        #region 获取RoleData
        private RoleData GetRealRoleData(SingleRoleData inputBattleData)
        {
            
            RoleData roledata = new RoleData();
            // Base stats and growth come from the card table through DataConvert1.ToBattle; the
            // debug slot then overrides level, star, quality and skills.
            CardTableData cardtabledata = Singleton<Table<CardTableData>>.me.GetById(inputBattleData.id);

            roledata = DataConvert1.ToBattle(cardtabledata);
            roledata.Level = inputBattleData.level;
            roledata.Start = inputBattleData.star;
            roledata.Quality = inputBattleData.quality;
            // Debug Skill1–Skill5 map to Skill0–Skill4, and Skill6 and Skill7 to the two pursuit
            // skills.
            roledata.Skill0 = inputBattleData.Skill1;
            roledata.Skill1 = inputBattleData.Skill2;
            roledata.Skill2 = inputBattleData.Skill3;
            roledata.Skill3 = inputBattleData.Skill4;
            roledata.Skill4 = inputBattleData.Skill5;
		    roledata.Pursuit0 = inputBattleData.Skill6;
		    roledata.Pursuit1 = inputBattleData.Skill7;
            Debug.Log("GetRealRoleData:Id(" + roledata.Id + "),Level(" + roledata.Level + "),Pursuit0(" + roledata.Pursuit0 + "),Pursuit1(" + roledata.Pursuit1 + ")");
            // Stats are recomputed only after level, star, quality and Skill3/Skill4 are set,
            // since FillRoleProperty reads them.
            FillRoleProperty(ref roledata);
            return roledata;
        }
        /// <summary>
        /// 填充基本属性值
        /// </summary>
        /// <param name="_roleData"></param>
        private void FillRoleProperty(ref RoleData _roleData)
        {

            // Each stat is the growth result truncated to long plus the integer passive bonus from
            // Skill3 and Skill4.
            _roleData.Hp = (long)PropertyFormula(RoleProperty.Hp, _roleData.HealthGrowth, _roleData.Hp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Hp, _roleData.Skill3, _roleData.Skill4);
            _roleData.Dpp = (long)PropertyFormula(RoleProperty.Dpp, _roleData.HealthGrowth, _roleData.Dpp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Dpp, _roleData.Skill3, _roleData.Skill4);
            _roleData.Dmp = (long)PropertyFormula(RoleProperty.Dmp, _roleData.HealthGrowth, _roleData.Dmp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Dmp, _roleData.Skill3, _roleData.Skill4);
            _roleData.Ap = (long)PropertyFormula(RoleProperty.Ap, _roleData.HealthGrowth, _roleData.Ap, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Ap, _roleData.Skill3, _roleData.Skill4);
            _roleData.Tp = (long)PropertyFormula(RoleProperty.Tp, _roleData.HealthGrowth, _roleData.Tp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Tp, _roleData.Skill3, _roleData.Skill4);
            _roleData.Dtp = (long)PropertyFormula(RoleProperty.Dtp, _roleData.HealthGrowth, _roleData.Dtp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Dtp, _roleData.Skill3, _roleData.Skill4);
            _roleData.Sp = (long)PropertyFormula(RoleProperty.Sp, _roleData.HealthGrowth, _roleData.Sp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Sp, _roleData.Skill3, _roleData.Skill4);
            _roleData.Dcp = (long)PropertyFormula(RoleProperty.Dcp, _roleData.HealthGrowth, _roleData.Dcp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Dcp, _roleData.Skill3, _roleData.Skill4);
            _roleData.Cp = (long)PropertyFormula(RoleProperty.Cp, _roleData.HealthGrowth, _roleData.Cp, _roleData.Level, _roleData.Start, _roleData.Quality) +
                GetSkillProperty(RoleProperty.Cp, _roleData.Skill3, _roleData.Skill4);
            // MaxHp copies the final Hp, so it must follow the Hp line.
            _roleData.MaxHp = _roleData.Hp;

        }

        /// <summary>
        /// Hp, Dpp, Dmp, Ap, Tp and Dtp follow the level/star/quality growth curve; any other
        /// property, such as Sp, Dcp or Cp, keeps its start value.
        /// </summary>
        private float PropertyFormula(RoleProperty propertyType, float healthGrowth, float proStart, int level, int star, int quality)
        {
            float result = 0;
            if (propertyType == RoleProperty.Hp ||
                propertyType == RoleProperty.Dpp ||
                propertyType == RoleProperty.Dmp ||
                propertyType == RoleProperty.Ap ||
                propertyType == RoleProperty.Tp ||
                propertyType == RoleProperty.Dtp
                )
            {
                int star1 = Mathf.Clamp(star - 1, 0, starParaArr.Length - 1);
                int quality1 = Mathf.Clamp(quality - 1, 0, qualityParaArr.Length - 1);
                // Example: start 200, growth 30, level 6, star 2, quality 3 gives factor 0.4 + 0.5
                // + 0.2 = 1.1, so 200 + 30 × 5 × 1.1 = 365.
                result = proStart + healthGrowth * (level - 1) * (0.4f + starParaArr[star1] + qualityParaArr[quality1]);
            }
            else
            {
                result = proStart;
            }
            return result;
        }
        /// <summary>
        /// 返回被动技能属性
        /// </summary>
        /// <param name="type"></param>
        /// <param name="paSkill1"></param>
        /// <param name="paSkill2"></param>
        /// <returns></returns>
        private int GetSkillProperty(RoleProperty type, int paSkill1, int paSkill2)
        {
            float skill = 0;
            if (paSkill1 != 0)
            {
                PassiveSkillTableData psskData = Singleton<Table<PassiveSkillTableData>>.me.GetById(paSkill1);
                if (psskData != null && psskData.Property1 == (int)type)
                {
                    skill += psskData.Value1;
                }
                if (psskData != null && psskData.Property2 == (int)type)
                {
                    skill += psskData.Value2;
                }
            }
            if (paSkill2 != 0)
            {
                PassiveSkillTableData psskData = Singleton<Table<PassiveSkillTableData>>.me.GetById(paSkill2);
                if (psskData != null && psskData.Property1 == (int)type)
                {
                    skill += psskData.Value1;
                }
                if (psskData != null && psskData.Property2 == (int)type)
                {
                    skill += psskData.Value2;
                }
            }
            return (int)skill;
        }

        #endregion


        #region 保存、读取战斗调试数据
        /// <summary>
        /// Saves the settings as one JSON line, replacing any existing file.
        /// </summary>
        public void WirteData()
        {
            
            //json
            string json = Net.MsgJson.JsonSerializeObject(battledbugdata);
            
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            
            StreamWriter sw = new StreamWriter(path, false);

            
            
            sw.WriteLine(json);
            // Closing flushes the buffered JSON to the file.
            sw.Close();
            

        }
     
        /// <summary>
        /// Replaces the settings with the file's content after echoing the JSON to the log.
        /// File.ReadAllText throws if the file does not exist.
        /// </summary>
        public void ReadData()
        {
            string json = File.ReadAllText(path);
            Debug.LogWarning(json);

            BattleDebugData newdata = MsgJson.JsonDeserializeObject<BattleDebugData>(json);
            battledbugdata = newdata;

        }
        #endregion
    }

    /// <summary>
    /// Editable debug settings, saved and loaded as JSON. The constructor defaults to one wave,
    /// auto battle, seed 0, start wave 1, no battle type and no manual inputs.
    /// </summary>
    public class BattleDebugData
    {
        /// <summary>
        /// 场景
        /// </summary>
        public string sceneName;
        /// <summary>
        /// 显示波数（开启战斗的场景波数）
        /// </summary>
        public int banchs;
        /// <summary>
        /// 是否自动战斗
        /// </summary>
        public bool isAutobattle;
        /// <summary>
        /// 开始波数（战斗开启时，我方站位和物品放置时显示的波数）
        /// </summary>
        public int startbanch;
        /// <summary>
        /// 战斗类型
        /// </summary>
        public BattleInterface.BattleType battletype;

        /// <summary>
        /// Debug roles keyed by slot: 0–8 for the own side, then nine keys per enemy wave, as
        /// FillClientStatData reads them.
        /// </summary>
        public Dictionary<int, SingleRoleData> debugroleDatas=new Dictionary<int, SingleRoleData>();
        /// <summary>
        /// 伪随机数种子
        /// </summary>
        public int seed;
        /// <summary>
        /// 操作数据
        /// </summary>
        public Queue<ManualInputData> manuals;
        /// <summary>
        /// 召唤战斗代数
        /// </summary>
        public int callAnimalStep;
        public BattleDebugData()
        {
            debugroleDatas.Clear();
            sceneName = "BattleScene010";
            banchs = 1;
            isAutobattle = true;
            seed = 0;
            startbanch = 1;
            battletype = BattleType.BattleType_None;
            manuals = null;
        }
    }
}
