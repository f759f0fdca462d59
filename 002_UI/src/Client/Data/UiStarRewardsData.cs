using System.Collections.Generic;

namespace Client.Data
{
    /// <summary>
    /// The stars won on each stage of a chapter (chapter id to the list of stage stars), as the
    /// chapter screen last counted them.
    /// </summary>
    public class UiStarRewardsData
    {
        public Dictionary<int, List<int>> startCount = new Dictionary<int, List<int>>();
    }
}
