/*
 * Changes the PVE check flow for expedition battles. During enemy passive setup, roles with Id
 * 39991 or 39992 also get buff 39994001. The end check adds a stop at round 20 that depends on
 * those two ids. When the battle ends after round 20, the player's roles are killed before the
 * result is built. GetBattleResult then sets win/loss and stars for a timeout and for both sides
 * being wiped out.
 */
using BattleInterface;

namespace BattleHost
{
    class ExpedBattleController : PveCheckBattleController
    {
        /// <summary>
        /// Enemy slots are roles indexes 9 through 15. Each present role gets its trigger passives
        /// first and then the extra buff. The ready flag set at the end lets ProcessOneStep move on
        /// from this stage.
        /// </summary>
        public override void ReleasAnimyCampPassive()
        {
            // 给敌方阵营角色添加触发型被动 之前
            for (int i = 9; i <= 15; ++i)
            {
                Role role = Singleton<Battle>.me.roles[i];
                if (role != null)
                {
                    // 添加触发型被动；
                    Singleton<Battle>.me.InitPassiveBuff(role);

                    if (role.data.Id == 39991 || role.data.Id == 39992)
                    {
                        var buffId = 39994001;

                        var buffData = Table.GetBuffData(buffId);
                        // A missing buff table entry skips only this role's extra buff. The loop
                        // goes on, and the ready flag is still set.
                        if (null == buffData)
                        {
                            continue;
                        }
                        Buff buff = BuffFactory.New(buffData, role);
                        buff.TryAttach(role);
                    }
                }
            }

            //标示当前敌方阵营被动释放完毕
            Singleton<Battle>.me.hasAnimyCampReady = true;
        }

        /// <summary>
        /// Checks run in order, and the first true one ends the battle. For example, on the last
        /// wave at round 20 with the player camp alive, enemy 39991 present and 39992 absent, the
        /// method returns true.
        /// </summary>
        public override bool CanBattleOver()
        {
            if (Singleton<ExecQueue>.me.counter > 10000)
                return true;

            if (Singleton<Battle>.me.step > 1000)
                return true;

            if (!Singleton<Battle>.me.camps[0].HasAlived(false))
                return true;

            if (IsLastBanch() && !Singleton<Battle>.me.camps[1].HasAlived(false))
                return true;

            //暂定积分敌人打完或者20个大回合就结束
            if (IsLastBanch() && Singleton<Battle>.me.round >= 20 && Singleton<Battle>.me.camps[0].HasAlived(false)
                && (Singleton<Battle>.me.camps[1].GetRoleById(39991) == null || Singleton<Battle>.me.camps[1].GetRoleById(39992) == null))
                return true;

            return false;
        }

        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessBattleOver");

            Singleton<Battle>.me.EndBattle();

            // The player slots 0 to 5 are killed after EndBattle but before GetBattleResult, so
            // the result sees them as dead.
            if (Singleton<Battle>.me.round >= 20)
            {

                // 杀死剩余角色
                for (int i = 0; i < 6; ++i)
                {
                    Role r = Singleton<Battle>.me.roles[i];
                    if (r != null && r.isAlive)
                    {
                        r.Death();
                    }
                }
            }

            OutBattleResult result = new OutBattleResult();
            result.result = GetBattleResult();
            Singleton<ResultQueue>.me.PushOutBase(result);
        }

        /// <summary>
        /// The timeout check comes first. At round 21 with an enemy alive, the result is a loss
        /// with 0 stars. After the round-20 kill, if the enemy camp is also gone, both camps are
        /// dead, which gives a win with 0 stars. Otherwise the base result is kept.
        /// </summary>
        public override BattleResult GetBattleResult()
        {
            var result = base.GetBattleResult();

            if (Singleton<Battle>.me.round >= 20 && Singleton<Battle>.me.camps[1].HasAlived(false))
            {
                result.winlose = false;
                result.star = 0;
            }
            else if (!Singleton<Battle>.me.camps[0].HasAlived(false) && !Singleton<Battle>.me.camps[1].HasAlived(false))
            {
                result.winlose = true;
                result.star = 0;
            }

            return result;

        }
    }
}
