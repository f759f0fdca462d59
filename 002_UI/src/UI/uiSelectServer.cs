/*
 * Server selection screen. When the player has a host URL, onShow downloads "server.lst", and
 * UpdateData splits the servers into pages of ten and selects the last-used server from
 * PlayerPrefs, or the first one. Tapping the selection area opens a two-column list: pages on the
 * left, servers of the chosen page on the right, and picking a server stores it as the login
 * target. The enter button sends a login request to that server and, on reply, saves it as the
 * last login and switches to the main scene unless a guide takes over. Shared fields (serverdatas,
 * LastLoginIndex, mChannelInfoData, lastLogin) are written by UpdateData and read by the list
 * handlers, so the list only works after a server list has arrived.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Net;
using UnityEngine;
using Client.Data;
using Net.Data;

namespace UI
{
    public class uiSelectServer : PanelBase
    {
        public const string textPash = "/mDataText.txt";
        const PanelID id = PanelID.SelectServer;
        /// <summary>
        /// Last non-empty server dictionary, used to turn a server ID into its name.
        /// </summary>
        Dictionary<string, ChannelInfo> m_msgChannelList;
        GameObject m_objSelChannel;

        #region 新UI 改版
        GameObject mItem = null;
        GameObject mRecommendItem = null;
        GameObject mSubItem = null;
        GameObject mScrollview = null;
        GameObject mScrollviewGrid = null;
        GameObject mRecommendScrollview = null;
        GameObject mRecommendScrollviewGrid = null;
        GameObject mLoginedScrollview = null;
        GameObject mLoginedScrollviewGrid = null;
        OptimizeScroll mOptimizeScroll = null;        //滑动列表类        
        OptimizeScroll mSubOptimizeScroll = null;        //滑动列表类        
        OptimizeScroll mLoginedOptimizeScroll = null;        //滑动列表类     

        GameObject objFullIcon;
        GameObject listPanel;

        GameObject m_backBtn;

        #endregion

        /// <summary>
        /// Latest server list response; OnXuanQuClick stays inert while it is null.
        /// </summary>
        Dictionary<string, ChannelInfo> msgChannelList;
        Dictionary<string, StateInfo> m_mapChannelinfos;//存自己注册的服
        /// <summary>
        /// Servers the player already has characters on, each with its ID taken from the dictionary
        /// key.
        /// </summary>
        List<StateInfo> mMapChannelInfoState;
        /// <summary>
        /// 0-based page of serverdatas that is highlighted and shown in the right-hand list.
        /// </summary>
        int LastLoginIndex;
        /// <summary>
        /// Server the enter button logs into.
        /// </summary>
        ChannelInfo mChannelInfoData;
        

        public override string GetResPath()
        {
            return "UiSelectServer.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        public void SetData(string key, string ID)
        {
            PlayerPrefs.SetString(key, ID);
        }

        /// <summary>
        /// Reads a PlayerPrefs string; the second argument is the value returned when the key is
        /// absent.
        /// </summary>
        public string GetData(string key, string ID)
        {
            return PlayerPrefs.GetString(key, ID);
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // The prefab list must hold at least four entries; index 0 is not used here.
            mItem = prefabs[1];
            mRecommendItem = prefabs[2];
            mSubItem = prefabs[3];

            m_backBtn=PanelTools.FindChild(Root,"back");

            mScrollview = PanelTools.Find(Root, "List/SeverList");
            mRecommendScrollview = PanelTools.Find(Root, "List/SeverContentList");
            mLoginedScrollview = PanelTools.Find(Root, "List/SeverLoginedList");
            objFullIcon = PanelTools.Find(Root, "XuanQu/FullIcon");



            mScrollviewGrid = PanelTools.FindChild(mScrollview, "Grid");
            mRecommendScrollviewGrid = PanelTools.FindChild(mRecommendScrollview, "Grid");
            mLoginedScrollviewGrid = PanelTools.FindChild(mLoginedScrollview, "Grid");

            // Each of the three grids must carry an OptimizeScroll component.
            mOptimizeScroll = mScrollviewGrid.GetComponent<OptimizeScroll>();
            mSubOptimizeScroll = mRecommendScrollviewGrid.GetComponent<OptimizeScroll>();
            mLoginedOptimizeScroll = mLoginedScrollviewGrid.GetComponent<OptimizeScroll>();

            listPanel = PanelTools.Find(Root, "List");
            m_objSelChannel = PanelTools.Find(Root, "XuanQu");
            UIEventListener.Get(m_objSelChannel).onClick = OnXuanQuClick;

            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = InToGame;
            UIEventListener.Get(m_backBtn).onClick = OnBackHandle;

            SetVisible(false);
        }
        void OnBackHandle(GameObject go)
        {
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.LoginSelectPanel, GameData.DefSceneName, true);
        }
        void OnXuanQuClick(GameObject go)
        {
            // Does nothing until the player has a host URL and the server list has arrived.
            if (!hasLogined() || msgChannelList==null) return;
            listPanel.SetActive(true);            
            ProcessServerList(msgChannelList);
        }

        void InToGame(GameObject go)
        {
            // Without a host URL the button marks the server setup flag and asks the SDK bridge to
            // call "InitSdk" instead of logging in.
            if (!hasLogined())
            {

                GameData.Ins.isServerInit = true;

                Torlero.LxPluginUserBridge.callFunction("InitSdk");
                return;
            }
            ChannelInfo infoChannel = null;
            infoChannel = mChannelInfoData;
            if (infoChannel != null)
            {
                // The chosen server's address, ID and name go into GameData before the login
                // request is sent.
                GameData.Ins.hostURL = infoChannel.Address;
                GameData.m_Ext = infoChannel.Address;
                GameData.m_serverId = infoChannel.ID;
                GameData.m_serverName = infoChannel.Name;
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("login", LoginBack, false,
                    UrlParam.GenParams("uid", GameData.m_loginUid),
                    UrlParam.GenParams("keysum", GameData.m_Keysum),
                    UrlParam.GenParams("sex", 1),
                    UrlParam.GenParams("nick", GameData.m_loginUid),
                    UrlParam.GenParams("fid", GameData.m_frameId),
                    UrlParam.GenParams("cid", GameData.m_channelId));
            }
            else
            {
                Debuger.LogWarning("InToGame:infoChannel==null!");
            }
        }

        void onRecommendHandle(GameObject go)
        {
            // Lists are swapped by moving them, not by toggling them: the one shown is placed at
            // (131, -43) with its clip offset reset, and the other is pushed out to x = 10000.
            mLoginedScrollview.transform.localPosition = new Vector3(131f, -43f, 0f);
            mLoginedScrollview.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            mRecommendScrollview.transform.localPosition = new Vector3(10000f, 0f, 0f);

            mLoginedOptimizeScroll.SetData<StateInfo>(ItemLoginedSetting, mMapChannelInfoState, mRecommendItem);
        }


        void ItemLoginedSetting(GameObject arg1, int arg2, object arg3)
        {
            StateInfo ds = arg3 as StateInfo;
            // m_msgChannelList must contain ds.ID, otherwise the dictionary indexer throws.
            PanelTools.FindChild<UILabel>(arg1, "Qu").text = ds.ID+StringManager.me.GetById(StringIndex.Name735)+m_msgChannelList[ds.ID].Name;
            PanelTools.FindChild<UILabel>(arg1, "Name").text =ds.Nick;
            PanelTools.FindChild<UILabel>(arg1, "LvText").text = "Lv:"+ds.Level;

            PanelTools.Find<UISprite>(arg1, "TouXiangXinXi/TouXiang").spriteName = UserData.me.GetHeadPort(ds.HeadPort);
            PanelTools.Find<UISprite>(arg1, "TouXiangXinXi/TouXiangKuang").spriteName = UserData.me.GetFrameHead(ds.Frame);
            new ItemSubClickCls<StateInfo>(arg1, ds, OnLoginedClickHandle);
        }

        void OnLoginedClickHandle(StateInfo datas)
        {
        }

        protected override void onShow()
        {
            base.onShow();
            // Cleared so the last-login match is worked out again from the fresh list.
            lastLogin = null;
            m_backBtn.SetActive(false);
            // The back button, which returns to LoginSelectPanel, is only shown for the "weixin"
            // channel.
            if (Torlero.LxPluginUser.getInstance().getUserChannelID() == "weixin")
            {
                m_backBtn.SetActive(true);
            }
            Common.GameUIManager.me.SetUIPanelDepth(this.mScrollview);
            Common.GameUIManager.me.SetUIPanelDepth(mRecommendScrollview);
            Common.GameUIManager.me.SetUIPanelDepth(mLoginedScrollview);
            listPanel.SetActive(false);

            GetAndRefreshServerData();
        }

        bool hasLogined()
        {
            // A non-null host URL is what counts as logged in throughout this panel.
            return GameData.m_HostServerURL != null;
        }
        public void GetAndRefreshServerData()
        {
            if (hasLogined())
            {
                objFullIcon.SetActive(true);
                // Fetches "server.lst" from the host with a GET; the full icon is only shown while
                // a host URL exists.
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsgStr(GameData.m_HostServerURL + "server.lst", ServerListHandle, true, "get");
            }
            else
            {
                objFullIcon.SetActive(false);
            }
        }

        void ServerListHandle(string result)
        {
            msgChannelList = Net.MsgJson.JsonDeserializeObject<Dictionary<string, ChannelInfo>>(result);
            UpdateData(msgChannelList);
        }
        /// <summary>
        /// Server whose ID matches the saved "LastLogin" value; null when nothing matched.
        /// </summary>
        ChannelInfo lastLogin=null;

        void ServerListDataHandle(string strResponse)
        {
            // The response is wrapped twice: an outer object whose ext field is itself JSON, and
            // whose state field is JSON again, mapping server IDs to the player's entries.
            ExtInfoTest extTest = MsgJson.JsonDeserializeObject<ExtInfoTest>(strResponse);
            ExtInfo extInfo = MsgJson.JsonDeserializeObject<ExtInfo>(extTest.ext);
            if (extInfo != null)
            {
                Debuger.Log("mapChannels:" + extInfo.state);
            }
            else
            {
                Debuger.Log("msgChannelList==null!");
            }

            string logStr = "m_strKeysum(" + extInfo.keysum + "),m_strTimestamp(" + extInfo.timestamp + "),m_strUserID(" + extInfo.uid + ")";
            if (!String.IsNullOrEmpty(extInfo.state))
            {
                m_mapChannelinfos = Net.MsgJson.JsonDeserializeObject<Dictionary<string, StateInfo>>(extInfo.state);
                Debuger.Log("endd " + extInfo.state);
                mMapChannelInfoState = new List<StateInfo>();
                foreach (string key in m_mapChannelinfos.Keys)
                {
                    Debuger.Log(key.ToString());
                    // Each entry's ID is filled from its key, since the lookups by ID further down
                    // need it.
                    m_mapChannelinfos[key].ID = key;
                    mMapChannelInfoState.Add(m_mapChannelinfos[key]);
                }
                logStr += ",m_mapChannelinfos(" + m_mapChannelinfos.Count + ")";
            }
            Debuger.Log(logStr);

            // After sorting by timestamp, entry 0 is shown as the most recent server.
            mMapChannelInfoState.Sort(Utils.CompareByTimeStamp);
            PanelTools.Find<UILabel>(Root, "List/ZuiJinDengLu/Qu").text = mMapChannelInfoState[0].ID+StringManager.me.GetById(StringIndex.Name735)+ m_msgChannelList[mMapChannelInfoState[0].ID].Name;
            onRecommendHandle(null);
        }

        /// <summary>
        /// Pages of up to ten servers each, in key order.
        /// </summary>
        List<List<ChannelInfo>> serverdatas = new List<List<ChannelInfo>>();//二级目录 数据列表
        
        void UpdateData(Dictionary<string, ChannelInfo> msgChannelList)
        {
            LastLoginIndex = 0;
            serverdatas.Clear();
            string strLastID = string.Empty;
            if (PlayerPrefs.HasKey("LastLogin"))
            {
                strLastID = GetData("LastLogin", string.Empty);
            }
            if (msgChannelList.Count > 0)
            {
                m_msgChannelList = msgChannelList;
                List<ChannelInfo> subDatas = new List<ChannelInfo>();//一级目录
                int i = 0;                
                // Keys are read as "1" to "Count", so a missing number in that range makes the
                // indexer throw.
                for (int index = 1; index <= msgChannelList.Count; index++)
                {
                    i++;
                    subDatas.Add(msgChannelList[index.ToString()]);
                    if (msgChannelList[index.ToString()].ID == strLastID && strLastID != string.Empty)
                    {
                        lastLogin = msgChannelList[index.ToString()];
                        // This gives the 0-based page of index: 15 gives (15-1)/10 = 1, 10 gives
                        // 9/10 = 0, and anything under 10 leaves the value at 0.
                        if (index/10 >= 1)
                        {
                            LastLoginIndex = (index - 1) / 10;
                        }
                    }
                    // A page is closed at ten items; the final partial page is added at the last
                    // index. With exactly 20 servers, index 20 closes the second page through the
                    // first branch, so no empty page is added.
                    if (i == 10)
                    {
                        serverdatas.Add(subDatas);
                        for (int ii = 0; ii < serverdatas.Count; ii++)
                        {
                            for (int o = 0; o < serverdatas[ii].Count; o++)
                            {
                                Debuger.Log("a = "+serverdatas[ii][o].Name);
                            }
                        }
                        subDatas = new List<ChannelInfo>();
                        i = 0;
                    }
                    else if (index == msgChannelList.Count)
                    {
                        serverdatas.Add(subDatas);
                    }
                }
                // With no saved match the default target is the first server on the first page.
                UpdateMServerShow(lastLogin==null ? serverdatas[0][0] : lastLogin);
            }
            else
            {
                Debuger.LogWarning("ProcessServerList:msgChannelList == 0!");
            }
        }
        public void ProcessServerList(Dictionary<string, ChannelInfo> msgChannelList)
        {
            // The "recent" label is empty when no server matched the saved ID.
            PanelTools.Find<UILabel>(listPanel, "ZuiJinDengLu/Qu").text = lastLogin==null ? string.Empty : lastLogin.ID +StringManager.me.GetById(StringIndex.Name735)+ lastLogin.Name;
            mOptimizeScroll.ClearChildList();
                        
            mOptimizeScroll._firstSet = true;
            
            mOptimizeScroll.SetData<List<ChannelInfo>>(ItemSetHero, serverdatas, mItem);
            // Opens the right-hand list on the page holding the last-used server.
            OnClickHandle(serverdatas[LastLoginIndex], LastLoginIndex);
        }

        void ItemSetHero(GameObject arg1, int arg2, object arg3)
        {
            List<ChannelInfo> ds = arg3 as List<ChannelInfo>;
            Debuger.Log(ds.Count);
            // A page row is labelled with the first and last IDs of its servers, e.g. "21-23"
            // followed by the Name735 text.
            PanelTools.FindChild<UILabel>(arg1, "Qu").text = ds[0].ID + "-" + ds[ds.Count - 1].ID + StringManager.me.GetById(StringIndex.Name735);
            new ItemClickCls(arg1, ds, (datas, index) => OnClickHandle(datas,index), arg2);
            // The highlight depends on LastLoginIndex, so OnClickHandle rebinds the page list to
            // move it.
            PanelTools.Find(arg1, "XuanZhong").SetActive(LastLoginIndex == arg2 ? true : false);
        }

        void OnClickHandle(List<ChannelInfo> datas,int index)
        {
            LastLoginIndex = index;
            // Rebinds the page list to update the highlight, then brings the server list into view
            // and pushes the list of the player's own servers out to x = 10000.
            mOptimizeScroll.SetData<List<ChannelInfo>>(ItemSetHero, serverdatas, mItem);
            mLoginedScrollview.transform.localPosition = new Vector3(10000f, 0f, 0f);
            mRecommendScrollview.transform.localPosition = new Vector3(131f, -43f, 0f);
            mRecommendScrollview.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            mSubOptimizeScroll.SetData<ChannelInfo>(OnItemSetting, datas, mSubItem);
        }

        void OnItemSetting(GameObject arg1, int arg2, object arg3)
        {
            ChannelInfo ds = arg3 as ChannelInfo;
            PanelTools.FindChild<UILabel>(arg1, "Qu").text = ds.ID +StringManager.me.GetById(StringIndex.Name735)+ ds.Name;
            new ItemSubClickCls<ChannelInfo>(arg1, ds, OnSubClickHandle);
            // mChannelInfoData must be set, which UpdateData does before the list can be opened.
            PanelTools.Find(arg1, "XuanZhong").SetActive(ds.ID == mChannelInfoData.ID ? true : false);
        }

        void OnSubClickHandle(ChannelInfo datas)
        {
            listPanel.SetActive(false);
            UpdateMServerShow(datas);
        }

        /// <summary>
        /// Records the choice both on this panel and in GameData, and shows it as "ID + Name735
        /// text + name".
        /// </summary>
        void UpdateMServerShow(ChannelInfo datas)
        {
            mChannelInfoData = datas;
            GameData.Ins.channelInfo = datas;
            PanelTools.Find<UILabel>(Root, "XuanQu/Qu").text = mChannelInfoData.ID + StringManager.me.GetById(StringIndex.Name735) + mChannelInfoData.Name;    
        }

        void LoginBack(List<MsgData> allData)
        {
            // Saved so the next UpdateData selects this server again.
            SetData("LastLogin", mChannelInfoData.ID);
            SetVisible(false);
            PlayerPrefs.SetString("version", UserData.me.player.Version);
            // When the ShowCard guide does not start, the game goes to the main scene; at guide
            // step 1, with a uid equal to the nick, a scene-load callback is registered first so
            // the guide is told when loading ends.
            if (!Singleton<GuideManager>.me.StartGuide(GuideType.ShowCard))
            {
                if (Singleton<GuideManager>.me.stepCount == 1 && UserData.me.player.User.Uid == UserData.me.player.User.Nick)
                {
                    Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
                }
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.MainPanel, GameData.MainSceneName);
            }
        }
        void onLoadComplete()
        {
            Singleton<GuideManager>.me.onLoadComplete();
        }
    }
    /// <summary>
    /// Binds one page row's click to a callback that receives the row's servers and its page index.
    /// </summary>
    class ItemClickCls
    {
        List<ChannelInfo> mDatas;
        Action<List<ChannelInfo>,int> mEventDelegate;
        GameObject obj;
        int index;

        public ItemClickCls(GameObject go, List<ChannelInfo> datas, Action<List<ChannelInfo>,int> eventDelegate,int index)
        {
            this.index = index;
            obj = go;
            mEventDelegate = eventDelegate;
            mDatas = datas;
            // onClick is assigned, not added to, so rebinding a reused row replaces its earlier
            // handler; the stored delegate also keeps this object alive.
            UIEventListener.Get(go).onClick = onClickHandle;
        }
        void onClickHandle(GameObject go)
        {
            if (mEventDelegate != null)
            {
                mEventDelegate(mDatas,index);
            }
        }
    }

    /// <summary>
    /// Binds one row's click to a callback that receives that row's data item, replacing any
    /// earlier handler on the row.
    /// </summary>
    class ItemSubClickCls<T> where T : class,new()
    {
        T mDatas;
        Action<T> mEventDelegate;
        public ItemSubClickCls(GameObject go, T datas, Action<T> eventDelegate)
        {
            mEventDelegate = eventDelegate;
            mDatas = datas;
            UIEventListener.Get(go).onClick = onClickHandle;
        }
        void onClickHandle(GameObject go)
        {
            if (mEventDelegate != null)
            {
                mEventDelegate(mDatas);
            }
        }
    }
}
