/// <summary>
/// Runs a close-only popup for the forgot-password screen that uses the customer-service prefab.
/// Both of its buttons just hide the panel, and it starts hidden until shown.
/// </summary>
public class UITwForgetPwd : UI.PanelBase
{
    private const UI.PanelID id = UI.PanelID.TwForgetPwd;

    public override string GetResPath()
    {
        return "UiCustomService.prefab";
    }

    public override UI.PanelID GetPanelID()
    {
        return UI.PanelID.TwForgetPwd;
    }

    protected override void Initimp(System.Collections.Generic.List<UnityEngine.GameObject> prefabs)
    {
        UIEventListener.Get(UI.PanelTools.FindChild(Root, "ButtonClose")).onClick = OnCloseHandle;
        UIEventListener.Get(UI.PanelTools.FindChild(Root, "Button")).onClick = OnCloseHandle;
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

}
