/*
 * Trial mode on top of PveCheckBattleController. Enemy passive setup also gives roles whose
 * Id/10000 is 3 an extra substitute-doll buff, and in BattleType_Trial the battle ends when the
 * enemy boss dies. When it ends that way in the last banch, the enemy's remaining non-boss roles
 * are killed before the base end handling runs.
 */
namespace BattleHost
{
    class TrialBattleController : PveCheckBattleController
    {
        public override void ReleasAnimyCampPassive()
        {
            // Enemy stations 9 to 15; empty slots are skipped.
            for (int i = 9; i < 16; i++)
            {
                Role role = Battle.me.roles[i];
                if (role != null)
                {
                    Battle.me.InitPassiveBuff(role);
                    //添加替身人偶被动效果
                    if ((role.data.Id / 10000) == 3)
                    {
                        // The buff id comes from the role Id: Id 30012 gives 3001*10000+4001 =
                        // 30014001. If the table has no such buff, the role keeps only its normal
                        // passives.
                        int num = (role.data.Id / 10) * 10000 + 4001;
                        BattleInterface.BuffData buffData = Table.GetBuffData(num);
                        if (buffData == null)
                        {
                            continue;
                        }
                        Buff buff = BuffFactory.New(buffData, role, null, null);
                        buff.TryAttach(role);
                    }
                }
            }
            // Marks the enemy camp as ready once every enemy role is done.
            Battle.me.hasAnimyCampReady = true;
        }

        public override bool CanBattleOver()
        {
            if (base.CanBattleOver())
                return true;

            if (Battle.me.battleType == BattleInterface.BattleType.BattleType_Trial && Battle.me.camps[1].GetBoss() != null && Battle.me.camps[1].GetBoss().isDeath)
                return true;

            return false;
        }

        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: TrialBattleController.ProcessBattleOver");

            Role animyBoss = Battle.me.camps[1].GetBoss();
            if (animyBoss != null && animyBoss.isDeath)
            {
                if (IsLastBanch())
                {
                    // Only stations 9 to 14 are cleared; bosses and already-dead roles are left
                    // alone.
                    for (int i = 0; i < 6; i++)
                    {
                        Role role = Battle.me.roles[9 + i];
                        if (role != null && !role.data.IsBoss && role.isAlive)
                        {
                            role.Death();
                        }
                    }
                }
            }

            base.ProcessBattleOver();            
        }
    }
}
