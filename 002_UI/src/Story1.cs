using UI;

/// <summary>
/// The opening story, told before the first (fake) battle: the story text panel plays it, and
/// when it ends the guide goes on with onFinish. That panel plays its steps once (Begin does not
/// reset them) and has played them after the titles already, so the story gets a new one.
/// </summary>
public class Story1 : SingletonMonoBehaviour<Story1>
{
    public void BeginDialog(System.Action onFinish)
    {
        UIFakeTextPanel played = PanelManage.me.GetPanel<UIFakeTextPanel>(PanelID.FakeTextPanel);
        PanelManage.ReleaseSingle(PanelID.FakeTextPanel, played.Root);
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.FakeTextPanel);
        PanelManage.me.GetPanel<UIFakeTextPanel>(PanelID.FakeTextPanel).Begin(onFinish);
    }
}
