/// <summary>
/// Called on each tick of a TimerInfo.
/// </summary>
public delegate void TimerCallBack();

/// <summary>
/// Called when a TimerInfo has run all its repeats.
/// </summary>
public delegate void TimerOverCall();
