/*
 * Panel that shows a downloaded text in a scrolling label, with a back button that hides it. Each
 * show asks DownloadManager for the content, and the callback puts the response text into the
 * label.
 */
using UnityEngine;
using System.Collections.Generic;

using UI;
using Client;
using Net;


public class UiTwGameAgree : PanelBase
{
    const PanelID id = PanelID.TwGameAgree;

    UILabel LogLbl;

    public UiTwGameAgree()
        : base()
    {

    }
    public override string GetResPath()
    {
        return "UiManagementRules.prefab";
    }

    public override PanelID GetPanelID()
    {
        return PanelID.TwGameAgree;
    }

    protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
    {
        LogLbl = PanelTools.Find<UILabel>(Root,"ScrollViewBody/ScrollView/Log");
        UIEventListener.Get(PanelTools.FindChild(Root, "ButtonBack")).onClick = OnCloseHandle;

        SetVisible(false);
    }

    void OnCloseHandle(GameObject go)
    {
        SetVisible(false);
    }

    protected override void onShow()
    {
        base.onShow();
        // Requests a fresh download on every show, passing the Texture type and an empty name.
        SingletonMonoBehaviour<DownloadManager>.me.DownTWNotifyload(DownloadManager.ResourceType.Texture, string.Empty, OnPostHandle);
    }

    /// <summary>
    /// The WWW response is read as text and replaces the label's content.
    /// </summary>
    void OnPostHandle(DownloadManager.ResourceType type, string name, WWW w)
    {
        Debuger.Log(w.text);
        string ff = w.text;
        LogLbl.text = ff;
    }
}
