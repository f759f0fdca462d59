namespace UI
{
    /// <summary>
    /// How a panel behaves: a full screen, a popup that eases in, or a panel released (destroyed)
    /// each time it is closed.
    /// </summary>
    public enum UiType
    {
        Normal = 0,
        Pop,
        DestroyWithOC,
    }
}
