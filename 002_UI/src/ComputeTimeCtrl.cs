using System.Diagnostics;

/// <summary>
/// Times a piece of work for the table tests: Start names and starts the clock, Stop logs how
/// long it ran.
/// </summary>
public class ComputeTimeCtrl
{
    readonly Stopwatch m_watch = new Stopwatch();
    string m_name;

    public void Start(string name)
    {
        m_name = name;
        m_watch.Reset();
        m_watch.Start();
    }

    public void Stop()
    {
        m_watch.Stop();
        Debuger.Log(m_name + ": " + m_watch.Elapsed.TotalMilliseconds.ToString("0.000") + " ms");
    }
}
