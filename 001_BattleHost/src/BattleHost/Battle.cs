/*
 * Runs one battle's state for each thread. That state is eighteen role slots shared by two camps,
 * the controllers that receive battle events, and the queues that decide who acts next. A caller
 * resets it, calls InitBattle to set the type and attach controllers, calls InitRoles to fill the
 * slots, and then calls StartBattle; passive buffs go only to roles already in a slot at that
 * moment. ResetShotQueue orders the occupied slots by speed, and GetShot hands out manual inputs
 * ahead of that order. EndBattle clears buffs and sets hasBattleOver, which GetBattleResult needs
 * before it scores the first six slots.
 */
using System;
using System.Collections.Generic;
using BattleInterface;
namespace BattleHost
{
    class Battle : Singleton<Battle>
    {
        public BattleType battleType;
        /// <summary>
        /// Eighteen slots indexed by a Stations value cast to int. An empty slot is null, and every
        /// loop over roles here skips nulls.
        /// </summary>
        public Role[] roles;
        public Camp[] camps;
        /// <summary>
        /// Manual skill inputs. Reset binds this to the thread's BigSkillQueue singleton, so the
        /// same object carries across battles and Reset does not empty it.
        /// </summary>
        public BigSkillQueue inputQueue;
        /// <summary>
        /// A controller in this list receives events only after BattleEventSystem.Update has run
        /// its queued registration.
        /// </summary>
        public List<BattleController> controllers = new List<BattleController>();
        /// <summary>
        /// Holds each role's roleIndex in acting order; ResetShotQueue fills it and GetShot drains
        /// it.
        /// </summary>
        public Queue<int> shotQueue = new Queue<int>();
        public bool hasInit = false;
        public bool hasOurCamp = false;
        public bool hasAnimyCamp = false;
        public bool hasOurCampInBattle = false;
        public bool hasAnimyCampInBattle = false;
        public bool hasOurCampReady = false;
        public bool hasAnimyCampReady = false;
        public bool hasBattleStart = false;
        public bool hasBattleOver = false;
        public bool replay = false;
        public bool isAutoBattle = false;
        /// <summary>
        /// GetBattleResult flags StepOverflow once this passes 1000.
        /// </summary>
        public int step;
        public int buffStep;
        /// <summary>
        /// Starts at 1 after Reset; in Arena, reaching 20 turns the result into a loss.
        /// </summary>
        public int round;
        /// <summary>
        /// Stamped on every OutAddRole and OutRemoveRole pushed here.
        /// </summary>
        public long timer;
        public Dictionary<int, BattleRoleDamageStats> StatsHpList = new Dictionary<int, BattleRoleDamageStats>();
        /// <summary>
        /// Returns every field to its pre-battle value. Roles becomes a fresh array of 18 null
        /// slots, which drops the old roles, and round restarts at 1.
        /// </summary>
        public void Reset()
        {
            HostDebuger.Log("BattleHost: Battle.Reset");
            this.battleType = BattleType.BattleType_None;
            this.roles = new Role[3 * 6];
            this.camps = new Camp[2];
            // Both camps are handed this same roles array together with their side index.
            this.camps[(int)Camps.our] = new Camp(this.roles, (int)Camps.our);
            this.camps[(int)Camps.animy] = new Camp(this.roles, (int)Camps.animy);
            this.controllers = new List<BattleController>();
            this.inputQueue = Singleton<BigSkillQueue>.me;
            this.shotQueue = new Queue<int>();
            this.hasInit = false;
            this.hasOurCamp = false;
            this.hasAnimyCamp = false;
            this.hasOurCampInBattle = false;
            this.hasAnimyCampInBattle = false;
            this.hasOurCampReady = false;
            this.hasAnimyCampReady = false;
            this.hasBattleStart = false;
            this.hasBattleOver = false;
            this.replay = false;
            this.isAutoBattle = false;
            this.step = 0;
            this.buffStep = 0;
            this.round = 1;
            this.timer = 0;
            this.StatsHpList.Clear();
        }
        /// <summary>
        /// Resets per-step state on every controller first and then on every occupied slot.
        /// </summary>
        public void ResetStep()
        {
            for (int i = 0; i < controllers.Count; i++)
            {
                controllers[i].ResetStep();
            }
            for (int j = 0; j < roles.Length; j++)
            {
                Role role = roles[j];
                if (role != null)
                {
                    role.ResetStep();
                }
            }
        }
        public void EndStep()
        {
        }
        /// <summary>
        /// Sets the battle type and the auto flag, then attaches the three base controllers. It
        /// does not touch roles, so InitRoles is a separate call.
        /// </summary>
        public void InitBattle(InputData inputData)
        {
            HostDebuger.Log("BattleHost: Battle.InitBattle");
            this.battleType = inputData.battleType;
            // The forced true is also written back into the caller's inputData, so anything that
            // reads that input later sees it.
            if (inputData.battleType == BattleType.BattleType_Arena)//竞技场永远自动战斗
                inputData.isAutoBattle = true;
            this.isAutoBattle = inputData.isAutoBattle;
            //添加基础控制器
            this.AttachController(new PursuitController());
            // This is the thread's singleton, so the same instance is attached in every battle;
            // the other two controllers are new each time.
            this.AttachController(Singleton<GodAnimalController>.me);
            this.AttachController(new BattleStatsController());
            //添加不同类型战斗的控制器
            this.InitSpecialController(inputData.battleType);
            this.hasInit = true;
        }
        public void StartBattle()
        {
            HostDebuger.Log("BattleHost: Battle.StartBattle");
            // hasBattleStart comes first: InitPassiveBuff gives passives only from the start on, so
            // every role present (animals too) gets them here once.
            this.hasBattleStart = true;
            this.ReleaseAllRolesPassiveSkill();
        }
        /// <summary>
        /// Clears buffs on each occupied slot before marking the battle over. GetBattleResult
        /// returns null until this has run.
        /// </summary>
        public void EndBattle()
        {
            HostDebuger.Log("BattleHost: Battle.EndBattle");
            foreach (var role in this.roles)
            {
                if (role != null)
                    role.ClearBuff();
            }
            this.hasBattleOver = true;
        }
        public void ReleaseAllRolesPassiveSkill()
        {
            HostDebuger.Log("BattleHost: Battle.ReleaseAllRolesPassiveSkill");
            this.InitBuffs();
        }
        /// <summary>
        /// The list is updated at once, but the event registration is only queued, so the
        /// controller gets no events until BattleEventSystem.Update runs.
        /// </summary>
        public void AttachController(BattleController controller)
        {
            this.controllers.Add(controller);
            Singleton<BattleEventSystem>.me.RegistReceiver(controller);
        }
        /// <summary>
        /// The controller leaves the list at once. Unregistration waits for
        /// BattleEventSystem.Update, so events fired before then still reach it.
        /// </summary>
        public void DetachController(BattleController controller)
        {
            this.controllers.Remove(controller);
            Singleton<BattleEventSystem>.me.UnRegistReceiver(controller);
        }
        public void ClearControllers()
        {
            // Iterates a copy because DetachController removes from this list, and changing a List
            // during foreach throws.
            foreach (BattleController controllers in this.controllers.ToArray())
            {
                this.DetachController(controllers);
            }
        }
        /// <summary>
        /// Overwrites the slot without emitting a removal. It pushes an OutAddRole carrying the
        /// current timer, the role's roleIndex and its data.
        /// </summary>
        public void AddRole(Stations station, Role role)
        {
            this.roles[(int)station] = role;
            Singleton<ResultQueue>.me.PushOutBase(new OutAddRole(Singleton<Battle>.me.timer, role.roleIndex, role.data));
        }
        public void RemoveRole(Stations station)
        {
            // An empty slot is left alone and emits no OutRemoveRole.
            if (this.roles[(int)station] != null)
            {
                this.roles[(int)station] = null;
                Singleton<ResultQueue>.me.PushOutBase(new OutRemoveRole(Singleton<Battle>.me.timer, (int)station));
            }
        }
        /// <summary>
        /// Lets each occupied slot handle its buffs for the step change. buffStep is incremented on
        /// every call, even when all slots are empty.
        /// </summary>
        public void ProcessBuff()
        {
            foreach (Role role in Singleton<Battle>.me.roles)
            {
                if (role != null)
                    role.OnStepChangeDealBuff();

            }
            Singleton<Battle>.me.buffStep++;
            HostDebuger.Log("ProcessBuff: buffStep:" + Singleton<Battle>.me.buffStep);
        }
        private void InitSpecialController(BattleType battleType)
        {
            if (battleType == BattleType.BattleType_KOF)
            {

            }
        }
        /// <summary>
        /// Init roles from inputdata.
        /// </summary>
        public void InitRoles(InputData inputData)
        {
            // Each key is a slot index cast to Stations and must be 0 to 17 for AddRole's array
            // index. A null value leaves its slot empty.
            foreach (var v in inputData.roles)
            {
                if (v.Value != null)
                {
                    this.AddRole((Stations)v.Key, new Role(v.Value, (Stations)v.Key));
                }
            }
        }
        /// <summary>
        /// init two camps
        /// </summary>
        public void InitCamps()
        {
            HostDebuger.Log("Initializing Battle Camps.");
        }
        /// <summary>
        /// init passive buffs
        /// </summary>
        public void InitBuffs()
        {
            // Covers all 18 slots: the roles in battle and the animals; roles without data get no
            // passive buffs, and a KOF role waiting its turn gets them when it comes in.
            for (int i = 0; i < (3 * 6); i++)
            {
                Role role = this.roles[i];
                // The role needs data and must be either in battle or an animal. InitPassiveBuff
                // checks data again and also requires hasBattleStart.
                if (role != null && role.data != null && (role.isInBattle || role.isAnimal))
                {
                    this.InitPassiveBuff(role);
                }
            }
            HostDebuger.Log("Initializing Battle Buffs.");
        }
        /// <summary>
        /// Does nothing before StartBattle sets hasBattleStart, so an early call is a no-op. After
        /// that it may add buff 103 and attaches the buffs named by skill3 and skill4.
        /// </summary>
        public void InitPassiveBuff(Role r)
        {
            if (r != null && r.data != null && this.hasBattleStart)
            {
                // The negated test adds buff 103 when the role is an animal, or when it is a boss
                // in a WorldBoss or Trian battle. A non-animal that is not a boss gets nothing
                // here.
                if (!(!r.isAnimal && (this.battleType != BattleType.BattleType_WorldBoss || !r.data.IsBoss) && (this.battleType != BattleType.BattleType_Trian || !r.data.IsBoss)))
                {
                    r.TryAddBuffById(103, 1);
                }
                //首轮技能附加buff
                if (r.skill3 != null)
                {
                    // A BuffId of 0 means the skill attaches no buff. An id missing from the table
                    // only logs a warning.
                    if (r.skill3.data.BuffId != 0)
                    {
                        BuffData attachBuffData = Table.GetBuffData(r.skill3.data.BuffId);
                        if (attachBuffData != null)
                        {
                            // The role is passed to BuffFactory.New and is also the TryAttach
                            // target, so the buff is applied to itself.
                            Buff buff = BuffFactory.New(attachBuffData, r, null, null);
                            buff.TryAttach(r);
                        }
                        else
                            HostDebuger.LogWarning("------- role's skill3 buff is not exist" + r.skill3.data.BuffId);
                    }
                }
                //大招附加buff
                if (r.skill4 != null)
                {
                    // Same steps as skill3, using the skill4 buff id.
                    if (r.skill4.data.BuffId != 0)
                    {
                        BuffData attachBuffData = Table.GetBuffData(r.skill4.data.BuffId);
                        if (attachBuffData != null)
                        {
                            Buff buff = BuffFactory.New(attachBuffData, r, null, null);
                            buff.TryAttach(r);
                        }
                        else
                            HostDebuger.LogWarning("------- role's skill4 buff is not exist" + r.skill4.data.BuffId);
                    }
                }
            }
        }
        /// <summary>
        /// Orders roles by Sp from highest to lowest; roles without data go last and are logged as
        /// an error, and equal Sp puts the lower roleIndex first. Example: Sp 120 at index 5
        /// against Sp 100 at index 1 gives -1, so index 5 acts first. Two roles at Sp 100 with
        /// indices 2 and 7 give -1, so index 2 acts first.
        /// </summary>
        public static int CompareRoleBySp(Role x, Role y)
        {
            if (x.data == null || y.data == null)
            {
                HostDebuger.LogError("CompareRoleBySp");
            }
            if (x.data == null && y.data == null) return 0;
            else if (x.data == null) return 1;
            else if (y.data == null) return -1;
            else
            {
                if (x.data.Sp < y.data.Sp) return 1;
                else if (x.data.Sp > y.data.Sp) return -1;
                else if (x.data.Sp == y.data.Sp)
                {
                    //速度一样 则序号低的优先
                    if (x.roleIndex < y.roleIndex) return -1;
                    else return 1;
                }
                //序号在前的速度高的优先
                if (x.roleIndex < y.roleIndex)
                    return 1;
                else if (x.roleIndex > y.roleIndex)
                    return -1;
                return 0;
            }
        }
        /// <summary>
        /// Visits only slots 0 to 7; the null-conditional call skips empty slots.
        /// </summary>
        public void ResetSkillQueue()
        {
            for (int i = 0; i < 8; i++)
            {
                var role = roles[i];
                role?.ResetBanch();
            }
        }
        /// <summary>
        /// Rebuilds the queue from scratch with every occupied slot, alive or not, sorted by
        /// CompareRoleBySp.
        /// </summary>
        public void ResetShotQueue()
        {
            this.shotQueue.Clear();
            //根据速度排序
            List<Role> rolesToSort = new List<Role>();
            for (int i = 0; i < (3 * 6); i++)
            {
                Role role = roles[i];
                if (role != null)
                    rolesToSort.Add(role);
            }
            rolesToSort.Sort(CompareRoleBySp);
            foreach (var role in rolesToSort)
            {
                this.shotQueue.Enqueue(role.roleIndex);
            }
        }
        /// <summary>
        /// A pending manual input is always taken before any automatic shot and keeps its own skill
        /// index. Otherwise the next automatic shot uses skill index 0. Null means both queues are
        /// empty.
        /// </summary>
        public ShotData GetShot()
        {
            if (inputQueue.Count != 0)
            {
                ShotData shotData = new ShotData();
                var inputData = inputQueue.Dequeue();
                shotData.roleidx = inputData.Roleidx;
                shotData.skillidx = inputData.Skillidx;
                shotData.isManual = true;
                HostDebuger.Log($"BattleHost Battle.GetShot:inputData.Roleidx({inputData.Roleidx}),Skillidx({inputData.Skillidx}),inputQueue.Count({inputQueue.Count})");
                return shotData;
            }
            else if (shotQueue.Count != 0)
            {
                ShotData result = new ShotData();
                result.roleidx = shotQueue.Dequeue();
                result.skillidx = 0;
                result.isManual = false;
                return result;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// add input
        /// </summary>
        public void EnqueueInputData(ManualInputData inputData)
        {
            if (!_ContainInputData(inputData.Roleidx))
            {
                inputQueue.Enqueue(inputData);
            }
            HostDebuger.Log($"BattleHost: Battle.EnqueueInputData:inputQueue.Count({inputQueue.Count})");
        }
        private bool _ContainInputData(int roleIndex)
        {
            return inputQueue._ContainInputData(roleIndex);
        }
        /// <summary>
        /// Scores slots 0 to 5. deadRolesCounter counts roles whose isAlive is true, and the star
        /// is 3 minus the remaining roles, clamped to 1 through 3, or 0 when that counter is 0.
        /// Example: five roles with three alive gives 3 - 2 = 1; all five alive gives 3; none alive
        /// gives 0.
        /// </summary>
        public int GetBattleStar()
        {
            int deadRolesCounter = 0;
            int roleCounter = 0;
            for (int i = 0; i < 6; i++)
            {
                var role = this.roles[i];
                if (role != null)
                {
                    roleCounter++;
                    if (role.isAlive) deadRolesCounter++;
                }
            }

            var defeatRolesCount = roleCounter - deadRolesCounter;
            int star = Mathf.Clamp(3 - defeatRolesCount, 1, 3);
            if (deadRolesCounter == 0) return 0;
            return star;
        }
        /// <summary>
        /// Logs and returns null unless hasBattleOver is set. Any nonzero star counts as a win. The
        /// result lists each occupied slot's data keyed by slot index, plus the per-role stats.
        /// </summary>
        public BattleResult GetBattleResult()
        {
            if (!this.hasBattleOver)
            {
                HostDebuger.LogError("BattleHost: Battle.GetBattleResult: !hasBattleOver");
                return null;
            }
            BattleResult battleResult = new BattleResult();
            battleResult.star = Singleton<Battle>.me.GetBattleStar();
            battleResult.winlose = battleResult.star == 0 ? false : true;

            battleResult.totalRounds = Singleton<Battle>.me.round;
            battleResult.totalSteps = Singleton<Battle>.me.step;
            battleResult.totalExecSteps = Singleton<ExecQueue>.me.counter;
            for (int i = 0; i < (3 * 6); i++)
            {
                Role role = Singleton<Battle>.me.roles[i];
                if (role != null)
                {
                    battleResult.roles.Add(i, role.data);
                }
            }
            //血量统计数据
            foreach (var item in Singleton<Battle>.me.StatsHpList)
            {
                battleResult.battlestats.StatsHpList.Add(item.Value);
            }
            // Past 10000 exec steps or 1000 battle steps, the result is still returned, flagged
            // StepOverflow.
            if (Singleton<ExecQueue>.me.counter > 10000 || Singleton<Battle>.me.step > 1000)
            {
                battleResult.errorCode = ErrorCode.StepOverflow;
            }
            //竞技场特殊处理
            if(battleType == BattleType.BattleType_Arena)
            {
                //到达20回合后视为失败
                if (Singleton<Battle>.me.round >= 20)
                {
                    // Only winlose is forced to false; the star count stays as scored.
                    battleResult.winlose = false;
                }
            }
            return battleResult;
        }
        /// <summary>
        /// True for Arena, both Escort types and KOF; every other type, None included, gives false.
        /// </summary>
        public bool IsPVPBattle()
        {
            if (battleType == BattleType.BattleType_Arena ||
                battleType == BattleType.BattleType_EscortLand ||
                battleType == BattleType.BattleType_EscortShip ||
                battleType == BattleType.BattleType_KOF)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
