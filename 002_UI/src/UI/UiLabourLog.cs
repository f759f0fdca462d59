/*
 * Shows the labour log as one coloured, multi-line label. Every onShow gives the scroll view its
 * panel depth and rebuilds the text from the player's log entries, each line a formatted date
 * followed by the entry text.
 */
using UnityEngine;
using DataMgr;
using Client.Data;
using System;

namespace UI
{
    public class UiLabourLog : PanelBase
    {
        /// <summary>
        /// 界面id
        /// </summary>
        const PanelID id = PanelID.LabourLogPanel;

        public UILabel LogLabel;

        private string mLogStr;

        /// <summary>
        /// 返回界面游戏资源名称
        /// </summary>
        /// <returns></returns>
        public override string GetResPath()
        {
            return "UiLabourLog.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            LogLabel = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Log").GetComponent<UILabel>();
            LogLabel.multiLine = true;
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose"); 
            SetVisible(false);

        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            this.SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"));
            UpdateUi();
        }

        private void UpdateUi()
        {

            // Entry 0 restarts mLogStr and later entries are appended after a newline; with an
            // empty log the loop doesn't run, and the label shows whatever mLogStr held before.
            for (int i = 0; i < UserData.me.player.Labour.Log.Length; i++)
            {
                DateTime time;
                long temp = UserData.me.player.Labour.Log[i].Date;
                // The stored date number is passed as a string to Utils.GetTime, and the result
                // fills the format string from StringIndex.Name21.
                time = Utils.GetTime(temp.ToString());
                if (i == 0)
                {
                    mLogStr = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name21), time) + "  " + UserData.me.player.Labour.Log[i].Text;
                }
                else
                {
                    mLogStr += "\n" + string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name21), time) + "  " + UserData.me.player.Labour.Log[i].Text;
                }
            }
            // The NGUI colour tag wraps the whole text, and [-] ends it.
            LogLabel.text = "[42393AFF]" + mLogStr + "[-]";
        }
    }
}
