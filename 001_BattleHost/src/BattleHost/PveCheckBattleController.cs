/*
 * Adds record-and-replay of manual inputs to the PVE flow. On a local client, manual shots and the
 * step at which camp 0's god animal entered are recorded into manuals and callAnimalStep. On a
 * server or a local check run, these values are taken from inputData and replayed at the same step
 * numbers. InitBattle sets the GodAnimalController delegate for each mode before the base
 * initialisation.
 */
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    class PveCheckBattleController : PveBattleController
    {
        /// <summary>
        /// On the client this collects records as they happen. In check mode it is replaced by
        /// inputData.manuals and used up in order.
        /// </summary>
        public Queue<ManualInputData> manuals = new Queue<ManualInputData>();
        /// <summary>
        /// Holds the dequeued record across steps until the battle step equals its Step.
        /// </summary>
        ManualInputData curManual = null;

        public int callAnimalStep = 0;
        /// <summary>
        /// inputData is assigned first because both mode checks read bIsPVELocalCheck.
        /// callAnimalStep starts at 0 in every mode.
        /// </summary>
        public override void InitBattle(InputData inputData)
        {
            this.inputData = inputData;

            callAnimalStep = 0;
            if (IsSeverORClientCheck())
            {
                manuals = inputData.manuals;

                callAnimalStep = inputData.callAnimalStep;

                Singleton<GodAnimalController>.me.delegateCanAnimal0Enter = CanAnimal0Enter;
            }
            else if (IsClientLocal())
            {
                Singleton<GodAnimalController>.me.delegateProcessAnimalEnter = ProcessAnimalEnter;
            }

            base.InitBattle(inputData);
        }

        /// <summary>
        /// This is true only on the exact recorded step, and only if camp 0's animal has Efb of at
        /// least 6000, is alive, has Hp above 0, and no animal0 is already in battle. With a
        /// recorded step of 57, entry can happen at step 57 only.
        /// </summary>
        public bool CanAnimal0Enter()
        {
            if (IsClientLocal())
            {
                HostDebuger.LogError("Error PveCheckBattleController.CanAnimal0Enter(BattleHostImpl.me.initData.hostType == HostType.Client)");
            }

            var animal = Singleton<Battle>.me.camps[0].GetCampAnimal();

            if (animal != null && animal.data.Efb >= 6000 && animal.isAlive && animal.data.Hp > 0 && Singleton<GodAnimalController>.me.hasInBattleAnimal0 == null
                && Singleton<Battle>.me.step == callAnimalStep)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The step is recorded only when the animal that entered belongs to camp 0.
        /// </summary>
        public void ProcessAnimalEnter()
        {
            if (IsSeverORClientCheck())
            {
                HostDebuger.LogError("Error PveCheckBattleController.ProcessAnimalEnter(BattleHostImpl.me.initData.hostType == HostType.Server)");
            }

            var animal0 = Singleton<GodAnimalController>.me.RealProcessAnimalEnter();
            if (animal0.camp == Singleton<Battle>.me.camps[0])
            {
                callAnimalStep = Singleton<Battle>.me.step;
            }
        }

        /// <summary>
        /// The client runs the auto skill logic and records its own manual shots. Server and check
        /// runs skip the auto logic and only replay the recorded inputs.
        /// </summary>
        public override void ProcessShot()
        {
            HostDebuger.Log("BattleHost: PveCheckBattleController.ProcessShot");
            if (IsClientLocal())
            {
                if (Singleton<Battle>.me.isAutoBattle)
                    AutoReleaseCardSkill();
                Singleton<GodAnimalController>.me.AutoAnimalSkills();
                AutoReleaseMonsterSkill();
            }
            else
            {
                ReleaseCardSkillByInputQueue();
            }

            ShotData shotData = Singleton<Battle>.me.GetShot();
            if (shotData != null)
            {
                if (!shotData.isManual)
                {
                    Singleton<ExecQueue>.me.Push(new ExecBuffStep(Singleton<Battle>.me.timer));
                }
                else
                {
                    if (IsClientLocal())
                    {
                        ManualInputData manual = new ManualInputData();
                        manual.Roleidx = shotData.roleidx;
                        manual.Skillidx = shotData.skillidx;
                        manual.Step = Singleton<Battle>.me.step;

                        manuals.Enqueue(manual);
                    }
                }
                Singleton<ExecQueue>.me.Push(new ExecShot(Singleton<Battle>.me.timer, shotData));
            }
            else
            {
                Singleton<ExecQueue>.me.Push(new ExecBuffStep(Singleton<Battle>.me.timer));
            }
        }

        #region Client&Server
        /// <summary>
        /// Records have to be in ascending step order. Only the head record is held, and it is
        /// released only when the battle step equals its Step.
        /// </summary>
        public void ReleaseCardSkillByInputQueue()
        {
            if (manuals == null)
            {
                HostDebuger.LogError("Error in BattleHost: PveCheckBattleController.ReleaseCardSkillByInputQueue manuals == null");
                return;
            }

            if (curManual == null && manuals.Count > 0)
                curManual = manuals.Dequeue();

            if (curManual != null && Singleton<Battle>.me.step == curManual.Step)
            {
                HostDebuger.Log("BattleHost: PveCheckBattleController.ReleaseCardSkillByInputQueue(" + curManual.Step + ":" + Singleton<Battle>.me.step + ")");
                Singleton<Battle>.me.EnqueueInputData(curManual);
                curManual = null;
            }
        }

        /// <summary>
        /// A Client host without the local-check flag counts as local. A Client host with the flag
        /// counts as a check run instead.
        /// </summary>
        bool IsClientLocal()
        {
            if (Singleton<BattleHostImpl>.me.initData.hostType == HostType.Client && !inputData.bIsPVELocalCheck)
            {
                return true;
            }
            return false;
        }

        bool IsSeverORClientCheck()
        {
            if (Singleton<BattleHostImpl>.me.initData.hostType == HostType.Server || inputData.bIsPVELocalCheck)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Client
        /// <summary>
        /// This calls Battle's GetBattleResult directly instead of base.GetBattleResult, and then
        /// applies the same round-20 loss override.
        /// </summary>
        public override BattleResult GetBattleResult()
        {
            HostDebuger.Log("BattleHost: PveCheckBattleController.GetBattleResult:");

            var result = Singleton<Battle>.me.GetBattleResult();

            if (Singleton<Battle>.me.round >= 20 && Singleton<Battle>.me.camps[1].HasAlived(false))
            {
                result.winlose = false;
                result.star = 0;
            }

            return result;
        }

        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessBattleOver");

            Singleton<Battle>.me.EndBattle();

            OutBattleResult result = new OutBattleResult();
            result.result = GetBattleResult();
            Singleton<ResultQueue>.me.PushOutBase(result);
        }
        #endregion
    }
}
