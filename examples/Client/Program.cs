using System;
using System.IO;
using System.Threading;
using GameServerStandIn;
using UI;
using UnityEngine;

namespace ClientStart
{
    /// <summary>
    /// The client's start: does what Unity does for the scripts and no more. It starts the game server's stand-in on
    /// 127.0.0.1, makes the object the main scene holds (Game, with the Game script and the scene's own HttpMgr and
    /// DataManager, its fields set as the scene sets them and the server setting pointed at the stand-in), and runs the
    /// engine stand-in's frames, the log and each change of the visible screens going to the console.
    ///   dotnet run --project examples/Client -- [--login NAME [PASSWORD]] [--port N] [--seconds S]
    /// Without --login it runs until the login screen shows; with it, it plays the player: closes the notice, types the
    /// name (and password, digits) into the login screen's fields, clicks its button, follows the tutorial's guide and
    /// runs until the main screen shows, then a few seconds more. It ends printing the visible screens.
    /// </summary>
    public static class Program
    {
        const float FrameTime = 1f / 30f;
        const float SettleSeconds = 5f;

        public static int Main(string[] args)
        {
            string login = null, password = "";
            int port = 0;
            float seconds = 120f;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--login" && i + 1 < args.Length)
                {
                    login = args[++i];
                    if (i + 1 < args.Length && !args[i + 1].StartsWith("--")) password = args[++i];
                }
                else if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--seconds" && i + 1 < args.Length) seconds = float.Parse(args[++i]);
                else
                {
                    Console.WriteLine("usage: Client [--login NAME [PASSWORD]] [--port N] [--seconds S]");
                    return 2;
                }
            }

            StandIn.ResourcesRoot = FindResources();
            GameServer server = GameServer.Start(port > 0 ? port : FreePort());
            Console.WriteLine("game server stand-in: " + server.HostUrl + "; resources: "
                + (ResourceLoadConfig.IsUseBundle() ? "bundles" : "the local copy"));
            // The client's other server addresses are settings too: the notice and the resource server, here.
            DownloadManager.NotifyAddress = "http://127.0.0.1:" + server.Port + "/notify";
            ResourceLoadConfig.ResourcesURLPath = "127.0.0.1:" + server.Port + "/BundleResources/android";
            try
            {
                MakeScene(server.HostUrl);
                bool reached = RunUntil(seconds, delegate { return Visible(PanelID.LoginPanel); });
                if (reached && login != null)
                {
                    TypeAndClick(login, password);
                    sFollowGuide = true;
                    reached = RunUntil(seconds, delegate { return Visible(PanelID.MainPanel); });
                    // A little longer, for what the main screen starts (the main scene's load, the guide's next talk).
                    RunUntil(SettleSeconds, delegate { return false; });
                }
                Console.WriteLine("visible screens: " + VisibleScreens());
                return reached ? 0 : 1;
            }
            finally
            {
                server.Stop();
            }
        }

        /// <summary>
        /// The main scene's object: Game with its script and the scene's HttpMgr and DataManager, made inactive so its
        /// fields are set before Awake, as the scene's saved values are.
        /// </summary>
        public static void MakeScene(string hostUrl)
        {
            GameObject go = new GameObject("Game");
            go.SetActive(false);
            Game game = go.AddComponent<Game>();
            go.AddComponent<Net.HttpMgr>();
            go.AddComponent<DataMgr.DataManager>();
            game.localUrlpath = hostUrl;
            game.useOutNetUrl = false;
            game.IsOpenSdk = false;
            game.eReleaseVersion = EReleaseVersion.CHINA;
            game.ScreenBottomBg = new GameObject("ScreenBottomBg");
            game.ScreenBottomBg.transform.SetParent(go.transform, false);
            game.ScreenBottomBg.SetActive(false);
            go.SetActive(true);
        }

        /// <summary>
        /// Runs frames (with a little real time for the HTTP replies) until done() holds or the frames of that many
        /// seconds have run (counted in frames: the game may stop its clock, Time.timeScale 0, while a guide waits).
        /// </summary>
        public static bool RunUntil(float seconds, Func<bool> done)
        {
            for (int frame = 0; frame < seconds / FrameTime; frame++)
            {
                StandIn.RunFrame(FrameTime);
                string screens = VisibleScreens();
                if (screens != sScreens)
                {
                    sScreens = screens;
                    Console.WriteLine("== frame " + Time.frameCount + " (" + Time.time.ToString("0.00") + "s), screens: "
                        + screens);
                }
                if (done()) return true;
                if (sFollowGuide) FollowGuide();
                Thread.Sleep(1);
            }
            return done();
        }

        static string sScreens;
        public static bool sFollowGuide;
        static int sGuideFrames;

        /// <summary>
        /// As the player does while the tutorial's guide shows (a second after it shows, then each second): taps the
        /// hole over the control the hand points at when it shows, else the screen (which moves the talk on).
        /// </summary>
        public static void FollowGuide()
        {
            if (!Visible(PanelID.GuidePanel))
            {
                sGuideFrames = 0;
                return;
            }
            if (++sGuideFrames % 30 != 0) return;
            Transform root = PanelManage.me.getPanelById(PanelID.GuidePanel).Root.transform;
            GameObject hole = root.Find("Btn").gameObject;
            GameObject tap = hole.activeInHierarchy ? hole : root.Find("bg").gameObject;
            Console.WriteLine("guide: tapping " + tap.name);
            UICamera.Notify(tap, "OnClick", null);
        }

        /// <summary>
        /// As the player does: closes the notice over the login screen, types into the login screen's two fields and
        /// clicks its button.
        /// </summary>
        public static void TypeAndClick(string name, string password)
        {
            if (Visible(PanelID.NoticePanel))
            {
                Console.WriteLine("notice: clicking SureBtn");
                Transform notice = PanelManage.me.getPanelById(PanelID.NoticePanel).Root.transform;
                UICamera.Notify(notice.Find("SureBtn").gameObject, "OnClick", null);
            }
            GameObject root = PanelManage.me.getPanelById(PanelID.LoginPanel).Root;
            UIInput nameInput = root.transform.Find("Login Input").GetComponent<UIInput>();
            UIInput passwordInput = root.transform.Find("Password Input").GetComponent<UIInput>();
            nameInput.value = "";
            nameInput.Insert(name);
            passwordInput.value = "";
            passwordInput.Insert(password);
            Console.WriteLine("login: typed '" + nameInput.value + "', clicking loginBtn");
            UICamera.Notify(root.transform.Find("loginBtn").gameObject, "OnClick", null);
        }

        public static bool Visible(PanelID id)
        {
            return PanelManage.me.IsVisiblePanelById(id);
        }

        public static string VisibleScreens()
        {
            string list = "";
            foreach (PanelID id in Enum.GetValues(typeof(PanelID)))
                if (Visible(id)) list += (list.Length > 0 ? ", " : "") + id;
            return list.Length > 0 ? list : "none";
        }

        // The repository's 002_UI/Resources, looked for above the program and the current directory.
        public static string FindResources()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string path = Path.Combine(dir.FullName, "002_UI", "Resources");
                    if (Directory.Exists(path)) return path;
                }
            throw new DirectoryNotFoundException("002_UI/Resources not found above " + AppContext.BaseDirectory);
        }

        public static int FreePort()
        {
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
