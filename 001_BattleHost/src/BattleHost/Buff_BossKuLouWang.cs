/*
 * Each time its round-start counter fires, the boss refills the other five enemy stations (9 to
 * 14) with new summons and then fires its second skill directly.
 */
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 枯楼王
    /// </summary>
    class Buff_BossKuLouWang : Buff
    {
        /// <summary>
        /// 技能
        /// </summary>
        public Buff_BossKuLouWang(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);
            stepCounter.Reset(3);
        }

        private Counter stepCounter = new Counter();
        List<Role> list_SangShi = new List<Role>();

        public override void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoundStart)
            {
                if (stepCounter.Try())
                {
                    // The counter is re-armed with 3 before the summon and skill calls run.
                    stepCounter.Reset(3);
                    //1.boss变小怪
                    ApplyLittleMonster();
                    //2.boss技能
                    ReleaseBigSkill();
                }  
            }
        }

        public override void onStep()
        {

        }

        private void ApplyLittleMonster()
        {
            list_SangShi.Clear();

            int selfIndex = suffer.roleIndex;
            for (int i = 0; i < 6; ++i)
            {
                if (selfIndex == 9 + i)
                    continue;

                // Existing occupants leave the battle and are removed before the new role takes
                // the station.
                Role old = Singleton<Battle>.me.roles[9 + i];
                if (old != null)
                    old.LeaveBattle();
                Singleton<Battle>.me.RemoveRole((Stations)(9 + i));
                Role r = new Role(Singleton<FlowCtrlSelector>.me.controller.inputData.callRole, (Stations)(9 + i));
                Singleton<Battle>.me.AddRole((Stations)(9 + i), r);
                r.EnterBattle();
                list_SangShi.Add(r);
            }
            // Camps are rebuilt once after every station is refilled, before skill2 fires in
            // onEvent.
            Singleton<Battle>.me.InitCamps();
        }

        private void ReleaseBigSkill()
        {
            suffer.skill2.fire(null, true);
        }

        private void PlayBirthAni(Role r)
        {

        }
    }
}
