/*
 * Wraps a seeded MT19937 generator shared through the singleton. Reset must run first, since only
 * it creates the generator, and the same seed replays the same draws.
 */
namespace BattleHost
{
    using System;

    internal class RandomHelper : Singleton<RandomHelper>
    {
        private MT19937 randomMT;
        public void Reset(ulong seed)
        {
            this.randomMT = new MT19937(seed);
        }

        public bool IsRandomHit(int HitProbability)
        {
            bool ret = false;
            ulong rate = this.randomMT.IntN(0x2710);
            if (rate <= (ulong) (long) HitProbability)
            {
                ret = true;
            }
            return ret;
        }

        public int GetRandomNum(ulong num)
        {
            ulong rate = this.randomMT.IntN(num);
            return (int) rate;
        }

        public int Range(int min, int max)
        {
            // max must not be below min, since the cast to ulong would turn a negative span into a
            // huge bound.
            return (min + this.GetRandomNum((ulong) (max - min)));
        }
    }
}
