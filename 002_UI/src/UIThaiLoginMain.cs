/*
 * Runs a login screen that fetches a channel list over HTTP, picks a server, and then logs in.
 * onShow requests the list, and ServerListHandle deserializes it into msgChannelList. UpdateData
 * then splits it into pages of ten in serverdatas and chooses a server through UpdateMServerShow,
 * which copies it into GameData and saves its ID in PlayerPrefs. Clicking the server label opens a
 * two-level picker: ItemSetHero fills the page rows and OnItemSetting fills the channel rows. The
 * login button first checks the minimum app version of channel "1", then sends the login request
 * built from the token JSON that OnLoginGetTokenHandle stored, and LoginBack moves on to the main
 * scene.
 */
using UI;
public class UIThaiLoginMain : UI.PanelBase
{
    private const UI.PanelID id = UI.PanelID.ThaiLoginMain;

    private Net.Data.ChannelInfo mChannelInfoData;
    private UnityEngine.GameObject listPanel;
    /// <summary>
    /// Scroll of page rows, one row per group of ten channels in serverdatas.
    /// </summary>
    private OptimizeScroll mOptimizeScroll;
    /// <summary>
    /// Scroll of the channels inside the page that is currently selected.
    /// </summary>
    private OptimizeScroll mSubOptimizeScroll;
    private OptimizeScroll mLoginedOptimizeScroll;   


    private UnityEngine.GameObject mScrollviewGrid;
    private UnityEngine.GameObject mScrollview;
    private UnityEngine.GameObject mItem;
    private UnityEngine.GameObject mSubItem;
    private UnityEngine.GameObject mLoginedScrollview;
    private UnityEngine.GameObject mLoginedScrollviewGrid;
    private UnityEngine.GameObject mRecommendScrollview;
    private UnityEngine.GameObject mRecommendScrollviewGrid;

    private UnityEngine.GameObject objKeFu;

    LitJson.JsonData _jsonData;

    /// <summary>
    /// Channel whose ID matched the "LastLogin" preference during the last UpdateData; it stays
    /// null when nothing matched.
    /// </summary>
    Net.Data.ChannelInfo lastLogin;

    /// <summary>
    /// Index of the selected page in serverdatas, which also decides which page row is highlighted.
    /// </summary>
    int LastLoginIndex;

    /// <summary>
    /// Channels split into pages of at most ten, in key order "1", "2", and so on.
    /// </summary>
    System.Collections.Generic.List<System.Collections.Generic.List<Net.Data.ChannelInfo>> serverdatas = new System.Collections.Generic.List<System.Collections.Generic.List<Net.Data.ChannelInfo>>();

    System.Collections.Generic.Dictionary<string, Net.Data.ChannelInfo> m_msgChannelList;
    System.Collections.Generic.Dictionary<string, Net.Data.ChannelInfo> msgChannelList;
    /// <summary>
    /// Download address shown to the user when the app version is below the minimum;
    /// OnCallBackHandle opens it.
    /// </summary>
    string mOpenNewAppUrl = string.Empty;
    /// <summary>
    /// The server list's address: a setting, so a start can point it at another server.
    /// </summary>
    public static string ServerListAddress = "http://203.0.113.10:10080/server.lst";

    public override string GetResPath()
    {
        return "UILoginMainThai.prefab";

    }

    public override UI.PanelID GetPanelID()
    {
        return UI.PanelID.ThaiLoginMain;
    }


    protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
    {
        // The prefab list must hold at least four entries; entry 1 is the page-row template and
        // entry 3 is the channel-row template.
        mItem = prefabs[1];
        mSubItem = prefabs[3];
        listPanel = UI.PanelTools.FindChild(Root, "List");
        mScrollview = UI.PanelTools.Find(Root, "List/SeverList");
        mScrollviewGrid = UI.PanelTools.FindChild(mScrollview, "Grid");

        mLoginedScrollview = UI.PanelTools.Find(Root, "List/SeverLoginedList");
        mRecommendScrollview = UI.PanelTools.Find(Root, "List/SeverContentList");
        mOptimizeScroll = mScrollviewGrid.GetComponent<OptimizeScroll>();

        objKeFu = UI.PanelTools.FindChild(Root, "UiContactGm");

        mRecommendScrollviewGrid = UI.PanelTools.FindChild(mRecommendScrollview, "Grid");
        mLoginedScrollviewGrid = UI.PanelTools.FindChild(mLoginedScrollview, "Grid");
        mSubOptimizeScroll = mRecommendScrollviewGrid.GetComponent<OptimizeScroll>();
        mLoginedOptimizeScroll = mLoginedScrollviewGrid.GetComponent<OptimizeScroll>();

        UI.PanelTools.FindChild(Root, "managerButton").SetActive(false);
        UIEventListener.Get(UI.PanelTools.Find(Root, "XinXi/Sprite")).onClick = OnXuanQuClick;
        UIEventListener.Get(UI.PanelTools.FindChild(Root, "LoginBtn")).onClick = OnLoginHandle;
        UIEventListener.Get(UI.PanelTools.Find(Root, "UiContactGm/QueDingButton")).onClick = OnKefuConfirm;

        // The panel starts hidden and only appears when it is shown.
        SetVisible(false);
    }

