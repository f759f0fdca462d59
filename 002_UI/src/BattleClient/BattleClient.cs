/*
 * Runs the client side of one battle at a time. Initialization stores the BattleData, starts a
 * host computation through GetHost (or loads recorded fake data), then builds roles, camps,
 * models, preloaded effects, sounds and drops. Each Ticker frame replays the host's output entries
 * in time order and then advances a BattleState machine. Every OutStepData from the host is split
 * into separate lists: timed playback, step-over, reserved after a god-animal entrance, animal
 * enter/leave, KOF round and wave start. Public Process* methods flush those lists when called.
 * Between waves, ClearWhenQuitSmallBattle must run before InitForBattleWhenLoadSceneOver, and
 * Time.timeScale is always the product of acceleration, play/pause and timescale.
 */
using BattleInterface;
using DataMgr;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UI;

namespace BattleClient
{
    /// <summary>
    /// Reached everywhere as BattleClient.me. It holds every piece of per-battle state, so Reset or
    /// a new InitBattleSystem call replaces the previous battle.
    /// </summary>
    public class BattleClient : Singleton<BattleClient>
    {
        //back data
        public BattleData currentBattleData;    //战斗的数据结构

        /// <summary>
        /// Indexed by Stations values with RoleCount slots. Indices below half of RoleCount give
        /// i*2/RoleCount == 0 and belong to camp 0; the upper half gives 1 and belongs to camp 1.
        /// Empty slots are null.
        /// </summary>
        public ClientRole[] roles;    //角色统一
        /// <summary>
        /// Two entries built by InitCamps: index 0 is CAMP_OURS and index 1 is CAMP_THEIRS.
        /// </summary>
        public ClientCamp[] camps;    //阵营统一

        /// <summary>
        /// Set true only as the last step of InitBattleSystem or InitBattleDebugSystem, and cleared
        /// by Reset.
        /// </summary>
        public bool hasInit = false;   //是否初始化
        /// <summary>
        /// Set by QuitBattle. While true, Ticker stops output playback and state handling but still
        /// ticks effects, bullets and roles.
        /// </summary>
        public bool isExitBattle = false;    //是否是退出的状态

        /// <summary>
        /// Copied from the battle data. When true, InitBattleSystem forces auto battle.
        /// </summary>
        public bool replay = false;

        /// <summary>
        /// InitBattleSystem writes this field directly, so the host is not notified at that point;
        /// HostStartBattle passes it inside the InputData instead. Only the IsAutoBattle setter
        /// forwards changes to the host.
        /// </summary>
        private bool m_bIsAutoBattle = false;  //是否自动战斗
        private BattleModeType _battleModeType;
        public BattleType battleType;  //战斗类型

        /// <summary>
        /// Used as an index into both accelerateArray and RoleIdleaccelerateArray, so its integer
        /// value must stay within those three-element arrays.
        /// </summary>
        public BattleAccelerate currentAccelerate;  //战斗加速

        /// <summary>
        /// Cast to int and multiplied into Time.timeScale. When it equals Pause, Ticker also skips
        /// the current state's Update.
        /// </summary>
        public BattlePlayPause playpause;  //播放控制

        /// <summary>
        /// Third factor of Time.timeScale, next to the acceleration entry and the play/pause value.
        /// </summary>
        public float timescale;   //客户端表演速度

        /// <summary>
        /// Overwritten from every OutStepData and zeroed at battle start.
        /// </summary>
        public int step = 0;  //回合数
        public int banchStartStep = 0; // 当前波开始的是几回合
        public int roundStartStep = 0; // 每一轮开始的回合，1 / 3 /5
        public int buffStep = 0; // 第二场开始的buff step，服务器没有传

        /// <summary>
        /// Copied from every OutStepData. The KOF panel shows 10 - round; other battles show round
        /// as is.
        /// </summary>
        public int round; //当前轮次
        /// <summary>
        /// Zeroed for every new step and for reserve replay. KOF round-over handling adds the
        /// panel's extra time, and ResumeStateTimer extends it for fired skills.
        /// </summary>
        public float stateTimer = 0f; //客户端状态timer

        /// <summary>
        /// 1-based wave number. Index monsterDatas with banch - 1; HostBanchSwitch sets it to the
        /// host's wave value plus one.
        /// </summary>
        public int banch; //当前第几波
        /// <summary>
        /// Set by clamping the monster wave count to the range from 1 to 3. For example, 5 waves
        /// give 3 and an empty list gives 1.
        /// </summary>
        public int totalWaveCount; //总共有几波  一般来说就是3波（随着小关卡不一样有可能有一波的情况）

        /// <summary>
        /// Taken from the latest OutStepData. SwitchKofRound selects the KOF split and
        /// SwitchBanchOver marks the wave as finished.
        /// </summary>
        public BattleFlowSwitchType m_eFlowSwitchType;    // 战斗流程控制
		public int nAnimalRound = 0; // 神灵的回合
		//state
		public BattleState currentState = null;
        /// <summary>
        /// Pending state. Ticker calls Exit on the old state, swaps, clears this field and calls
        /// Enter, all at most once per frame.
        /// </summary>
        public BattleState nextState = null;

        //host data
        private OutStepData m_curStepData = null;  //当前战斗步骤输出数据
        /// <summary>
        /// Grows by Time.deltaTime while playback data remains. Because deltaTime is scaled by
        /// Time.timeScale, acceleration plays events sooner in real time.
        /// </summary>
        private float m_fStepElapseTime = 0f;  //回合表演的流失的时间（受加速影响）

        /// <summary>
        /// The InputData handed to the host. For PVE types it is reused at battle end to recompute
        /// the result locally.
        /// </summary>
        private InputData m_curDataInput = null;    // 输入数据
        /// <summary>
        /// Next entry of m_listOutDatas to play. It is reset to 0 for each new step and for reserve
        /// replay.
        /// </summary>
        private int m_iOutDataIndex = 0;    // 输出数据索引
        /// <summary>
        /// Set when a step arrives with SwitchBanchOver. Only InitHostLogic clears it.
        /// </summary>
        private bool m_bIsBanchOver = false;    // 当前波是否结束
        /// <summary>
        /// Set when an OutBattleResult entry is played, and cleared by InitHostLogic.
        /// </summary>
        private bool m_bIsBattleOver = false;   // 战斗是否结束
        /// <summary>
        /// Set when an OutAnimalEnter entry reaches a role. Cleared by ResetAnimalState or
        /// InitHostLogic.
        /// </summary>
        private bool m_bIsAnimalEnter = false;  // 神灵是否出场
        private bool m_bIsAnimalQuit = false;   // 神灵是否退场
        /// <summary>
        /// Replaced by the host result when OutBattleResult plays. It may be replaced again by the
        /// locally computed result when the PVE check finds a difference.
        /// </summary>
        private BattleResult m_BattleResult = null; // 战斗结果
        /// <summary>
        /// Filled from the host at battle end for WorldBoss and LabourIns battles, and returned by
        /// GetHostPVEManualQueue.
        /// </summary>
        private Queue<ManualInputData> queueManual = null; //手动操作队列
        public int callAnimalStep; //敌人召唤步骤

        /// <summary>
        /// The role that received the last animal enter or leave entry, or null after
        /// InitHostLogic.
        /// </summary>
        private ClientRole m_AnimalRole = null; // 神灵角色

        /// <summary>
        /// The three host flags below are only stored and exposed through properties here.
        /// </summary>
        private bool m_bHostDebug = false;  // SContext.Debug
        private bool m_bHostLog = false;    // SContext.LogOutput
        private bool m_bHostLogToFile = false;  // Logger.LogToFile

		public int WorldBossIndex = 0;//世界boss情况

		/// <summary>
		/// Ticked once per frame from Ticker, after output playback and before the roles.
		/// </summary>
		public SingletonManager<ClientBullet> bullets = Singleton<SingletonManager<ClientBullet>>.me;   //子弹
        /// <summary>
        /// Maps a 0-based wave index to its drop entries. Positive values are pack keys and a
        /// negative value holds a coin amount.
        /// </summary>
        Dictionary<int, List<int>> dropItemsDic = new Dictionary<int, List<int>>();

        /// <summary>
        /// Receives every event passed to ProcessEvent, before any type-specific handling.
        /// </summary>
        private BattleClientController controllerEffect = new BattleClientController();

        /// <summary>
        /// Updated first in every Ticker call and initialized during battle setup.
        /// </summary>
        private BattleXEffectManager m_EffectManager = new BattleXEffectManager();

        /// <summary>
        /// Cleared by ClearWhenQuitSmallBattle and set again by the init methods. OnInput rejects
        /// all input while it is false, including the animal's first skill.
        /// </summary>
        public bool isValidOnInput = true; // 可操作按钮，用于关卡最后一波打了异常通常的情况禁按钮操作，防止前后端表现不一致

        /// <summary>
        /// Global speed factors indexed by currentAccelerate, for example index 1 gives 2 times
        /// speed before the other two factors are applied.
        /// </summary>
        public float[] accelerateArray = new float[] { 1.5f ,2f,2.4f };
        /// <summary>
        /// Divided by the matching accelerateArray entry to give the idle animation speed: 1.2/1.5
        /// = 0.8, 1.2/2 = 0.6 and 1.2/2.4 = 0.5. With the other factors at 1, idle animations
        /// therefore stay at about 1.2 times real speed at every acceleration level.
        /// </summary>
        public float[] RoleIdleaccelerateArray = new float[] { 1.2f, 1.2f, 1.2f };

        public string currentSceneName = string.Empty;

        /// <summary>
        /// Maps a role index to its in-battle flag. It is replaced by the host's infos in
        /// HostStartBattle and refilled by HostBanchSwitch; a missing key counts as not in battle.
        /// </summary>
        private Dictionary<int, bool> m_mapRoleGroup = new Dictionary<int, bool>();//角色和分组

        /// <summary>
        /// Host kofround plus one, updated with every step.
        /// </summary>
        public int m_iKOFRound = 1; //当前打到第几小组

        /// <summary>
        /// InitBattleSystem and InitBattleDebugSystem set both guide flags to false.
        /// </summary>
        public bool hasFinishGuide1 = true;
        public bool hasFinishGuide2 = true;

        /// <summary>
        /// In the editor, records every live step for later saving. In fake battles it supplies the
        /// recorded steps instead of the host.
        /// </summary>
        private BattleFakeManage m_BattleFakeManage = new BattleFakeManage();

