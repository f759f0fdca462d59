// Stand-in for the copying behind UnityEngine.Object.Instantiate (Unity engine is not part of this project): a deep
// copy of an object tree and its components. Each component is copied field by field; fields (and the elements of
// arrays, lists and dictionaries, and the targets of delegates) that point at objects inside the copied tree are
// re-pointed at the copies; other references are shared. Collections are new copies so a copy never shares one with
// its original.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original)
        {
            if ((object)original == null || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if ((object)go == null && (object)comp == null)
            {
                Object copy = original.ShallowCopy();
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            GameObject root = (object)go != null ? go : comp.go;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject rootCopy = CopyTree(root, null, map, made);
            rootCopy.objName = root.objName + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if ((object)from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            // The copies join the scene: Awake/OnEnable as for new objects, Start before their first Update.
            foreach (GameObject g in made)
                foreach (Component c in g.components.ToArray())
                    Engine.ComponentAdded(c);
            return (object)go != null ? (Object)rootCopy : map[comp];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject dst = new GameObject(src.objName, true);
            made.Add(dst);
            map[src] = dst;
            dst.activeSelfFlag = src.activeSelfFlag;
            dst.layer = src.layer;
            dst.tag = src.tag;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.mLocalPosition = st.mLocalPosition;
            dt.mLocalRotation = st.mLocalRotation;
            dt.mLocalScale = st.mLocalScale;
            if (parent != null)
            {
                dt.parentT = parent;
                parent.children.Add(dt);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType());
                copy.go = dst;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
                if (!child.destroyed) CopyTree(child.go, dt, map, made);
            return dst;
        }

        // Every field of the component's class chain below Component; the engine's own bookkeeping starts fresh.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Unity's Instantiate copies only serialized fields (public or marked SerializeField,
            // of serializable types) and leaves the others at their defaults. This loop copies
            // every instance field of the script's classes, private and non-serialized ones
            // included, so values that Unity would reset carry over to the copy here.
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour) ((Behaviour)to).enabledFlag = ((Behaviour)from).enabledFlag;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            // Unity does not serialize delegates or Dictionary fields, so its copies lose them.
            // Here delegates are rebuilt with their targets re-pointed, and dictionaries are
            // copied entry by entry.
            Delegate d = value as Delegate;
            if (d != null) return RemapDelegate(d, map);
            Array arr = value as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                if (copy.Rank == 1 && !type.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                if (def == typeof(List<>))
                {
                    IList src = (IList)value;
                    IList copy = (IList)Activator.CreateInstance(type, src.Count);
                    foreach (object item in src) copy.Add(Remap(item, map));
                    return copy;
                }
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary src = (IDictionary)value;
                    IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry e in src) copy[Remap(e.Key, map)] = Remap(e.Value, map);
                    return copy;
                }
            }
            return value;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Object target = part.Target as Object;
                Object mapped;
                Delegate next = part;
                if ((object)target != null && map.TryGetValue(target, out mapped))
                    next = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                result = Delegate.Combine(result, next);
            }
            return result;
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
