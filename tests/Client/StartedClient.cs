using System;
using System.Collections.Generic;
using System.IO;
using ClientStart;
using GameServerStandIn;
using UI;
using UnityEngine;
using Xunit;

// The engine stand-in and the client are global state, and the client drives the battle library's singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.Client
{
    /// <summary>
    /// One client, started as examples/Client starts it, against the game server's stand-in (answering from a replies
    /// folder when given one): run to the login screen on creation, logged in on the first call of AtMain. Records
    /// each change of the visible screens and the table events TableManager.Init sends.
    /// </summary>
    public class StartedClient : IDisposable
    {
        // the server stand-in the client talks to (a test that restarts it on the same port puts the new one here)
        public GameServer server;
        public readonly List<string> screens = new List<string>();
        public readonly string[] screensToLogin;
        public string[] screensToMain;
        public readonly bool reachedLogin;
        public int tableProgress, progressAtComplete = -1, completes;
        bool mLoggedIn, mReachedMain;
        readonly string mPersistent = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));

        public StartedClient() : this(null)
        {
        }

        protected StartedClient(string replies)
        {
            StandIn.Reset();
            StandIn.ResourcesRoot = Program.FindResources();
            StandIn.PersistentRoot = mPersistent;
            server = GameServer.Start(Program.FreePort(), replies);
            DownloadManager.NotifyAddress = "http://127.0.0.1:" + server.Port + "/notify";
            ResourceLoadConfig.ResourcesURLPath = "127.0.0.1:" + server.Port + "/BundleResources/android";
            ObserverEvent.AddEventListener(SLG.eEventType.LoadCsvProgress, delegate { tableProgress++; });
            ObserverEvent.AddEventListener(SLG.eEventType.LoadCsvComplete, delegate { completes++; progressAtComplete = tableProgress; });
            Program.MakeScene(server.HostUrl);
            reachedLogin = Run(60, delegate { return Program.Visible(PanelID.LoginPanel); });
            screensToLogin = screens.ToArray();
        }

        /// <summary>
        /// Logs in (once) as the start does with --login tester 123; true when the main screen showed.
        /// </summary>
        public bool AtMain()
        {
            if (!mLoggedIn)
            {
                mLoggedIn = true;
                Program.TypeAndClick("tester", "123");
                Program.sFollowGuide = true;
                mReachedMain = Run(120, delegate { return Program.Visible(PanelID.MainPanel); });
                screensToMain = screens.ToArray();
                Program.sFollowGuide = false;
            }
            return mReachedMain;
        }

        /// <summary>
        /// Runs frames as the start does, noting each change of the visible screens.
        /// </summary>
        public bool Run(float seconds, Func<bool> done)
        {
            return Program.RunUntil(seconds, delegate
            {
                string now = Program.VisibleScreens();
                if (screens.Count == 0 || screens[screens.Count - 1] != now) screens.Add(now);
                return done();
            });
        }

        public void Dispose()
        {
            server.Stop();
            StandIn.Reset();
            try { Directory.Delete(mPersistent, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("client")]
    public class ClientCollection : ICollectionFixture<StartedClient>
    {
    }
}