        /// <summary>
        /// Timed playback queue that UpdateProcessOutStepData consumes in order, stopping at the
        /// first entry that is not yet due.
        /// </summary>
        private List<OutBase> m_listOutDatas = new List<OutBase>();
        /// <summary>
        /// Entries whose matchingTime is StepOver. ProcessStepOverOutDatas plays them all at once.
        /// </summary>
        private List<OutBase> m_listStepOverOutDatas = new List<OutBase>();
        /// <summary>
        /// Entries that follow an animal entrance in the same step. ProcessReserveOutDatas later
        /// re-splits them into the two lists above.
        /// </summary>
        private List<OutBase> m_listReserveOutDatas = new List<OutBase>();
        /// <summary>
        /// Role enter and leave entries from a step that has an animal enter or leave.
        /// ProcessAnimalRoleInBattleDatas plays them.
        /// </summary>
        private List<OutBase> m_listAnimalRoleInBattleDatas = new List<OutBase>();
        /// <summary>
        /// KOF entries held back after the first role enter or leave entry of a KOF round switch.
        /// ProcessKOFRoundDatas plays them.
        /// </summary>
        private List<OutBase> m_listKOFReserveOutDatas = new List<OutBase>();
        /// <summary>
        /// Non-group entries from a wave-start step. InitHostLogic does not clear this list, so
        /// entries gathered by HostBanchSwitch survive the InitHostLogic call that follows it.
        /// </summary>
        private List<OutBase> m_listBanchReserveOutDatas = new List<OutBase>();

        /// <summary>
        /// Setting this property always calls HostSwitchAutoBattle, which reaches the host unless
        /// the battle is fake.
        /// </summary>
        public bool IsAutoBattle
        {
            get { return m_bIsAutoBattle; }
            set
            {
                m_bIsAutoBattle = value;
                HostSwitchAutoBattle();
            }
        }

        public BattleModeType battleModeType
        {
            get { return _battleModeType; }
            set { _battleModeType = value; }
        }

