/*
 * Controls a battle by wiring the god-animal controller by host type at start and queuing each
 * shot's actions. It ends the battle on the same limits as TrianBattleController. A battle that
 * reaches round 10 with camp 1 alive becomes a loss.
 */
namespace BattleHost
{
    class WorldBossBattleController : PveCheckBattleController
    {
        public override void InitBattle(BattleInterface.InputData inputData)
        {
            this.inputData = inputData;

            Battle.me.InitBattle(inputData);

            callAnimalStep = 0;

            // A server running an automatic battle and any client both use ProcessAnimalEnter. A
            // server running a manual battle takes manuals and callAnimalStep from the input and
            // uses CanAnimal0Enter instead.
            if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Server)
            {
                if (Battle.me.isAutoBattle)
                {
                    GodAnimalController.me.delegateProcessAnimalEnter = ProcessAnimalEnter;
                }
                else
                {
                    manuals = inputData.manuals;
                    callAnimalStep = inputData.callAnimalStep;
                    GodAnimalController.me.delegateCanAnimal0Enter = CanAnimal0Enter;
                }

            }
            else if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client)
            {
                GodAnimalController.me.delegateProcessAnimalEnter = ProcessAnimalEnter;
            }
        }

        public override bool CanBattleOver()
        {
            if (ExecQueue.me.counter > 10000)
                return true;

            if (Battle.me.step > 1000)
                return true;

            if (!Battle.me.camps[0].HasAlived(false))
                return true;

            if (this.IsLastBanch() && !Battle.me.camps[1].HasAlived(false))
                return true;

            if (this.IsLastBanch() && Battle.me.round > 10 && Battle.me.camps[0].HasAlived(false))
                return true;

            return false;
        }

        public override void ProcessShot()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessShot");

            // A client releases card skills only in automatic battles but always releases animal
            // and monster skills. A server does all three in automatic battles and otherwise
            // releases skills from the input queue.
            if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client)
            {
                if(Battle.me.isAutoBattle)
                    AutoReleaseCardSkill();

                //释放神兽技能
                GodAnimalController.me.AutoAnimalSkills();

                AutoReleaseMonsterSkill();
            }
            else if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Server)
            {
                if (Battle.me.isAutoBattle)
                {
                    AutoReleaseCardSkill();

                    GodAnimalController.me.AutoAnimalSkills();
                    AutoReleaseMonsterSkill();
                }
                else
                {
                    //释放输入队列中的技能
                    ReleaseCardSkillByInputQueue();
                }
            }

            ShotData shotData = Battle.me.GetShot();
            if (shotData != null)
            {
                if (shotData.isManual == false)
                {
                    // The buff step and the shot both use the current clock, and equal times keep
                    // push order, so the buff step runs before the shot.
                    ExecQueue.me.Push(new ExecBuffStep(Battle.me.timer));
                }
                else
                {
                    // Records a manual shot with its role, skill and current step into manuals
                    // whenever the host is a client.
                    if (BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client || BattleHostImpl.me.initData.hostType == BattleInterface.HostType.Client
                        && Battle.me.isAutoBattle)
                    {
                        BattleInterface.ManualInputData manualData = new BattleInterface.ManualInputData();
                        manualData.Roleidx = shotData.roleidx;
                        manualData.Skillidx = shotData.skillidx;
                        manualData.Step = Battle.me.step;
                        this.manuals.Enqueue(manualData);
                    }
                }

                ExecQueue.me.Push(new ExecShot(Battle.me.timer, shotData));
            }
            else
            {
                // Without a shot, only the buff step is queued.
                ExecQueue.me.Push(new ExecBuffStep(Battle.me.timer));
            }
        }

        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessBattleOver");

            Battle.me.EndBattle();

            // From round 10 on, every living role in slots 0 to 5 is killed before the result is
            // built.
            if (Battle.me.round >= 10)
            {
                for (int i = 0; i < 6; ++i)
                {
                    Role role = Battle.me.roles[i];
                    if (role != null && role.isAlive)
                    {
                        role.Death();
                    }
                }
            }

            BattleInterface.OutBattleResult outBattleResult = new BattleInterface.OutBattleResult();

            outBattleResult.result = this.GetBattleResult();
            ResultQueue.me.PushOutBase(outBattleResult);
        }

        public override BattleInterface.BattleResult GetBattleResult()
        {
            // Built from Battle directly rather than from the base controller. Reaching round 10
            // with camp 1 alive forces a loss with 0 stars.
            BattleInterface.BattleResult battleResult = Battle.me.GetBattleResult();
            if (Battle.me.round >= 10 && Battle.me.camps[1].HasAlived(false))
            {
                battleResult.winlose = false;
                battleResult.star = 0;
            }

            return battleResult;
        }
    }

}
