/// <summary>
/// Holds one timer's settings and running state. The constructor stores the ID, repeat count, a
/// whole-number interval widened to float, and both callbacks, and it clears the elapsed value and
/// both flags.
/// </summary>
public class TimerInfo
{
    public bool stop;
    public bool delete;

    public int timerID;

    public int m_Repeats;

    public float m_TimeInterval;

    public float m_TempTimeVal;

    public TimerCallBack m_Callback;

    public TimerOverCall m_timeOverCall;


    public TimerInfo(int itemID, int Repeats, int TimeInterval, TimerCallBack callBack, TimerOverCall overCall = null) { timerID = itemID; m_Repeats = Repeats; m_TimeInterval = TimeInterval; m_Callback = callBack; m_timeOverCall = overCall; m_TempTimeVal = 0; stop = false; delete = false; }
}
