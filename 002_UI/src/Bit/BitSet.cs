namespace Bit
{
    /// <summary>
    /// A set of bits (one per id), kept in 64-bit words as the server packs it: bit i is bit
    /// (i % 64) of word i / 64.
    /// </summary>
    public class BitSet
    {
        public long[] bits;

        public BitSet(int nbits)
        {
            bits = new long[(nbits + 63) >> 6];
        }

        /// <summary>
        /// Whether bit index is set; false for an index beyond the set.
        /// </summary>
        public bool Get(int index)
        {
            int word = index >> 6;
            if (index < 0 || bits == null || word >= bits.Length)
            {
                return false;
            }
            return (bits[word] & (1L << (index & 63))) != 0;
        }

        /// <summary>
        /// The number of bits set.
        /// </summary>
        public int Cardinality()
        {
            int count = 0;
            for (int i = 0; bits != null && i < bits.Length; i++)
            {
                count += System.Numerics.BitOperations.PopCount((ulong)bits[i]);
            }
            return count;
        }
    }
}
