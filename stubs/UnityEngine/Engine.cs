// Stand-in for Unity's player loop (Unity engine is not part of this project): the internal registry of objects and
// scripts, the message calls, coroutines, invokes, deferred destroys and scene loads. StandIn.RunFrame runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        sealed class PendingDestroy { internal Object obj; internal float at; }
        sealed class InvokeEntry { internal MonoBehaviour owner; internal string method; internal float at; internal float repeat; internal bool dead; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly HashSet<GameObject> keepOnLoad = new HashSet<GameObject>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static bool inFrame, inEndPhase;

        // ---- registry ----

        internal static void AddObject(GameObject go) { objects.Add(go); }

        // Live objects in the scene (not templates), in creation order.
        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (!go.destroyed && go.inScene) yield return go;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !c.go.inScene) return;
            behaviours.Add(mb);
            Activate(mb);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).go;
            if (go == null) return;
            if (go.transform.parentT != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
                return;
            }
            keepOnLoad.Add(go);
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                methodCache[type] = byName;
            }
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
                if (found != null) break;
            }
            byName[name] = found;
            return found;
        }

        // Calls a message by name if the script has it; an exception is logged and the caller goes on.
        internal static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            object result;
            try
            {
                result = m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return;
            }
            IEnumerator routine = result as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (!mb.destroyed && mb.enabledFlag && !mb.running && mb.go.activeInHierarchy)
            {
                mb.running = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.running) return;
            mb.running = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.go.inScene) return;
            if (mb.enabledFlag) Activate(mb);
            else Disable(mb);
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) Subtree(c.go, into);
        }

        internal static List<KeyValuePair<GameObject, bool>> CaptureActive(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(root, all);
            List<KeyValuePair<GameObject, bool>> states = new List<KeyValuePair<GameObject, bool>>();
            foreach (GameObject go in all) states.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            return states;
        }

        // Sends Awake/OnEnable or OnDisable to the objects whose activeInHierarchy changed.
        internal static void ApplyActive(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> entry in before)
            {
                GameObject go = entry.Key;
                if (go.destroyed || go.activeInHierarchy == entry.Value) continue;
                bool nowActive = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (nowActive) Activate(mb);
                    else
                    {
                        Disable(mb);
                        StopCoroutines(mb, null, null);
                    }
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = owner;
            co.routine = routine;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.resumeAt = -1f;
            co.atEndOfFrame = false;
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            if (!more || co.done)
            {
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.readyFrame = Time.frameCount + 1;
            if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame)
            {
                co.atEndOfFrame = true;
                co.endFrame = inFrame && !inEndPhase ? Time.frameCount : Time.frameCount + 1;
            }
            else if (y is IEnumerator)
            {
                Coroutine child = new Coroutine();
                child.owner = co.owner;
                child.routine = (IEnumerator)y;
                coroutines.Add(child);
                co.waitFor = child;
                Step(child);
            }
            else if (y is Coroutine || y is WWW || y is AsyncOperation) co.waitFor = y;
        }

        static bool Ready(Coroutine co)
        {
            if (co.atEndOfFrame) return false;
            Coroutine child = co.waitFor as Coroutine;
            if (child != null) return child.done;
            if (Time.frameCount < co.readyFrame) return false;
            WWW www = co.waitFor as WWW;
            if (www != null) return www.isDone;
            AsyncOperation op = co.waitFor as AsyncOperation;
            if (op != null) return op.isDone;
            return co.resumeAt < 0f || Time.time >= co.resumeAt;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine which)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner != (object)owner || co.done) continue;
                if (routine != null && co.routine != routine) continue;
                if ((object)which != null && co != (object)which) continue;
                co.done = true;
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.method = method;
            e.at = Time.time + delay;
            e.repeat = repeat;
            invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (e.owner == (object)owner && (method == null || e.method == method)) e.dead = true;
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.destroyed) return;
            PendingDestroy p = new PendingDestroy();
            p.obj = obj;
            p.at = Time.time + delay;
            destroys.Add(p);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null) { DestroyTree(go); return; }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy the Transform of " + obj.name + "; destroy its GameObject instead.");
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Retire(mb);
                c.destroyed = true;
                if (c.go != null) c.go.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void Retire(MonoBehaviour mb)
        {
            Disable(mb);
            StopCoroutines(mb, null, null);
            CancelInvoke(mb, null);
            if (mb.awoken && !mb.destroyed)
            {
                mb.awoken = false;
                Send(mb, "OnDestroy");
            }
        }

        static void DestroyTree(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            Subtree(root, all);
            foreach (GameObject go in all)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) { Disable((MonoBehaviour)c); StopCoroutines((MonoBehaviour)c, null, null); }
            foreach (GameObject go in all)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Retire((MonoBehaviour)c);
            Transform t = root.transform;
            if (t.parentT != null) t.parentT.children.Remove(t);
            t.parentT = null;
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                keepOnLoad.Remove(go);
            }
        }

        // ---- scenes ----

        // Loading a scene (single mode) removes the old scene's objects except those kept with DontDestroyOnLoad.
        internal static void UnloadSceneObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.inScene || go.transform.parentT != null || keepOnLoad.Contains(go)) continue;
                DestroyTree(go);
            }
        }

        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.running) Send(mb, message);
        }

        // ---- the frame ----

        internal static void RunFrame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                SceneManager.CompletePendingLoads();

                // Start runs before a script's first Update; scripts made during Start get theirs too.
                for (int pass = 0; pass < 16; pass++)
                {
                    bool any = false;
                    foreach (MonoBehaviour mb in behaviours.ToArray())
                    {
                        if (mb.destroyed || !mb.running || mb.started) continue;
                        mb.started = true;
                        any = true;
                        Send(mb, "Start");
                    }
                    if (!any) break;
                }

                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.running && mb.started) Send(mb, "Update");

                foreach (Coroutine co in coroutines.ToArray())
                {
                    if (co.done) continue;
                    if (co.owner.destroyed) { co.done = true; continue; }
                    if (Ready(co)) Step(co);
                }

                foreach (InvokeEntry e in invokes.ToArray())
                {
                    if (e.dead || e.owner.destroyed) { e.dead = true; continue; }
                    if (Time.time < e.at) continue;
                    if (e.repeat > 0f) e.at += e.repeat; else e.dead = true;
                    Send(e.owner, e.method);
                }

                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.destroyed && mb.running && mb.started) Send(mb, "LateUpdate");

                inEndPhase = true;
                foreach (Coroutine co in coroutines.ToArray())
                {
                    if (co.done || !co.atEndOfFrame || co.endFrame > Time.frameCount) continue;
                    if (co.owner.destroyed) { co.done = true; continue; }
                    Step(co);
                }
                inEndPhase = false;

                foreach (PendingDestroy p in destroys.ToArray())
                {
                    if (p.at > Time.time) continue;
                    destroys.Remove(p);
                    DestroyNow(p.obj);
                }
            }
            finally
            {
                inFrame = false;
                inEndPhase = false;
                objects.RemoveAll(delegate (GameObject g) { return g.destroyed; });
                behaviours.RemoveAll(delegate (MonoBehaviour m) { return m.destroyed; });
                coroutines.RemoveAll(delegate (Coroutine c) { return c.done; });
                invokes.RemoveAll(delegate (InvokeEntry e) { return e.dead; });
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null) DestroyTree(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            invokes.Clear();
            keepOnLoad.Clear();
            inFrame = false;
            inEndPhase = false;
        }
    }
}
