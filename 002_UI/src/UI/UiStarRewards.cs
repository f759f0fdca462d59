using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The star bar of the chapter map: the stars won on the chapter's stages (as the chapter
    /// screen last counted them, StarRewardsData) and the star boxes, shown open or folded.
    /// </summary>
    public class UiStarRewards
    {
        UILabel mStarLabel;
        GameObject mBoxes;

        public UiStarRewards(GameObject root)
        {
            mStarLabel = PanelTools.Find<UILabel>(root, "StarRewards/XingShu");
            mBoxes = PanelTools.Find(root, "StarRewards/BaoXiang");
        }

        public void Init(int chapterId, bool boxOpenDefault)
        {
            int stars = 0;
            List<int> stageStars;
            if (DataMgr.DataManager.getStarRewardsData().startCount.TryGetValue(chapterId, out stageStars))
            {
                for (int i = 0; i < stageStars.Count; i++)
                {
                    stars += stageStars[i];
                }
            }
            if (mStarLabel != null)
            {
                mStarLabel.text = stars.ToString();
            }
            if (mBoxes != null)
            {
                mBoxes.SetActive(boxOpenDefault);
            }
        }
    }
}
