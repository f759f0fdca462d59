// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine is not part of this project): a part
// attached to a GameObject, with the shortcuts to its object, transform and sibling components; Behaviour adds enabled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }

        public Transform transform { get { return go != null ? go.transform : null; } }

        public string tag
        {
            get { return go != null ? go.tag : null; }
            set { if (go != null) go.tag = value; }
        }

        internal override string GetName() { return go != null ? go.name : objName; }
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                // Only MonoBehaviours are reported to the engine on a change. For engine
                // behaviours such as AudioSource only the flag changes here, while in Unity
                // disabling one also stops its work, so a disabled AudioSource falls silent.
                if (enabledFlag == value) return;
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null) Engine.EnabledChanged(mb);
            }
        }
    }
}
