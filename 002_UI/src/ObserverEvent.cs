using SLG;

/// <summary>
/// What an ObserverEvent listener is given.
/// </summary>
public class ObserverEventArgs : SLG.EventArgs
{
    public ObserverEventArgs()
        : base(null)
    {
    }
}

/// <summary>
/// Listeners of game events that take no answer; they share GlobalEventSet's event ids, so
/// GlobalEventSet.me.removeEvent drops them too.
/// </summary>
public static class ObserverEvent
{
    public delegate void EventHandler(ObserverEventArgs args);

    /// <summary>
    /// Adds handler to the event; added twice, it is called twice.
    /// </summary>
    public static void AddEventListener(eEventType type, EventHandler handler)
    {
        if (handler == null)
        {
            return;
        }
        GlobalEventSet.SubscribeEvent(type, delegate (SLG.EventArgs args)
        {
            handler(args as ObserverEventArgs);
            return true;
        });
    }

    public static void SendEvent(eEventType type, ObserverEventArgs args)
    {
        GlobalEventSet.FireEvent(type, args);
    }

    /// <summary>
    /// Drops every listener of the event.
    /// </summary>
    public static void RemoveEvent(eEventType type)
    {
        GlobalEventSet.me.removeEvent(type);
    }
}
