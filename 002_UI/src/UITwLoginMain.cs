/*
 * Login screen that fetches a server list over HTTP each time it is shown, and logs in with the
 * uid and keysum found in the SDK's "ext" JSON. ServerListHandle deserializes the list, checks the
 * app version and calls UpdateData. UpdateData splits the servers into pages of ten and picks a
 * current server: the stored one if it is present, otherwise the newest. UpdateMServerShow writes
 * the chosen server into GameData and PlayerPrefs, which later requests and the next start read.
 * The zone button opens the list: a page column filled by ProcessServerList, and a server column
 * filled by OnClickHandle. Throughout, the newest server is the last entry of the last page.
 */
using UnityEngine;
using UI;
using System.Collections.Generic;
using System;
using LitJson;
using Net;
using Client;
using Client.Data;
using Net.Data;

public class UITwLoginMain : PanelBase
{
    const PanelID id = PanelID.TwLoginMain;
    /// <summary>
    /// Pages of up to ten servers, in key order "1".."N".
    /// </summary>
    List<List<ChannelInfo>> serverdatas = new List<List<ChannelInfo>>();
    ChannelInfo mChannelInfoData;
    ChannelInfo lastLogin;
    /// <summary>
    /// Index of the page that is highlighted and shown in the server column.
    /// </summary>
    int LastLoginIndex;
    Dictionary<string, ChannelInfo> m_msgChannelList;
    Dictionary<string, ChannelInfo> msgChannelList;
    GameObject listPanel;
    OptimizeScroll mOptimizeScroll;
    OptimizeScroll mSubOptimizeScroll;
    OptimizeScroll mLoginedOptimizeScroll;

    GameObject mScrollviewGrid;
    GameObject mScrollview;
    GameObject mItem;
    GameObject mSubItem;
    GameObject mLoginedScrollview;
    GameObject mLoginedScrollviewGrid;
    GameObject mRecommendScrollview;
    GameObject mRecommendScrollviewGrid;
   
    GameObject mLastLogin;
    
    public UITwLoginMain()
        : base()
    {

    }

    public override string GetResPath()
    {
        return "UILoginMain.prefab";
    }

    public override PanelID GetPanelID()
    {
        return PanelID.TwLoginMain;
    }
    /// <summary>
    /// APK address kept between the version check and the tip callback that opens it.
    /// </summary>
    string mOpenNewAppUrl = string.Empty;
    /// <summary>
    /// The server list's address: a setting, so a start can point it at another server.
    /// </summary>
    public static string ServerListAddress = "http://203.0.113.10:10080/server14.lst";
    protected override void Initimp(List<GameObject> prefabs)
    {
        
        // The prefabs at indices 1 and 3 are the row templates for pages and servers, so the list
        // needs at least four prefabs.
        mItem = prefabs[1];
        mSubItem = prefabs[3];

        listPanel = PanelTools.FindChild(Root, "List");
        mScrollview = PanelTools.Find(Root, "List/SeverList");
        mScrollviewGrid = PanelTools.FindChild(mScrollview, "Grid");
        mLoginedScrollview = PanelTools.Find(Root, "List/SeverLoginedList");
        mRecommendScrollview = PanelTools.Find(Root, "List/SeverContentList");
        mOptimizeScroll = mScrollviewGrid.GetComponent<OptimizeScroll>();
        mLastLogin = PanelTools.FindChild(listPanel, "ZuiJinDengLu");
        mRecommendScrollviewGrid = PanelTools.FindChild(mRecommendScrollview, "Grid");
        mLoginedScrollviewGrid = PanelTools.FindChild(mLoginedScrollview, "Grid");
        mSubOptimizeScroll = mRecommendScrollviewGrid.GetComponent<OptimizeScroll>();
        mLoginedOptimizeScroll = mLoginedScrollviewGrid.GetComponent<OptimizeScroll>();

        UIEventListener.Get(PanelTools.Find(Root, "XinXi/Sprite")).onClick = OnXuanQuClick;
        UIEventListener.Get(PanelTools.Find(Root, "AnchiorTopLeft/managerButton")).onClick = OnOpenAccountManagerHandle;
        UIEventListener.Get(PanelTools.FindChild(Root, "LoginBtn")).onClick = OnLoginHandle;
        UIEventListener.Get(PanelTools.Find(Root, "List/HeiDi")).onClick = OnCloseListHandle;
        SetVisible(false);
    }

