using System.IO;
using UnityEngine;

/// <summary>
/// Settings the battle and the model views share (how heavy the effects may be, the result of
/// the last battle's local check) and small helpers on the object tree.
/// </summary>
public class ParameterDef
{
    /// <summary>
    /// Set from the frame rate (ShowFps); Low halves the particle trails the pool hands out.
    /// </summary>
    public static ERenderEfficient s_eRenderEfficient = ERenderEfficient.High;

    /// <summary>
    /// Set when the local replay of a battle disagrees with the result the host streamed
    /// (BattleClient), with the report of both; cleared when a battle starts.
    /// </summary>
    public static bool s_bIsBattleCheat = false;
    public static string s_strBattleCheatContent = string.Empty;

    /// <summary>
    /// Puts an object and everything under it on one layer (which camera draws it).
    /// </summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        foreach (Transform child in t)
        {
            SetChildLayer(child, layer);
        }
    }

    /// <summary>
    /// Destroys every child of the object; the object stays.
    /// </summary>
    public static void RemoveChildrenNodes(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        foreach (Transform child in obj.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The helper anchor that stands in for a model bone: a sibling of the bone named name, at
    /// the bone's place but not turned with it (made there the first time).
    /// </summary>
    public static Transform GetAnchorNewBoneDummy(Transform bone, string name)
    {
        Transform parent = bone.parent != null ? bone.parent : bone;
        Transform dummy = parent.Find(name);
        if (dummy == null)
        {
            dummy = new GameObject(name).transform;
            dummy.parent = parent;
            dummy.ResetLocal();
            dummy.localPosition = bone.localPosition;
        }
        return dummy;
    }

    public static void CreateDirectory(string folder)
    {
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
    }
}
