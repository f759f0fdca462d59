using UI;

/// <summary>
/// The opening story, told before the first (fake) battle: the story text panel plays it, and
/// when it ends the guide goes on with onFinish.
/// </summary>
public class Story1 : SingletonMonoBehaviour<Story1>
{
    public void BeginDialog(System.Action onFinish)
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.FakeTextPanel);
        PanelManage.me.GetPanel<UIFakeTextPanel>(PanelID.FakeTextPanel).Begin(onFinish);
    }
}
