// Stand-in for UnityEngine.GameObject (Unity engine is not part of this project): an object in the scene holding real
// components, with active state, layer, tag, Find and the GetComponent family.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        // False for templates (prefabs loaded through Resources): they never get messages and are not found by Find.
        internal bool inScene;
        int mLayer;
        string mTag = "Untagged";
        Transform mTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            objName = name ?? "";
            this.inScene = inScene;
            mTransform = new Transform();
            mTransform.go = this;
            components.Add(mTransform);
            Engine.AddObject(this);
        }

        public Transform transform { get { return mTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy { get { return inScene && ActiveInTree; } }

        // Active in its own tree, whether in the scene or a template.
        internal bool ActiveInTree
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.parentT)
                    if (!t.go.activeSelfFlag) return false;
                return true;
            }
        }

        public int layer { get { return mLayer; } set { mLayer = value; } }

        public string tag { get { return mTag; } set { mTag = value ?? "Untagged"; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            List<KeyValuePair<GameObject, bool>> before = Engine.CaptureActive(this);
            activeSelfFlag = value;
            Engine.ApplyActive(before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
                || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: " + componentType + " can't be added to " + name);
                return null;
            }
            foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type req = ((RequireComponent)a).requiredType;
                if (req != null && GetComponent(req) == null) AddComponent(req);
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, delegate (Component c)
            {
                if (c is T) list.Add((T)(object)c);
            });
            return list.ToArray();
        }

        internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(this, includeInactive, delegate (Component c)
            {
                if (type.IsInstanceOfType(c)) list.Add(c);
            });
            return list.ToArray();
        }

        static void Collect(GameObject go, bool includeInactive, Action<Component> add)
        {
            if (!includeInactive && !go.ActiveInTree) return;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed) add(c);
            foreach (Transform child in go.mTransform.children.ToArray())
                Collect(child.go, includeInactive, add);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.parentT)
            {
                if (!t.go.ActiveInTree) continue;
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Calls the method of that name on every MonoBehaviour of this object.
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed) Engine.Send(mb, methodName);
            }
        }

        // An active object by name, or by path from a root object ("Root/Child").
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int cut = path.IndexOf('/');
                string rootName = cut < 0 ? path : path.Substring(0, cut);
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go.mTransform.parentT != null || go.objName != rootName || !go.activeInHierarchy) continue;
                    if (cut < 0) return go;
                    Transform t = go.mTransform.Find(path.Substring(cut + 1));
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                return null;
            }
            foreach (GameObject go in Engine.LiveObjects())
                if (go.objName == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
                if (go.mTag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
