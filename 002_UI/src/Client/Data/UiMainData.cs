/*
 * Holds the main screen's chat settings and a short merged chat feed. Init creates the feed and
 * loads each channel's visibility from PlayerPrefs. UpdateChatListData then merges world, labour
 * and system messages for the visible channels, sorts them, keeps four, and asks the main panel to
 * redraw. The three show flags are shared between the two methods.
 */
using System;
using System.Collections.Generic;
using DataMgr;
using UI;
using Net.Data;
using UnityEngine;

namespace Client.Data
{
    /// <summary>
    /// 客户端主界面数据类
    /// </summary>
    public class UiMainData
    {
        public bool isShowWorld = true;
        public bool isShowLabour = true;
        public bool isShowSystem = true;
        //是否自动购买硬币 资源补齐
        public bool IfCoinSure;
        //是否自动购买体力 资源补齐
        public bool IfVigourSure;

        public Action isUpdate;

        public List<ChatData> chatList;

        /// <summary>
        /// Must run before UpdateChatListData, which adds to chatList without a null check.
        /// </summary>
        public void Init()
        {
            chatList = new List<ChatData>();
            GetSystemSet();
        }

        /// <summary>
        /// 获取世界/公会/系统设置
        /// </summary>
        public void GetSystemSet()
        {
            // A missing key keeps the field's default of true. A stored 1 shows the channel, and
            // any other stored value hides it.
            if (PlayerPrefs.HasKey("world"))
            {
                isShowWorld = PlayerPrefs.GetInt("world") == 1;
            }
            if (PlayerPrefs.HasKey("labour"))
            {
                isShowLabour = PlayerPrefs.GetInt("labour") == 1;
            }
            if (PlayerPrefs.HasKey("system"))
            {
                isShowSystem = PlayerPrefs.GetInt("system") == 1;
            }
        }

        /// <summary>
        /// Counts early calls. The first two calls to UpdateChatListData only increment it and
        /// return, so merging starts on the third call.
        /// </summary>
        int num;
        /// <summary>
        /// 更新聊天数据
        /// </summary>
        /// <param name="worldData"></param>
        /// <param name="labourData"></param>
        /// <param name="mMainSystemChatList"></param>
        public void UpdateChatListData(ChatData[] worldData,ChatData[] labourData,List<ChatData> mMainSystemChatList)
        {
            if (num < 2)
            {
                num++;
                return;
            }
            // The system-side test reads the list held by DataManager, not the mMainSystemChatList
            // argument. When all three are empty, the feed and the panel are left untouched.
            if (worldData.Length == 0 && labourData.Length == 0 
                && DataManager.getChatData().mMainSystemChatList.Count==0)
            {
                return;
            }
                if (isShowWorld)
                {
                    chatList.AddRange(worldData);
                }
                if (isShowLabour)
                {
                    chatList.AddRange(labourData);
                }
                if (isShowSystem)
                {
                    chatList.AddRange(mMainSystemChatList);
                }
                // Example: four kept entries plus two new ones make six after sorting, so
                // RemoveRange(0, 2) drops the first two and the last four remain.
                chatList.Sort(Utils.CompareChatByTime);
                if (chatList.Count > 4)
                {
                    chatList.RemoveRange(0, chatList.Count - 4);
                }
                // Cleared even when the system channel is hidden, so those messages are consumed
                // and not added on a later call.
                mMainSystemChatList.Clear();
                PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).UpdateChat();
        }
    }
}
