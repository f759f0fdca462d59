/*
 * Sets up a boss that gets buff 108 attached immediately. On one round-start countdown it
 * transforms: it gains buff 109 and 15% more Ap, and its big skill becomes the Skill2 id plus
 * 3000. On a second countdown it strips buffs from the living roles in stations 0 to 5 and
 * switches to a final skill (Skill2 plus 4000), which it queues at once. Both counters are checked
 * every round start, transformation first, and neither is re-armed.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 远征龙
    /// 天秤
    /// 当成为boss后，立即获得免控
    /// </summary>
    class Buff_BossYuanZhengLong : Buff
    {
        /// <summary>
        /// 技能
        /// </summary>
        public Buff_BossYuanZhengLong(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            // Unlike the other boss buffs, this one does not add buff 103.
            caster.isSpecialBoss = true;
            stepCounter.Reset(5);
            stepEndSkill.Reset(20);

            BuffData bdata = Table.GetBuffData(109);
            buffKuangBao = BuffFactory.New(bdata, caster);

            BuffData bdata1 = Table.GetBuffData(108);
            buffMianKong = BuffFactory.New(bdata1, caster);
            buffMianKong.TryAttach(caster);
        }

        private int dangerfirst = 4;
        Buff buffKuangBao;
        Buff buffMianKong;
        private Counter stepEndSkill = new Counter(); //最终技能时间倒数计时
        private Counter stepCounter = new Counter();//转换技能回数

        public override void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoundStart)
            {
                //变身噢
                if (stepCounter.Try())
                {
                    ChangeToKuangBao();
                }

                //变最终技噢
                if (stepEndSkill.Try())
                {
                    ChangeToEndSkill();
                }
            }
        }

        private void ChangeToEndSkill()
        {
            for (int index = 0; index < 6; index++)
            {
                if (Singleton<Battle>.me.roles[index] != null && Singleton<Battle>.me.roles[index].isAlive)
                {
                    // Buffs are walked backwards so that RemoveBuff can drop entries without
                    // shifting ones not yet visited. Null entries are skipped, every buff not of
                    // type BianShenQiShi is removed, and data.Dtp is then zeroed for each living
                    // role.
                    for (int i = Singleton<Battle>.me.roles[index].buffs.Count - 1; i >= 0; --i)
                    {
                        Buff b = Singleton<Battle>.me.roles[index].buffs[i];
                        if (b != null)
                        {
                            if (b.type != BuffStatusType.BianShenQiShi)
                            {
                                Singleton<Battle>.me.roles[index].RemoveBuff(b, false);
                            }
                        }
                    }
                    Singleton<Battle>.me.roles[index].data.Dtp = 0;
                }
            }
            // The final skill's id is Skill2 + 4000. Mp is then raised by 100000, and the manual
            // input for the PlayerIndex2 slot is enqueued.
            InsteadBigSkill(4000);
            suffer.ChangePropertity(RoleProperty.Mp, 100000L);
            Singleton<Battle>.me.EnqueueInputData(new ManualInputData(suffer.roleIndex, (int)Stations.PlayerIndex2));
        }

        private void ChangeToKuangBao()
        {
            buffKuangBao.TryAttach(suffer);
            // Writes data.Ap directly, truncating the remainder: Ap 2000 becomes 2000 + 2000 *
            // 1500 / 10000 = 2300.
            suffer.data.Ap = suffer.data.Ap + suffer.data.Ap * 1500L / 10000L;
            InsteadBigSkill(3000);
        }

        private void ChangeRoleModel()
        {
            suffer.SwitchScirpt(1);
        }

        private void InsteadBigSkill(int index)
        {
            // index is the offset added to the original Skill2 id: 3000 for the transformation and
            // 4000 for the final skill.
            int oldindex = suffer.data.Skill2;
            SkillData data = Table.GetSkillData(oldindex + index);
            Skill s = new Skill(data, suffer, (int)Stations.PlayerIndex2);
            suffer.ChangeSkill((int)Stations.PlayerIndex2, s);
        }

    }
}
