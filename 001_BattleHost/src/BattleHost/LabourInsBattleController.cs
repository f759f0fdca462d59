/*
 * Arena (竞技场) PVE controller whose Client and Server behave differently. On Client, auto decisions
 * run each shot, each manual shot is recorded into manuals with its step, and the step of camp 0's
 * animal entry is stored through delegateProcessAnimalEnter. On Server, InitBattle takes manuals
 * and callAnimalStep from the input data, and installs a camp 0 entry check that passes only at
 * callAnimalStep. ProcessShot then feeds each stored input back at its step. Its end rule adds a
 * six-round limit in the last banch.
 */
using System.Collections;
using System.Collections.Generic;

namespace BattleHost
{
    /// <summary>
    /// 竞技场战斗逻辑控制器
    /// </summary>
    class LabourInsBattleController : PveBattleController
    {
        /// <summary>
        /// Stored inputs, each with its step. Filled on Client, read on Server.
        /// </summary>
        public Queue<BattleInterface.ManualInputData> manuals = new Queue<BattleInterface.ManualInputData>();

        /// <summary>
        /// Step at which camp 0's animal enters. Taken from input on Server and recorded on entry
        /// on Client.
        /// </summary>
        public int callAnimalStep = 0;
        /// <summary>
        /// Both GodAnimalController hooks are installed before the base initialisation, and only
        /// for the matching host type.
        /// </summary>
        public override void InitBattle(BattleInterface.InputData inputData)
        {
            callAnimalStep = 0;

            if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Server)
            {
                manuals = inputData.manuals;
                callAnimalStep = inputData.callAnimalStep;
                Singleton<GodAnimalController>.me.delegateCanAnimal0Enter = new GodAnimalController.DelegateCanAnimal0Enter(CanAnimal0Enter);
            }
            else if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client)
            {
                Singleton<GodAnimalController>.me.delegateProcessAnimalEnter = new GodAnimalController.DelegateProcessAnimalEnter(ProcessAnimalEnter);
            }

            base.InitBattle(inputData);
        }

        public bool CanAnimal0Enter()
        {
            if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client)
            {
                HostDebuger.LogError("Error in LabourInsBattleController.CanAnimal0Enter(BattleHostImpl.me.initData.hostType == HostType.Client)");
            }

            // Same checks as the default camp 0 check, without the auto or manual gate, but the
            // current step must equal callAnimalStep.
            Role campAnimal = Battle.me.camps[0].GetCampAnimal();
            if (campAnimal != null 
                && campAnimal.data.Efb >= 6000 
                && campAnimal.isAlive 
                && campAnimal.data.Hp > 0 
                && Singleton<GodAnimalController>.me.hasInBattleAnimal0 == null
                && Battle.me.step == callAnimalStep)
            {
                return true;
            }
            return false;
        }

        public void ProcessAnimalEnter()
        {
            if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Server)
            {
                HostDebuger.LogError("Error in LabourInsBattleController.ProcessAnimalEnter(BattleHostImpl.me.initData.hostType == HostType.Server)");
            }

            // Only camp 0 entries record the step. Camp 1's animal still enters by the default
            // rule on both host types.
            Role animal = Singleton<GodAnimalController>.me.RealProcessAnimalEnter();
            if (animal.camp == Battle.me.camps[0])
            {
                callAnimalStep = Battle.me.step;
            }
        }

        public override void ManualCallAnimal()
        {
            // Sets manualCall, which the default camp 0 check reads. On Server that check is
            // replaced, so the flag has no effect there.
            Singleton<GodAnimalController>.me.manualCall = true;
        }

        /// <summary>
        /// The battle ends on the usual caps or when our camp has no living role. In the last banch
        /// it also ends when the enemy camp is wiped out, or when the round passes 6 while we still
        /// have a living role.
        /// </summary>
        public override bool CanBattleOver()
        {
            if (ExecQueue.me.counter > 10000)
                return true;

            if (Battle.me.step > 1000)
                return true;

            if (!Battle.me.camps[0].HasAlived(false))
                return true;

            if (IsLastBanch() && !Battle.me.camps[1].HasAlived(false))
                return true;

            if (IsLastBanch()&& Battle.me.round > 6 && Battle.me.camps[0].HasAlived(false))
                return true;

            return false;
        }

        private BattleInterface.ManualInputData curManual = null;

        public void ReleaseCardSkillByInputQueue()
        {
            if (manuals == null)
            {
                HostDebuger.LogError("Error in BattleHost: LabourInsBattleController.ReleaseCardSkillByInputQueue manuals == null");
                return;
            }

            // At most one stored input is held at a time and at most one is released per call. A
            // held input is released only when the step equals its Step exactly.
            if (curManual == null && manuals.Count != 0)
            {
                curManual = manuals.Dequeue();
            }

            if (curManual != null && Battle.me.step == curManual.Step)
            {
                HostDebuger.Log("BattleHost: LabourInsBattleController.ReleaseCardSkillByInputQueue(" + curManual.Step + ":" + Battle.me.step + ")");
                Battle.me.EnqueueInputData(curManual);
                curManual = null;
            }
        }

        public override void ProcessShot()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessShot");

            // Client makes auto decisions here; Server only replays stored inputs.
            if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client)
            {
                if (Battle.me.isAutoBattle)
                    AutoReleaseCardSkill();

                // 自己所有的神兽释放神兽大招和小招
                Singleton<GodAnimalController>.me.AutoAnimalSkills();

                // 自己对方放怪物技能
                AutoReleaseMonsterSkill();
            }
            else
            {
                // 从输入队列里面按顺序一个一个释放
                ReleaseCardSkillByInputQueue();
            }        

            // 从计时器里面取一个出手
            ShotData shotData = Battle.me.GetShot();
            // A non-manual shot first queues a buff step. On Client, a manual shot is also stored
            // in manuals with the current step. With no shot at all, only a buff step is queued.
            if (shotData != null)
            {
                if (!shotData.isManual)
                {
                    ExecQueue.me.Push(new ExecBuffStep(Battle.me.timer));
                }
                else
                {
                    if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client)
                    {
                        BattleInterface.ManualInputData inputData = new BattleInterface.ManualInputData();
                        inputData.Roleidx = shotData.roleidx;
                        inputData.Skillidx = shotData.skillidx;
                        inputData.Step = Battle.me.step;
                        manuals.Enqueue(inputData);
                    }
                }
                ExecQueue.me.Push(new ExecShot(Battle.me.timer, shotData));
            }
            else
            {
                ExecQueue.me.Push(new ExecBuffStep(Battle.me.timer));
            }
        }
    }
}
