/*
 * Drives a boss that refills every other enemy station (9 to 14) with new summons on a round-start
 * schedule. On a separate step-based schedule it sacrifices those summons to queue its own big
 * skill. Apply_BianFu records each summon in LitleMonsters. ReaseBigSkill later walks that list,
 * kills the living summons with a sacrifice output and removes all of them from the battle. If at
 * least one summon was alive, it raises Mp and enqueues the big skill input. Danger warnings and
 * sacrifices are polled in onStep, while summoning is polled on RoundStart.
 */
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    class Buff_BossDeGuLa : Buff
    {
        /// <summary>
        /// 技能
        /// </summary>
        public Buff_BossDeGuLa(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);

            // The danger counter starts at 18 * dangerFirst (18) and is re-armed with 18 *
            // dangerInterval (36), and the skill counter uses 36. Both are polled in onStep rather
            // than on RoundStart.
            showDanger.Reset(18 * dangerFirst);
            stepCounter.Reset(1);
            skillCounter.Reset(36);
        }

        private int dangerFirst = 1;
        private int dangerInterval = 2;
        private Counter showDanger = new Counter();
        private Counter stepCounter = new Counter();
        private Counter skillCounter = new Counter();

        public override void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoundStart)
            {
                // stepCounter starts at 1 and is re-armed with 3 after each summon wave.
                if (stepCounter.Try())
                {
                    //1.boss变身
                    Apply_BianFu();
                    stepCounter.Reset(3);
                }
            }
        }

        public override void onStep()
        {
            if (showDanger.Try())
            {
                OutShowDanger outBase = new OutShowDanger();
                outBase.roleIndex = suffer.roleIndex;
                outBase.time = Singleton<Battle>.me.timer;
                Singleton<ResultQueue>.me.PushOutBase(outBase);

                showDanger.Reset(18 * dangerInterval);
            }

            if (skillCounter.Try())
            {
                ReaseBigSkill();
                skillCounter.Reset(36);
            }
        }

        private void ReaseBigSkill()
        {
            for (int i = 0; i < LitleMonsters.Count; ++i)
            {
                Role next = LitleMonsters[i];
                // Only living summons add to xianjiMonsterCount, post the call-monster event and
                // get an OutSacrifice; their Hp is lowered by their full data.Hp before Death is
                // called.
                if (next.isAlive)
                {
                    xianjiMonsterCount++;                   
                    //祭祀
                    new BattleEvent_CallMonster(suffer).post();

                    OutSacrifice outSac = new OutSacrifice();
                    outSac.roleIndex = next.roleIndex;
                    outSac.time = Singleton<Battle>.me.timer;
                    Singleton<ResultQueue>.me.PushOutBase(outSac);

                    next.ChangePropertity(RoleProperty.Hp, -next.data.Hp);
                    next.Death();
                    
                }
                // Dead and living summons alike leave the battle, and their stations are emptied.
                next.LeaveBattle();
                Singleton<Battle>.me.RemoveRole((Stations)LitleMonsters[i].roleIndex);
            }

            // If no summon was alive, the big skill is not queued; the tally is zeroed afterwards
            // so the next sacrifice counts from zero.
            if (xianjiMonsterCount != 0)
            {
                suffer.ChangePropertity(RoleProperty.Mp, 100000L);
                Singleton<Battle>.me.EnqueueInputData(new ManualInputData(suffer.roleIndex, (int)Stations.PlayerIndex2));
                xianjiMonsterCount = 0;
            }

            // Clearing the list keeps a later call from acting on roles that were already removed.
            LitleMonsters.Clear();
        }

        /// <summary>
        /// Filled by Apply_BianFu and consumed by ReaseBigSkill. It can hold summons that died in
        /// combat in between, which is why isAlive is checked.
        /// </summary>
        List<Role> LitleMonsters = new List<Role>();
        //变身
        private void Apply_BianFu()
        {
            // Summons from an earlier wave are dropped from the list here; they still leave the
            // battle below, because their stations are emptied.
            LitleMonsters.Clear();
            int selfIndex = suffer.roleIndex;

            for (int i = 0; i < 6; ++i)
            {
                if (selfIndex == 9 + i)
                    continue;
                RoleData data = Singleton<FlowCtrlSelector>.me.controller.inputData.callRole;
                Role r = new Role(data, (Stations)(9 + i));

                // Any current occupant leaves the battle and is removed before the new role is
                // added to the station.
                Role old = Singleton<Battle>.me.roles[9 + i];
                if(old!=null)
                    old.LeaveBattle();
                Singleton<Battle>.me.RemoveRole((Stations)(9 + i));

                Singleton<Battle>.me.AddRole((Stations)(9 + i), r);
                r.EnterBattle();
                LitleMonsters.Add(r);
            }

            Singleton<Battle>.me.ResetShotQueue();
        }

        /// <summary>
        /// A per-call tally used only inside ReaseBigSkill.
        /// </summary>
        int xianjiMonsterCount = 0;
    }
}
