// Stand-in for UnityEngine.SceneManagement.SceneManager and Scene, and UnityEngine.AsyncOperation (Unity engine is not
// part of this project): scene contents are not written; a load completes at the start of the next frame, removes the
// old scene's objects (except those kept with DontDestroyOnLoad) and records the scene's name as the active scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        bool mDone;

        internal AsyncOperation(bool done) { mDone = done; }

        public bool isDone { get { return mDone; } }

        public float progress { get { return mDone ? 1f : 0f; } }

        internal void Complete() { mDone = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string mName;

        internal Scene(string name) { mName = name; }

        public string name { get { return mName ?? ""; } }
    }

    public static class SceneManager
    {
        sealed class PendingLoad { internal string name; internal AsyncOperation op; }

        static readonly List<PendingLoad> sPending = new List<PendingLoad>();
        static Scene sActive;

        public static Scene GetActiveScene() { return sActive; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            PendingLoad p = new PendingLoad();
            p.name = sceneName;
            p.op = new AsyncOperation(false);
            sPending.Add(p);
            return p.op;
        }

        internal static void CompletePendingLoads()
        {
            while (sPending.Count > 0)
            {
                PendingLoad p = sPending[0];
                sPending.RemoveAt(0);
                Engine.UnloadSceneObjects();
                sActive = new Scene(p.name);
                p.op.Complete();
            }
        }

        internal static void ResetState()
        {
            sPending.Clear();
            sActive = new Scene();
        }
    }
}
