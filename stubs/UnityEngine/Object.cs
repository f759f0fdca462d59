// Stand-in for UnityEngine.Object (Unity engine is not part of this project): the base of every engine object,
// with its name, Instantiate (deep copy), Destroy, DontDestroyOnLoad and the rule that a destroyed object reads as null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string objName = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objName; }
        internal virtual void SetName(string value) { objName = value ?? ""; }

        internal Object ShallowCopy()
        {
            Object o = (Object)MemberwiseClone();
            o.destroyed = false;
            return o;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        // Removed at the end of the frame.
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }

        public static void DestroyObject(Object obj) { Engine.ScheduleDestroy(obj, 0f); }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            // Only components of active objects are gathered here. So T as GameObject, or any type
            // that is not a Component, gives an empty array, where Unity's
            // FindObjectsOfType<GameObject> returns the active GameObjects.
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    T t = c as T;
                    if (t != null && !c.destroyed) found.Add(t);
                }
            }
            return found.ToArray();
        }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            Object o = other as Object;
            if ((object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
    }
}
