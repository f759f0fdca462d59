// Stand-in for the JPush push-notification SDK's Unity binding (JPush.JPushBinding; an outside SDK, not part of this
// project): the calls the scripts make. Nothing is registered and no push is ever sent or received; nothing reads the
// alias, tags or silence time back, so the calls do nothing. Not here: notification callbacks, registration ids and
// the binding's other calls.
using System;

namespace JPush
{
    public static class JPushBinding
    {
        // gameObject: the object the native side would send its callbacks to.
        public static void initJPush(string gameObject, string func)
        {
        }

        public static void stopJPush()
        {
        }

        public static void resumeJPush()
        {
        }

        // The daily hours (start hour:minute to end hour:minute) when pushes arrive without sound.
        public static void setSilenceTime(int startHour, int startMinute, int endHour, int endMinute)
        {
        }

        public static void setAlias(string alias)
        {
        }

        public static void setTags(string tags)
        {
        }
    }
}
