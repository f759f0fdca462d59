/*
 * Shows a tab as selected or unselected by activating exactly one of two child objects.
 */
using UnityEngine;

namespace UI
{
    public class TaskTabBtn : MonoBehaviour
    {
        private GameObject mNormalState;
        private GameObject mSelectState;

        /// <summary>
        /// Tab index. UiTask compares it with its quest type to choose the highlighted tab.
        /// </summary>
        public int id;

        private void Awake()
        {
            mNormalState = PanelTools.FindChild(gameObject, "WeiXuanZhong");
            mSelectState = PanelTools.FindChild(gameObject, "XuanZhong");
        }

        public void SetSate(bool b)
        {
            mNormalState.SetActive(!b);
            mSelectState.SetActive(b);
        }
    }
}
