using UnityEngine;
using UI;

/// <summary>
/// Added to the Game object by Game.Start: opens the start titles (UiTitles), which go on to the
/// story text (UIFakeTextPanel) and then to Game.StartLoadingPanel, the loading screen that reads
/// the tables and opens the login screen; it also registers the optional guides (GuideManager.Init).
/// Afterwards it drives the panels every frame.
/// </summary>
public class PanelInit : MonoBehaviour
{
    void Start()
    {
        Singleton<GuideManager>.me.Init();
        PanelManage.me.getRoot();
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.StartTitles);
    }

    void Update()
    {
        PanelManage.me.Update();
    }

    void OnGUI()
    {
        PanelManage.me.OnGui();
    }
}
