namespace Client.Data
{
    /// <summary>
    /// Current and total soul stone counts.
    /// </summary>
    public class SoulStone
    {
        public SoulStone()
        {
        }

        /// <summary>
        /// 当前数量
        /// </summary>
        public int CurrentNum { get; set; }

        /// <summary>
        /// 总数量
        /// </summary>
        public int TotalNum { get; set; }
    }
}
