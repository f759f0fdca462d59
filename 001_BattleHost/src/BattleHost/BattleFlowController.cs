/*
 * Drives a battle one step per ProcessOneStep call, after InitBattle has stored the input, set
 * banch and initialised the Battle singleton. Each step opens a result step on ResultQueue, runs
 * pending debugger work, builds missing camps, then takes exactly one branch of an else-if chain
 * whose tests read flags and counters on the Battle singleton. The entry and passive phases set
 * the flag their branch tests, so the next call falls through to the following phase. Work queued
 * during the step runs in BattleEventSystem.Update and ExecQueue.Update before the result step
 * closes, unless the battle ended.
 */
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 战斗流程控制器的基类：每次 ProcessOneStep 推进战斗的一步（一个 Step）。
    /// 各阶段按顺序每步做一件：生成阵营、双方入场、释放被动、开战，然后检查结束、神兽进退、回合结束，否则出手。
    /// PVE、PVP 和各玩法的控制器重写其中的阶段。
    /// </summary>
    class BattleFlowController
    {
        /// <summary>
        /// Kept because the camps are built from it in ProcessOneStep, in a later call than
        /// InitBattle.
        /// </summary>
        public InputData inputData;

        /// <summary>
        /// 当前轮次（波次），从0开始
        /// </summary>
        public int banch = 0;

        public virtual void InitBattle(InputData inputData)
        {
            this.inputData = inputData;
            // Reset runs before banch is set, because Reset zeroes banch and would otherwise wipe
            // the start wave; subclass overrides of Reset also run here.
            Reset();
            // startbanch counts from 1 while banch counts from 0: startbanch 3 gives banch 2, and
            // 0 or a negative value gives 0.
            banch = inputData.startbanch > 0 ? inputData.startbanch - 1 : 0;
            Singleton<Battle>.me.InitBattle(inputData);
        }

        /// <summary>
        /// StartBattle runs the first step at once, so the camps exist when it reports who is in battle.
        /// </summary>
        public void ProcessFirstStep()
        {
            ProcessOneStep();
        }

        public virtual void Reset()
        {
            banch = 0;
        }

        /// <summary>
        /// 放上我方阵营（站位0-8）的角色；敌方由 GenerateAnimyCamp 放上。
        /// </summary>
        public virtual void InitRoles(InputData inputData)
        {
            // Only non-null entries keyed below MonsterIndex0 are placed, with the dictionary key
            // used directly as the station; enemy keys are left to GenerateAnimyCamp.
            foreach (KeyValuePair<int, RoleData> roleEntry in inputData.roles)
            {
                if (roleEntry.Value != null && roleEntry.Key < (int)Stations.MonsterIndex0)
                {
                    Singleton<Battle>.me.AddRole((Stations)roleEntry.Key, new Role(roleEntry.Value, (Stations)roleEntry.Key));
                }
            }
        }

        public virtual void ProcessOneStep()
        {
            HostDebuger.Log("BattleHost: BattleFlowController.ProcessOneStep");

            // Once the battle is over, every later call returns here without opening a result
            // step.
            if (Singleton<Battle>.me.hasBattleOver)
            {
                return;
            }

            // Resetting the Battle step state and opening a ResultQueue step first means that all
            // output until EndStep belongs to this step.
            Singleton<Battle>.me.ResetStep();
            Singleton<ResultQueue>.me.StartStep();

            // Debugger changes are applied before any phase test, so this step's decisions already
            // see them.
            if (HaveDebugerOper())
            {
                DealDebugerOper();
            }

            // If either camp is missing, both Generate methods run; each checks its own flag, so
            // an existing camp is not rebuilt.
            if (!Singleton<Battle>.me.hasOurCamp || !Singleton<Battle>.me.hasAnimyCamp)
            {
                GenerateOurCamp();
                GenerateAnimyCamp();
            }

            // On the first call the camps are built and our camp enters in the same step; the
            // enemy enters on the next call, then our passives, then enemy passives, then the
            // battle start.
            if (!Singleton<Battle>.me.hasOurCampInBattle)
            {
                OurCampEnterBattle();
            }
            else if (!Singleton<Battle>.me.hasAnimyCampInBattle)
            {
                AnimyCampEnterBattle();
            }
            else if (!Singleton<Battle>.me.hasOurCampReady)
            {
                ReleaseOurCampsPassive();
            }
            else if (!Singleton<Battle>.me.hasAnimyCampReady)
            {
                ReleasAnimyCampPassive();
            }
            else if (CanStartBattle())
            {
                ProcessBattleStart();
            }
            else if (CanBattleOver())
            {
                ProcessBattleOver();
            }
            else if (Singleton<GodAnimalController>.me.CanAnimalLeave())
            {
                Singleton<GodAnimalController>.me.ProcessAnimalLeave();
            }
            else if (CanRoundOver())
            {
                ProcessRoundOver();
            }
            else if (Singleton<GodAnimalController>.me.CanAnimalEnter())
            {
                Singleton<GodAnimalController>.me.ProcessAnimalEnter();
            }
            else
            {
                ProcessShot();
            }

            // Units pushed by the chosen phase (for example the ExecShot from ProcessShot) and
            // events posted in it are processed here in the same step; after ProcessBattleOver
            // they are not.
            if (!Singleton<Battle>.me.hasBattleOver)
            {
                Singleton<BattleEventSystem>.me.Update();
                Singleton<ExecQueue>.me.Update();
            }

            // EndStep runs even on the step that ended the battle, so the OutBattleResult pushed
            // by ProcessBattleOver goes out with that step.
            Singleton<ResultQueue>.me.EndStep();
        }

        /// <summary>
        /// 调试器的修改（BattleHostDebuger）排在执行队列的尾部，下一步开始时执行。
        /// </summary>
        public virtual bool HaveDebugerOper()
        {
            // Pending debugger work is detected only by a non-empty tailQueue.
            return Singleton<ExecQueue>.me.tailQueue.Count != 0;
        }

        public virtual void DealDebugerOper()
        {
            // Uses the same ExecQueue.Update that ends each step, so anything else already queued
            // runs at this point as well.
            Singleton<ExecQueue>.me.Update();
        }

        public virtual void GenerateOurCamp()
        {
            // The flag is set after InitRoles, so our roles are placed only once even if both
            // camps are rebuilt.
            if (!Singleton<Battle>.me.hasOurCamp)
            {
                InitRoles(inputData);
                Singleton<Battle>.me.hasOurCamp = true;
            }
        }

        /// <summary>
        /// 敌方角色在站位 9-17，直接放上（PVE 按波次重写）。
        /// </summary>
        public virtual void GenerateAnimyCamp()
        {
            if (!Singleton<Battle>.me.hasAnimyCamp)
            {
                foreach (KeyValuePair<int, RoleData> roleEntry in inputData.roles)
                {
                    // Stations already holding a role in Battle.roles are skipped, and keys at or
                    // above RoleCount are ignored.
                    if (roleEntry.Value != null && roleEntry.Key >= (int)Stations.MonsterIndex0 && roleEntry.Key < (int)Stations.RoleCount
                        && Singleton<Battle>.me.roles[roleEntry.Key] == null)
                    {
                        Singleton<Battle>.me.AddRole((Stations)roleEntry.Key, new Role(roleEntry.Value, (Stations)roleEntry.Key));
                    }
                }
                // The flag is set even when no enemy entry was placed.
                Singleton<Battle>.me.hasAnimyCamp = true;
            }
        }

        /// <summary>
        /// Does nothing here, and nothing in this class calls it.
        /// </summary>
        public virtual void DestroyAnimyCamp()
        {
        }

        /// <summary>
        /// 阵营的六个站位上场；神兽由 GodAnimalController 安排上场。
        /// </summary>
        void CampEnterBattle(Camp camp)
        {
            // Only camp indices 0-5 are considered; dead roles and roles already in battle are
            // skipped, so calling this again brings in only new arrivals.
            for (int i = 0; i < 6; i++)
            {
                Role role = camp.GetRoleByIndex(i);
                if (role != null && role.isAlive && !role.isInBattle)
                {
                    role.EnterBattle();
                }
            }
        }

        public virtual void OurCampEnterBattle()
        {
            CampEnterBattle(Singleton<Battle>.me.camps[(int)Camps.our]);
            // Set after the loop regardless of how many roles entered, which moves the next step
            // on to the enemy entry.
            Singleton<Battle>.me.hasOurCampInBattle = true;
        }

        public virtual void AnimyCampEnterBattle()
        {
            CampEnterBattle(Singleton<Battle>.me.camps[(int)Camps.animy]);
            Singleton<Battle>.me.hasAnimyCampInBattle = true;
        }

        /// <summary>
        /// 给阵营六个站位的角色添加触发型被动（后续波次；开战时 Battle.StartBattle 给在场的所有角色添加一次）
        /// </summary>
        void ReleaseCampPassive(Camp camp)
        {
            for (int i = 0; i < 6; i++)
            {
                Role role = camp.GetRoleByIndex(i);
                // Unlike entering, there is no alive check: every non-null role in the six slots
                // gets InitPassiveBuff.
                if (role != null)
                {
                    Singleton<Battle>.me.InitPassiveBuff(role);
                }
            }
        }

        public virtual void ReleaseOurCampsPassive()
        {
            ReleaseCampPassive(Singleton<Battle>.me.camps[(int)Camps.our]);
            Singleton<Battle>.me.hasOurCampReady = true;
        }

        public virtual void ReleasAnimyCampPassive()
        {
            ReleaseCampPassive(Singleton<Battle>.me.camps[(int)Camps.animy]);
            Singleton<Battle>.me.hasAnimyCampReady = true;
        }

        public virtual bool CanStartBattle()
        {
            return !Singleton<Battle>.me.hasBattleStart;
        }

        /// <summary>
        /// 开战：排好第一回合的出手顺序，第一回合开始。
        /// </summary>
        public virtual void ProcessBattleStart()
        {
            // StartBattle runs before ResetShotQueue, so the first shot queue is built from the
            // state StartBattle leaves. The RoundStart event is dispatched by the
            // BattleEventSystem.Update at the end of this same step.
            Singleton<Battle>.me.StartBattle();
            Singleton<Battle>.me.ResetShotQueue();
            new BattleEvent_RoundStart().post();
        }

        /// <summary>
        /// 一回合中每个角色按速度出手一次，出手队列空了回合就结束。
        /// </summary>
        public virtual bool CanRoundOver()
        {
            return Singleton<Battle>.me.shotQueue.Count == 0;
        }

        public virtual void ProcessRoundOver()
        {
            // The round is incremented before the queue is rebuilt, and the new number is written
            // with SwitchRound into this step's result data for the client.
            Singleton<Battle>.me.round++;
            Singleton<Battle>.me.ResetShotQueue();
            Singleton<ResultQueue>.me.curStepData.round = Singleton<Battle>.me.round;
            Singleton<ResultQueue>.me.curStepData.flowSwitchType = BattleFlowSwitchType.SwitchRound;
            new BattleEvent_RoundStart().post();
        }

        /// <summary>
        /// 一方全灭、回合数到上限，或步数、执行数超限（防止死循环）时战斗结束。
        /// </summary>
        public virtual bool CanBattleOver()
        {
            // The exec and step counters must exceed their limits, while the round only has to
            // reach its limit. Because this check comes before CanRoundOver, the step after the
            // ProcessRoundOver that makes round equal to MAX_ROUND_IN_BATTLE ends the battle
            // instead of starting that round's shots.
            if (Singleton<ExecQueue>.me.counter > BattleParameters.MAX_EXEC_COUNT)
                return true;

            if (Singleton<Battle>.me.step > BattleParameters.MAX_STEP_COUNT)
                return true;

            if (!Singleton<Battle>.me.camps[(int)Camps.our].HasAlived(false))
                return true;

            if (!Singleton<Battle>.me.camps[(int)Camps.animy].HasAlived(false))
                return true;

            if (Singleton<Battle>.me.round >= BattleParameters.MAX_ROUND_IN_BATTLE)
                return true;

            return false;
        }

        public virtual void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: BattleFlowController.ProcessBattleOver");

            // EndBattle is called before the result is read, and the OutBattleResult is pushed
            // into the current result step.
            Singleton<Battle>.me.EndBattle();

            OutBattleResult result = new OutBattleResult();
            result.result = GetBattleResult();
            Singleton<ResultQueue>.me.PushOutBase(result);
        }

        public virtual BattleResult GetBattleResult()
        {
            return Singleton<Battle>.me.GetBattleResult();
        }

        /// <summary>
        /// 出手：先把能放大招的角色排进手动队列，再取一个出手；自动出手之前Buff走一步。
        /// </summary>
        public virtual void ProcessShot()
        {
            // Our camp's big skills are queued automatically only in auto battle, while god-animal
            // and enemy big skills are queued on every shot step, all before GetShot is called.
            if (Singleton<Battle>.me.isAutoBattle)
                AutoReleaseCardSkill();
            Singleton<GodAnimalController>.me.AutoAnimalSkills();
            AutoReleaseMonsterSkill();

            ShotData shotData = Singleton<Battle>.me.GetShot();
            if (shotData != null)
            {
                // An automatic shot is preceded by a buff step and a manual one is not; when there
                // is no shot at all, a lone buff step is pushed so buffs still advance.
                if (!shotData.isManual)
                {
                    Singleton<ExecQueue>.me.Push(new ExecBuffStep(Singleton<Battle>.me.timer));
                }
                Singleton<ExecQueue>.me.Push(new ExecShot(Singleton<Battle>.me.timer, shotData));
            }
            else
            {
                Singleton<ExecQueue>.me.Push(new ExecBuffStep(Singleton<Battle>.me.timer));
            }
        }

        /// <summary>
        /// 手动召唤神兽：我方神兽在灵气足够时上场
        /// </summary>
        public virtual void ManualCallAnimal()
        {
            // Only sets a flag on GodAnimalController, which reads it there.
            Singleton<GodAnimalController>.me.manualCall = true;
        }

        /// <summary>
        /// 自动战斗：我方（站位0-5）能放大招的角色按速度排进大招队列
        /// </summary>
        public virtual void AutoReleaseCardSkill()
        {
            AutoReleaseBigSkill(Singleton<Battle>.me.camps[(int)Camps.our]);
        }

        /// <summary>
        /// 敌方（站位9-14）能放大招的角色按速度排进大招队列
        /// </summary>
        public virtual void AutoReleaseMonsterSkill()
        {
            AutoReleaseBigSkill(Singleton<Battle>.me.camps[(int)Camps.animy]);
        }

        /// <summary>
        /// Collects slots 0-5 of the camp that can use their big skill, sorts them with
        /// Battle.CompareRoleBySp, and enqueues one ManualInputData each with skill index 2, the
        /// index ExecShot maps to skill2.
        /// </summary>
        void AutoReleaseBigSkill(Camp camp)
        {
            List<Role> roles = new List<Role>();
            for (int i = 0; i < 6; i++)
            {
                Role role = camp.GetRoleByIndex(i);
                if (role != null && role.CanUseBigSkill())
                    roles.Add(role);
            }
            // The sort decides the order in which the inputs are enqueued.
            roles.Sort(Battle.CompareRoleBySp);
            foreach (Role role in roles)
            {
                Singleton<Battle>.me.EnqueueInputData(new ManualInputData(role.roleIndex, 2, true));
            }
        }
    }
}
