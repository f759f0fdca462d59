/*
 * Runs the account login panel, which offers three sign-in routes picked by
 * toggleEvent.platformType: Facebook, a guest login keyed by a device id kept under try_uid, and
 * name plus password. Each route sends a request to the accounts service and gets its reply in
 * LoginCallBack. On result 1001, LoginCallBack posts the returned guid and a hashed token to
 * TokenAddress. OnLoginGetTokenHandle then stores that reply in GameData, opens TwLoginMain and
 * saves the server uid. Player prefs carry userName, userPwd, uid, try_uid and prevSelectLoginType
 * between runs, and onShow reads them back into the inputs and toggles.
 */
using UI;
public class UITwAccountManager : UI.PanelBase
{

    private const UI.PanelID id = UI.PanelID.TwAccountManager;

    private ToggleEvent toggleEvent;
    private UIInput userName;
    private UIInput userPwd;

    /// <summary>
    /// Indexed by the saved prevSelectLoginType: 0 is FaceBookDuiGou, 1 ShiWanDuiGou, 2
    /// ZhangHaoDuiGou; the bind panel saves 2 after a successful bind, which selects the last one.
    /// </summary>
    private UIToggle [] ToggleBtns;

    /// <summary>
    /// The accounts service and the sign-in token addresses: settings, so a start can point them at another server.
    /// </summary>
    public static string AccountsAddress = "https://api.accounts.example/mobile/user/";
    /// <summary>
    /// Receives the second step of every login, posted from LoginCallBack once the accounts service
    /// accepts the player.
    /// </summary>
    public static string TokenAddress = "http://203.0.113.20:10080/tw";

    public override string GetResPath()
    {
        return "UIAccountManagement.prefab";
    }

    public override UI.PanelID GetPanelID()
    {
        return UI.PanelID.TwAccountManager;
    }

    protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
    {

        // The ToggleEvent on the Select child supplies platformType, which onLoginHandle reads to
        // choose the login route.
        toggleEvent = UI.PanelTools.FindChild<ToggleEvent>(Root,"Select");

        userName = UI.PanelTools.Find<UIInput>(Root, "ZhangHaoChuangKou/Login Input");
        userPwd = UI.PanelTools.Find<UIInput>(Root, "ZhangHaoChuangKou/Password Input");

        UIEventListener.Get(UI.PanelTools.Find(Root, "AnchiorBottomLeft/RegisterButton")).onClick = OnRegisterHandle;
        UIEventListener.Get(UI.PanelTools.Find(Root, "AnchiorBottomRight/ForgetButton")).onClick = OnForgetPwdHandle;
        UI.PanelTools.Find(Root, "AnchiorTopLeft/ButtonBack").SetActive(false);

        UIEventListener.Get(UI.PanelTools.Find(Root, "Select/BangDingButton")).onClick = onBindHandle;
        UIEventListener.Get(UI.PanelTools.FindChild(Root, "LoginBtn")).onClick = onLoginHandle;

        ToggleBtns = new UIToggle[] { UI.PanelTools.Find<UIToggle>(Root, "Select/FaceBookDuiGou"), UI.PanelTools.Find<UIToggle>(Root, "Select/ShiWanDuiGou"), UI.PanelTools.Find<UIToggle>(Root, "Select/ZhangHaoDuiGou") };

        SetVisible(false);
    }

