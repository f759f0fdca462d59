/*
 * Turns the role it is attached to into a boss that runs a repeating round-start routine. It first
 * empties the other enemy stations (9 to 14) and fills a random subset with new summoned roles. It
 * then raises its own Mp and queues its big skill, and schedules the summons to enter the battle
 * after a fixed delay. A second counter pushes a danger warning to the result queue on its own
 * schedule, and onStep drains 1000 Mp on every step.
 */
using System;
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    class Buff_BossDaHuoQiu : Buff
    {
        public Buff_BossDaHuoQiu(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);

            // The warning counter starts at dangerFirst and is re-armed with dangerInterval after
            // each warning; field initializers run before this constructor body, so they already
            // hold 2 and 3 here.
            showDanger.Reset(dangerFirst);
            stepCounter.Reset(3);
        }

        private int dangerFirst = 2;
        private int dangerInterval = 3;
        private Counter showDanger = new Counter();
        private Counter stepCounter = new Counter();
        private long timeToBirth = 8000L;

        public override void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoundStart)
            {
                // The steps run in a fixed order: summons are placed in their stations first, then
                // the big skill is queued while they are still outside the battle, and
                // MakeLittleBallEnterScene is scheduled at the battle timer plus timeToBirth
                // (8000), so the summons only enter afterwards.
                if (stepCounter.Try())
                {
                    //1.释放小球技
                    ReleaseLittleBall();
                    //2.释放大火球
                    ReleaseDaHuoQiuSkill();
                    //3.创建小球,并结束技能
                    Singleton<ExecQueue>.me.Push(new ExecCustomOper(Singleton<Battle>.me.timer + timeToBirth, MakeLittleBallEnterScene));
                    stepCounter.Reset(3);
                }

                if (showDanger.Try())
                {
                    OutShowDanger outBase = new OutShowDanger();
                    outBase.roleIndex = suffer.roleIndex;
                    outBase.time = Singleton<Battle>.me.timer;
                    Singleton<ResultQueue>.me.PushOutBase(outBase);

                    showDanger.Reset(dangerInterval);
                }

            }
        }

        public override void onStep()
        {
            suffer.TryChangePropertity(RoleProperty.Mp, -1000L);
        }


        //召唤
        protected void ReleaseLittleBall()
        {
            int selfIndex = suffer.roleIndex;
            List<int> possibles = new List<int>() { 0, 1, 2, 3, 4, 5 };
            // possibles holds station offsets relative to 9, and removing selfIndex - 9 keeps the
            // boss's own slot out: a boss at station 11 removes offset 2 and leaves {0,1,3,4,5}. A
            // boss outside 9 to 14 matches nothing, and all six stay.
            possibles.Remove(selfIndex - 9);

            List<int> final = new List<int>();
            int times = 1 + (int)Singleton<RandomHelper>.me.GetRandomNum(4);
            for (int i = 0; i < times; ++i)
            {
                // Each chosen offset is removed from possibles, so picks are drawn without
                // replacement and no station is chosen twice.
                int index = (int)Singleton<RandomHelper>.me.GetRandomNum((ulong)possibles.Count);
                final.Add(possibles[index]);
                possibles.RemoveAt(index);
            }

            // Every non-boss enemy station is emptied, whether or not it will be refilled, so the
            // previous wave leaves the battle and AddRole always targets an empty station.
            for (int i = 0; i < 6; ++i)
            {
                if (selfIndex == 9 + i)
                    continue;
                Role r = Singleton<Battle>.me.roles[9 + i];
                if (r != null)
                    r.LeaveBattle();
                Singleton<Battle>.me.RemoveRole((Stations)(9 + i));
            }

            for (int i = 0; i < final.Count; ++i)
            {
                // New roles are built from the controller's input callRole data and added but not
                // entered; they enter later in MakeLittleBallEnterScene.
                Role r = new Role(Singleton<FlowCtrlSelector>.me.controller.inputData.callRole, (Stations)(9 + final[i]));
                Singleton<Battle>.me.AddRole((Stations)(9 + final[i]), r);
            }
            Singleton<Battle>.me.ResetShotQueue();

        }

        public void MakeLittleBallEnterScene()
        {
            for (int i = 0; i < 6; ++i)
            {
                Role r = Singleton<Battle>.me.roles[9 + i];
                // Any role in stations 9 to 14 other than the boss is entered and given buff 106
                // at this moment, including roles placed there by other code.
                if (r != null && r != suffer)
                {
                    r.EnterBattle();
                    r.TryAddBuffById(106, 1);//被冰冻状态
                }
            }
        }

        private void ReleaseDaHuoQiuSkill()
        {
            // Mp is raised by 100000 just before the manual input for the boss's
            // (int)Stations.PlayerIndex2 slot is enqueued; onStep then drains Mp again by 1000 per
            // step.
            suffer.ChangePropertity(RoleProperty.Mp, 100000L);
            Singleton<Battle>.me.EnqueueInputData(new ManualInputData(suffer.roleIndex, (int)Stations.PlayerIndex2));
        }
        

    }
}
