/*
 * Drives a boss that, on each RoundStart, may show a danger warning, refresh the five other enemy
 * stations with new summons, and fire its first skill directly. After a summon wave it calls
 * InitCamps instead of resetting the shot queue. The skill is skipped while the boss's own camp
 * has exactly one living role.
 */
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    class Buff_BossJinMu : Buff, EventReceiver
    {
        /// <summary>
        /// 技能
        /// </summary>
        public Buff_BossJinMu(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);

            // Warnings start at 4 and repeat every 5, summons start at 1 and repeat every 5, and
            // the skill starts at 2 and repeats every 2.
            showDanger.Reset(dangerFirst);
            refreshMonsterCounter.Reset(1);
            fireBigCounter.Reset(2);
        }

        private int dangerFirst = 4;
        private int dangerInvertal = 5;

        private Counter showDanger = new Counter();
        private Counter refreshMonsterCounter = new Counter();
        private Counter fireBigCounter = new Counter();//释放技能间隔

        List<Role> list_SangShi = new List<Role>();


 
        public override void onEvent(BattleEvent evt)
        {

            if (evt.eventType == BattleEventType.RoundStart)
            {
                if (showDanger.Try())
                {
                    OutShowDanger outBase = new OutShowDanger();
                    outBase.roleIndex = suffer.roleIndex;
                    outBase.time = Singleton<Battle>.me.timer;
                    Singleton<ResultQueue>.me.PushOutBase(outBase);
                    
                    showDanger.Reset(dangerInvertal);
                }

                //检测是否刷新敌人
                if (refreshMonsterCounter.Try())
                {
                    Apply_SangShi();
                    refreshMonsterCounter.Reset(5);
                }
                //执行技能
                if (fireBigCounter.Try())
                {
                    ReleaseBugSkill();
                    fireBigCounter.Reset(2);
                }

            }
        }

        public override void onStep()
        {
        }

        private void ReleaseBugSkill()
        {
            // A count of 1 in the boss's own camp means only one role there is alive, and skill1
            // is then not fired.
            if(suffer.camp.AliveCount()!=1)
            {
                suffer.skill1.fire(null, true);
            }
            
        }


        private void Apply_SangShi()
        {
            // The list is emptied each wave; the previous summons are taken out of the battle
            // below, through their stations.
            list_SangShi.Clear();

            int selfIndex = suffer.roleIndex;
            for (int i = 0; i < 6; ++i)
            {
                if (selfIndex == 9 + i)
                    continue;

                Role old = Singleton<Battle>.me.roles[9 + i];
                if (old != null)
                    old.LeaveBattle();
                Singleton<Battle>.me.RemoveRole((Stations)(9 + i));
                Role r = new Role(Singleton<FlowCtrlSelector>.me.controller.inputData.callRole, (Stations)(9 + i));
                Singleton<Battle>.me.AddRole((Stations)(9 + i), r);
                r.EnterBattle();
                list_SangShi.Add(r);
            }
            // InitCamps is called once, after all stations are refilled.
            Singleton<Battle>.me.InitCamps();
        }

        private void PlayBirthAni(Role r)
        {

        }
    }
}
