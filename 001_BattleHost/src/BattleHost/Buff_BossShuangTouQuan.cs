/*
 * Round-start counters give the boss a danger warning and a transformation that attaches buff 105
 * and raises Ap by 15% of base data.Ap.
 */
using BattleInterface;

namespace BattleHost
{
    class Buff_BossShuangTouQuan : Buff
    {
        public Buff_BossShuangTouQuan(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);

            showDanger.Reset(dangerfirst);
            stepCounter.Reset(6);

            BuffData bdata = Table.GetBuffData(105);
            buffKuangBao = BuffFactory.New(bdata, caster);
        }

        private int dangerfirst = 5;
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
                    // Unlike the danger counter, which is never re-armed here, stepCounter is
                    // re-armed with -1 after the transformation.
                    stepCounter.Reset(-1);
                }
            }
        }

        public override void onStep()
        {
        }

        private void ChangeToKuangBao()
        {
            buffKuangBao.TryAttach(suffer);
            // The buff is attached before Ap changes; integer maths gives Ap 2000 a gain of 2000 *
            // 1500 / 10000 = 300.
            suffer.ChangePropertity(RoleProperty.Ap, suffer.data.Ap * 1500L / 10000L);

        }

    }
}
