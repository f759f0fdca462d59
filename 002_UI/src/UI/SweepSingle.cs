using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// What one run of a sweep gave: its coins, its experience and the items dropped.
    /// </summary>
    public class SweepSingle
    {
        public int coinCount;
        public int expCount;
        public List<Client.Data.Item> Dropitems;
    }
}
