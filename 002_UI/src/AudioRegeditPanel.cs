/// <summary>
/// A panel registered to a sound (AudioManager.PlayRegistPanel): when the sound's download
/// finishes while the panel is visible, it is played on the panel's channel, looped or not.
/// </summary>
public class AudioRegeditPanel
{
    public UI.PanelID m_ePanelID;
    public AudioManager.ChannelName m_eChannel;
    public bool m_bLoop;
}
