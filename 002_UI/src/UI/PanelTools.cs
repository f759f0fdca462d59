using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Object-tree helpers the panels use to find their parts and to add and remove list items.
    /// </summary>
    public static class PanelTools
    {
        /// <summary>
        /// The object at path ("a/b/c") under root, or null.
        /// </summary>
        public static GameObject Find(GameObject root, string path)
        {
            if (root == null || path == null)
            {
                return null;
            }
            Transform t = root.transform.Find(path);
            if (t == null)
            {
                Debuger.LogWarning("PanelTools.Find: no " + path + " under " + root.name);
                return null;
            }
            return t.gameObject;
        }

        /// <summary>
        /// The T on the object at path under root, or null.
        /// </summary>
        public static T Find<T>(GameObject root, string path) where T : Component
        {
            GameObject go = Find(root, path);
            return go == null ? null : go.GetComponent<T>();
        }

        /// <summary>
        /// The first object named name (or reached by the path name) at any depth under root,
        /// searched level by level, or null.
        /// </summary>
        public static GameObject FindChild(GameObject root, string name)
        {
            if (root == null || name == null)
            {
                return null;
            }
            Queue<Transform> open = new Queue<Transform>();
            open.Enqueue(root.transform);
            while (open.Count > 0)
            {
                Transform t = open.Dequeue();
                Transform found = t.Find(name);
                if (found != null)
                {
                    return found.gameObject;
                }
                foreach (Transform child in t)
                {
                    open.Enqueue(child);
                }
            }
            Debuger.LogWarning("PanelTools.FindChild: no " + name + " under " + root.name);
            return null;
        }

        public static T FindChild<T>(GameObject root, string name) where T : Component
        {
            GameObject go = FindChild(root, name);
            return go == null ? null : go.GetComponent<T>();
        }

        /// <summary>
        /// A copy of prefab under parent, placed at the parent's origin.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            GameObject go = NGUITools.AddChild(parent, prefab);
            if (prefab != null)
            {
                go.name = prefab.name;
            }
            return go;
        }

        /// <summary>
        /// Puts an existing object under parent, keeping its local placement.
        /// </summary>
        public static void AddChildGameObject(GameObject parent, GameObject child)
        {
            if (parent == null || child == null)
            {
                return;
            }
            child.transform.SetParent(parent.transform, false);
            child.layer = parent.layer;
        }

        /// <summary>
        /// Destroys every child of parent (a list or grid is emptied); parent itself stays.
        /// </summary>
        public static void DestroyGameObject(GameObject parent)
        {
            if (parent == null)
            {
                return;
            }
            List<GameObject> children = new List<GameObject>();
            foreach (Transform child in parent.transform)
            {
                children.Add(child.gameObject);
            }
            DestroyGameObject(children);
        }

        /// <summary>
        /// Destroys every object of the list; the list itself is left to the caller.
        /// </summary>
        public static void DestroyGameObject(List<GameObject> objects)
        {
            if (objects == null)
            {
                return;
            }
            for (int i = 0; i < objects.Count; i++)
            {
                DestroyGameObjectItem(objects[i]);
            }
        }

        /// <summary>
        /// Destroys every object held in the map.
        /// </summary>
        public static void DestroyGameObject(Dictionary<int, GameObject> objects)
        {
            if (objects == null)
            {
                return;
            }
            DestroyGameObject(new List<GameObject>(objects.Values));
        }

        /// <summary>
        /// Destroys one object; it leaves its parent at once, so a grid no longer counts it.
        /// </summary>
        public static void DestroyGameObjectItem(GameObject go)
        {
            if (go != null)
            {
                NGUITools.Destroy(go);
            }
        }

        /// <summary>
        /// The atlas named name (or "Items" for atlasItems, ...): one of Game's atlases, else the
        /// atlas prefab of that name under UIPrefab/Atlas.
        /// </summary>
        public static UIAtlas GetUIAtlas(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Game game = Game.Ins;
            if (game != null)
            {
                foreach (System.Reflection.FieldInfo field in typeof(Game).GetFields())
                {
                    if (field.FieldType != typeof(UIAtlas))
                    {
                        continue;
                    }
                    UIAtlas atlas = field.GetValue(game) as UIAtlas;
                    if (atlas != null && (atlas.name == name || field.Name == name || field.Name == "atlas" + name))
                    {
                        return atlas;
                    }
                }
            }
            GameObject go = Resources.Load<GameObject>(PanelBase.ResFolder + "Atlas/" + name);
            return go == null ? null : go.GetComponent<UIAtlas>();
        }
    }
}