    protected override void onShow()
    {
        base.onShow();
        // The three scroll views get their panel depths set before the list can be opened.
        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mScrollview);
        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mRecommendScrollview);
        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mLoginedScrollview);
        // The list starts closed on every show; OnXuanQuClick opens it.
        listPanel.SetActive(false);
        // Requests the list fresh on each show. The reply goes to ServerListHandle.
        SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsgStr(ServerListAddress, ServerListHandle, true, "get");
    }

    private void OnLoginHandle(GameObject go)
    {
        // The "ext" value is a JSON string parsed a second time. It must contain "uid", "keysum"
        // and "timestamp".
        JsonData jsondata = JsonMapper.ToObject(GameData.Ins._jsonData["ext"].ToString());

        // Stores the uid as the charid for Google Pay orders before the request is sent.
        GameData.Ins.mGooglePayOrders["charid"] = jsondata["uid"].ToString();
        // The uid is sent as the nick too. LoginBack later uses this (nick still equal to uid) to
        // detect a first login.
        HttpMgr.me.SendMsg("login",
            LoginBack,
            false,
            UrlParam.GenParams("uid", jsondata["uid"].ToString()),
            UrlParam.GenParams("keysum", jsondata["keysum"].ToString()),
            UrlParam.GenParams("sex", 1),
            UrlParam.GenParams("nick", jsondata["uid"].ToString()),
            UrlParam.GenParams("fid", "FID_PLACEHOLDER"),
            UrlParam.GenParams("cid", GameData.Ins._jsonData["common"]["channel"].ToString()),
            UrlParam.GenParams("timestamp",jsondata["timestamp"].ToString()));
    }

    void LoginBack(List<MsgData> allData)
    {

        // Runs after a successful login: sends tracking, hides every panel and saves the server's
        // version string locally.
        Game.Ins.AppsFlyerTrack("af_register", null, UserData.me.player.User.Uid);
        PanelManage.me.HideAll();
        PlayerPrefs.SetString("version", UserData.me.player.Version);
        // If the ShowCard guide does not start, the main scene loads. At guide step 1, with the
        // nick still equal to the uid, a scene-load callback is set first so the guide resumes
        // after loading.
        if (!Singleton<GuideManager>.me.StartGuide(GuideType.ShowCard,null,null))
        {
            if(Singleton<GuideManager>.me.stepCount == 1 && UserData.me.player.User.Uid == UserData.me.player.User.Nick)
            {
                Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
            }

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.MainPanel, GameData.MainSceneName, true);
        }

       
    }

    void onLoadComplete()
    {
        Singleton<GuideManager>.me.onLoadComplete();
    }

    /// <summary>
    /// The list is a dictionary keyed "1".."N". Entry "1" must exist, because it carries the
    /// minimum APK version and download address.
    /// </summary>
    void ServerListHandle(string result)
    {
        msgChannelList = MsgJson.JsonDeserializeObject<Dictionary<string, ChannelInfo>>(result);
        UpdateData(msgChannelList);
        // Any difference from the app version counts as outdated, not only a lower one. The tip's
        // callback opens the stored address.
        if (msgChannelList["1"].MinAPKVer != GameData.Ins.version)
        {
            mOpenNewAppUrl = msgChannelList["1"].APKAddress;
            
            PanelManage.me.ShowCommonTipsNew(Singleton<StringManager>.me.GetById(StringIndex.Name967),
                ErrorID.Def, OnCallBackHandle);
        }
        
    }

    void OnCallBackHandle()
    {
        Application.OpenURL(mOpenNewAppUrl);
    }

    private void OnOpenAccountManagerHandle(GameObject go)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TwAccountManager, null, true);
    }
    /// <summary>
    /// 处理服务器列表
    /// </summary>
    /// <param name="msgChannelList">服务器列表</param>
    void UpdateData(Dictionary<string, ChannelInfo> msgChannelList)
    {
        Debuger.Log(msgChannelList.Count);
        LastLoginIndex = 0;
        serverdatas.Clear();
        string prevLoginId = string.Empty;
        if (PlayerPrefs.HasKey("prevLoginserverId"))
        {
            prevLoginId = PlayerPrefs.GetString("prevLoginserverId");
        }
        // For an empty list nothing is chosen and only a warning is logged.
        if (msgChannelList.Count > 0)
        {
            m_msgChannelList = msgChannelList;  
            List<ChannelInfo> downloadList = new List<ChannelInfo>();
            int p = 0;
            for (int i = 1; i <= msgChannelList.Count; i++)
            {
                p++;
                downloadList.Add(msgChannelList[i.ToString()]);
                if (msgChannelList[i.ToString()].ID == prevLoginId && prevLoginId != string.Empty)
                {
                    lastLogin = msgChannelList[i.ToString()];
                    // Matching is on the ID field, but the page index comes from the key position
                    // i.
                    LastLoginIndex = (i - 1) / 10;
                }

                // A full page is closed at ten entries. The else branch keeps a partial last page.
                // When Count is a multiple of ten, the p == 10 branch has already added the last
                // page, so no empty page is created.
                if (p == 10)
                {
                    serverdatas.Add(downloadList);
                    for (int a = 0; a < serverdatas.Count; a++)
                    {
                        for (int b = 0; b < serverdatas[a].Count; b++)
                        {
                            Debuger.Log("a = " + serverdatas[a][b].Name);
                        }
                    }
                    downloadList = new List<ChannelInfo>();
                    p = 0;
                }
                else if (i == msgChannelList.Count)
                {
                    serverdatas.Add(downloadList);
                }
            }

            Debuger.Log(PlayerPrefs.HasKey("prevLoginserverId"));
            bool isExist = false;
            // If the stored ID is found, that server is selected and the method returns. Otherwise
            // the code falls back to lastLogin, or to the newest server.
            if (PlayerPrefs.HasKey("prevLoginserverId"))
            {
                for (int i = 0; i < serverdatas.Count; i++)
                {
                    for (int j = 0; j < serverdatas[i].Count; j++)
                    {
                        if(serverdatas[i][j].ID == PlayerPrefs.GetString("prevLoginserverId"))
                        {
                            isExist = true;
                            Debuger.Log("prevLoginserverId " + PlayerPrefs.GetString("prevLoginserverId"));
                            UpdateMServerShow(serverdatas[i][j]);
                            return;
                        }
                    }
                }
                if(!isExist)
                {
                    UpdateMServerShow(lastLogin == null? serverdatas[serverdatas.Count - 1][serverdatas[serverdatas.Count - 1].Count - 1]:lastLogin);
                }
                
            }
            else
            {
                UpdateMServerShow(lastLogin == null ? serverdatas[serverdatas.Count - 1][serverdatas[serverdatas.Count - 1].Count - 1] : lastLogin);
            }
           
            

        }
        else
            Debuger.LogWarning("ProcessServerList:msgChannelList == 0!");
    }
    /// <summary>
    /// Makes a server current. The host URL fields in GameData all take its address, and the ID is
    /// saved as prevLoginserverId so the next start reselects it.
    /// </summary>
    void UpdateMServerShow(ChannelInfo datas)
    {
        Debuger.Log("prevLoginserverId " + datas.Address);
        mChannelInfoData = datas;
        PlayerPrefs.SetString("prevLoginserverId", mChannelInfoData.ID);
        GameData.Ins.channelInfo = datas;
        GameData.m_HostServerURL = datas.Address;
        // The gssid is 110000 plus the numeric ID, so ID "7" gives "110007". The ID must parse as
        // an int.
        GameData.Ins.mGooglePayOrders["gssid"] =
        (110000 + int.Parse(datas.ID)).ToString();
        GameData.Ins.hostURL = datas.Address;
        GameData.m_Ext = datas.Address;
        GameData.m_serverId = datas.ID;
        GameData.m_serverName = datas.Name;
        ChannelInfo jinri = serverdatas[serverdatas.Count - 1][serverdatas[serverdatas.Count - 1].Count - 1];
        string openStr = string.Empty;
        // NGUI colour tags mark the newest server green with Name1071 and any other server red
        // with Name1072.
        if(jinri.ID == datas.ID)
        {
            openStr = "[00FF00]" + Singleton<StringManager>.me.GetById(StringIndex.Name1071) + "[-]    ";
        }
        else
        {
            openStr = "[FF0000]" + Singleton<StringManager>.me.GetById(StringIndex.Name1072) + "[-]    ";
        }
        
        UI.PanelTools.Find<UILabel>(Root, "XinXi/Label").text = openStr + mChannelInfoData.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + "[DBDB70]" + mChannelInfoData.Name + "[-]";
    }
    /// <summary>
    /// Needs UpdateData to have filled serverdatas. The argument is not read, because the fields
    /// are used instead. Last, it opens the page at LastLoginIndex.
    /// </summary>
    public void ProcessServerList(Dictionary<string, ChannelInfo> msgChannelList)
    {
        // The most-recent row appears only when the stored ID matched a server in UpdateData.
        if (lastLogin == null)
        {
            mLastLogin.SetActive(false);
        }
        else
        {
            mLastLogin.SetActive(true);
            ChannelInfo jinri = serverdatas[serverdatas.Count - 1][serverdatas[serverdatas.Count - 1].Count - 1];
            string openStr = string.Empty;

            if (jinri.ID == lastLogin.ID)
            {
                openStr = "    [00FF00]" + Singleton<StringManager>.me.GetById(StringIndex.Name1071) + "[-]";
            }
            else
            {
                openStr = "    [FF0000]" + Singleton<StringManager>.me.GetById(StringIndex.Name1072) + "[-]";
            }
            UI.PanelTools.FindChild<UILabel>(mLastLogin, "Qu").text = (lastLogin.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + lastLogin.Name) + openStr;
        }
        
        
        mOptimizeScroll.ClearChildList();
        mOptimizeScroll._firstSet = true;
        mOptimizeScroll.SetData<List<ChannelInfo>>(ItemSetHero, serverdatas, mItem);
        OnClickHandle(serverdatas[LastLoginIndex], LastLoginIndex);
    }

    /// <summary>
    /// Binds one page row: the label shows the first and last server IDs of the page, such as
    /// "11-20" plus the Name735 string, and the highlight marks the current page.
    /// </summary>
    private void ItemSetHero(GameObject arg1, int arg2, object arg3)
    {
        List<ChannelInfo> data = arg3 as List<ChannelInfo>;
        Debuger.Log(data.Count);
        PanelTools.FindChild<UILabel>(arg1, "Qu").text = data[0].ID + "-" + data[data.Count - 1].ID + Singleton<StringManager>.me.GetById(StringIndex.Name735);
        // Wires the row's click to OnClickHandle with this page's data and index.
        new ItemClickCls(arg1, data, OnClickHandle, arg2);
        PanelTools.Find(arg1, "XuanZhong").SetActive(LastLoginIndex == arg2?true:false);
    }

    /// <summary>
    /// 点击区
    /// </summary>
    private void OnClickHandle(List<ChannelInfo> data, int index)
    {
        LastLoginIndex = index;
        mOptimizeScroll.SetData<List<ChannelInfo>>(ItemSetHero, serverdatas, mItem);
        mLoginedScrollview.transform.localPosition = new Vector3(10000, 0, 0);
        mRecommendScrollview.transform.localPosition = new Vector3(131, -43, 0);
        mRecommendScrollview.GetComponent<UIPanel>().clipOffset = Vector2.zero;
#region 游戏服务器
        // Fills the server column with the servers of the selected page.
        mSubOptimizeScroll.SetData<ChannelInfo>(OnItemSetting, data, mSubItem);

#endregion
    }

    /// <summary>
    /// Binds one server row, marked green or red like the main label. The row is highlighted when
    /// its ID equals the current server's.
    /// </summary>
    private void OnItemSetting(GameObject arg1, int arg2, object arg3)
    {
        ChannelInfo data = arg3 as ChannelInfo;
        ChannelInfo curServer = serverdatas[serverdatas.Count - 1][serverdatas[serverdatas.Count - 1].Count - 1];
        string openStr = string.Empty;

        if (curServer.ID == data.ID)
        {
            openStr = "    [00FF00]" + Singleton<StringManager>.me.GetById(StringIndex.Name1071) + "[-]";
        }
        else
        {
            openStr = "    [FF0000]" + Singleton<StringManager>.me.GetById(StringIndex.Name1072) + "[-]";
        }
        PanelTools.FindChild<UILabel>(arg1, "Qu").text = data.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + data.Name + openStr;

        new ItemSubClickCls<ChannelInfo>(arg1, data, OnSubClickHandle);
        PanelTools.Find(arg1, "XuanZhong").SetActive(data.ID == mChannelInfoData.ID ? true : false);
    }

    /// <summary>
    /// Picking a server closes the list and makes that server current.
    /// </summary>
    void OnSubClickHandle(ChannelInfo datas)
    {
        listPanel.SetActive(false);
        UpdateMServerShow(datas);
    }

    void OnXuanQuClick(GameObject go)
    {
        Debuger.Log("hasLogined() " + hasLogined() + " " + (msgChannelList));
        // The list opens only after a server is current and the list has arrived. Otherwise the
        // click is ignored.
        if (!hasLogined() || (msgChannelList == null))
            return;
        listPanel.SetActive(true);
        ProcessServerList(msgChannelList);
    }

    void OnCloseListHandle(GameObject go)
    {
        listPanel.SetActive(false);
    }

    /// <summary>
    /// True once GameData.m_HostServerURL is non-null, which UpdateMServerShow sets.
    /// </summary>
    private bool hasLogined()
    {
        return (GameData.m_HostServerURL != null);
    }
}
