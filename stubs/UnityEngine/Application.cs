// Stand-in for UnityEngine.Application and UnityEngine.RuntimePlatform (Unity engine is not part of this project):
// the platform this process runs on, the data folders of this machine, the log event and Quit.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static bool sInLogCallback;
        static bool sPlaying = true;

        // A standalone player on the operating system this process runs on.
        public static RuntimePlatform platform
        {
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isEditor { get { return false; } }

        public static bool isPlaying { get { return sPlaying; } }

        public static int targetFrameRate { get; set; }

        // The folder that holds the Resources folder (as the project's Assets folder does in Unity).
        public static string dataPath
        {
            get { return Path.GetDirectoryName(Path.GetFullPath(StandIn.ResourcesRoot).TrimEnd('/', '\\')).Replace('\\', '/'); }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get
            {
                string root = Path.GetFullPath(StandIn.PersistentRoot);
                Directory.CreateDirectory(root);
                return root.Replace('\\', '/');
            }
        }

        // No browser here: the request is logged.
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        // Sends OnApplicationQuit to the running scripts; isPlaying then reads false.
        public static void Quit()
        {
            if (!sPlaying) return;
            Engine.SendToAll("OnApplicationQuit");
            sPlaying = false;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null || sInLogCallback) return;
            sInLogCallback = true;
            try
            {
                handler(condition, stackTrace ?? Environment.StackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[Exception] in logMessageReceived: " + e);
            }
            finally
            {
                sInLogCallback = false;
            }
        }

        internal static void ResetState()
        {
            sPlaying = true;
            logMessageReceived = null;
        }
    }
}
