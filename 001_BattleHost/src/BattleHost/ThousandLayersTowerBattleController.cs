/*
 * For the tower mode, player slots 0–5 are killed when the battle ends at round 20 or later, and
 * then the result is built. For example, at round 20 with an enemy still alive, the result is a
 * loss with 0 stars.
 */
using BattleInterface;

namespace BattleHost
{
    class ThousandLayersTowerBattleController : PveCheckBattleController
    {
        public override void ProcessBattleOver()
        {
            HostDebuger.Log("BattleHost: ExecQueue.ProcessBattleOver");

            Singleton<Battle>.me.EndBattle();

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
        /// This applies the round-20 enemy-alive loss on top of the PVE check result, with no win
        /// for both sides being wiped out.
        /// </summary>
        public override BattleResult GetBattleResult()
        {
            var result = base.GetBattleResult();

            if (Singleton<Battle>.me.round >= 20 && Singleton<Battle>.me.camps[1].HasAlived(false))
            {
                result.winlose = false;
                result.star = 0;
            }

            return result;
        }
    }
}
