using System;
using System.Collections.Generic;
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
    ///   dotnet run --project examples/Client -- [--login NAME [PASSWORD]] [--replies DIR] [--tap CONTROL...] [--port N]
    ///       [--seconds S] [--release CHINA|TW|ML|Thai]
    /// Without --login it runs until the login screen shows; with it, it plays the player: closes the notice, types the
    /// name (and password, digits) into the login screen's fields, clicks its button, follows the tutorial's guide and
    /// runs until the main screen shows, then a few seconds more. --replies gives the stand-in the server's answers (a
    /// folder of route files). --tap then taps each control in turn, "PanelID/child/path", as the player's finger does,
    /// with two seconds of frames after each (waiting up to --seconds for a control not there yet; "PanelID/child/path=TEXT"
    /// types TEXT into that input field instead). It ends printing the visible screens and the text of their active labels.
    /// --release starts another release (Game.eReleaseVersion): it runs until that release's login screen shows and taps
    /// there (without --login); its sign-in and account addresses are settings pointed at the stand-in too.
    /// </summary>
    public static class Program
    {
        const float FrameTime = 1f / 30f;
        const float SettleSeconds = 5f;

        public static int Main(string[] args)
        {
            string login = null, password = "", replies = null;
            List<string> taps = new List<string>();
            int port = 0;
            float seconds = 120f;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--login" && i + 1 < args.Length)
                {
                    login = args[++i];
                    if (i + 1 < args.Length && !args[i + 1].StartsWith("--")) password = args[++i];
                }
                else if (args[i] == "--replies" && i + 1 < args.Length) replies = args[++i];
                else if (args[i] == "--tap")
                {
                    while (i + 1 < args.Length && !args[i + 1].StartsWith("--")) taps.Add(args[++i]);
                }
                else if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
                else if (args[i] == "--seconds" && i + 1 < args.Length) sTapSeconds = seconds = float.Parse(args[++i]);
                else if (args[i] == "--release" && i + 1 < args.Length) sRelease = Release(args[++i]);
                else
                {
                    Console.WriteLine("usage: Client [--login NAME [PASSWORD]] [--replies DIR] [--tap CONTROL...] [--port N] [--seconds S] [--release CHINA|TW|ML|Thai]");
                    return 2;
                }
            }

            StandIn.ResourcesRoot = FindResources();
            GameServer server = GameServer.Start(port > 0 ? port : FreePort(), replies);
            Console.WriteLine("game server stand-in: " + server.HostUrl + "; resources: "
                + (ResourceLoadConfig.IsUseBundle() ? "bundles" : "the local copy"));
            // The client's other server addresses are settings too: the notice and the resource server, here.
            DownloadManager.NotifyAddress = "http://127.0.0.1:" + server.Port + "/notify";
            ResourceLoadConfig.ResourcesURLPath = "127.0.0.1:" + server.Port + "/BundleResources/android";
            try
            {
                MakeScene(server.HostUrl);
                bool reached = RunUntil(seconds, delegate { return Visible(LoginScreen()); });
                if (reached && login != null)
                {
                    TypeAndClick(login, password);
                    sFollowGuide = true;
                    reached = RunUntil(seconds, delegate { return Visible(PanelID.MainPanel); });
                    // A little longer, for what the main screen starts (the main scene's load, the guide's next talk).
                    RunUntil(SettleSeconds, delegate { return false; });
                }
                foreach (string control in taps)
                    if (reached) reached = control.Contains("=") ? Type(control) : Tap(control);
                Console.WriteLine("visible screens: " + VisibleScreens());
                if (taps.Count > 0) PrintLabels();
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
            game.eReleaseVersion = sRelease;
            // The other releases' sign-in, account and server-list addresses: settings, pointed at the stand-in.
            string root = new Uri(new Uri(hostUrl), "/").ToString();
            UITwAccountManager.AccountsAddress = root + "mobile/user/";
            UITwAccountManager.TokenAddress = root + "tw";
            UITwRegister.RegisterAddress = root + "mobile/user/passport.register.action.php";
            DownloadManager.TWNotifyAddress = root + "mobile/user/kr_sgl.htm";
            UITwLoginMain.ServerListAddress = root + "server14.lst";
            UIMlLoginMain.ServerListAddress = root + "server.lst";
            UIThaiLoginMain.ServerListAddress = root + "server.lst";
            game.ScreenBottomBg = new GameObject("ScreenBottomBg");
            game.ScreenBottomBg.transform.SetParent(go.transform, false);
            game.ScreenBottomBg.SetActive(false);
            game.mBagItemPrefab = Resources.Load<GameObject>("UIPrefab/UiBagItem");
            go.SetActive(true);
        }

        /// <summary>
        /// Runs frames (each after the HTTP replies in flight have come) until done() holds or the frames of that many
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
                // the server's replies come within a frame, as on a fast network, however busy the machine is
                for (int wait = 0; StandIn.NetworkBusy && wait < 5000; wait++) Thread.Sleep(1);
            }
            return done();
        }

        static string sScreens;
        public static EReleaseVersion sRelease = EReleaseVersion.CHINA;

        // "TW", "ML", "Thai" (or the enum's names) -> the release.
        public static EReleaseVersion Release(string name)
        {
            switch (name.ToUpperInvariant())
            {
                case "TW": return EReleaseVersion.CHINATAIWAN;
                case "ML": return EReleaseVersion.MALAYSIA;
                case "THAI": return EReleaseVersion.THAILAND;
                default: return (EReleaseVersion)Enum.Parse(typeof(EReleaseVersion), name, true);
            }
        }

        // The login screen the release's start shows (UiLoadingRes).
        public static PanelID LoginScreen()
        {
            return sRelease == EReleaseVersion.CHINATAIWAN ? PanelID.TwAccountManager : sRelease == EReleaseVersion.MALAYSIA
                ? PanelID.MlLoginMain : sRelease == EReleaseVersion.THAILAND ? PanelID.ThaiLoginMain : PanelID.LoginPanel;
        }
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

        /// <summary>
        /// As the player's finger does: taps the control "PanelID/child/path" (the screen's root, then a path as
        /// Transform.Find takes it), then runs two seconds of frames. False when the control is not there: its screen not
        /// visible, or it not found or not active.
        /// </summary>
        public static bool Tap(string control)
        {
            Transform target = Control(control);
            // Not there yet (a battle still playing, a reply on its way): the player waits for it, up to --seconds.
            if (target == null) RunUntil(sTapSeconds, delegate { return (target = Control(control)) != null; });
            if (target == null)
            {
                Console.WriteLine("tap: no control " + control);
                return false;
            }
            Console.WriteLine("tap: " + control);
            // As NGUI has it, a touch presses the control, lifts a frame later and clicks it, the touched control the
            // hovered object meanwhile.
            UICamera.hoveredObject = target.gameObject;
            UICamera.Notify(target.gameObject, "OnPress", true);
            RunUntil(FrameTime, delegate { return false; });
            UICamera.Notify(target.gameObject, "OnPress", false);
            UICamera.Notify(target.gameObject, "OnClick", null);
            RunUntil(2f, delegate { return false; });
            return true;
        }

        static float sTapSeconds = 120f;

        static Transform Control(string control)
        {
            int slash = control.IndexOf('/');
            PanelID id;
            Transform target = !Enum.TryParse(slash < 0 ? control : control.Substring(0, slash), out id) || !Visible(id) ? null
                : slash < 0 ? PanelManage.me.getPanelById(id).Root.transform
                : PanelManage.me.getPanelById(id).Root.transform.Find(control.Substring(slash + 1));
            return target == null || !target.gameObject.activeInHierarchy ? null : target;
        }

        /// <summary>
        /// As the player's keyboard does: "PanelID/child/path=TEXT" types TEXT into the input field there (emptied first).
        /// </summary>
        public static bool Type(string control)
        {
            int eq = control.IndexOf('=');
            string path = control.Substring(0, eq);
            Transform target = Control(path);
            UIInput input = target == null ? null : target.GetComponent<UIInput>();
            if (input == null)
            {
                Console.WriteLine("type: no input " + path);
                return false;
            }
            input.value = "";
            input.Insert(control.Substring(eq + 1));
            Console.WriteLine("type: " + path + " '" + input.value + "'");
            return true;
        }

        /// <summary>
        /// What the player reads: the text of each active label of each visible screen, as "path: text".
        /// </summary>
        public static void PrintLabels()
        {
            foreach (PanelID id in Enum.GetValues(typeof(PanelID)))
            {
                if (!Visible(id)) continue;
                Console.WriteLine("== " + id);
                foreach (KeyValuePair<string, string> label in Labels(id)) Console.WriteLine(label.Key + ": " + label.Value);
            }
        }

        /// <summary>
        /// The active labels of a screen: each one's path under the screen's root and its text.
        /// </summary>
        public static List<KeyValuePair<string, string>> Labels(PanelID id)
        {
            List<KeyValuePair<string, string>> labels = new List<KeyValuePair<string, string>>();
            Transform root = PanelManage.me.getPanelById(id).Root.transform;
            foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
            {
                string path = "";
                for (Transform t = label.transform; t != root; t = t.parent) path = "/" + t.name + path;
                labels.Add(new KeyValuePair<string, string>(path.Substring(1), label.text));
            }
            return labels;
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
