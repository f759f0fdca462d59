/*
 * Switches a tab between its selected and unselected look by toggling two child objects, after
 * Init has found them and bound the click handler.
 */
using UnityEngine;

namespace UI
{
    class LabourRankTabItem
    {
        private GameObject xuanzhong;
        private GameObject weixuanzhong;
        
        public LabourRankTabItem()
        {

        }

        public void Init(GameObject tab, UIEventListener.VoidDelegate click)
        {
            xuanzhong = PanelTools.Find(tab, "XuanZhong");
            weixuanzhong = PanelTools.Find(tab, "WeiXuanZhong");
            UIEventListener.Get(tab).onClick = click;
        }


        /// <summary>
        /// Exactly one of the two children is active at a time; Init must run first or both fields
        /// are null.
        /// </summary>
        public void UpdateTab(bool boolen)
        {
            if (boolen)
            {
                xuanzhong.SetActive(true);
                weixuanzhong.SetActive(false);
            }
            else
            {
                xuanzhong.SetActive(false);
                weixuanzhong.SetActive(true);
            }
        }
    }
}
