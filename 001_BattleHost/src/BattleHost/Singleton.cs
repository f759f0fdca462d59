/*
 * Gives each thread its own instance of T, created with new T() on first use and kept in a named
 * thread data slot keyed by the type's short name. Battle state and its queues therefore stay
 * separate per thread. me and Construct run the same look-up-or-create, and the lock, one per
 * closed type T, serialises that check and creation.
 */
using System.Threading;
using BattleInterface;
namespace BattleHost
{
    class Singleton<T> where T : class, new()
    {
        private static readonly object padlock = new object();
        public static T me
        {
            get
            {
                lock (padlock)
                {
                    string slotName = typeof(T).Name;
                    // Gives null on a thread that has not stored a T yet, which leads to creation
                    // below.
                    object data = Thread.GetData(Thread.GetNamedDataSlot(slotName));
                    if (data != null)
                    {
                        return data as T;
                    }
                    else
                    {
                        T obj = new T();
                        Thread.SetData(Thread.GetNamedDataSlot(slotName), obj);
                        return obj;
                    }
                }
            }
        }
        public static T Construct()
        {
            lock (padlock)
            {
                string slotName = typeof(T).Name;
                object data = Thread.GetData(Thread.GetNamedDataSlot(slotName));
                if (data != null)
                {
                    return data as T;
                }
                else
                {
                    T obj = new T();
                    Thread.SetData(Thread.GetNamedDataSlot(slotName), obj);
                    return obj;
                }
            }
        }
    }
}
