// Stand-in for UnityEngine.Debug and UnityEngine.LogType (Unity engine is not part of this project): log lines go to
// the console with their level as a prefix, and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message, null); }

        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }

        public static void LogError(object message) { Write(LogType.Error, message, null); }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception == null ? "null" : exception.GetType().Name + ": " + exception.Message,
                  exception == null ? "" : exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            string line = "[" + type + "] " + text;
            if (type == LogType.Error || type == LogType.Exception)
            {
                Console.Error.WriteLine(line);
                if (!string.IsNullOrEmpty(stackTrace)) Console.Error.WriteLine(stackTrace);
            }
            else Console.Out.WriteLine(line);
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
