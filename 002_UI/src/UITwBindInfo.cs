/*
 * Binds the stored guest id to a new name and password. The bind button checks the three inputs
 * and the presence of try_uid, then posts them to the accounts service with a SHA1 sign. When the
 * reply's result is 1001, loginFbCallBack saves the new name, selects the account toggle for next
 * time, drops the guest id and switches the account manager panel out and back in. Any other
 * result shows the server message.
 */
using UI;
public class UITwBindInfo : UI.PanelBase
{
    private const UI.PanelID id = UI.PanelID.TwBindInfo;

    UIInput m_loginLbl;
    UIInput m_pwdLbl;
    UIInput m_pwdLbl_1;

    public override string GetResPath()
    {
        return "UiBind.prefab";
    }

    public override UI.PanelID GetPanelID()
    {
        return UI.PanelID.TwBindInfo;
    }

    protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
    {
        m_loginLbl = UI.PanelTools.FindChild<UIInput>(Root, "Login Input");
        m_pwdLbl = UI.PanelTools.FindChild<UIInput>(Root, "Password Input");
        m_pwdLbl_1 = UI.PanelTools.FindChild<UIInput>(Root, "Password Repeat Input");

        UIEventListener.Get(UI.PanelTools.FindChild(Root, "ButtonClose")).onClick = OnCloseHandle;
        UIEventListener.Get(UI.PanelTools.FindChild(Root, "Button")).onClick = OnLoginHandle;
        SetVisible(false);
    }

    private void OnCloseHandle(UnityEngine.GameObject go)
    {
        SetVisible(false);
    }

    protected override void onShow()
    {
        base.onShow();
    }

    /// <summary>
    /// Checks stop at the first failure, each showing a tip: empty name, empty password, password
    /// and repeat differing, then no try_uid, since the bind request is keyed by that guest id.
    /// </summary>
    void OnLoginHandle(UnityEngine.GameObject go)
    {

        if (string.IsNullOrEmpty(m_loginLbl.value))
        {
            UI.PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name611), UI.ErrorID.Def);
            return;
        }
        if (string.IsNullOrEmpty(m_pwdLbl.value))
        {
            UI.PanelManage.me.ShowCommonTips("密碼不能為空", UI.ErrorID.Def);
            return;
        }
        if (!m_pwdLbl.value.Equals(m_pwdLbl_1.value))
        {
            UI.PanelManage.me.ShowCommonTips("密碼輸入不壹致", UI.ErrorID.Def);
            return;
        }

        if (!UnityEngine.PlayerPrefs.HasKey("try_uid"))
        {
            UI.PanelManage.me.ShowCommonTips("請先試玩", UI.ErrorID.Def);
            return;
        }

        // The sign hashes a fixed prefix followed by the guest id, name, password and the site
        // value 2 as text, the same values as the parameters and in that order.
        SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsgStr(UITwAccountManager.AccountsAddress + "passport.bindpassport.php", loginFbCallBack, false, "post"
             , Net.UrlParam.GenParams("trd_uid", UnityEngine.PlayerPrefs.GetString("try_uid"))
             , Net.UrlParam.GenParams("newpassport", m_loginLbl.value)
             , Net.UrlParam.GenParams("password", m_pwdLbl.value)
             , Net.UrlParam.GenParams("site", 2)
             , Net.UrlParam.GenParams("sign", Utils.SHA1HashStringForUTF8String("YOUR_SIGN_SECRET"+ UnityEngine.PlayerPrefs.GetString("try_uid") + m_loginLbl.value + m_pwdLbl.value + "2"))
             );
    }

    /// <summary>
    /// Index 2 selects ZhangHaoDuiGou when the account manager next runs onShow. With try_uid
    /// deleted, the next guest login stores the device identifier again under that key.
    /// </summary>
    void loginFbCallBack(string result)
    {
        Debuger.Log(result);
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(result);
        if (jd["result"].ToString() == "1001")
        {

            UnityEngine.PlayerPrefs.SetInt("prevSelectLoginType", 2);
            UnityEngine.PlayerPrefs.SetString("userName", m_loginLbl.value);
            UnityEngine.PlayerPrefs.DeleteKey("userPwd");            

            SetVisible(false);

            UnityEngine.PlayerPrefs.DeleteKey("try_uid");

            UI.PanelManage.me.ShowCommonTips(jd["msg"].ToString(), UI.ErrorID.Def);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, UI.PanelID.TwAccountManager);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.TwAccountManager);
        }
        else
        {
            UI.PanelManage.me.ShowCommonTips(jd["msg"].ToString(), UI.ErrorID.Def);
        }
    }
}
