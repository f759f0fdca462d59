/// <summary>
/// A guide the player need not follow (GuideNotForced). IsFitCondition tells whether it should
/// show now and ProcessGuide shows it. Each shows once: the one-time guide flag whose index is the
/// guide's GuideNotForced value records that it has been shown (Utils.getGuideValue).
/// </summary>
public abstract class GuideBase
{
    protected GuideNotForced m_eGuide;

    protected GuideBase(GuideNotForced eGuide)
    {
        m_eGuide = eGuide;
    }

    public abstract bool IsFitCondition();

    public abstract void ProcessGuide();

    protected bool IsShown()
    {
        return Utils.getGuideValue((int)m_eGuide);
    }

    /// <summary>
    /// Marks the guide as shown and saves the flags on the server.
    /// </summary>
    protected void SetShown()
    {
        Utils.setGuideValue((int)m_eGuide);
        Singleton<GuideManager>.me.SendToSeverSave();
    }
}
