/*
 * Holds one shared random source for battle code: InitRandomValue builds the generator from a
 * seed, and then IsRandomHit rolls against a probability while GetRandomNum draws from a bound.
 */
using System;

namespace BattleClient
{
    public class RandomHelper
    {
        private static RandomHelper instance = new RandomHelper();

        public static RandomHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RandomHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Call this before IsRandomHit or GetRandomNum, because both use randomMT, which stays
        /// null until it is set here; a later call replaces the generator with one built from the
        /// new seed.
        /// </summary>
        public void InitRandomValue(System.UInt64 seed)
        {
            randomMT = new BattleHost.MT19937(seed); //根据传入的seed实例化随机数生成器
        }

        public RandomHelper()
        {
        }
        /// <summary>
        /// 根据机率判断当前事件是否发生
        /// </summary>
        /// <param name="HitProbability">命中概率</param>
        /// <returns></returns>
        public bool IsRandomHit(int HitProbability)
        {
            bool hit = false;
            // The draw is compared with <=, so with HitProbability 2500 a draw of 0 through 2500
            // counts as a hit.
            System.UInt64 randVal = randomMT.IntN(10000);
            if (randVal <= (System.UInt64)HitProbability)
            {
                hit = true;
            }
            return hit;
        }

        /// <summary>
        /// 在0到num-1中返回一个随机的整数值，不存在值的倾向性
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public int GetRandomNum(System.UInt64 num)
        {
            System.UInt64 randVal = randomMT.IntN(num);
            return (int)randVal;
        }

        BattleHost.MT19937 randomMT = null;
    }
}
