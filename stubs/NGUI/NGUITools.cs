// Replacement for NGUI's NGUITools (NGUI is not part of this project): the object-tree helpers the scripts call, done
// on the engine stand-in's real GameObject/Transform tree.
using System;
using UnityEngine;

public static class NGUITools
{
    // A new empty object under the parent, with a reset local transform and the parent's layer.
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        Attach(parent, go);
        return go;
    }

    // A copy of the prefab under the parent, with a reset local transform and the parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        if (prefab == null) return AddChild(parent);
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    // A new object under the parent, named after the component type, holding a new T.
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // The first T on the object or on one of its parents.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T found = t.gameObject.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    // Destroys the object; a GameObject also leaves its parent at once, so layouts (grids) no longer count it.
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        if (go != null) go.transform.SetParent(null, false);
        UnityEngine.Object.Destroy(obj);
    }
}
