/*
 * A sign-up panel. When initialised, it wires the close, submit and agreement buttons, finds the
 * three input fields and the agreement toggle, and then hides itself. Submitting checks the name,
 * the password and the repeated password in that order, and stops with a tip at the first failure.
 * It then posts the name and password to RegisterAddress. The reply is parsed as JSON. Result
 * "1001" stores the name, clears any saved password, records normal login and passes the reply on
 * to the account manager panel. Any other result only shows the server's message.
 */
using Common;
using LitJson;
using Net;
using System;
using UI;
using UnityEngine;

public class UITwRegister : PanelBase
{
    const PanelID id = PanelID.TwRegister;
    UIInput usrName;
    UIInput Usrpwd;
    UIInput UsrRepeatPwd;
    ToggleAgree agree;

    /// <summary>
    /// The accounts service's sign-up address: a setting, so a start can point it at another server.
    /// </summary>
    public static string RegisterAddress = "https://api.gamesite.example/mobile/user/passport.register.action.php";

    public UITwRegister()
        : base()
    {

    }

    public override string GetResPath()
    {
        return "UiRegister.prefab";
    }

    public override PanelID GetPanelID()
    {
        return PanelID.TwRegister;
    }

    protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
    {
        UIEventListener.Get(PanelTools.FindChild(Root, "ButtonClose")).onClick = OnCloseHandle;
        UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = OnRegisterHandle;
        UIEventListener.Get(PanelTools.Find(Root, "GuiZhang/Button")).onClick = OnGameAgreeHandle;
        usrName = PanelTools.FindChild<UIInput>(Root, "Login Input");
        Usrpwd = PanelTools.FindChild<UIInput>(Root, "Password Input");
        UsrRepeatPwd = PanelTools.FindChild<UIInput>(Root, "Password Repeat Input");
        agree = PanelTools.FindChild<ToggleAgree>(Root, "GuiZhang");

        // Only the name field is filtered, so it accepts just the characters that
        // Utils.isIntergerOrLetter allows.
        usrName.onValidate = OnValidata;
        SetVisible(false);
    }

    void OnRegisterHandle(GameObject go)
    {
        if (string.IsNullOrEmpty(usrName.value))
        {
            PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name611), ErrorID.Def);
            return;
        }
        if (string.IsNullOrEmpty(Usrpwd.value))
        {
            PanelManage.me.ShowCommonTips("密碼不能為空", ErrorID.Def);
            return;
        }

        // The password is already known to be non-empty here, so an empty repeat field also fails
        // this exact comparison.
        if (!Usrpwd.value.Equals(UsrRepeatPwd.value))
        {
            PanelManage.me.ShowCommonTips("密碼輸入不壹致", ErrorID.Def);
            return;
        }

        SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsgStr(RegisterAddress, callBack, false, "post",
            UrlParam.GenParams("passport", usrName.value),UrlParam.GenParams("password", Usrpwd.value));
    }

    void callBack(string result)
    {
        Debuger.Log(result);
        JsonData mlist = JsonMapper.ToObject(result);
        if (mlist["result"].ToString() == "1001")
        {
            PlayerPrefs.SetString("userName", usrName.value);
            // Deleting "userPwd" stops a previously saved password from being paired with the
            // newly registered name.
            PlayerPrefs.DeleteKey("userPwd");
            SetVisible(false);
            PanelManage.me.ShowCommonTips(mlist["msg"].ToString(), ErrorID.Def);
            PlayerPrefs.SetInt("prevSelectLoginType", (int)Client.Data.LoginType.NORMAL);
            // LoginCallBack receives the raw sign-up reply, so it must accept the same JSON that
            // this method just read.
            PanelManage.me.GetPanel<UITwAccountManager>(PanelID.TwAccountManager).LoginCallBack(result);
        }
        else
        {
            PanelManage.me.ShowCommonTips(mlist["msg"].ToString(), ErrorID.Def);
        }
    }

    void OnGameAgreeHandle(GameObject go)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.TwGameAgree, null, true);
    }

    void OnCloseHandle(GameObject go)
    {
        SetVisible(false);
    }

    protected override void onShow()
    {
        base.onShow();
        
        
    }

    char OnValidata(string text, int charIndex, char addedChar)
    {
        if (Utils.isIntergerOrLetter(addedChar.ToString()))
        {
            return addedChar;
        }
        // Returning '\0' makes UIInput drop the typed character.
        return '\0';
    }

    /// <summary>
    /// Same contract as OnValidata, but it keeps digits only.
    /// </summary>
    char OnKeySum(string text, int charIndex, char addedChar)
    {
        if (Utils.isInterger(addedChar.ToString()))
        {
            return addedChar;
        }
        return '\0';
    }
}
