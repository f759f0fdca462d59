/*
 * Makes a boss that, on round-start counters, replaces its fellow enemy stations with new summons,
 * shows danger warnings and fires its second skill directly. buffWudi is built from buff data 110
 * in the constructor but not attached there. It is attached when a summon wave is created and the
 * boss lacks it, and removed after a death leaves camp 1 with exactly one living role. Within one
 * RoundStart the order is summon, warning, then skill.
 */
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    class Buff_BossGangGui : Buff
    {
        public Buff_BossGangGui(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);

            showDanger.Reset(dangerFirst);
            stepCounter.Reset(1);
            fireBigCounter.Reset(2);

            BuffData bdata = Table.GetBuffData(110);
            // This one buff object is reused, attached and removed repeatedly instead of being
            // rebuilt.
            buffWudi = BuffFactory.New(bdata, caster);
        }


        private int dangerFirst = 3;
        private int dangerInterval = 4;
        Buff buffWudi;

        private Counter showDanger = new Counter();
        private Counter stepCounter = new Counter();
        private Counter fireBigCounter = new Counter();//释放技能间隔

        List<Role> callMonsters = new List<Role>();

        public override void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoundStart)
            {
                // stepCounter starts at 1 and is re-armed with 4; fireBigCounter starts at 2 and
                // is re-armed with 2.
                if (stepCounter.Try())
                {
                    //1.boss变身
                    Apply_BalckSaber1();
                    stepCounter.Reset(4);
                }
                if (showDanger.Try())
                {
                    OutShowDanger outBase = new OutShowDanger();
                    outBase.roleIndex = suffer.roleIndex;
                    outBase.time = Singleton<Battle>.me.timer;
                    Singleton<ResultQueue>.me.PushOutBase(outBase);

                    showDanger.Reset(dangerInterval);
                }

                //3.释放技能
                if (fireBigCounter.Try())
                {
                    ReleaseBalckSaberSkill();
                    fireBigCounter.Reset(2);
                }
            }

            if (evt.eventType == BattleEventType.RoleDeath)
            {
                // This check runs on every RoleDeath event, and the removal passes true to
                // RemoveBuff.
                if(Singleton<Battle>.me.camps[1].AliveCount()==1)
                {
                    suffer.RemoveBuff(buffWudi, true);
                }
            }
        }

        public override void onStep()
        {
        }

        private void ReleaseBalckSaberSkill()
        {
            // skill2 is fired directly with null and true, with no Mp top-up or queued input.
            suffer.skill2.fire(null, true);
        }

        //变身 
        private void Apply_BalckSaber1()
        {
            callMonsters.Clear();
            int selfIndex = suffer.roleIndex;
            for (int i = 0; i < 6; ++i)
            {
                if (selfIndex == 9 + i)
                    continue;
                Role old = Singleton<Battle>.me.roles[9 + i];
                if (old != null)
                {
                    old.LeaveBattle();
                }
                
                Singleton<Battle>.me.RemoveRole((Stations)(9 + i));

                Role r = new Role(Singleton<FlowCtrlSelector>.me.controller.inputData.callRole, (Stations)(9 + i));
                Singleton<Battle>.me.AddRole((Stations)(9 + i), r);
                r.EnterBattle();
            }

            // FindBuffIndex returns -1 when the instance is not on the boss, so the check keeps
            // the same buff from being attached twice when it survived since the last wave.
            if (-1 == suffer.FindBuffIndex(buffWudi))
            {
                buffWudi.TryAttach(suffer);
            }

            Singleton<Battle>.me.ResetShotQueue();
        }
    }
}
