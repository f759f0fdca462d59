/*
 * Produces deterministic 32-bit words with the MT19937 algorithm and derives bounded integers from
 * them. The constructor seeds the 624-word state through InitByArray, which fills it with
 * InitGenrand and then mixes in the key. GenrandInt32 regenerates the whole state once all 624
 * words are used and tempers each word it returns. IntN reduces one or two draws modulo n. The mt
 * array and the mti index are the only state.
 */
namespace BattleHost
{
    /// <summary>
    /// 梅森旋转随机数发生器（MT19937，32位）。同一个种子在服务器和客户端上给出同样的序列。
    /// </summary>
    public class MT19937
    {
        const int N = 624;
        const int M = 397;
        const uint MATRIX_A = 0x9908b0dfU;
        const uint UPPER_MASK = 0x80000000U;
        const uint LOWER_MASK = 0x7fffffffU;

        uint[] mt = new uint[N];
        /// <summary>
        /// InitGenrand's loop overwrites this and leaves mti at N, so the first GenrandInt32 call
        /// regenerates the state before reading it.
        /// </summary>
        int mti = N + 1;

        /// <summary>
        /// The 64-bit seed is taken as a key of two 32-bit words (low, high).
        /// </summary>
        public MT19937(ulong seed)
        {
            // The low word comes first: seed 4294967298 gives the key {2, 1}.
            InitByArray(new uint[] { (uint)seed, (uint)(seed >> 32) });
        }

        void InitGenrand(uint s)
        {
            mt[0] = s;
            for (mti = 1; mti < N; mti++)
            {
                mt[mti] = (uint)(1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti);
            }
        }

        void InitByArray(uint[] key)
        {
            InitGenrand(19650218U);
            int i = 1, j = 0;
            // Runs max(N, key length) times, which is 624 for the two-word key. j cycles through
            // the key, and when i passes the end, mt[0] takes mt[N-1] and i restarts at 1.
            for (int k = (N > key.Length ? N : key.Length); k > 0; k--)
            {
                mt[i] = (uint)((mt[i] ^ ((mt[i - 1] ^ (mt[i - 1] >> 30)) * 1664525U)) + key[j] + (uint)j);
                i++; j++;
                if (i >= N) { mt[0] = mt[N - 1]; i = 1; }
                if (j >= key.Length) j = 0;
            }
            for (int k = N - 1; k > 0; k--)
            {
                mt[i] = (uint)((mt[i] ^ ((mt[i - 1] ^ (mt[i - 1] >> 30)) * 1566083941U)) - (uint)i);
                i++;
                if (i >= N) { mt[0] = mt[N - 1]; i = 1; }
            }
            // Setting only the top bit of mt[0] keeps the seeded state from being all zero.
            mt[0] = 0x80000000U;
        }

        public uint GenrandInt32()
        {
            uint y;
            // The state is regenerated only when every word has been consumed.
            if (mti >= N)
            {
                int kk;
                for (kk = 0; kk < N - M; kk++)
                {
                    y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
                    mt[kk] = mt[kk + M] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
                }
                for (; kk < N - 1; kk++)
                {
                    y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
                    mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
                }
                y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
                mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
                mti = 0;
            }

            y = mt[mti++];
            y ^= (y >> 11);
            y ^= (y << 7) & 0x9d2c5680U;
            y ^= (y << 15) & 0xefc60000U;
            y ^= (y >> 18);
            return y;
        }

        /// <summary>
        /// 返回 [0, n) 中的一个整数；n 为 0 时返回 0。
        /// </summary>
        public ulong IntN(ulong n)
        {
            if (n == 0)
                return 0;
            // For n up to uint.MaxValue, one draw is used: n 6 yields r % 6 in 0..5. A larger n
            // combines two draws into 64 bits, with the first as the high word.
            ulong r = GenrandInt32();
            if (n > uint.MaxValue)
                r = (r << 32) | GenrandInt32();
            return r % n;
        }
    }
}