    void onBindHandle(UnityEngine.GameObject go)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.TwAccountBind);       
    }

    void OnRegisterHandle(UnityEngine.GameObject go)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.TwRegister);
    }



    /// <summary>
    /// fromId records the route and later goes into the passport tag built in LoginCallBack: 4 for
    /// Facebook, 2 for guest (set inside tryPlayLogin) and 0 for account login. A platformType
    /// other than 0, 1 or 2 does nothing.
    /// </summary>
    void onLoginHandle(UnityEngine.GameObject go)
    {
        if (toggleEvent.platformType == 0)
        {
            GameData.Ins.fromId = 4;
            InitCallBack();
        }
        else if (toggleEvent.platformType == 1)
        {
            tryPlayLogin();
        }
        else if (toggleEvent.platformType == 2)
        {
            GameData.Ins.fromId = 0;
            commonLogin(userName.value,userPwd.value);
        }
    }

    /// <summary>
    /// The guest id is the device's unique identifier, saved once under try_uid and read back on
    /// later runs, so the same id is sent until the bind panel deletes that key. The password is a
    /// SHA1 string of a fixed prefix followed by the id, built the same way in loginSdk.
    /// </summary>
    public void tryPlayLogin()
    {
        GameData.Ins.fromId = 2;
        string uid = string.Empty;
        if (!UnityEngine.PlayerPrefs.HasKey("try_uid"))
        {
            uid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            UnityEngine.PlayerPrefs.SetString("try_uid", uid);
        }
        else
        {
            uid = UnityEngine.PlayerPrefs.GetString("try_uid");
        }
        SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsgStr(AccountsAddress + "passport.trdlogin.action.php", LoginCallBack, false, "get"
             , Net.UrlParam.GenParams("trd_uid", uid)
             , Net.UrlParam.GenParams("password", Utils.SHA1HashStringForUTF8String("YOUR_SIGN_SECRET" + uid))
             , Net.UrlParam.GenParams("fid", GameData.Ins.fromId)
             );
    }

    /// <summary>
    /// Saves the typed name so onShow can prefill it, and removes any stored password, so onShow
    /// then reads an empty password; only a SHA1 of the password is posted.
    /// </summary>
    private void commonLogin(string passport, string pwd)
    {
        UnityEngine.PlayerPrefs.SetString("userName", userName.value);
        UnityEngine.PlayerPrefs.DeleteKey("userPwd");
        
       
        SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsgStr(AccountsAddress + "passport.login.action.php", LoginCallBack, false, "post"
         , Net.UrlParam.GenParams("passport", passport)
         , Net.UrlParam.GenParams("password", Utils.SHA1HashStringForUTF8String(pwd)));
    }

    /// <summary>
    /// Hides all panels and records the player's version. When StartGuide(ShowCard) returns false,
    /// it switches to the main scene and MainPanel. If the guide is on step 1 and the Uid equals
    /// the Nick, it also registers onLoadComplete to run when that scene finishes loading.
    /// </summary>
    void LoginBack(System.Collections.Generic.List<Net.MsgData> allData)
    {

        UI.PanelManage.me.HideAll();
        UnityEngine.PlayerPrefs.SetString("version", Singleton<Client.Data.UserData>.me.player.Version);
        if (!Singleton<GuideManager>.me.StartGuide(GuideType.ShowCard))
        {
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

    void OnForgetPwdHandle(UnityEngine.GameObject go)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.TwForgetPwd);
    }

    private void onCloseHandle(UnityEngine.GameObject go)
    {
        SetVisible(false);
    }

    /// <summary>
    /// The saved name and password are filled in only once OnLoginGetTokenHandle has stored a uid;
    /// otherwise the name is cleared and the password field keeps its current value.
    /// </summary>
    protected override void onShow()
    {
        base.onShow();
        if (UnityEngine.PlayerPrefs.HasKey("uid"))
        {
            
            userName.value = UnityEngine.PlayerPrefs.GetString("userName");
            userPwd.value  = UnityEngine.PlayerPrefs.GetString("userPwd");
            
        }
        else {
            
            userName.value = string.Empty;
        }
        if (UnityEngine.PlayerPrefs.HasKey("prevSelectLoginType"))
        {
            // The saved index has to be 0 to 2 to stay inside ToggleBtns; with no saved choice,
            // the middle toggle, ShiWanDuiGou, is marked to start active.
            ToggleBtns[UnityEngine.PlayerPrefs.GetInt("prevSelectLoginType")].Set(true);
        }
        else
        {
            ToggleBtns[1].startsActive = true;
        }
    }

    /// <summary>
    /// Logs out any existing Facebook session first, so each attempt starts a new login asking for
    /// public_profile, email and user_friends.
    /// </summary>
    void InitCallBack()
    {
        Debuger.Log("FB.IsLoggedIn = "+ Facebook.Unity.FB.IsLoggedIn);
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            Facebook.Unity.FB.LogOut();
        }
        Facebook.Unity.FB.LogInWithReadPermissions(new System.Collections.Generic.List<string>() { "public_profile", "email", "user_friends" }, LoginFBCallBack);
    }

    /// <summary>
    /// Continues only when there is no error and the result dictionary holds a non-null user_id; a
    /// result with no error but no user_id ends here with no message.
    /// </summary>
    void LoginFBCallBack(Facebook.Unity.ILoginResult result)
    {
        if (result.Error == null)
        {


            UnityEngine.Debug.Log("successs");
            System.Collections.Generic.Dictionary<string, object> dic = (System.Collections.Generic.Dictionary<string, object>)result.ResultDictionary;

            UnityEngine.Debug.Log("successs");

            object userId;
            if (dic != null && dic.TryGetValue("user_id", out userId) && userId != null)
            {
                loginSdk(userId.ToString());
            }
        }
        else
        {

            UnityEngine.Debug.Log("login error : " + result.Error);

        }
    }

    /// <summary>
    /// Same third-party login request as tryPlayLogin, but it sends the Facebook user id and fixes
    /// fid at 4.
    /// </summary>
    void loginSdk(string loginData)
    {

        SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsgStr(AccountsAddress + "passport.trdlogin.action.php", LoginCallBack, false, "get"
            , Net.UrlParam.GenParams("trd_uid", loginData)
            , Net.UrlParam.GenParams("password", Utils.SHA1HashStringForUTF8String("YOUR_SIGN_SECRET" + loginData))
            , Net.UrlParam.GenParams("fid", 4)
            )
;
    }

    /// <summary>
    /// Result 1001 means the accounts login succeeded; any other code shows the server's msg. On
    /// success, the guid and a passport tag built from fromId go into mGooglePayOrders, e.g. fromId
    /// 2 gives _2_fb. The token is hashed before it is sent as the session.
    /// </summary>
    public void LoginCallBack(string result)
    {
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(result);
        if (jd["result"].ToString() == "1001")
        {
            GameData.Ins.mGooglePayOrders["guid"] = jd["guid"].ToString();
            GameData.Ins.mGooglePayOrders["passport"] = "_" + GameData.Ins.fromId + "_fb";
            SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsgStr(TokenAddress, OnLoginGetTokenHandle, false, "post",
                Net.UrlParam.GenParams("uid", jd["guid"].ToString()),
                Net.UrlParam.GenParams("session", Utils.SHA1HashStringForUTF8String(jd["token"].ToString()))
            );


        }
        else
        {
            UI.PanelManage.me.ShowCommonTips(jd["msg"].ToString(), UI.ErrorID.Def);
        }
    }

    /// <summary>
    /// A status of fail shows data.msg, and any other status counts as success. The ext field is
    /// itself a JSON string, so it is parsed a second time to read the uid that onShow checks for.
    /// </summary>
    void OnLoginGetTokenHandle(string msg)
    {
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(msg);
        if (jd["status"].ToString() == "fail")
        {
            Debuger.Log(jd["data"]["msg"].ToString());
            UI.PanelManage.me.ShowCommonTips(jd["data"]["msg"].ToString(), UI.ErrorID.Def);
        }
        else
        {
            GameData.Ins._jsonData = jd;
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.TwLoginMain);

            LitJson.JsonData tmp = LitJson.JsonMapper.ToObject(jd["ext"].ToString());
            UnityEngine.PlayerPrefs.SetString("uid", tmp["uid"].ToString());
        }

    }

    void HideCallBack(bool isUnityShown)
    {
        if (isUnityShown)
        {
            UnityEngine.Time.timeScale = 0;
        }
        else
        {
            UnityEngine.Time.timeScale = 1;
        }
    }


}
