// The stand-in's own controls (not Unity API; Unity engine is not part of this project): where resources and
// persistent data live, running one frame of the engine loop, and resetting the engine's state between tests.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        static string sResourcesRoot = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        static string sPersistentRoot = Path.Combine(Path.GetTempPath(), "game-standin", "persistent");

        // The folder Resources.Load reads from.
        public static string ResourcesRoot
        {
            get { return sResourcesRoot; }
            set { sResourcesRoot = value; }
        }

        // The folder behind Application.persistentDataPath (created when first used).
        public static string PersistentRoot
        {
            get { return sPersistentRoot; }
            set { sPersistentRoot = value; }
        }

        // Advances Time by deltaTime (scaled by Time.timeScale) and runs one frame: pending scene loads, Start, Update,
        // due coroutines and invokes, LateUpdate, end-of-frame waits, then deferred destroys.
        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            Engine.RunFrame(deltaTime);
        }

        // True while a WWW request has not finished: a driver that wants the replies within a frame, as on a fast
        // network, waits for it before the next frame.
        public static bool NetworkBusy { get { return WWW.InFlight > 0; } }

        // Destroys every object, forgets DontDestroyOnLoad, resets Time, clears PlayerPrefs in memory and the
        // Resources cache.
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            PlayerPrefs.ResetMemory();
            Resources.ClearCache();
            SceneManager.ResetState();
            Application.ResetState();
        }
    }
}