        /// <summary>
        /// False for Arena, EscortLand and EscortShip. IsHostCheckBattleType forces auto battle for
        /// those types.
        /// </summary>
        public bool CanClickAuto
        {
            get
            {
                if (battleType == BattleType.BattleType_Arena ||
                    battleType == BattleType.BattleType_EscortLand ||
                    battleType == BattleType.BattleType_EscortShip)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Requires camps to exist already. After placing the role and loading its model, camp
        /// links are recomputed for every occupied slot, not only the new one.
        /// </summary>
        public void AddRole(Stations station, ClientRole role)
        {
            roles[(int)station] = role;
            role.LoadModel();
            for (int i = 0; i < (int)Stations.RoleCount; ++i)
            {
                if (roles[i] != null)
                {
                    roles[i].camp = camps[i * 2 / (int)Stations.RoleCount];
                    roles[i].foeCamp = camps[1 - i * 2 / (int)Stations.RoleCount];
                }
            }
            // The entrance animation is queued only when the role's animation set contains it, so
            // roles without it start idle.
            string strEnterAnim = "chuchang";
            if (role.updateRoleAnim.IsExistAnim(strEnterAnim))
            {
                role.AddPlayAnim(strEnterAnim, 0f, 0f);
            }
        }

        /// <summary>
        /// Marks the role removed and unloads its model before clearing the slot. The remaining
        /// roles' camp links are then recomputed; an empty slot only triggers that recompute.
        /// </summary>
        public void RemoveRole(Stations station)
        {
            ClientRole role = roles[(int)station];
            if (role != null)
            {
                role.isRemoved = true;
                role.UnloadModel();
                roles[(int)station] = null;
            }
            for (int i = 0; i < (int)Stations.RoleCount; ++i)
            {
                if (roles[i] != null)
                {
                    roles[i].camp = camps[i * 2 / (int)Stations.RoleCount];
                    roles[i].foeCamp = camps[1 - i * 2 / (int)Stations.RoleCount];
                }
            }
        }

        /// <summary>
        /// Returns whether the role at iRoleIdx may use the skill now. Skill index 1 checks the
        /// small skill and any other index checks the big skill. isAnimalFristSkill skips both the
        /// state check and the big-skill check but not isValidOnInput, and an empty slot returns
        /// false.
        /// </summary>
        public bool OnInput(int iRoleIdx, int iSkillIdx, bool isAnimalFristSkill = false)
        {
            if (!CanReceiveInput()&&!isAnimalFristSkill)
            {
                return false;
            }

            if (!isValidOnInput)
            {
                return false;
            }

            ClientRole role = roles[iRoleIdx];
            if (role != null)
            {
                if (iSkillIdx == 1)
                {
                    if(role.CanUseSmallSkill()) return true;
                }
                else
                {
                    if (role.CanUseBigSkill()||isAnimalFristSkill) return true;
                }
            }
            
            return false;
        }


        #region Game Host Interface

        /// <summary>
        /// Clears the battle data, roles, camps, init flags, wave counters and scene name. step,
        /// states and output lists are left as they are; the next InitBattleSystem resets those.
        /// </summary>
        public void Reset()
        {
            currentBattleData = null;

            roles = null;
            camps = null;

            hasInit = false;
            isExitBattle = false;

            banchStartStep = 0 ;
            round = 0;
            stateTimer = 0;
            banch = 0;
            totalWaveCount = 0;
            currentSceneName = string.Empty;
        }
        /// <summary>
        /// The order matters. The random seed comes first. The host starts before InitBattleRoles
        /// because IsRoleInBattle reads the group map that the host returns. Camps need the
        /// finished roles array, drops need the monsters of wave 1, and InitHostLogic empties the
        /// lists before the first step arrives.
        /// </summary>
        public void InitBattleSystem(BattleData battleData)
        {
			Debug.LogWarning ("BattleClient.InitBattleSystem:battleType("+battleData.battleType+"),randomSeed("+battleData.randomSeed+")");
			RandomHelper.Instance.InitRandomValue(battleData.randomSeed);
            isExitBattle = false;

            currentBattleData = battleData;
            battleModeType = BattleModeType.NormalBattle;
            hasFinishGuide1 = false;
            hasFinishGuide2 = false;
            isValidOnInput = true;
            banch = 1;
            // Uses banch, which was just set to 1, as the lower bound, so a battle always has at
            // least one wave and never more than three.
            totalWaveCount = Mathf.Clamp(battleData.monsterDatas.Count, banch, 3);

            round = 0;
            step = 0;
            battleType =  battleData.battleType;

            replay = battleData.replay;
            // 需要强制自动战斗的类型
            if (replay || IsHostCheckBattleType())
            {
                m_bIsAutoBattle = true;
            }
            else
            {
                m_bIsAutoBattle = false;
            }
            // 前缀打斗背景
            if (string.IsNullOrEmpty(battleData.battleSceneForOnlyOneWave))
            {
                currentSceneName = battleData.monsterDatas[0].sceneName;
            }
            else
            {
                currentSceneName = battleData.battleSceneForOnlyOneWave;
            }

            // Cleared here so that only a mismatch found by this battle's result check can set it
            // again.
            ParameterDef.s_bIsBattleCheat = false;
            // 正常战斗，由战斗主机计算
            if (!IsFakeBattle())
            {
                m_BattleFakeManage.Init();
                HostStartBattle(battleData, ref m_mapRoleGroup);
            }
            // 加载本地战斗的假数据
            else
            {
                LoadFakeBattleData();
            }
            BattleClientScene.GetInstance().ChangeKOFStationsTranform();
            InitBattleRoles(battleData);
            InitCamps();
            InitRoleModels();
            InitSkillEffects(); // 预读取特效资源

            InitGodAnimal();

            m_EffectManager.Init();
            // banch - 1 is 0 here, so the first wave's drops go to the monsters that were just
            // created.
            if (ShouldDropItems())
            {
                InitDropItems(battleData.dropPacks);
                DropItemsWaveInit(banch - 1);
            }
            InitHostLogic();

            // The start state is set and entered directly instead of through nextState, so it is
            // active before the first Ticker call.
            SetCurrentState(BattleState_BattleStart.GetInstance());
            currentState.Enter();

            hasInit = true;
        }
        // 本地的调试战斗的调用
        public void InitBattleDebugSystem(BattleData battleData, BattleInterface.InputData curInputData)
        {
			RandomHelper.Instance.InitRandomValue(battleData.randomSeed);
            isExitBattle = false;

            currentBattleData = battleData;
            battleModeType = BattleModeType.NormalBattle;
            hasFinishGuide1 = false;
            hasFinishGuide2 = false;
            isValidOnInput = true;
            banch = 1;

            round = 0;
            step = 0;
            battleType = battleData.battleType;

            m_BattleFakeManage.Init();
            HostStartBattle(curInputData, ref m_mapRoleGroup);
            BattleClientScene.GetInstance().ChangeKOFStationsTranform();
            InitBattleRoles(battleData);
            InitCamps();
            InitRoleModels();
            InitSkillEffects();
            InitGodAnimal();

            m_EffectManager.Init();
            InitHostLogic();

            SetCurrentState(BattleState_BattleStart.GetInstance());
            currentState.Enter();

            hasInit = true;
        }
        /// <summary>
        /// InitGodAnimal
        /// </summary>
        public void InitGodAnimal()
        { 
           Singleton<Battle_GodAnimal>.me.Init();
        }
        /// <summary>
        /// 检查神灵是否上阵
        /// </summary>
        /// <param name="campIndex"></param>
        /// <returns></returns>
        public bool CheckGodAnimalInBattle(int campIndex)
        {
            // campIndex must be 0 or 1. The result is true when that camp reports an animal role.
            if (BattleClient.me.camps[campIndex].GetCampAnimal() != null)
                return true;
            else
                return false;
        }
        // 初始化战斗角色
        public void InitBattleRoles(BattleData battleData)
        {
            roles = new ClientRole[(int)Stations.RoleCount];
            _InitCardRoles(battleData.roles);
            if (battleData.battleType == BattleType.BattleType_None ||
                battleData.battleType == BattleType.BattleType_Trial ||
                battleData.battleType == BattleType.BattleType_Trian||
                battleData.battleType == BattleType.BattleType_GodAnimal||
                battleData.battleType == BattleType.BattleType_LabourIns||
                battleData.battleType == BattleType.BattleType_HeroTrain||
                battleData.battleType == BattleType.BattleType_WorldBoss
                )
            {
				_InitMonsteDatas(battleData.monsterDatas[banch - 1]);
            }
            else
            {
                _InitOppositeRoles(battleData.oppositeRoles);
            }
            Debuger.Log("Initializing Battle Roles.");
        }

        private void _InitCardRoles(RoleData[] datas)
        {
            _InitCampRoleByRoleDatas(datas, false);
        }

        private void _InitMonsteDatas(BattleMosnterRoundData roundData)
        {
            _InitCampRoleByRoleDatas(roundData.mosnterCardsData, true);
        }

        private void _InitOppositeRoles(RoleData[] roleDatas)
        {
            _InitCampRoleByRoleDatas(roleDatas, true);
        }

        /// <summary>
        /// Fills TEAM_COUNT slots. Our side starts at index 0 and the opponent starts at
        /// MonsterIndex0; the last slot of each side is typed as that side's animal. Entries past
        /// the array length leave their slots untouched, while null entries clear them.
        /// </summary>
        private void _InitCampRoleByRoleDatas(RoleData[] roleDatas, bool isOpposite)
        {
            for (int i = 0; i < (int)Constants.TEAM_COUNT; ++i)
            {
                int roleIndex = -1;
                RoleType roleType = RoleType.None;

                if (!isOpposite)
                {
                    roleIndex = i;
                    roleType = RoleType.Card;
                    // 最后一个是本方封印神灵
                    if (i >= (int)Constants.TEAM_COUNT - 1)
                    {
                        roleType = RoleType.CardAnimal;
                    }
                }
                else
                {
                    roleIndex = (int)Stations.MonsterIndex0 + i;
                    roleType = RoleType.Monster;
                    // 最后一个是对手封印神灵
                    if (i >= (int)Constants.TEAM_COUNT - 1)
                    {
                        roleType = RoleType.MonsterAniaml;
                    }
                }

                if (roleDatas.Length > i)
                {
                    RoleData roleData = roleDatas[i];
                    AddNewRoleToBattle(roleData, roleIndex, roleType);
                }
            }
        }

        /// <summary>
        /// The role's in-battle flag comes from the host group map, so the map must be filled
        /// before roles are created.
        /// </summary>
        private void AddNewRoleToBattle(RoleData roleData, int roleIndex, RoleType roleType)
        {
            if (roleData != null)
            {
                ClientRole _clientRoleNew = new ClientRole(roleData, (Stations)roleIndex, roleType, IsRoleInBattle(roleIndex));
                roles[roleIndex] = _clientRoleNew;
            }
            else
            {
                roles[roleIndex] = null;
            }
        }
        // 检查当前Role的状态
        private bool IsRoleInBattle(int iRoleIndex)
        {
            if (m_mapRoleGroup.ContainsKey(iRoleIndex))
            {
                return m_mapRoleGroup[iRoleIndex];
            }

            return false;
        }


        /// <summary>
        /// Scans only the six regular monster stations from MonsterIndex0 to MonsterIndex5
        /// inclusive, so animal slots never count as a boss.
        /// </summary>
        public bool HasBossInBattle()
        {
            bool result = false;
            for (int i = (int)Stations.MonsterIndex0; i <= (int)Stations.MonsterIndex5; ++i)
            {
                var role = roles[i];
                if (role != null && role.data.IsBoss)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }


        /// <summary>
        /// Builds new camp objects from the current roles array, then points each occupied role at
        /// its own camp and the opposite one using the half-split rule.
        /// </summary>
        public void InitCamps()
        {
            camps = new ClientCamp[(int)Constants.CAMP_COUNT];
            camps[0] = new ClientCamp(roles, (int)Constants.CAMP_OURS);
            camps[1] = new ClientCamp(roles, (int)Constants.CAMP_THEIRS);
            for (int i = 0; i < (int)Stations.RoleCount; ++i)
            {
                ClientRole role = roles[i];
                if (role != null)
                {
                    roles[i].camp = camps[i * 2 / (int)Stations.RoleCount];
                    roles[i].foeCamp = camps[1 - i * 2 / (int)Stations.RoleCount];
                }
            }
            Debuger.Log("Initializing Battle Camps.");
        }

        /// <summary>
        /// Loads a model for every occupied slot.
        /// </summary>
        public void InitRoleModels()
        {
			for (int i = 0; i < (int)Stations.RoleCount; ++i) {
				ClientRole role = roles [i];
				if (role != null) {
					role.LoadModel ();
				}
			}
		}


        /// <summary>
        /// 预读取特效
        /// </summary>
        public void InitSkillEffects()
        {

            List<string> effectList = new List<string>();
            for (int i = 0; i < roles.Length; i++)
            {
                ClientRole role = roles[i];
                if (role != null)
                {
                    FillEffectList(ref effectList, role.GetSkillFromIndex(0));
                    FillEffectList(ref effectList, role.GetSkillFromIndex(1));
                    FillEffectList(ref effectList, role.GetSkillFromIndex(2));
                }
            }

            for (int i = 0; i < effectList.Count; i++)
            {
                string effect = effectList[i];
                // 特效以新AB方式读取
                string effectName = GetEffectName(effect);
                // One pooled instance is made per listed effect occurrence.
                int nInitCount = 1;     // 个数可以考虑暴露给BalanceTable
                ObjectsPoolMgr.me.PreCreatePoolObjects(nInitCount, "Effects/", effectName);
            }
            // 预读取经验表现
            ObjectsPoolMgr.me.PreCreatePoolObjects(3, "Effects/s_buff/", "s_guai_chusheng");
            // 预读取掉落飘字表现
            ObjectsPoolMgr.me.PreCreatePoolObjects(3, "UIPrefab/", "UiFloatEffectClient", false);
            // Fixed pools for drop visuals, made whatever the battle type.
            ObjectsPoolMgr.me.PreCreatePoolObjects(2, "Model/", "g001_baoxiang");
            ObjectsPoolMgr.me.PreCreatePoolObjects(2, "Model/", "g001_jinbi");
            ObjectsPoolMgr.me.PreCreatePoolObjects(2, "UIPrefab/Effect/UI_Effect/", "UI_Effect_wuti_diaoluo");

            // 预读取音效声音
            IninPreLoadSounds();
        }

        /// <summary>
        /// 预读取打斗所需的音效
        /// </summary>
        private void IninPreLoadSounds()
        {
            if (!ResourceLoadConfig.IsUseBundle())
            {
                List<string> listSounds = new List<string>();
                for (int i = 0; i < roles.Length; i++)
                {
                    ClientRole role = roles[i];
                    if (role != null)
                    {
                        FillSkillSoundList(listSounds, role.GetSkillFromIndex(0));
                        FillSkillSoundList(listSounds, role.GetSkillFromIndex(1));
                        FillSkillSoundList(listSounds, role.GetSkillFromIndex(2));

                        // 卡牌角色，必杀CutIn声音预下载
                        FillSkillBigSoundList(listSounds, role);
                    }
                }

                // 奖励声音
                listSounds.Add("Audios/ui/U_0019");
                Debuger.Log("IninPreLoadSounds:sound(" + listSounds.Count + ")");
                for (int i = 0; i < listSounds.Count; i++)
                {
                    SingletonMonoBehaviour<AudioManager>.me.GetClip(listSounds[i], false);
                }
            }
        }

        // 生成特效中间预处理列表
        private void FillEffectList(ref List<string> effectLists, Skill skill)
        {
            if (skill != null)
            {
                var effects = skill.expParserGroup.GetEffects();
                effectLists.AddRange(effects);
            }
        }

        // 生成音效中间预处理列表
        private void FillSkillSoundList(List<string> listSounds, Skill skill)
        {
            if (skill != null)
            {
                string strPathAudios = "Audios/skill/";
                var _listSounds = skill.expParserGroup.GetSounds();
                for (int i = 0; i < _listSounds.Count; i++)
                {
                    string strName = strPathAudios + _listSounds[i];
                    if (!listSounds.Contains(strName))
                    {
                        listSounds.Add(strName);
                    }
                }
            }
        }

        //生成必杀音效关键字
        private void FillSkillBigSoundList(List<string> listSounds, ClientRole r)
        {
            if (r.type != RoleType.CardAnimal && r.type != RoleType.MonsterAniaml)
            {
                Skill skill = r.GetSkillFromIndex((int)SkillIndex.BigSkill);
                if (skill != null)
                {
                    for (int i = 1; i <= 3; i++)
                    {
                        string strName = "Audios/cutin/" + skill.data.CutInMic + "_" + i;
                        if (!listSounds.Contains(strName))
                        {
                            listSounds.Add(strName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获得特效的名字，需要考虑多级目录的情况
        /// </summary>
        private static string GetEffectName(string effect)
        {
            string effectName = string.Empty;
            // 这里需要考虑多级目录的情况(因为nugui的特效是一级目录，特殊处理)
            if (effect.Contains("/"))
            {
                int index = effect.LastIndexOf("/");
                effectName = effect.Substring(index + 1);
            }
            else
            {
                effectName = effect;
            }

            return effectName;
        }

        /// <summary>
        /// Loads models for the stations from MonsterIndex0 through MonsterAnimal0 inclusive, after
        /// a wave switch has created them.
        /// </summary>
        private void ResetMonsterModel()
        {
            for (int i = (int)Stations.MonsterIndex0; i <= (int)Stations.MonsterAnimal0; ++i)
            {
                ClientRole role = roles[i];
                if (role != null)
                {
                    role.LoadModel();
                }
            }
        }

        /// <summary>
        /// Only assigns the state. Callers call Enter themselves when the state must start at once,
        /// unlike SetNextState, which waits for Ticker.
        /// </summary>
        public void SetCurrentState(BattleState state)
        {
            currentState = state;
        }

        /// <summary>
        /// The switch happens in the next Ticker call. The log reads currentState.stateName, so a
        /// current state must already be set.
        /// </summary>
        public void SetNextState(BattleState state)
        {
            Debuger.Log("SetNextState:nextState(" + state.stateName + "),currentState(" + currentState.stateName + ")_" + Time.time);
            nextState = state;
        }

        /// <summary>
        /// For example, index 1 with play/pause value 1 and timescale 1 gives a timeScale of 2 and
        /// a pitch of 2/1.2 ≈ 1.67. Idle animations of every occupied slot from PlayerIndex0 onward
        /// then get the compensating speed ratio.
        /// </summary>
        public void SetAccelerate(BattleAccelerate accelerate)
        {
            currentAccelerate = accelerate;

            Time.timeScale = accelerateArray[(int)currentAccelerate] * (int)playpause * timescale;

            BattleEvent_RoleAnimationSpeed be = new BattleEvent_RoleAnimationSpeed("idle", RoleIdleaccelerateArray[(int)currentAccelerate] / accelerateArray[(int)currentAccelerate]);

            for (int i = (int)Stations.PlayerIndex0; i < (int)Stations.RoleCount; ++i)
            {
                ClientRole role = roles[i];
                if (role != null)
                {
                    role.updateRoleAnim.onEvent(be);
                }
            }


            SingletonMonoBehaviour<AudioManager>.me.SetPitch(Time.timeScale / 1.2f);
        }

        /// <summary>
        /// Recomputes the same three-factor timeScale and pitch as SetAccelerate, but without
        /// touching idle animation speed.
        /// </summary>
        public void SetPlayPause(BattlePlayPause playpause)
        {
            this.playpause = playpause;

            Time.timeScale = accelerateArray[(int)currentAccelerate] * (int)playpause * timescale;

            SingletonMonoBehaviour<AudioManager>.me.SetPitch(Time.timeScale / 1.2f);
        }

        /// <summary>
        /// Stores the client speed factor and recomputes timeScale and audio pitch from all three
        /// factors.
        /// </summary>
        public void SetTimeScale(float timescale)
        {
            this.timescale = timescale;

            Time.timeScale = accelerateArray[(int)currentAccelerate] * (int)playpause * timescale;

            SingletonMonoBehaviour<AudioManager>.me.SetPitch(Time.timeScale / 1.2f);
        }


        /// <summary>
        /// 输入切换
        /// </summary>
        public bool CanReceiveInput()
        {
            if (currentState is BattleState_StepStart || currentState is BattleState_StepOver)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Effects update first. Output playback runs before roles tick, so entries played this
        /// frame are visible to the roles in the same frame. A pending state then replaces the
        /// current one, and the new state is entered and updated within that frame. roles must
        /// already be built.
        /// </summary>
        public void Ticker()
        {

            m_EffectManager.OnUpdate();
            if (!isExitBattle)
            {
                UpdateProcessOutStepData();
            }
            bullets.Ticker();
            foreach (var role in roles)
            {
                if (role != null)
                {
                    role.Ticker();
                }
            }

            if (!isExitBattle)
            {
                if (nextState != null)
                {
                    if (currentState != null)
                    {
                        currentState.Exit();
                    }

                    currentState = nextState;
                    nextState = null;

                    currentState.Enter();
                }

                if (playpause != BattlePlayPause.Pause)
                {
                    if (currentState != null)
                    {
                        currentState.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Because banch is 1-based, monsterDatas[banch] is the next wave: with banch 1 it reads
        /// the second wave's scene. A following wave must therefore exist.
        /// </summary>
        public void LeaveBattleShutDown()
        {
            ClearWhenQuitSmallBattle();
            currentSceneName = currentBattleData.monsterDatas[banch].sceneName;
        }

        /// <summary>
        /// True once banch reaches totalWaveCount; for example, wave 3 of 3 is the last.
        /// </summary>
        public bool IsLastWave()
        {
            return banch >= totalWaveCount;
        }

        // 小关卡结束只需要清除buff状态
        public void ClearWhenQuitSmallBattle()
        {
            for (int i = 0; i < roles.Length; i++)
            {
                var role = roles[i];
                if (role != null)
                {
                    role.ClearMask(RoleMask.BigSkillInQueue);
                    if (role.type == RoleType.Monster ||
                        role.type == RoleType.MonsterAniaml)
                    {
                        // Monster slots are emptied so the next wave starts without old monsters.
                        roles[i] = null;
                    }
                }
            }

            isValidOnInput = false;
        }

        /// <summary>
        /// HostBanchSwitch must run first because it updates banch and the group map. Only then do
        /// _InitMonsteDatas read the new wave and the new roles get the right in-battle flags.
        /// Camps, effects, the wave's drops and the output lists are rebuilt afterwards.
        /// </summary>
        public void InitForBattleWhenLoadSceneOver()
        {
            // 初始化分组
            HostBanchSwitch(ref m_mapRoleGroup);

            isValidOnInput = true;
            round = 0;
            _InitMonsteDatas(currentBattleData.monsterDatas[banch - 1]);
            ResetMonsterModel();
            InitCamps();
            InitSkillEffects();
            DropItemsWaveInit(banch - 1);
            InitHostLogic();
        }

        /// <summary>
        /// Collects the keys of every drop pack plus a negative entry for the coin amount, with no
        /// entry when the amount is not positive. It clears earlier per-wave lists, then puts each
        /// entry in a random wave from 0 to totalWaveCount - 1. UnityEngine.Random is used, not the
        /// seeded RandomHelper.
        /// </summary>
        void InitDropItems(BattleDropPacks packs)
        {
            List<int> packList = new List<int>();
            _FillItems(ref packList, packs.DropPack1);
            _FillItems(ref packList, packs.DropPack2);
            _FillItems(ref packList, packs.DropPack3);
            _FillItems(ref packList, packs.DropPack4);
            _FillItems(ref packList, packs.DropPack5);
            _FillItems(ref packList, packs.DropPackBoss);

            foreach (var kvp in dropItemsDic)
            {
                if (kvp.Value != null)
                {
                    kvp.Value.Clear();
                }
            }

            if (packs.DropCoin > 0)
            {
                packList.Add(-packs.DropCoin);
            }

            for (int i = 0; i < packList.Count; ++i)
            {
                int waveIndex = UnityEngine.Random.Range(0, totalWaveCount);
                if (!dropItemsDic.ContainsKey(waveIndex))
                {
                    dropItemsDic[waveIndex] = new List<int>();
                }
                dropItemsDic[waveIndex].Add(packList[i]);
                Debuger.Log("InitDropItems：random index is " + waveIndex);
            }
        }

        /// <summary>
        /// Only dictionary keys are collected and the values are ignored. A null pack adds nothing.
        /// </summary>
        void _FillItems(ref List<int> itemList, Dictionary<int, int> dic)
        {
            if (dic == null)
            {
                return;
            }
            foreach (var kvp in dic)
            {
                itemList.Add(kvp.Key);
            }
        }

        /// <summary>
        /// waveIndex is 0-based. Trian battles give every present monster the current instance's
        /// Exp value, or its Coin value when Exp is 0. Other types hand each drop entry of the wave
        /// to a random present monster, and drops are discarded when there are no monsters.
        /// </summary>
        void DropItemsWaveInit(int waveIndex)
        {
            if (!ShouldDropItems())
            {
                return;
            }

            if (battleType == BattleType.BattleType_Trian)
            {
                for (int stationIndex = (int)Stations.MonsterIndex0; stationIndex <= (int)Stations.MonsterIndex5; stationIndex++)
                {
                    if (roles[stationIndex] != null)
                    {
                        var dataMonster = Singleton<Table<InstanceData>>.me.GetById(DataManager.getInstaceDescData().curretInstanceId);                     
                        if (dataMonster != null)
                        {

                            roles[stationIndex].bedamageExpCoinValue = dataMonster.Exp == 0 ? dataMonster.Coin : dataMonster.Exp;
                        }
                    }
                }
            }
            else
            {
                List<ClientRole> monsterRoles = new List<ClientRole>();
                for (int stationIndex = (int)Stations.MonsterIndex0; stationIndex <= (int)Stations.MonsterIndex5; stationIndex++)
                {
                    if (roles[stationIndex] != null)
                    {
                        monsterRoles.Add(roles[stationIndex]);
                    }
                }

                if (dropItemsDic.ContainsKey(waveIndex))
                {
                    var dropList = dropItemsDic[waveIndex];
                    for (int i = 0; i < dropList.Count; ++i)
                    {
                        // Range(0, 0) returns 0, so the Count check that follows keeps an empty
                        // monster list from being indexed.
                        int randomMonster = UnityEngine.Random.Range(0, monsterRoles.Count);
                        if (monsterRoles.Count > 0)
                        {
                            monsterRoles[randomMonster].dropItems.Add(dropList[i]);
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Drops are off in debug battles, in Arena, Exped and KOF, and when the data has no drop
        /// packs. currentBattleData must be set.
        /// </summary>
        public bool ShouldDropItems()
        {
            return BattleClientDebug.GetInstance() == null &&
                battleType != BattleType.BattleType_Arena &&
                battleType != BattleType.BattleType_Exped &&
                battleType != BattleType.BattleType_KOF &&
                currentBattleData.dropPacks != null;
        }


        /// <summary>
        /// 处理具体的客户端表演事件，包括但不限于特效挂件显示隐藏、角色贴图替换、角色动画
        /// 切换、角色动画效果时间缩放
        /// </summary>
        /// <param name="curEvent">传入的事件类型及参数</param>
        public void ProcessEvent(BattleEvent curEvent)
        {
            controllerEffect.onEvent(curEvent);
            if (curEvent.eventType == BattleEventType.BattleOver)
            {
                for (int i = 0; i < roles.Length; i++)
                {
                    var role = roles[i];
                    if (role != null)
                    {
                        role.updateRoleShader.onEvent(curEvent);
                    }
                }
                if (BattleClient.me.battleType != BattleType.BattleType_KOF)
                {
                    UIBattleXClient panel = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient); 	  //获取主界面实例 
                    panel.onEvent(curEvent);
                }
            }
            else if (curEvent.eventType == BattleEventType.StepOver)
            {
                UIBattleXClient panel = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
                panel.onEvent(curEvent);
            }
        }

        /// <summary>
        /// 测试用
        /// </summary>
        public void TestSetGameState(bool isWin)
        {
            Singleton<BattleStartEndData>.me.IsStrengthBattleOver = true;
            m_iOutDataIndex = m_listOutDatas.Count;
            if (isWin)
            {
                SetCurrentState(BattleState_BattleSucceed.GetInstance());
                currentState.Enter();
                m_BattleResult = new BattleResult();
                m_BattleResult.star = 3;
            }
            else
            {
                SetCurrentState(BattleState_BattleFailed.GetInstance());
                currentState.Enter();
                m_BattleResult = new BattleResult();
                m_BattleResult.star = 0;
            }
        }

        /// <summary>
        /// Only sets the flag. Ticker keeps ticking effects, bullets and roles afterwards.
        /// </summary>
        public void QuitBattle()
        {
            isExitBattle = true;
        }
        #endregion


        #region Out Data Process
        public bool HostDebug
        {
            get { return m_bHostDebug; }
            set { m_bHostDebug = value; }
        }
        public bool HostLog
        {
            get { return m_bHostLog; }
            set { m_bHostLog = value; }
        }
        public bool HostLogToFile
        {
            get { return m_bHostLogToFile; }
            set { m_bHostLogToFile = value; }
        }

        /// <summary>
        /// Empties five of the six output lists (the wave-start reserve is kept) and resets the
        /// wave, battle and animal flags. The playback index is not reset, but an empty list
        /// already counts as finished.
        /// </summary>
        private void InitHostLogic()
        {
            m_listOutDatas.Clear();
            m_listStepOverOutDatas.Clear();
            m_listReserveOutDatas.Clear();
            m_listAnimalRoleInBattleDatas.Clear();
            m_listKOFReserveOutDatas.Clear();

            m_bIsBanchOver = false;
            m_bIsBattleOver = false;
            m_bIsAnimalEnter = false;
            m_bIsAnimalQuit = false;

            m_AnimalRole = null;
        }

        /// <summary>
        /// Each host or recorded step replaces all pending output. Counters and timers are copied
        /// or reset, the lists and index are cleared, and the queue is split. Playback then runs
        /// once so that entries with time 0 play immediately, and the round display is updated.
        /// </summary>
        public void ProcessHostStepData(OutStepData dataStep)
        {
            m_curStepData = dataStep;
            
            // 添加到假战斗管理器
            if (Application.isEditor && !IsFakeBattle())
            {
                m_BattleFakeManage.AddOutStepData(m_curStepData);
            }

            round = m_curStepData.round;
            step = m_curStepData.step;
            m_iKOFRound = m_curStepData.kofround + 1; //当前打到第几小组

            m_eFlowSwitchType = dataStep.flowSwitchType;

            stateTimer = 0f;
            m_fStepElapseTime = 0f;

            m_listOutDatas.Clear();
            m_listStepOverOutDatas.Clear();
            m_listReserveOutDatas.Clear();
            m_listAnimalRoleInBattleDatas.Clear();
            m_listKOFReserveOutDatas.Clear();

            m_iOutDataIndex = 0;
            // This flag is only ever set here; it stays true until InitHostLogic runs for the next
            // wave.
            if (m_eFlowSwitchType == BattleFlowSwitchType.SwitchBanchOver)
            {
                m_bIsBanchOver = true;
            }
            List<OutBase> outqueue = m_curStepData.outqueue;

            if (m_eFlowSwitchType == BattleFlowSwitchType.SwitchKofRound)
            {
                ProcessHostStepDataKOFRound(outqueue);
            }
            else
            {
                ProcessHostStepDataNormal(outqueue);
            }

            UpdateProcessOutStepData();
            if (BattleClient.me.battleType == BattleType.BattleType_KOF)
            {
                var panel = PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient);
                // Shows the rounds left out of ten; for example, round 3 shows 7.
                panel.SetStepCount(10 - round);
            }
            else
            {
                var panel = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
                panel.SetBattleRound(round);
            }
        }
        //谁死了
        public void ProcessHostStepDataKOFRound(List<OutBase> outqueue)
        {
            if (BattleClient.me.battleType == BattleType.BattleType_KOF)
            {
                bool isDieLeft = false;
                bool isDieLeftAdd = false;
                bool isDieRight = false;
                bool isDieRightAdd = false;
                bool hasKORoundAdd = false;
                for (int i = 0; i < outqueue.Count; ++i)
                {
                    OutBase outData = outqueue[i];
                    if (!hasKORoundAdd)
                    {
                        if (outData.outType == OutType.OutRoleEnterBattle || outData.outType == OutType.OutRoleLeaveBattle)
                        {
                            hasKORoundAdd = true;
                        }
                    }
                    if (hasKORoundAdd)
                    {
                        if (outData.outType == OutType.OutRoleEnterBattle)
                        {
                            if (outData.roleIndex < (int)Stations.MonsterIndex0)
                            {
                                isDieLeft = true;
                            }
                            else
                            {
                                isDieRight = true;
                            }
                        }
                        else if (outData.outType == OutType.OutRoleLeaveBattle)
                        {
                            if (outData.roleIndex < (int)Stations.MonsterIndex0)
                            {
                                isDieLeftAdd = true;
                            }
                            else
                            {
                                isDieRightAdd = true;
                            }
                        }
                        bool isReserve = false;
                        if (outData.outType == OutType.OutRolePropertityChanged)
                        {
                            ClientRole role = GetRoleFromIndex(outData.roleIndex);
                            if (role != null && role.isInBattle && role.isAlive)
                            {
                                isReserve = true;
                            }
                        }
                        if (isReserve)
                        {
                            m_listOutDatas.Add(outData);
                        }
                        else
                        {
                            m_listKOFReserveOutDatas.Add(outData);
                        }
                        continue;
                    }
                    m_listOutDatas.Add(outData);
                }

                float fAddTime = 0f;
                UIBattleKOFClient panel = PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient);
                // The panel may return extra time through fAddTime, which lengthens the current
                // state timer.
                panel.OnEventKOFRoundOverStart(isDieLeft, isDieRight, isDieLeftAdd, isDieRightAdd, ref fAddTime);
                stateTimer += fAddTime;
            }
        }
        /// <summary>
        /// Looks for the first animal enter or leave entry. With an enter at index k, entries 0 to
        /// k play now (role enter and leave entries go to their own list) and later ones are
        /// reserved. With a leave, every entry is split that way regardless of matchingTime.
        /// Without either, entries are sorted by matchingTime and any other value is dropped.
        /// </summary>
        public void ProcessHostStepDataNormal(List<OutBase> outqueue)
        {
            int iAnimalStep = 0;
            int nIsAnimal = HostStepDataIsAnimalEnterOrLeave(outqueue, ref iAnimalStep);
            for (int i = 0; i < outqueue.Count; ++i)
            {
                OutBase outData = outqueue[i];
                if (nIsAnimal > 0)
                {
                    // For example, with [damage, AnimalEnter, RoleEnterBattle, damage] k is 1: the
                    // first two entries play now and the last two go to the reserve list.
                    if (nIsAnimal == 1)
                    {
                        if (i <= iAnimalStep)
                        {//detail
                            if (outData.outType == OutType.OutRoleEnterBattle || outData.outType == OutType.OutRoleLeaveBattle)
                            {
                                m_listAnimalRoleInBattleDatas.Add(outData);
                            }
                            else
                            {
                                m_listOutDatas.Add(outData);
                            }
                        }
                        else
                        {
                            m_listReserveOutDatas.Add(outData);
                        }
                    }
                    else
                    {//detail
                        if (outData.outType == OutType.OutRoleEnterBattle || outData.outType == OutType.OutRoleLeaveBattle)
                        {
                            m_listAnimalRoleInBattleDatas.Add(outData);
                        }
                        else
                        {
                            m_listOutDatas.Add(outData);
                        }
                    }

                    continue;
                }
                if (outData.matchingTime == MatchingTime.OutTime)
                {
                    m_listOutDatas.Add(outData);
                }
                else if (outData.matchingTime == MatchingTime.StepOver)
                {
                    m_listStepOverOutDatas.Add(outData);
                }
            }
        }

        /// <summary>
        /// Returns 0 when neither entry exists, 1 for an enter and 2 for a leave, based on the
        /// first such entry only. iAnimalStep gets that entry's index and is left unchanged on 0.
        /// </summary>
        private int HostStepDataIsAnimalEnterOrLeave(List<OutBase> outqueue, ref int iAnimalStep)
        {
            int nIsAnimal = 0;
            for (int i = 0; i < outqueue.Count; ++i)
            {
                OutBase outData = outqueue[i];
                if (outData.outType == OutType.OutAnimalEnter || outData.outType == OutType.OutAnimalLeave)
                {
                    if (outData.outType == OutType.OutAnimalEnter)
                    {
                        nIsAnimal = 1;
                    }
                    else
                    {
                        nIsAnimal = 2;
                    }
                    iAnimalStep = i;
                    break;
                }
            }
            return nIsAnimal;
        }

        // 处理战斗输出数据,这里需要时间顺序处理
        private void UpdateProcessOutStepData()
        {
            if (!IsProcessDataEnd())
            {
                m_fStepElapseTime += Time.deltaTime;
                
                bool bIsContinue = true;
                do 
                {
                    if (m_iOutDataIndex >= m_listOutDatas.Count)
                    {
                        bIsContinue = false;
                        break;
                    }

                    OutBase evtOutBase = m_listOutDatas[m_iOutDataIndex];
                    if (evtOutBase.time / 10000.0f > m_fStepElapseTime)
                    {
                        bIsContinue = false;
                        break;
                    }
                    ProcessOutBaseData(evtOutBase);

                    m_iOutDataIndex++;
                } while (bIsContinue);
            }
        }

        /// <summary>
        /// Dispatches one output entry. Add-role entries create a role only for an empty slot,
        /// typed from its index and not in battle. Remove entries act only on an occupied slot.
        /// Danger, skill and message entries go to UI or logging. Every other type is forwarded to
        /// the role at roleIndex, or logged as a warning when that slot is empty.
        /// </summary>
        private void ProcessOutBaseData(OutBase baseOut)
        {
            switch (baseOut.outType)
            {
                case OutType.OutBattleResult:
                    ProcessOutBattleResult(baseOut as OutBattleResult);
                    break;
                case OutType.OutAddRole:
                    OutAddRole outAddRole = baseOut as OutAddRole;
                    if (roles[outAddRole.roleIndex] == null)
                    {
                        Debuger.Log("ProcessOutBaseData:outType(" + outAddRole.outType + "),roleIndex(" + outAddRole.roleIndex + "),Id(" + outAddRole.roleData.Id + ")");
                        Stations station = (Stations)outAddRole.roleIndex;
                        ClientRole _clientRoleNew = new ClientRole(outAddRole.roleData, station, GetRoleTypeFromRoleIndex(outAddRole.roleIndex), false);
                        AddRole(station, _clientRoleNew);
                    }
                    break;
                case OutType.OutRemoveRole:
                    OutRemoveRole outRemoveRole = baseOut as OutRemoveRole;
                    Debuger.Log("ProcessOutBaseData:outType(" + outRemoveRole.outType + "),roleIndex(" + outRemoveRole.roleIndex + ")");
                    if (roles[outRemoveRole.roleIndex] != null)
                    {
                        RemoveRole((Stations)outRemoveRole.roleIndex);
                    }
                    break;
                case OutType.OutShowDanger:
                    OutShowDanger outShowDanger = baseOut as OutShowDanger;
					Debuger.Log("ProcessOutBaseData:outType("+outShowDanger.outType+")");
					string strWarningName = string.Empty;                    
					// The warning text comes from the opponent camp's special boss; with no such
					// boss the text stays empty.
					ClientRole roleSpecial = camps[(int)Constants.CAMP_THEIRS].GetSpecialBoss();
					if(roleSpecial != null)
					{
						strWarningName = Utils.GetShowDangerString(roleSpecial.data.Id);
					}
                    BattleEvent_ShowDanger beWarning = new BattleEvent_ShowDanger(strWarningName);
                    UIBattleXClient dangerPanel = PanelManage.me.GetPanel<UIBattleXClient> (PanelID.BattlePanelClient); 	  //获取主界面实例 
                    dangerPanel.onEvent(beWarning);
                    break;
                
                case OutType.OutAddSkill:
                    Debuger.Log("ProcessOutBaseData:outType(" + baseOut.outType + "),roleIndex(" + baseOut.roleIndex + ")");
                    break;

                // 飘字处理
                case OutType.OutSpecialMessage:
                    OutBattleMessage speMessage = baseOut as OutBattleMessage;
                    // Only the control-immunity trigger shows floating text; other message types
                    // are just logged.
                    if (speMessage.messageType == SpecialMessageType.MianKongTrigger)
                    {
                        ClientRole roleMianKong = GetRoleFromIndex(baseOut.roleIndex);
                        if (roleMianKong != null)
                        {
                            UiFloatEffect.Begin(roleMianKong, FloatEffectType.MianKong);
                        }
                    }
                    Debuger.Log("ProcessOutBaseData:outType(" + baseOut.outType + "),roleIndex(" + baseOut.roleIndex + ")");
                    break;

                default:
                    ClientRole roleCur = GetRoleFromIndex(baseOut.roleIndex);
                    if (roleCur != null)
                    {
                        // Animal enter and leave entries also record the animal role and raise the
                        // flags read through IsAnimalEnter and IsAnimalQuit. The guide check runs
                        // only outside debug battles.
                        if (baseOut.outType == OutType.OutAnimalEnter)
                        {
                            m_bIsAnimalEnter = true;
                            m_AnimalRole = roleCur;
							if(BattleClientDebug.GetInstance() == null)
							{
                                Singleton<GuideManager>.me.CheckBattleGuide3();
							}
                        }
                        else if (baseOut.outType == OutType.OutAnimalLeave)
                        {
                            m_bIsAnimalQuit = true;
                            m_AnimalRole = roleCur;
                        }
                        roleCur.ProcessOutBaseData(baseOut);
                    }
                    else
                    {
                        Debuger.LogWarning("Error ProcessOutBaseData:roleCur == null ! outType(" + baseOut.outType + "),roleIndex(" + baseOut.roleIndex + ")");
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the previous result's role map and the manual queue, stores the host result,
        /// marks the battle over and logs it. WorldBoss and LabourIns then keep the host's manual
        /// queue. The PVE types listed below rerun the battle locally from m_curDataInput together
        /// with the recorded manual queue and compare the two results.
        /// </summary>
        private void ProcessOutBattleResult(OutBattleResult outResult)
        {
            if (m_BattleResult != null && m_BattleResult.roles != null)
            {
                m_BattleResult.roles.Clear();
            }
            if (queueManual != null)
            {
                queueManual.Clear();
            }

            m_BattleResult = outResult.result;
            if (BattleClientDebug.GetInstance() == null)
            {
                DataManager.getDamagePaiHangData().GetDamageData(outResult.result.battlestats);
            }
            m_bIsBattleOver = true;
            ShowHostResult(m_BattleResult);

            if (battleType == BattleType.BattleType_WorldBoss||
                battleType == BattleType.BattleType_LabourIns)
            {
                queueManual = GetHost.Get().GetManualQueue();
                callAnimalStep = GetHost.Get().GetCallAnimalStep();
				if(BattleClientDebug.GetInstance() != null)
				{
                    SingletonMonoBehaviour<NewBattleDebug>.me.BattleOverBack(queueManual, callAnimalStep);
				}
            }
            else if (battleType == BattleType.BattleType_Trian ||
                battleType == BattleType.BattleType_Trial ||
                battleType == BattleType.BattleType_None ||
                battleType == BattleType.BattleType_GodAnimal ||
                battleType == BattleType.BattleType_Exped)
            {
				// The recorded manual inputs and animal call step are written into the original
				// InputData so the host can rerun the same battle for checking.
				m_curDataInput.callAnimalStep = GetHost.Get().GetCallAnimalStep();
				m_curDataInput.manuals = GetHost.Get().GetManualQueue();
				
				ShowHostQueueManual(m_curDataInput.manuals, m_curDataInput.callAnimalStep);
				
				m_curDataInput.bIsPVELocalCheck = true;
				BattleResult checkResult = GetHost.Get().GetBattleResult(m_curDataInput);
				
				string strShowCurResult = "CurResult:" + ShowHostResult(m_BattleResult);
				Debuger.LogWarning(strShowCurResult);
				
				string strShowResultCheck = "resultCheck!" + ShowHostResult(checkResult);
				Debuger.LogWarning(strShowResultCheck);
				
				string strErrorResult = string.Empty;
				// On the first difference, the cheat flag and a text made of the difference plus
				// both result dumps are stored, and the local result replaces the host result for
				// display.
				bool isSame = HostBattleResultCompare(m_BattleResult, checkResult, out strErrorResult);
				if (!isSame)
				{
					strErrorResult = "BattleCheat:" + strErrorResult;
					Debuger.LogError("HostBattleResultCompare(" + isSame + "),strError(" + strErrorResult + ")");
					// 前端输出完整操作信息
					string strErrorResultAll = strErrorResult + "\n" + strShowCurResult + "\n" + strShowResultCheck;
					// 存储作弊信息
					ParameterDef.s_bIsBattleCheat = true;
					ParameterDef.s_strBattleCheatContent = strErrorResultAll;
					
					//用本地结果覆盖服务器结果进行显示
					m_BattleResult = checkResult;
				}
            }
        }

        /// <summary>
        /// True when there is nothing to play, either because the list is empty or because every
        /// entry has already been played.
        /// </summary>
        public bool IsProcessDataEnd()
        {
            int iDataCountAll = m_listOutDatas.Count;
            if (iDataCountAll == 0 || m_iOutDataIndex >= iDataCountAll)
            {
                return true;
            }

            return false;
        }

        public bool IsBattleOver()
        {
            return m_bIsBattleOver;
        }

        public bool IsBanchOver()
        {
            return m_bIsBanchOver;
        }

        /// <summary>
        /// False when no result has been stored yet.
        /// </summary>
        public bool IsBanchWin()
        {
            bool result = false;
            if (m_BattleResult != null)
            {
                result = m_BattleResult.winlose;
            }
            return result;
        }

        public bool IsAnimalEnter()
        {
            return m_bIsAnimalEnter;
        }

        public bool IsAnimalQuit()
        {
            return m_bIsAnimalQuit;
        }

        /// <summary>
        /// 获得当前的角色
        /// </summary>
        public ClientRole GetRoleFromIndex(int iRoleIndex)
        {
            ClientRole roleCur = null;
            if (iRoleIndex < roles.Length)
            {
                roleCur = roles[iRoleIndex];
                if (roleCur == null)
                {
                    Debug.LogError("Error.ProcessOutBaseData:roleCur is null!_roleIndex(" + iRoleIndex + ")");
                }
            }
            else
            {
                Debug.LogError("Error.ProcessOutBaseData:roleIndex(" + iRoleIndex + ")");
            }
            return roleCur;
        }

        /// <summary> 
        /// GetRoleTypeFromRoleIndex
        /// </summary>
        /// <param name="iRoleIndex"></param>
        /// <returns>RoleType</returns>
        public RoleType GetRoleTypeFromRoleIndex(int iRoleIndex)
        {
            RoleType eType = RoleType.None;
            if (iRoleIndex >= (int)Stations.PlayerIndex0 && iRoleIndex <= (int)Stations.PlayerIndex5)
            {
                eType = RoleType.Card;
            }
            else if (iRoleIndex >= (int)Stations.PlayerAnimal0 && iRoleIndex <= (int)Stations.PlayerAnimal1)
            {
                eType = RoleType.CardAnimal;
            }
            else if (iRoleIndex >= (int)Stations.MonsterIndex0 && iRoleIndex <= (int)Stations.MonsterIndex5)
            {
                eType = RoleType.Monster;
            }
            else if (iRoleIndex >= (int)Stations.MonsterAnimal0 && iRoleIndex <= (int)Stations.MonsterAnimal1)
            {
                eType = RoleType.MonsterAniaml;
            }
            return eType;
        }

        /// <summary>
        /// Adds a 0.5 s pad to the skill duration. For skills at or above the synergyBig index,
        /// stateTimer is only raised to that total, never added to. For example, with a 2 s skill
        /// and stateTimer 1, a normal skill gives 3.5 and an animal skill gives 2.5; with
        /// stateTimer 3 an animal skill leaves it at 3.
        /// </summary>
        public void ResumeStateTimer(Skill skillFire)
        {
            float fAddTime = 0.5f;
            float fTotalDuration = skillFire.GetTotalDuration();
            if (skillFire.index >= (int)SkillIndex.synergyBig)
            {//神灵技能时间缩短****为了神灵必杀不一样
                if (stateTimer < fTotalDuration + fAddTime)
                {
                    BattleClient.me.stateTimer = fTotalDuration + fAddTime;
                }
            }
            else
            {
                stateTimer += fAddTime + fTotalDuration;
            }

            Debuger.Log("ResumeStateTimer:fTotalDuation(" + fTotalDuration + "),stateTimer(" + stateTimer + "),skill.index("
                + skillFire.index + ")");
        }

        public BattleXEffectManager GetEffectManager()
        {
            return m_EffectManager;
        }

        /// <summary>
        /// Plays every step-over entry at once, ignoring time. The list is not cleared here, so a
        /// second call replays the same entries until the next step arrives.
        /// </summary>
        public void ProcessStepOverOutDatas()
        {
            for (int i = 0; i < m_listStepOverOutDatas.Count; ++i)
            {
                OutBase outData = m_listStepOverOutDatas[i];
                ProcessOutBaseData(outData);
            }
        }

        public ClientRole GetAnimalRole()
        {
            return m_AnimalRole;
        }

        /// <summary>
        /// Clears both animal flags but keeps the recorded animal role.
        /// </summary>
        public void ResetAnimalState()
        {
            m_bIsAnimalEnter = false;
            m_bIsAnimalQuit = false;
        }

        public bool IsExistReserveOutDatas()
        {
            if (m_listReserveOutDatas.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Restarts the step clock and moves reserved entries back into the playback or step-over
        /// lists by matchingTime. It then empties the reserve and plays whatever is already due.
        /// </summary>
        public void ProcessReserveOutDatas()
        {
            stateTimer = 0f;
            m_fStepElapseTime = 0f;
            m_listOutDatas.Clear();
            m_listStepOverOutDatas.Clear();
            m_iOutDataIndex = 0;
            for (int i = 0; i < m_listReserveOutDatas.Count; ++i)
            {
                OutBase outData = m_listReserveOutDatas[i];
                if (outData.matchingTime == MatchingTime.OutTime)
                {
                    m_listOutDatas.Add(outData);
                }
                else if (outData.matchingTime == MatchingTime.StepOver)
                {
                    m_listStepOverOutDatas.Add(outData);
                }
            }
            m_listReserveOutDatas.Clear();

            UpdateProcessOutStepData();
        }

        /// <summary>
        /// Builds, logs and returns one summary line plus one line per result role. The result and
        /// its role map must be non-null.
        /// </summary>
        public string ShowHostResult(BattleResult battleResult)
        {
            string strResult = "winlose(" + battleResult.winlose + "),roles(" + battleResult.roles.Count + "),star(" + battleResult.star + "),round("
                + battleResult.totalRounds + "),step(" + battleResult.totalSteps + ")";
            foreach (var itr in battleResult.roles)
            {
                RoleData roleData = itr.Value;
                string strRole = "Key(" + itr.Key + "):Name(" + roleData.Name + "),Id(" + roleData.Id + "),Type(" + roleData.Type + "),Hp(" + roleData.Hp + "),Mp(" + roleData.Mp + ")";
                strResult += "\r\n" + strRole;
            }
            Debuger.LogWarning("ShowHostResult:" + strResult);
            return strResult;
        }

        /// <summary>
        /// Converting to an array lists the queued inputs without dequeuing them.
        /// </summary>
        public void ShowHostQueueManual(Queue<BattleInterface.ManualInputData> queueManualShow, int iCallAnimalStep)
        {
            Debuger.Log("ShowHostQueueManual:iCallAnimalStep(" + iCallAnimalStep + ")");
            if (queueManualShow != null)
            {
                Debuger.LogWarning("ShowHostQueueManual:queueManualShow(" + queueManualShow.Count + ")");
                if (queueManualShow.Count > 0)
                {
                    BattleInterface.ManualInputData[] queue = queueManualShow.ToArray();
                    for (int i = 0; i < queue.Length; ++i)
                    {
                        BattleInterface.ManualInputData dataManualInput = queue[i];
                        Debuger.Log("dataManualInput(" + i + "):Step(" + dataManualInput.Step + "),Roleidx(" + dataManualInput.Roleidx + "),Skillidx(" + dataManualInput.Skillidx + ")");
                    }
                }
            }
            else
            {
                Debuger.LogWarning("ShowHostQueueManual:queueManualShow is null!");
            }
        }

        /// <summary>
        /// InitBattleSystem passes the same object it has just stored in currentBattleData, so both
        /// sources agree. For the PVE types every wave's monsters are added with a per-wave key
        /// offset, and the caller's map is cleared and then replaced by the host's infos object.
        /// </summary>
        public void HostStartBattle(BattleData battleData, ref Dictionary<int, bool> infos)
        {
            m_curDataInput = null;

            BattleInterface.InputData dataInput = new BattleInterface.InputData();
            dataInput.seed = currentBattleData.randomSeed;
            dataInput.isAutoBattle = true;
            dataInput.isAutoBattle = m_bIsAutoBattle;
            dataInput.battleType = currentBattleData.battleType;

            dataInput.roles.Clear();

            HostInitCampRoleByRoleDatas(currentBattleData.roles, false, ref dataInput.roles);

            if (battleData.battleType == BattleType.BattleType_None ||
               battleData.battleType == BattleType.BattleType_Trial ||
               battleData.battleType == BattleType.BattleType_Trian ||
               battleData.battleType == BattleType.BattleType_GodAnimal ||
               battleData.battleType == BattleType.BattleType_LabourIns ||
               battleData.battleType == BattleType.BattleType_HeroTrain||
               battleData.battleType == BattleType.BattleType_WorldBoss
               )
            {
                dataInput.banchs = totalWaveCount;
                for (int i = 0; i < totalWaveCount; i++)
                {
                    RoleData[] roleDataArray = battleData.monsterDatas[i].mosnterCardsData;
                    HostInitCampRoleByRoleDatas(roleDataArray, true, ref dataInput.roles, i);
                }

                dataInput.callRole = battleData.callRole;
            }
            else
            {
                RoleData[] roleDataArray = battleData.oppositeRoles;
                HostInitCampRoleByRoleDatas(roleDataArray, true, ref dataInput.roles);
            }

            Debuger.Log("HostStartBattle:battleType(" + dataInput.battleType + "),seed(" + dataInput.seed + "),roles(" + dataInput.roles.Count + "),banchs(" + dataInput.banchs + ")");
            foreach (var itr in dataInput.roles)
            {
                // Logging reads SkillScript[0], so every role must have at least one skill script.
                Debuger.Log("Key(" + itr.Key + "),ID(" + itr.Value.Id + "),SkillScript(" + itr.Value.SkillScript[0] + ")");
            }

            if (infos != null)
            {
                infos.Clear();
            }

            // 开始战斗
            infos = GetHost.Get().StartBattle(dataInput).infos;

            m_curDataInput = dataInput;
        }

        /// <summary>
        /// Sends an InputData prepared by the caller to the host unchanged, and keeps it for later
        /// use.
        /// </summary>
        public void HostStartBattle(InputData curInputData, ref Dictionary<int, bool> infos)
        {
            m_curDataInput = null;

            BattleInterface.InputData dataInput = curInputData;

            Debug.Log("HostStartBattle:battleType(" + dataInput.battleType + "),seed(" + dataInput.seed + "),roles(" + dataInput.roles.Count + "),banchs(" + dataInput.banchs + ")");
            foreach (var itr in dataInput.roles)
            {
                Debuger.Log("Key(" + itr.Key + "),ID(" + itr.Value.Id + "),SkillScript(" + itr.Value.SkillScript[0] + ")");
            }

            if (infos != null)
            {
                infos.Clear();
            }

            // 开始战斗
            infos = GetHost.Get().StartBattle(dataInput).infos;
            m_curDataInput = dataInput;
        }

        /// <summary>
        /// Pulls the next host step directly, outside the timed playback. Only a wave-start step is
        /// accepted: its enter and leave entries rebuild the group map, and all other entries are
        /// kept for ProcessBanchReserveOutDatas. Any other flow type is logged, which leaves the
        /// map empty and banch unchanged.
        /// </summary>
        private void HostBanchSwitch(ref Dictionary<int, bool> infos)
        {
            infos.Clear();
            m_listBanchReserveOutDatas.Clear();
            OutStepData dataOut = GetHostNextOutStep();
            if (dataOut.flowSwitchType == BattleFlowSwitchType.SwitchBanchStart)
            {
                for (int i = 0; i < dataOut.outqueue.Count; ++i)
                {
                    OutBase data = dataOut.outqueue[i];
                    if (data.outType == OutType.OutRoleEnterBattle)
                    {
                        infos[data.roleIndex] = true;
                    }
                    else if (data.outType == OutType.OutRoleLeaveBattle)
                    {
                        infos[data.roleIndex] = false;
                    }
                    else
                    {
                        m_listBanchReserveOutDatas.Add(data);
                    }
                }
                // 这里需要先相对赋值，然后存队列数据
                banch = dataOut.banch + 1;
            }
            else
            {
                Debuger.LogError("Error HostBanchSwitch:flowSwitchType(" + dataOut.flowSwitchType + ")");
            }
        }

        /// <summary>
        /// Fetches the next host step and logs its counters and queue size. Null data or a null
        /// queue is reported as an error.
        /// </summary>
        public OutStepData GetHostNextOutStep()
        {
            OutStepData dataOut = GetHost.Get().GetNextOutStep();
            if (dataOut == null)
            {
                Debug.LogError("Error GetHostNextOutStep:dataOut == null!");
            }
            else if (dataOut.outqueue == null)
            {
                Debug.LogError("Error GetHostNextOutStep:dataOut.outqueue == null!");
            }
            Debuger.LogWarning("GetHostNextOutStep:step(" + (int)dataOut.step + "),round(" + dataOut.round + "),outqueue("
                + dataOut.outqueue.Count + "),flowSwitchType(" + dataOut.flowSwitchType + "),banch(" + dataOut.banch + ")_" + Time.time);
            return dataOut;
        }

        /// <summary>
        /// Our side uses keys 0 upward. An opponent entry uses MonsterIndex0 + i plus a wave offset
        /// of iCurBanch * RoleCount / 2, so waves 0, 1 and 2 start at MonsterIndex0, MonsterIndex0
        /// + RoleCount/2 and MonsterIndex0 + RoleCount. Null entries are skipped, and
        /// Dictionary.Add throws if a key repeats.
        /// </summary>
        private void HostInitCampRoleByRoleDatas(RoleData[] roleDatas, bool isOpposite, ref Dictionary<int, RoleData> roles, int iCurBanch = 0)
        {
            int roleIndex = -1;
            int iIndexSkip = iCurBanch * ((int)Stations.RoleCount) / 2;        // 由于怪物是动态加载的，所以生成角色数据得偏移下角标
            for (int i = 0; i < (int)Constants.TEAM_COUNT; ++i)
            {
                roleIndex = -1;
                if (!isOpposite)
                {
                    roleIndex = i;
                }
                else
                {
                    roleIndex = (int)Stations.MonsterIndex0 + i + iIndexSkip;
                }
                if (i < roleDatas.Length)
                {
                    RoleData roleData = roleDatas[i];
                    if (roleData != null)
                    {
                        roles.Add(roleIndex, roleData);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the host to compute a full result from inputData and only logs it; nothing is
        /// stored.
        /// </summary>
        private void HostGetBattleResult(BattleInterface.InputData inputData)
        {
            Debug.LogWarning("HostGetBattleResult:seed(" + inputData.seed + "),battleType(" + inputData.battleType + "),roles(" + inputData.roles.Count + ")_" + Time.realtimeSinceStartup);
            BattleResult result = GetHost.Get().GetBattleResult(inputData);
            foreach (var itr in result.roles)
            {
                RoleData roleData = itr.Value;
                Debug.Log("Key(" + itr.Key + "):Name(" + roleData.Name + "),Id(" + roleData.Id + "),Hp(" + roleData.Hp + "),Mp(" + roleData.Mp + ")");
            }
            Debug.LogWarning("HostGetBattleResult:winlose(" + result.winlose + "),star(" + result.star + "),totalRounds("
                + result.totalRounds + "),totalSteps(" + result.totalSteps + ")_" + Time.realtimeSinceStartup);
        }

        /// <summary>
        /// Requires a stored result. Roles keyed below MonsterIndex0 go to Self and the rest to
        /// Target; Hp and Mp are truncated to int by the cast.
        /// </summary>
        public void FillPVPBattleResult(ref PVPBattleResultData resultData)
        {
            foreach (var itr in m_BattleResult.roles)
            {
                RoleData roleData = itr.Value;
                CardResultData cardData = new CardResultData();
                cardData.Hp = (int)roleData.Hp;
                cardData.Mp = (int)roleData.Mp;
                cardData.Id = roleData.Id;
                Stations s = (Stations)itr.Key;
                if (s >= Stations.PlayerIndex0 && s < Stations.MonsterIndex0)
                {
                    resultData.Self.Add(cardData);
                }
                else
                {
                    resultData.Target.Add(cardData);
                }
            }
            resultData.WinBattle = m_BattleResult.winlose;
            resultData.Star = m_BattleResult.star;
            resultData.TotalRounds = m_BattleResult.totalRounds;
            resultData.TotalSteps = m_BattleResult.totalSteps;
            resultData.Statistics = m_BattleResult.battlestats;
        }

        /// <summary>
        /// Copies every result role into one list, along with totals, the executed-step count and
        /// statistics.
        /// </summary>
        public void FillPVEBattleResult(ref PVEBattleResultData resultData)
        {
            foreach (var itr in m_BattleResult.roles)
            {
                RoleData roleData = itr.Value;
                CardResultData cardData = new CardResultData();
                cardData.Hp = (int)roleData.Hp;
                cardData.Mp = (int)roleData.Mp;
                cardData.Id = roleData.Id;
                resultData.Roles.Add(cardData);
            }
            resultData.Winlose = m_BattleResult.winlose;
            resultData.Star = m_BattleResult.star;
            resultData.TotalRounds = m_BattleResult.totalRounds;
            resultData.TotalSteps = m_BattleResult.totalSteps;
            resultData.TotalExecSteps = m_BattleResult.totalExecSteps;//无尽模式需要的总回合
            resultData.Statistics = m_BattleResult.battlestats;
        }

        /// <summary>
        /// Reads the live roles instead of a host result and splits them into Self and Target by
        /// station in the same way as the PVP fill.
        /// </summary>
        public void FillFakeBattleResult(ref PVPBattleResultData resultData)
        {
            for (int i = 0; i < roles.Length; ++i)
            {
                ClientRole role = roles[i];
                if (role != null)
                {
                    CardResultData cardData = new CardResultData();
                    cardData.Hp = (int)role.data.Hp;
                    cardData.Mp = (int)role.data.Mp;
                    cardData.Id = role.data.Id;
                    if (role.statioin >= Stations.PlayerIndex0 && role.statioin < Stations.MonsterIndex0)
                    {
                        resultData.Self.Add(cardData);
                    }
                    else
                    {
                        resultData.Target.Add(cardData);
                    }
                }
            }
        }

        // 是本地战斗需要处理的类型
        public bool IsHostCheckBattleType()
        {
            return IsHostCheckBattleType(battleType);
        }
        /// <summary>
        /// True for EscortLand, Arena, EscortShip and KOF, the types for which InitBattleSystem
        /// forces auto battle.
        /// </summary>
        public bool IsHostCheckBattleType(BattleType inputBattleType)
        {
			if (inputBattleType == BattleType.BattleType_EscortLand||
				inputBattleType == BattleType.BattleType_Arena||
				inputBattleType == BattleType.BattleType_EscortShip||
				inputBattleType == BattleType.BattleType_KOF)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fake battles replay recorded steps, so host calls are skipped where this is checked.
        /// </summary>
        public bool IsFakeBattle()
        {
            return battleType == BattleType.BattleType_FakeBattle;
        }

        /// <summary>
        /// Plays the held enter and leave entries at once and clears the list, so each one plays
        /// only once.
        /// </summary>
        public void ProcessAnimalRoleInBattleDatas()
        {
            for (int i = 0; i < m_listAnimalRoleInBattleDatas.Count; ++i)
            {
                OutBase outData = m_listAnimalRoleInBattleDatas[i];
                ProcessOutBaseData(outData);
            }
            m_listAnimalRoleInBattleDatas.Clear();
        }

        /// <summary>
        /// Marks every in-battle role to show buff effects before the held KOF entries are played
        /// and cleared.
        /// </summary>
        public void ProcessKOFRoundDatas()
        {
            for (int i = 0; i < roles.Length; ++i)
            {
                ClientRole role = BattleClient.me.roles[i];
                if (role != null && role.isInBattle)
                {
                    roles[i].SetMask(RoleMask.ShowBuffEffect);
                }
            }

            for (int i = 0; i < m_listKOFReserveOutDatas.Count; ++i)
            {
                OutBase outData = m_listKOFReserveOutDatas[i];
                ProcessOutBaseData(outData);
            }
            m_listKOFReserveOutDatas.Clear();
        }

        /// <summary>
        /// Plays the entries HostBanchSwitch held back from the wave-start step, then clears them.
        /// </summary>
        public void ProcessBanchReserveOutDatas()
        {
            for (int i = 0; i < m_listBanchReserveOutDatas.Count; ++i)
            {
                OutBase outData = m_listBanchReserveOutDatas[i];
                ProcessOutBaseData(outData);
            }
            m_listBanchReserveOutDatas.Clear();
        }

        /// <summary>
        /// Acts only when exactly one flag is true. Left-only makes in-battle roles from
        /// MonsterIndex0 to the end play the win animation; right-only does the same for roles from
        /// PlayerIndex0 up to MonsterIndex0. Both sides drop the buff-effect mark. Both flags or
        /// neither do nothing.
        /// </summary>
        public void KOBack(bool isCanLeftAdd, bool isCanRightAdd)
        {
            if (isCanLeftAdd && !isCanRightAdd)
            {
                for (int i = (int)Stations.MonsterIndex0; i < (int)Stations.RoleCount; ++i)
                {
                    ClientRole role = roles[i];
                    if (role != null && role.isInBattle)
                    {
                        role.ClearMask(RoleMask.ShowBuffEffect);
                        role.AddPlayAnim((string)RoleAnim.RoleState.win, 2);
                    }
                }
            }
            else if (!isCanLeftAdd && isCanRightAdd)
            {
                for (int i = (int)Stations.PlayerIndex0; i < (int)Stations.MonsterIndex0; ++i)
                {
                    ClientRole role = roles[i];
                    if (role != null && role.isInBattle)
                    {
                        role.ClearMask(RoleMask.ShowBuffEffect);
                        role.AddPlayAnim((string)RoleAnim.RoleState.win, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the request to the host; the big skill is the default index.
        /// </summary>
        public void ManualFireSkill(int iRoleIndex, int iSkillIndex = (int)SkillIndex.BigSkill)
        {
            Debuger.Log("ManualFireSkill:iRoleIndex("+iRoleIndex+"),iSkillIndex("+iSkillIndex+")");
            GetHost.Get().ManualFireSkill(iRoleIndex, iSkillIndex);
        }

        public void ManualCallAnimal()
        {
            Debuger.Log("ManualCallAnimal:");
            if (!IsFakeBattle())
            {
                GetHost.Get().ManualCallAnimal();
            }
        }

        /// <summary>
        /// Sends the current auto flag to the host, except in fake battles where no host runs.
        /// </summary>
        public void HostSwitchAutoBattle()
        {
            Debuger.Log("HostSwitchAutoBattle:"+IsAutoBattle);
            if (!IsFakeBattle())
            {
                GetHost.Get().SwitchAutoBattle(IsAutoBattle);
            }
        }

        public BattleResult GetHostBattleResult()
        {
            return m_BattleResult;
        }

        public Queue<ManualInputData> GetHostPVEManualQueue()
        {
            return queueManual;
        }

        #endregion Out Data Process
        #region FakeBattle
        // 保存打斗的数据
        public void SaveBattleData()
        {
            if (IsFakeBattle())
            {
                return;
            }

            m_BattleFakeManage.SaveBattleData();
        }

        // 加载本地的假打斗数据
        public void LoadFakeBattleData()
        {
            m_BattleFakeManage.LoadFakeBattleData();
        }

        /// <summary>
        /// Feeds the next recorded step through the same path as a live host step. When the
        /// recording is used up, it only logs a warning.
        /// </summary>
        public void ProcessFakeBattleData()
        {
            OutStepData stepData = m_BattleFakeManage.GetNextStepData();
            if (stepData != null)
            {
                ProcessHostStepData(stepData);
            }
            else
            {
                Debuger.LogWarning("Warning ProcessFakeBattleData:stepData is null!");
            }
        }

        // 调试获得角色分组
        public Dictionary<int, bool> GetRoleGroup()
        {
            return m_mapRoleGroup;
        }
        // 调试设置
        public void SetRoleGroup(Dictionary<int, bool> mapRoleGroup)
        {
            m_mapRoleGroup = mapRoleGroup;
        }
        #endregion FakeBattle

        #region 结果校验
        /// <summary>
        /// 结果校验
        /// </summary>
        /// <param name="curResult"></param>
        /// <param name="checkResult"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        private bool HostBattleResultCompare(BattleResult curResult, BattleResult checkResult, out string strError)
        {
            strError = string.Empty;
            if (curResult.winlose != checkResult.winlose)
            {
                strError = "curResult.winlose(" + curResult.winlose + "),checkResult.winlose(" + checkResult.winlose + ")";
                return false;
            }
            if (curResult.star != checkResult.star)
            {
                strError = "curResult.star(" + curResult.star + "),checkResult.star(" + checkResult.star + ")";
                return false;
            }
            if (curResult.totalRounds != checkResult.totalRounds)
            {
                strError = "curResult.totalRounds(" + curResult.totalRounds + "),checkResult.totalRounds(" + checkResult.totalRounds + ")";
                return false;
            }
            if (curResult.totalSteps != checkResult.totalSteps)
            {
                strError = "curResult.totalSteps(" + curResult.totalSteps + "),checkResult.totalSteps(" + checkResult.totalSteps + ")";
                return false;
            }
            if (curResult.totalExecSteps != checkResult.totalExecSteps)
            {
                strError = "curResult.totalExecSteps(" + curResult.totalExecSteps + "),checkResult.totalExecSteps(" + checkResult.totalExecSteps + ")";
                return false;
            }
            if (curResult.errorCode != checkResult.errorCode)
            {
                strError = "curResult.errorCode(" + curResult.errorCode + "),checkResult.errorCode(" + checkResult.errorCode + ")";
                return false;
            }
            if (!HostBattleResultRolesCompare(curResult.roles, checkResult.roles, out strError))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 结果校验Roles
        /// </summary>
        /// <param name="curResultRoles"></param>
        /// <param name="checkResultRoles"></param>
        /// <param name="strError"></param>
        /// <returns></returns>
        private bool HostBattleResultRolesCompare(Dictionary<int, RoleData> curResultRoles, Dictionary<int, RoleData> checkResultRoles, out string strError)
        {
            strError = string.Empty;
            if (curResultRoles.Count != checkResultRoles.Count)
            {
                strError = "curResultRoles(" + curResultRoles.Count + "),checkResultRoles(" + checkResultRoles.Count + ")";
                return false;
            }
            foreach (var itr in curResultRoles)
            {
                if (!checkResultRoles.ContainsKey(itr.Key))
                {
                    strError = "!checkResultRoles.ContainsKey(" + itr.Key + ")";
                    return false;
                }
                RoleData curRoleData = itr.Value;
                RoleData checkRoleData = checkResultRoles[itr.Key];
                if (curRoleData.Id != checkRoleData.Id)
                {
                    strError = "curRoleData.Id(" + curRoleData.Id + "),checkRoleData.Id(" + checkRoleData.Id + ")";
                    return false;
                }
                if (curRoleData.Hp != checkRoleData.Hp)
                {
                    strError = "Id(" + curRoleData.Id + "),curRoleData.Hp(" + curRoleData.Hp + "),checkRoleData.Hp(" + checkRoleData.Hp + ")";
                    return false;
                }
                if (curRoleData.Mp != checkRoleData.Mp)
                {
                    strError = "Id(" + curRoleData.Id + "),curRoleData.Mp(" + curRoleData.Mp + "),checkRoleData.Mp(" + checkRoleData.Mp + ")";
                    return false;
                }
            }
            return true;
        }
        #endregion

        public void ShowOutDataIndex()
        {
        }
    }
}
