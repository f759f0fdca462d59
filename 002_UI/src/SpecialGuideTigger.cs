/// <summary>
/// Guide steps that wait for an event; the value is the id of that event (SLG.eEventType).
/// GuideStep_ExpedOver waits for the expedition reset prompt to close (PormoptCloseMsg).
/// </summary>
public enum SpecialGuideTigger
{
    GuideStep_ExpedOver = (int)SLG.eEventType.PormoptCloseMsg,
}
