/*
 * Lets the player pick a game server and log in through it. onShow requests the server list, and
 * ServerListHandle parses it into a dictionary. UpdateData splits that into pages of ten and
 * chooses the server to show, and UpdateMServerShow copies the chosen server into GameData for
 * later requests. Clicking the server label opens a picker built from the same pages. The login
 * button checks the minimum package version in entry "1", then sends a login built from the token
 * reply in _jsonData; LoginBack then moves on to a guide or to the main scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UI;
using Net;
using System.Text;
using Net.Data;
using LitJson;
using Common;

public class UIMlLoginMain : PanelBase
{
    private const PanelID id = PanelID.MlLoginMain;

    private ChannelInfo mChannelInfoData;
    private List<List<ChannelInfo>> serverdatas = new List<List<ChannelInfo>>();
    private ChannelInfo lastLogin;
    /// <summary>
    /// Index of the page of ten servers that the picker highlights and opens; UpdateData sets it
    /// from the last-login server, and OnClickHandle sets it from the chosen page.
    /// </summary>
    private int LastLoginIndex = 0;

    private Dictionary<string, ChannelInfo> m_msgChannelList;
    /// <summary>
    /// Server list as parsed from the reply, keyed by the position strings "1" up to the count;
    /// OnXuanQuClick needs it to be non-null.
    /// </summary>
    private Dictionary<string, ChannelInfo> msgChannelList;

    private GameObject listPanel;
    private OptimizeScroll mOptimizeScroll;
    private OptimizeScroll mSubOptimizeScroll;
    private OptimizeScroll mLoginedOptimizeScroll;
    private GameObject mScrollviewGrid;
    private GameObject mScrollview;
    private GameObject mItem;
    private GameObject mSubItem;
    private GameObject mLoginedScrollview;
    private GameObject mLoginedScrollviewGrid;
    private GameObject mRecommendScrollview;
    private GameObject mRecommendScrollviewGrid;
    private GameObject objKeFu;
    /// <summary>
    /// Parsed token reply set by OnLoginGetTokenHandle; OnLoginHandle reads status, data, ext and
    /// common from it, so it must be set before the login button is used.
    /// </summary>
    JsonData _jsonData;
    //游戏新安装包
    private string mOpenNewAppUrl = string.Empty;
    /// <summary>
    /// The server list's address: a setting, so a start can point it at another server.
    /// </summary>
    public static string ServerListAddress = "http://203.0.113.10:10080/server.lst";

    public UIMlLoginMain()
        : base()
    {
    }

    #region PanelBase
    // 获取资源路径
    public override string GetResPath()
    {
        return "UILoginMainMa.prefab";
    }
    #endregion

    #region PanelBase
    //获取面板ID
    public override PanelID GetPanelID()
    {
        return PanelID.MlLoginMain;
    }
    #endregion

    #region 实现从基类继承的方法
    /// <summary>
    /// 初始化面板显示
    /// </summary>
    /// <param name="prefabs"></param>
    /// <returns></returns>
    protected override void Initimp(List<GameObject> prefabs)
    {
        // Templates from the prefab list: index 1 is the page row and index 3 the server row, so
        // the list needs at least four entries.
        mItem = prefabs[1];
        mSubItem = prefabs[3];
        listPanel = PanelTools.FindChild(Root, "List");

        mScrollview = PanelTools.Find(Root, "List/SeverList");
        mScrollviewGrid = PanelTools.FindChild(mScrollview, "Grid");
        mLoginedScrollview = PanelTools.Find(Root, "List/SeverLoginedList");
        mRecommendScrollview = PanelTools.Find(Root, "List/SeverContentList");
        mOptimizeScroll = mScrollviewGrid.GetComponent<OptimizeScroll>();
        objKeFu = PanelTools.FindChild(Root, "UiContactGm");

        mRecommendScrollviewGrid = PanelTools.FindChild(mRecommendScrollview, "Grid");
        mLoginedScrollviewGrid = PanelTools.FindChild(mLoginedScrollview, "Grid");
        mSubOptimizeScroll = mRecommendScrollviewGrid.GetComponent<OptimizeScroll>();
        mLoginedOptimizeScroll = mLoginedScrollviewGrid.GetComponent<OptimizeScroll>();
        PanelTools.FindChild(Root, "managerButton").SetActive(false);

        UIEventListener.Get(PanelTools.Find(Root, "XinXi/Sprite")).onClick = OnXuanQuClick; // 选区点击
        UIEventListener.Get(PanelTools.FindChild(Root, "LoginBtn")).onClick = OnLoginHandle;
        UIEventListener.Get(PanelTools.FindChild(Root, "ContactGmButton")).onClick = OnKeFuHandle;
        UIEventListener.Get(PanelTools.Find(Root, "UiContactGm/QueDingButton")).onClick = OnKefuConfirm;
        SetVisible(false);
    }
    private void OnKeFuHandle(GameObject go)
    {
        objKeFu.SetActive(true);
    }
    private void OnKefuConfirm(GameObject go)
    {
        objKeFu.SetActive(false);
    }
    /// <summary>
    /// 当界面显示时
    /// </summary>
    protected override void onShow()
    {
        base.onShow();
        // Sets depths for the three scroll views, hides the picker and requests the server list;
        // ServerListHandle runs with the reply text.
        Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollview);
        Singleton<GameUIManager>.me.SetUIPanelDepth(mRecommendScrollview);
        Singleton<GameUIManager>.me.SetUIPanelDepth(mLoginedScrollview);
        listPanel.SetActive(false);
        SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsgStr(ServerListAddress, ServerListHandle, true, "get"); 
    }
    #endregion
    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="go"></param>
    private
        void OnLoginHandle(GameObject go)
    {
        // A version mismatch against entry "1" blocks login and shows a tip whose callback opens
        // the package address in OnCallBackHandle.
        if (msgChannelList["1"].MinAPKVer != GameData.Ins.version)
        {
            mOpenNewAppUrl = msgChannelList["1"].APKAddress;
            PanelManage.me.ShowCommonTipsNew(Singleton<StringManager>.me.GetById(StringIndex.Name967), ErrorID.Def, OnCallBackHandle);
            return;
        }
        // A fail status shows the server's message and stops.
        if (_jsonData["status"].ToString() == "fail")
        {
            Debuger.Log(_jsonData["data"]["msg"].ToString());
            PanelManage.me.ShowCommonTips(_jsonData["data"]["msg"].ToString(), ErrorID.Def);
            return;
        }

        // ext holds a nested JSON string, which must be parsed again to get uid, keysum and
        // timestamp; the uid is also stored as the payment order's charid.
        JsonData jsonData2 = JsonMapper.ToObject(_jsonData["ext"].ToString());
        GameData.Ins.mGooglePayOrders["charid"] = jsonData2["uid"].ToString();

        // Sends uid again as nick with a fixed sex of 1, plus the channel and timestamp from the
        // token reply.
        SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("login",
                                            LoginBack,
                                            false,
                                             UrlParam.GenParams("uid", jsonData2["uid"].ToString()),
                                             UrlParam.GenParams("keysum", jsonData2["keysum"].ToString()),
                                             UrlParam.GenParams("sex", 1),
                                             UrlParam.GenParams("nick", jsonData2["uid"].ToString()),
                                             UrlParam.GenParams("fid", "ma"),
                                             UrlParam.GenParams("cid", _jsonData["common"]["channel"].ToString()),
                                             UrlParam.GenParams("timestamp", jsonData2["timestamp"].ToString())
                                              );
    }
    private void LoginBack(List<MsgData> allData)
    {
        // Hides every panel, not only this one, before choosing between a guide and the main scene
        // switch in the same way as UILogin.
        Game.Ins.AppsFlyerTrack("af_register", null, Singleton<Client.Data.UserData>.me.player.User.Uid);
        PanelManage.me.HideAll();
        PlayerPrefs.SetString("version", Singleton<Client.Data.UserData>.me.player.Version);
        if (!Singleton<GuideManager>.me.StartGuide(GuideType.ShowCard, null, null))
        {
            if (Singleton<GuideManager>.me.stepCount == 1 && Singleton<Client.Data.UserData>.me.player.User.Uid == Singleton<Client.Data.UserData>.me.player.User.Nick)
            {
                Game.Ins.m_SceneLoadCompleteAct = onLoadComplete;
            }
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.MainPanel, GameData.MainSceneName);
        }
    }

    private void onLoadComplete()
    {
        Singleton<GuideManager>.me.onLoadComplete();
    }
    /// <summary>
    /// 服务器列表
    /// </summary>
    /// <param name="result"></param>
    private void ServerListHandle(string result)
    {
        // The version check runs after UpdateData, so a server is already chosen and shown when
        // the update prompt appears.
        msgChannelList = MsgJson.JsonDeserializeObject<Dictionary<string, ChannelInfo>>(result);
        UpdateData(msgChannelList);
        //游戏客户端最低安装包版本判断
        if (msgChannelList["1"].MinAPKVer != GameData.Ins.version)
        {
            mOpenNewAppUrl = msgChannelList["1"].APKAddress;
            PanelManage.me.ShowCommonTipsNew(Singleton<StringManager>.me.GetById(StringIndex.Name967), ErrorID.Def, OnCallBackHandle);
        }
        InitCallBack();
    }

    private void OnCallBackHandle()
    {
        Application.OpenURL(mOpenNewAppUrl);
    }
    /// <summary>
    /// 更新数据到本地
    /// </summary>
    /// <param name="msgChannelList"></param>
    private void UpdateData(Dictionary<string, ChannelInfo> msgChannelList)
    {
        // Rebuilds serverdatas as pages of ten. The loop looks up keys "1" to Count in order, so
        // the dictionary keys must be exactly those strings or the lookup throws.
        LastLoginIndex = 0;
        serverdatas.Clear();
        string id = string.Empty;
        if (PlayerPrefs.HasKey("LastLogin"))
            id = GetData("LastLogin", string.Empty);
        if (msgChannelList.Count > 0)
        {
            m_msgChannelList = msgChannelList;
            List<ChannelInfo> subData = new List<ChannelInfo>();
            int j = 0;
            for (int i = 1; i <= msgChannelList.Count; i++)
            {
                j++;
                subData.Add(msgChannelList[i.ToString()]);

                if (msgChannelList[i.ToString()].ID == id && id != string.Empty)
                {
                    lastLogin = msgChannelList[i.ToString()];
                    // Page of the last-login server: i = 23 gives (23 - 1) / 10 = 2, the page
                    // holding servers 21 to 30; i below 10 leaves 0, and i = 10 also gives 0.
                    if (i / 10 >= 1)
                        LastLoginIndex = (i - 1) / 10;
                }
                // A full page of ten is stored and a new one begun; a short final page is stored
                // when i reaches Count. With 25 servers the pages hold 10, 10 and 5.
                if (j == 10)
                {
                    serverdatas.Add(subData);
                    for (int k = 0; k < serverdatas.Count; k++)
                    {
                        for (int g = 0; g < serverdatas[k].Count; g++)
                        {
                            Debuger.Log("a = " + serverdatas[k][g].Name);
                        }
                    }
                    subData = new List<ChannelInfo>();
                    j = 0;
                }
                else if (i == msgChannelList.Count)
                    serverdatas.Add(subData);
            }
            // Selection order: a saved prevLoginserverId that is found in the list wins, then the
            // LastLogin match, then the last server of the last page.
            if (PlayerPrefs.HasKey("prevLoginserverId"))
            {
                for (int i = 0; i < serverdatas.Count; i++)
                {
                    for (int k = 0; k < serverdatas[i].Count; k++)
                    {
                        if (serverdatas[i][k].ID == PlayerPrefs.GetString("prevLoginserverId"))
                        {
                            Debuger.Log("prevLoginserverId " + PlayerPrefs.GetString("prevLoginserverId"));
                            UpdateMServerShow(serverdatas[i][k]);
                            return;
                        }
                    }
                }
            }
            UpdateMServerShow(lastLogin == null ? serverdatas[serverdatas.Count - 1][serverdatas[serverdatas.Count - 1].Count - 1] : lastLogin);
        }
        else
        {
            Debuger.LogWarning("ProcessServerList:msgChannelList == 0!");
        }
    }
    /// <summary>
    /// 更新到页面显示
    /// </summary>
    /// <param name="datas"></param>
    private void UpdateMServerShow(ChannelInfo datas)
    {
        Debuger.Log("prevLoginserverId " + datas.Address);
        mChannelInfoData = datas;
        // Saving the ID here makes this server the first choice on the next UpdateData.
        PlayerPrefs.SetString("prevLoginserverId", mChannelInfoData.ID);

        GameData.Ins.channelInfo = datas;

        GameData.m_HostServerURL = datas.Address;
        // The payment server id is 110000 plus the numeric ID: ID "7" gives "110007", and a
        // non-numeric ID makes int.Parse throw.
        GameData.Ins.mGooglePayOrders["gssid"] = (110000 + int.Parse(datas.ID)).ToString();

        GameData.Ins.hostURL = datas.Address;
        GameData.m_Ext = datas.Address;
        GameData.m_serverId = datas.ID;
        GameData.m_serverName = datas.Name;
        GameData.Ins.isOpenMol = datas.IsPay;
        PanelTools.Find<UILabel>(Root, "XinXi/Label").text = mChannelInfoData.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + mChannelInfoData.Name;
    }
    public void ProcessServerList(Dictionary<string, ChannelInfo> msgChannelList)
    {
        // Fills the recent-server label from lastLogin, rebinds the page list from serverdatas and
        // opens the page at LastLoginIndex.
        PanelTools.Find<UILabel>(listPanel, "ZuiJinDengLu/Qu").text = lastLogin == null ? string.Empty : lastLogin.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + lastLogin.Name;
        mOptimizeScroll.ClearChildList();
        mOptimizeScroll._firstSet = true;
        mOptimizeScroll.SetData<List<ChannelInfo>>(ItemSetHero, serverdatas, mItem);
        OnClickHandle(serverdatas[LastLoginIndex], LastLoginIndex);
    }
    private void ItemSetHero(GameObject arg1, int arg2, object arg3)
    {
        List<ChannelInfo> data = arg3 as List<ChannelInfo>;
        Debuger.Log(data.Count);
        // The page label runs from the first to the last server ID on the page, such as 11-20, and
        // the highlight marks the page at LastLoginIndex.
        PanelTools.FindChild<UILabel>(arg1, "Qu").text = data[0].ID + "-" + data[data.Count - 1].ID + Singleton<StringManager>.me.GetById(StringIndex.Name735);
        new ItemClickCls(arg1, data, OnClickHandle, arg2);
        PanelTools.Find(arg1, "XuanZhong").SetActive((LastLoginIndex == arg2) ? true : false);
    }
    private void OnClickHandle(List<ChannelInfo> datas, int index)
    {
        LastLoginIndex = index;
        // Rebinding refreshes which page is highlighted; the logined view is then moved far to the
        // side, and the recommend view is placed and reset to list this page's servers.
        mOptimizeScroll.SetData<List<ChannelInfo>>(ItemSetHero, serverdatas, mItem);

        mLoginedScrollview.transform.localPosition = new Vector3(10000, 0, 0);
        mRecommendScrollview.transform.localPosition = new Vector3(131, -43, 0);
        mRecommendScrollview.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        mSubOptimizeScroll.SetData(OnItemSetting, datas, mSubItem);
    }

    private void OnItemSetting(GameObject arg1, int arg2, object arg3)
    {
        ChannelInfo data = arg3 as ChannelInfo;
        PanelTools.FindChild<UILabel>(arg1, "Qu").text = data.ID + Singleton<StringManager>.me.GetById(StringIndex.Name735) + data.Name;
        new ItemSubClickCls<ChannelInfo>(arg1, data, OnSubClickHandle);
        // Highlights the row of the currently selected server.
        PanelTools.Find(arg1, "XuanZhong").SetActive((data.ID == mChannelInfoData.ID) ? true : false);
    }

    private void OnSubClickHandle(ChannelInfo datas)
    {
        // Choosing a server closes the picker and makes that server current; UpdateMServerShow
        // saves it for next time.
        listPanel.SetActive(false);
        UpdateMServerShow(datas);
    }
    /// <summary>
    /// 滑动列表选择访问服务器区域
    /// </summary>
    /// <param name="go"></param>
    private void OnXuanQuClick(GameObject go)
    {
        // The picker opens only once a server has been chosen (UpdateMServerShow sets
        // m_HostServerURL) and the list has arrived.
        if (hasLogined() && msgChannelList != null)
        {
            listPanel.SetActive(true);
            ProcessServerList(msgChannelList);
        }
    }
    public string GetData(string key, string ID)
    {
        // Returns the saved string for key, or the ID argument when the key is absent.
        return PlayerPrefs.GetString(key, ID);
    }

    /// <summary>
    /// 用户是否登陆
    /// </summary>
    /// <returns></returns>
    private bool hasLogined()
    {
        return GameData.m_HostServerURL != null;
    }

    private void InitCallBack()
    {

    }

    private void OnLoginGetTokenHandle(string msg)
    {
        Debuger.Log("guanliLabel" + msg);
        _jsonData = JsonMapper.ToObject(msg);
    }
}
