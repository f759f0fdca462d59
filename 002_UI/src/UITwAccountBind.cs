/*
 * Runs a modal that explains account binding. It shows a close button and a next button. Both hide
 * the panel, and the next button also switches to the bind-info panel.
 */
using UI;
public class UITwAccountBind : UI.PanelBase
{
    private const UI.PanelID id = UI.PanelID.TwAccountBind;

    public override string GetResPath()
    {
        return "UiBindExplain.prefab";
    }

    public override UI.PanelID GetPanelID()
    {
        return UI.PanelID.TwAccountBind;
    }

    protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
    {
        UIEventListener.Get(UI.PanelTools.FindChild(Root, "ButtonClose")).onClick = OnCloseHandle;
        UIEventListener.Get(UI.PanelTools.FindChild(Root, "Button")).onClick = OnNextHandle;
        SetVisible(false);
    }

    private void OnCloseHandle(UnityEngine.GameObject go)
    {
        SetVisible(false);
    }


    private void OnNextHandle(UnityEngine.GameObject go)
    {
        // The panel hides itself before the switch, so the two panels never show at once.
        SetVisible(false);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, UI.PanelID.TwBindInfo);
    }

    protected override void onShow()
    {
        base.onShow();
    }

}
