namespace UI
{
    /// <summary>
    /// How Game.SwitchPanel changes the screen. NULL is 0, so a switch type never set reads as
    /// none.
    /// </summary>
    public enum SwitchPanelType
    {
        NULL = 0,
        SwitchOnlyPanel,            // 只打开界面
        SwitchHidePanel,            // 关闭界面(或返回上一界面)
        SwitchSceneAndPanel,        // 异步加载场景并打开界面
        SwitchPanelAndClearScene,   // 打开界面并同步加载场景
    }
}