    private void OnKefuConfirm(UnityEngine.GameObject go)
    {
        objKeFu.SetActive(false);
    }

    protected override void onShow()
    {
        base.onShow();
        // The three scroll views are clipped panels of their own, so each one gets its depth set
        // against the current UI stack.
        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mScrollview);
        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mRecommendScrollview);
        Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mLoginedScrollview);

        listPanel.SetActive(false);
        // The list panel stays closed until the GET reply reaches ServerListHandle.
        SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsgStr(ServerListAddress, ServerListHandle, true, "get", new Net.UrlParam[] { });        
    }

    void OnLoginHandle(UnityEngine.GameObject go)
    {
        // Channel "1" carries the minimum app version; if it differs, login stops and the tip's
        // callback opens the download address.
        if (msgChannelList["1"].MinAPKVer != GameData.Ins.version)
        {
            mOpenNewAppUrl = msgChannelList["1"].APKAddress;
            UI.PanelManage.me.ShowCommonTipsNew(Singleton<StringManager>.me.GetById(StringIndex.Name967), UI.ErrorID.Def, OnCallBackHandle);
            return;
        }
        // _jsonData must already be set by OnLoginGetTokenHandle; a "fail" status shows the
        // server's message instead of logging in.
        if (_jsonData["status"].ToString() == "fail")
        {
            Debuger.Log(_jsonData["data"]["msg"].ToString());
            UI.PanelManage.me.ShowCommonTips(_jsonData["data"]["msg"].ToString(), UI.ErrorID.Def);
        }
        else
        {
            // "ext" holds a JSON string inside the token reply, so it is parsed a second time to
            // read uid, keysum and timestamp.
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject(_jsonData["ext"].ToString());
            GameData.Ins.mGooglePayOrders["charid"] = jd["uid"].ToString();

            // The uid is also sent as nick, which LoginBack later compares to spot a fresh
            // account.
            SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("login", LoginBack, false,
                Net.UrlParam.GenParams("uid", jd["uid"].ToString()),
                Net.UrlParam.GenParams("keysum", jd["keysum"].ToString()),
                Net.UrlParam.GenParams("sex", 1),
                Net.UrlParam.GenParams("nick", jd["uid"].ToString()),
                Net.UrlParam.GenParams("fid", "ma"),
                Net.UrlParam.GenParams("cid", _jsonData["common"]["channel"].ToString()),
                Net.UrlParam.GenParams("timestamp", jd["timestamp"].ToString())
                );
        }

    }

    void LoginBack(System.Collections.Generic.List<Net.MsgData> allData)
    {

        Game.Ins.AppsFlyerTrack("af_register", null, Singleton<Client.Data.UserData>.me.player.User.Uid);
        UI.PanelManage.me.HideAll();
        UnityEngine.PlayerPrefs.SetString("version", Singleton<Client.Data.UserData>.me.player.Version);
        // Only when the ShowCard guide does not start does the panel switch to the main scene
        // here.
        if (!Singleton<GuideManager>.me.StartGuide(GuideType.ShowCard))
        {
            // A fresh account (guide step 1 and a nick still equal to the uid) hooks
            // onLoadComplete so the guide resumes once the scene has loaded.
            if (Singleton<GuideManager>.me.stepCount == 1 && Singleton<Client.Data.UserData>.me.player.User.Uid == Singleton<Client.Data.UserData>.me.player.User.Nick)
            {
                Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
            }

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, UI.PanelID.MainPanel, GameData.MainSceneName);
        }
    }

    void onLoadComplete()
    {
        Singleton<GuideManager>.me.onLoadComplete();
    }

    void ServerListHandle(string result)
    {

        msgChannelList = Net.MsgJson.JsonDeserializeObject<System.Collections.Generic.Dictionary<string, Net.Data.ChannelInfo>>(result);
        UpdateData(msgChannelList);
        // This is the same version check as OnLoginHandle, run here so an outdated client is
        // warned as soon as the list arrives.
        if (msgChannelList["1"].MinAPKVer != GameData.Ins.version)
        {
            mOpenNewAppUrl = msgChannelList["1"].APKAddress;
            UI.PanelManage.me.ShowCommonTipsNew(Singleton<StringManager>.me.GetById(StringIndex.Name967), UI.ErrorID.Def, OnCallBackHandle);
        }
        InitCallBack();
    }


    void OnCallBackHandle()
    {
        UnityEngine.Application.OpenURL(mOpenNewAppUrl);
    }

    /// <summary>
    /// Keys must run from "1" to Count with no gaps, because each one is read through the indexer.
    /// Example: with 23 channels, pages of 10, 10 and 3 are made. A remembered channel at i=15
    /// gives LastLoginIndex (15-1)/10 = 1, and one at i=10 gives 0.
    /// </summary>
    private void UpdateData(System.Collections.Generic.Dictionary<string, Net.Data.ChannelInfo> msgChannelList)
    {
        LastLoginIndex = 0;
        serverdatas.Clear();
        string serverid = string.Empty;
        if (UnityEngine.PlayerPrefs.HasKey("LastLogin"))
        {
            serverid = GetData("LastLogin", string.Empty);

        }
        if (msgChannelList.Count > 0)
        {
            m_msgChannelList = msgChannelList;
            System.Collections.Generic.List<Net.Data.ChannelInfo> datas = new System.Collections.Generic.List<Net.Data.ChannelInfo>();
            int index = 0;
            for (int i = 1; i <= msgChannelList.Count; i++)
            {
                index++;
                datas.Add(msgChannelList[i.ToString()]);
                if (msgChannelList[i.ToString()].ID == serverid && serverid != string.Empty)
                {
                    lastLogin = msgChannelList[i.ToString()];
                    if ((i / 10) >= 1)
                    {
                        LastLoginIndex = (i - 1) / 10;
                    }
                }

                // A full page is stored and a new one started; the else branch stores the last
                // partial page once i reaches Count.
                if (index == 10)
                {               

                    serverdatas.Add(datas);

                    for (int z = 0; z < serverdatas.Count; z++)
                    {
                        for (int j = 0; j < serverdatas[z].Count; j++)
                        {
                            Debuger.Log("a = " + serverdatas[z][j].Name);
                        }
                    }

                    datas = new System.Collections.Generic.List<Net.Data.ChannelInfo>();
                    index = 0;
                }
                else
                {
                    if (i == msgChannelList.Count)
                    {
                        serverdatas.Add(datas);
                    }                    
                }

            }


            // A server saved by UpdateMServerShow wins over lastLogin; the first match returns at
            // once.
            if (UnityEngine.PlayerPrefs.HasKey("prevLoginserverId"))
            {
                for (int i = 0; i < serverdatas.Count; i++)
                {
                    for (int j = 0; j < serverdatas[i].Count; j++)
                    {
                        if (serverdatas[i][j].ID == UnityEngine.PlayerPrefs.GetString("prevLoginserverId"))
                        {
                            Debuger.Log("prevLoginserverId " + UnityEngine.PlayerPrefs.GetString("prevLoginserverId"));
                            UpdateMServerShow(serverdatas[i][j]);
                            return;
                        }
                    }
                }
            }
            // With no saved match, the fallback is lastLogin, or else the last channel of the last
            // page.
            UpdateMServerShow((lastLogin == null) ? serverdatas[serverdatas.Count - 1][serverdatas[serverdatas.Count - 1].Count - 1] : lastLogin);


        }
        else
        {
            Debuger.LogWarning("ProcessServerList:msgChannelList == 0!");
        }

    }

    /// <summary>
    /// Every server choice comes through here and overwrites the GameData fields that later
    /// requests read.
    /// </summary>
    private void UpdateMServerShow(Net.Data.ChannelInfo datas)
    {
        Debuger.Log("prevLoginserverId " + datas.Address);
        mChannelInfoData = datas;
        // Saving this ID is what lets the next UpdateData select the same server again.
        UnityEngine.PlayerPrefs.SetString("prevLoginserverId", mChannelInfoData.ID);
        GameData.Ins.channelInfo = datas;
        GameData.m_HostServerURL = datas.Address;
        // The ID must parse as an int; for example, ID "5" gives "110005".
        GameData.Ins.mGooglePayOrders["gssid"] = (110000 + int.Parse(datas.ID)).ToString();
        GameData.Ins.hostURL = datas.Address;
        GameData.m_Ext = datas.Address;
        GameData.m_serverId = datas.ID;
        GameData.m_serverName = datas.Name;
        GameData.Ins.isOpenMol = datas.IsPay;
        UI.PanelTools.Find<UILabel>(Root, "XinXi/Label").text = mChannelInfoData.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + mChannelInfoData.Name;
    }



    public void ProcessServerList(System.Collections.Generic.Dictionary<string, Net.Data.ChannelInfo> msgChannelList)
    {

        // The "recent" label is left empty when no remembered channel was found.
        UI.PanelTools.Find<UILabel>(listPanel, "ZuiJinDengLu/Qu").text = lastLogin == null ? string.Empty : lastLogin.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + lastLogin.Name;
        mOptimizeScroll.ClearChildList();
        mOptimizeScroll._firstSet = true;
        mOptimizeScroll.SetData(ItemSetHero, serverdatas, mItem);
        // Opens the page of the remembered server, so that its channels show straight away.
        OnClickHandle(serverdatas[LastLoginIndex], LastLoginIndex);
    }

    void ItemSetHero(UnityEngine.GameObject arg1, int arg2, object arg3)
    {
        System.Collections.Generic.List<Net.Data.ChannelInfo> datas = arg3 as System.Collections.Generic.List<Net.Data.ChannelInfo>;
        Debuger.Log(datas.Count);
        // A page row reads as "firstID-lastID" followed by a localized suffix, and the click hands
        // this page and its index to OnClickHandle.
        UI.PanelTools.FindChild<UILabel>(arg1, "Qu").text = datas[0].ID + "-" + datas[datas.Count - 1].ID + Singleton<StringManager>.me.GetById(StringIndex.Name735);
        new UI.ItemClickCls(arg1, datas, OnClickHandle, arg2);
        UI.PanelTools.Find(arg1, "XuanZhong").SetActive((LastLoginIndex == arg2) ? true : false);

    }

    void OnClickHandle(System.Collections.Generic.List<Net.Data.ChannelInfo> datas, int index)
    {
        LastLoginIndex = index;
        // The page rows are rebound so that ItemSetHero moves the highlight to the newly picked
        // page.
        mOptimizeScroll.SetData(ItemSetHero, serverdatas, mItem);

        // The logined list is moved far off-screen instead of being deactivated, and the channel
        // list is put in view.
        mLoginedScrollview.transform.localPosition = new UnityEngine.Vector3(10000f, 0, 0);
        mRecommendScrollview.transform.localPosition = new UnityEngine.Vector3(131, -43, 0);
        // Resetting the clip offset makes the new page's channels scroll back to the top.
        mRecommendScrollview.GetComponent<UIPanel>().clipOffset = UnityEngine.Vector2.zero;

        mSubOptimizeScroll.SetData(OnItemSetting, datas, mSubItem);
    }

    void OnItemSetting(UnityEngine.GameObject arg1, int arg2, object arg3)
    {
        Net.Data.ChannelInfo datas = arg3 as Net.Data.ChannelInfo;
        UI.PanelTools.FindChild<UILabel>(arg1, "Qu").text = datas.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + datas.Name;
        new UI.ItemSubClickCls<Net.Data.ChannelInfo>(arg1, datas, OnSubClickHandle);

        // Only the row whose ID matches the chosen server is highlighted.
        UI.PanelTools.Find(arg1, "XuanZhong").SetActive((datas.ID == mChannelInfoData.ID) ? true : false);
    }

    void OnSubClickHandle(Net.Data.ChannelInfo datas)
    {
        listPanel.SetActive(false);
        UpdateMServerShow(datas);
    }

    void OnXuanQuClick(UnityEngine.GameObject go)
    {
        // The picker opens only after a server is chosen (hasLogined checks the host URL set by
        // UpdateMServerShow) and after the list has arrived.
        if (!hasLogined())
            return;
        if (msgChannelList == null)
            return;

        listPanel.SetActive(true);
        ProcessServerList(msgChannelList);
    }

    public string GetData(string key, string ID)
    {
        return UnityEngine.PlayerPrefs.GetString(key, ID);
    }

    bool hasLogined()
    {
        return GameData.m_HostServerURL != null;
    }

    void InitCallBack()
    {
    }

    void OnLoginGetTokenHandle(string msg)
    {
        Debuger.Log("guanliLabel");
        // OnLoginHandle reads the parsed token reply stored here.
        _jsonData = LitJson.JsonMapper.ToObject(msg);
    }
}
