/*
 * Shows a notice panel whose text is downloaded each time it opens. onShow does nothing until the
 * panel is initialised; after that it clears the old text, sets the depths of the root, scroll
 * view and scroll bar, and requests the notice. OnPostHandle writes the downloaded text into the
 * label. Hiding stops every coroutine on the DownloadManager, not only this download.
 */
using System.Collections.Generic;
using Common;
using UI;
using UnityEngine;

public class UiNotice : PanelBase
{
    private const PanelID id = PanelID.NoticePanel;
    private UILabel gonggaoLabel;
    private UILabel biaotiLabel;

    public override string GetResPath()
    {
        return "UiNoticeMain.prefab";
    }

    public override PanelID GetPanelID()
    {
        return PanelID.NoticePanel;
    }

    protected override void Initimp(List<GameObject> prefabs)
    {
        // SureBtn is the close button, and closing only hides the panel.
        m_clostBtn = PanelTools.FindChild(Root, "SureBtn");
        gonggaoLabel = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/NeiRong");
        biaotiLabel = PanelTools.FindChild<UILabel>(Root, "BiaoTi");
        SetVisible(false);
    }

    protected override void OnCloseBtnClick(GameObject go)
    {
        SetVisible(false);
    }

    protected override void onShow()
    {
        if (isInit)
        {
            gonggaoLabel.text = string.Empty;
            mDepthCount = 0;
            // Rising depths 5, 6 and 7 keep the scroll view and its bar drawn above the panel
            // root.
            Singleton<GameUIManager>.me.SetTopPanelDepth(Root, 5);
            Singleton<GameUIManager>.me.SetTopPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"), 6);
            Singleton<GameUIManager>.me.SetTopPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollBar"), 7);
            SingletonMonoBehaviour<DownloadManager>.me.DownNotifyload(DownloadManager.ResourceType.Texture, string.Empty, OnPostHandle);
        }
    }

    private void OnPostHandle(DownloadManager.ResourceType type, string name, WWW w)
    {
        Debuger.Log(w.text);
        string content = w.text;
        gonggaoLabel.text = content;
    }

    protected override void onHide()
    {
        base.onHide();
        SingletonMonoBehaviour<DownloadManager>.me.StopAllCoroutines();
    }
}
