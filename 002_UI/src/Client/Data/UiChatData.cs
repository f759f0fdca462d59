using System.Collections.Generic;
using DataMgr;
using Net;
using Net.Data;
using UI;

namespace Client.Data
{
    /// <summary>
    /// The chat channels: world (m_WordList), guild (mLabourChatList) and system notices
    /// (mSystemChatList; those not yet shown on the main screen also wait in
    /// mMainSystemChatList). state is the channel the chat screen shows: 0 world, 1 guild, 2
    /// system. Each request's reply brings the channel's newest lines (a ChatBaseData list) and any
    /// server notices, which are added to the lists, the oldest dropped beyond MaxLines.
    /// </summary>
    public class UiChatData
    {
        public const int MaxLines = 50;

        public int state;
        public List<ChatData> m_WordList = new List<ChatData>();
        public List<ChatData> mLabourChatList = new List<ChatData>();
        public List<ChatData> mSystemChatList = new List<ChatData>();
        public List<ChatData> mMainSystemChatList = new List<ChatData>();

        public void Init()
        {
            state = 0;
            m_WordList.Clear();
            mLabourChatList.Clear();
            mSystemChatList.Clear();
            mMainSystemChatList.Clear();
        }

        /// <summary>
        /// Says content on the world channel.
        /// </summary>
        public void GetChatWorld(string content)
        {
            Http().SendMsg("chat/world", OnChatBack, true, UrlParam.GenParams("content", content));
        }

        /// <summary>
        /// Says content on the guild channel.
        /// </summary>
        public void GetChatLabour(string content)
        {
            Http().SendMsg("chat/labour", OnChatBack, true, UrlParam.GenParams("content", content));
        }

        public void GetChatWorldOpen()
        {
            Http().SendMsg("chat/worldlist", OnChatBack, true);
        }

        public void GetChatLabourOpen()
        {
            Http().SendMsg("chat/labourlist", OnChatBack, true);
        }

        /// <summary>
        /// Fetches the lines said since the last fetch and hands them to the main screen's chat
        /// strip.
        /// </summary>
        public void UpdateUiMainChatShow()
        {
            Http().SendMsg("chat/new", OnMainChatBack, true);
        }

        static HttpMgr Http()
        {
            return SingletonMonoBehaviourNoCreate<HttpMgr>.me;
        }

        void OnChatBack(List<MsgData> listData)
        {
            Read(listData);
            if (!PanelManage.me.IsVisiblePanelById(PanelID.ChatPanel))
            {
                return;
            }
            UIChat chat = PanelManage.me.GetPanel<UIChat>(PanelID.ChatPanel);
            if (state == 0)
            {
                chat.UpdateUiWorld();
            }
            else if (state == 1)
            {
                chat.UpdateUiLabour();
            }
            else
            {
                chat.UpdateSystemNotice();
            }
        }

        void OnMainChatBack(List<MsgData> listData)
        {
            List<ChatData>[] read = Read(listData);
            DataManager.getUiMainData().UpdateChatListData(read[0].ToArray(), read[1].ToArray(), mMainSystemChatList);
        }

        /// <summary>
        /// Adds the reply's lines to the channels; returns the new world and guild lines.
        /// </summary>
        List<ChatData>[] Read(List<MsgData> listData)
        {
            List<ChatData> world = new List<ChatData>();
            List<ChatData> labour = new List<ChatData>();
            for (int i = 0; i < listData.Count; i++)
            {
                int id = listData[i].MsgId;
                if (id == Net.Convert.MsgId2Int(MsgId.ACK_WORLD_CHAT_LIST) || id == Net.Convert.MsgId2Int(MsgId.ACK_WORLD_CHAT))
                {
                    Add(world, m_WordList, MsgJson.JsonDeserializeObject<ChatBaseData>(listData[i].Data).ChatList);
                }
                else if (id == Net.Convert.MsgId2Int(MsgId.ACK_LABOUR_CHAT_LIST) || id == Net.Convert.MsgId2Int(MsgId.ACK_LABOUR_CHAT))
                {
                    Add(labour, mLabourChatList, MsgJson.JsonDeserializeObject<ChatBaseData>(listData[i].Data).ChatList);
                }
                else if (id == Net.Convert.MsgId2Int(MsgId.ACK_SERVER_NOTIFY))
                {
                    NotifyServer notify = MsgJson.JsonDeserializeObject<NotifyServer>(listData[i].Data);
                    ChatData line = new ChatData();
                    line.type = notify.Type;
                    line.Content = notify.Content;
                    line.Timestamp = Singleton<ServerTime>.me.serverTime;
                    Add(mMainSystemChatList, mSystemChatList, new ChatData[] { line });
                }
            }
            return new List<ChatData>[] { world, labour };
        }

        static void Add(List<ChatData> fresh, List<ChatData> channel, ChatData[] lines)
        {
            if (lines == null)
            {
                return;
            }
            fresh.AddRange(lines);
            channel.AddRange(lines);
            if (channel.Count > MaxLines)
            {
                channel.RemoveRange(0, channel.Count - MaxLines);
            }
        }
    }
}
