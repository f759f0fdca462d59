/*
 * Singleton that hands out rising depths to UI panels so that newer panels draw above older ones,
 * and keeps a numbered record of panel ids.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Common
{
    public class GameUIManager : Singleton<GameUIManager>
    {
        private int mCount = 0;
        private Dictionary<int, UI.PanelID> mUIPools = new Dictionary<int, UI.PanelID>();

        private int mDepth = 1;

        public UI.PanelID UIPools
        {
            get { return mUIPools[Count]; }
            // Stores the id under the current Count and then advances Count.
            set { mUIPools[Count] = value; Count++; }
        }

        public int Count
        {
            get { return mCount; }
            set { mCount = value; }
        }

        public int Depth
        {
            get { return mDepth; }
            set { mDepth = value; }
        }

        public bool SetUIPanelDepth(GameObject go)
        {
            if (go.GetComponent<UIPanel>() != null)
            {
                // Depth is raised before it is used, so starting from 1 the first panel gets 2 and
                // the next one gets 3.
                Depth++;
                go.GetComponent<UIPanel>().depth = Depth;
                return true;
            }

            return false;
        }

        public void SetTopPanelDepth(GameObject go, int depthOffset = 0)
        {
            if (go.GetComponent<UIPanel>() != null)
            {
                // Places the panel 10 plus the offset above the current depth without raising
                // Depth, so it gets 15 when Depth is 5.
                go.GetComponent<UIPanel>().depth = Depth + 10 + depthOffset;
            }
        }
    }
}
