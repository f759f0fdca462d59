// Replacement for NGUI's EventDelegate (NGUI is not part of this project): a callback kept in a list (a button's
// onClick, a tween's onFinished, a toggle's onChange) and the helpers that add, set, remove and run such lists.
using System;
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    // Removed from its list after it has run once.
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }

    // Runs the callback; false when there is none.
    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    bool Matches(Callback call) { return mCallback != null && call != null && mCallback.Equals(call); }

    // Runs every delegate of the list in order (one-shot ones are removed once run). A callback that adds to or removes
    // from the list while it runs does not disturb the pass.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            if (del.oneShot) list.Remove(del);
            del.Execute();
        }
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    // Adds the callback unless the list already holds it; a null callback adds nothing.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null || callback == null) return null;
        foreach (EventDelegate del in list)
            if (del != null && del.Matches(callback))
            {
                del.oneShot = del.oneShot && oneShot;
                return del;
            }
        EventDelegate added = new EventDelegate(callback);
        added.oneShot = oneShot;
        list.Add(added);
        return added;
    }

    // Makes the callback the list's only entry.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        return Add(list, callback);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return false;
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null && list[i].Matches(callback))
            {
                list.RemoveAt(i);
                return true;
            }
        return false;
    }
}
