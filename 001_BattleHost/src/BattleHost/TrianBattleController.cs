/*
 * Decides when a battle ends and builds its result, scoring stars from the health that camp 1's
 * boss has lost.
 */
namespace BattleHost
{
    class TrianBattleController : PveCheckBattleController
    {
        /// <summary>
        /// Ends on any of these: more than 10000 executed units, more than 1000 steps, or no one
        /// alive in camp 0. In the last batch it also ends when camp 1 is wiped out, or when the
        /// round is past 10 and camp 0 is still alive.
        /// </summary>
        public override bool CanBattleOver()
        {
            if (ExecQueue.me.counter > 10000)
                return true;

            if (Battle.me.step > 1000)
                return true;

            if (!Battle.me.camps[0].HasAlived(false))
                return true;

            if (this.IsLastBanch()&&!Battle.me.camps[1].HasAlived(false))
                return true;

            if (this.IsLastBanch() && Battle.me.round > 10 && Battle.me.camps[0].HasAlived(false))
                return true;

            return false;
        }

        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessBattleOver");

            Battle.me.EndBattle();

            BattleInterface.OutBattleResult outBattleResult = new BattleInterface.OutBattleResult();
            outBattleResult.result = this.GetBattleResult();
            ResultQueue.me.PushOutBase(outBattleResult);
        }

        public override BattleInterface.BattleResult GetBattleResult()
        {
            BattleInterface.BattleResult battleResult = base.GetBattleResult();
            // Past round 10 with camp 1 still alive, the result is marked as a win.
            if (Battle.me.round > 10 && Battle.me.camps[1].HasAlived(false))
            {
                battleResult.winlose = true;
            }

            battleResult.star = GetStarForTrianBattle();
            return battleResult;
        }

        private int GetStarForTrianBattle()
        {
            var role = Battle.me.camps[1].GetBoss();
            if(role!=null)
            {
                // Star is the percentage of the boss's max health lost: Hp 250 of MaxHp 1000 gives
                // 100 - 25 = 75. With no boss the star is 0.
                return (int)((100 - (role.data.Hp * 100 / role.data.MaxHp)));
            }

            return 0;
        }
    }
}
