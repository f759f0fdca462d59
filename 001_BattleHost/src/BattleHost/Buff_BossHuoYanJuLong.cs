/*
 * Gives a boss a danger warning and a transformation driven by round-start counters. When its
 * countdown fires, the boss gains Ap, has its big skill replaced by a variant, switches its model
 * script and gets buff 105 attached. Neither counter is re-armed in this class.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 火煌剧龙
    /// 
    /// 当成为boss后，立即获得技能
    /// </summary>
    class Buff_BossHuoYanJuLong : Buff
    {
        public Buff_BossHuoYanJuLong(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);

            showDanger.Reset(dangerFirst);
            stepCounter.Reset(6);

            BuffData bdata = Table.GetBuffData(105);
            buffKuangBao = BuffFactory.New(bdata, caster);
        }

        private int dangerFirst = 5;
        Buff buffKuangBao;
        private Counter showDanger = new Counter();
        private Counter stepCounter = new Counter();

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
                }
                //变身噢
                if (stepCounter.Try())
                {
                    ChangeToKuangBao();
                }
            }
        }

        public override void onStep()
        {
        }

        private void ChangeToKuangBao()
        {
            // Adds 15% of base data.Ap using integer maths: Ap 2000 adds 2000 * 1500 / 10000 =
            // 300, while Ap 66 adds only 9 because the remainder is dropped.
            suffer.ChangePropertity(RoleProperty.Ap, suffer.data.Ap * 1500L / 10000L);

            InsteadBigSkill();
            ChangeRoleModel();
            buffKuangBao.TryAttach(suffer);
        }

        private void ChangeRoleModel()
        {
            suffer.SwitchScirpt(1);
        }

        private void InsteadBigSkill()
        {
            // The replacement skill id is the original Skill2 plus 3000 (120 becomes 3120). It is
            // built for the (int)Stations.PlayerIndex2 slot and installed there.
            int oldindex = suffer.data.Skill2;
            SkillData data = Table.GetSkillData(oldindex + 3000);
            Skill s = new Skill(data, suffer, (int)Stations.PlayerIndex2);
            suffer.ChangeSkill((int)Stations.PlayerIndex2, s);
        }

    }
}
