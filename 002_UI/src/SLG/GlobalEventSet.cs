using System.Collections.Generic;

namespace SLG
{
    /// <summary>
    /// What an event carries: m_obj the value (a card id, ...), m_type its kind.
    /// </summary>
    public class EventArgs
    {
        public object m_obj;
        public int m_type;

        public EventArgs(object obj)
        {
            m_obj = obj;
        }
    }

    /// <summary>
    /// A subscriber to an event; returning false unsubscribes it.
    /// </summary>
    public delegate bool Subscriber(EventArgs args);

    /// <summary>
    /// The game's event hub: subscribers of an event id are called, in the order they subscribed,
    /// each time the event fires.
    /// </summary>
    public class GlobalEventSet : Singleton<GlobalEventSet>
    {
        class Entry
        {
            public Subscriber subscriber;
            public int times;
        }

        Dictionary<int, List<Entry>> mEvents = new Dictionary<int, List<Entry>>();

        /// <summary>
        /// Adds subscriber to the event; times is how many firings it gets (-1: until removed).
        /// The same subscriber added twice is called twice.
        /// </summary>
        public static void SubscribeEvent(eEventType type, Subscriber subscriber, int times = -1)
        {
            if (subscriber == null || times == 0)
            {
                return;
            }
            List<Entry> list;
            if (!me.mEvents.TryGetValue((int)type, out list))
            {
                list = new List<Entry>();
                me.mEvents.Add((int)type, list);
            }
            Entry entry = new Entry();
            entry.subscriber = subscriber;
            entry.times = times;
            list.Add(entry);
        }

        /// <summary>
        /// Removes subscriber from the event, each time it was added.
        /// </summary>
        public static void UnsubscribeEvent(eEventType type, Subscriber subscriber)
        {
            List<Entry> list;
            if (me.mEvents.TryGetValue((int)type, out list))
            {
                list.RemoveAll(entry => entry.subscriber == subscriber);
            }
        }

        /// <summary>
        /// Calls the event's subscribers with args. A subscriber that returns false, or has had its
        /// number of firings, is removed.
        /// </summary>
        public static void FireEvent(eEventType type, EventArgs args)
        {
            List<Entry> list;
            if (!me.mEvents.TryGetValue((int)type, out list))
            {
                return;
            }
            foreach (Entry entry in list.ToArray())
            {
                if (!list.Contains(entry))
                {
                    continue;
                }
                if (entry.times > 0)
                {
                    entry.times--;
                }
                bool keep = entry.subscriber(args);
                if (!keep || entry.times == 0)
                {
                    list.Remove(entry);
                }
            }
        }

        /// <summary>
        /// Drops every subscriber of the event.
        /// </summary>
        public void removeEvent(eEventType type)
        {
            removeEvent((int)type);
        }

        public void removeEvent(int type)
        {
            List<Entry> list;
            if (mEvents.TryGetValue(type, out list))
            {
                list.Clear();
                mEvents.Remove(type);
            }
        }
    }
}
