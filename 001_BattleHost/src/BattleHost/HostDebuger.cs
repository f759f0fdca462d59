/*
 * Forwards log, error and warning messages to the delegates in the host's init data. It does
 * nothing when the log flag is off or the matching delegate is null, and it adds a text prefix to
 * errors and warnings.
 */
namespace BattleHost
{
    internal class HostDebuger
    {
        public static void Log(string message)
        {
            if (!BattleHostImpl.me.initData.log)
                return;

            if (BattleHostImpl.me.initData.Log != null)
                BattleHostImpl.me.initData.Log(message);
        }

        public static void LogError(string message)
        {
            if (!BattleHostImpl.me.initData.log)
                return;

            if (BattleHostImpl.me.initData.LogError != null)
                BattleHostImpl.me.initData.LogError("Error:" + message);
        }

        public static void LogWarning(string message)
        {
            if (!BattleHostImpl.me.initData.log)
                return;

            if (BattleHostImpl.me.initData.LogWarning != null)
                BattleHostImpl.me.initData.LogWarning("Warning;" + message);
        }
    }

}
