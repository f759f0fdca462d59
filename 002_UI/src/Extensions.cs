/*
 * Transform helpers for resetting local values and for breadth-first searches of a hierarchy by
 * tag, by name, or by both. Each search tests the start transform itself first. It then takes
 * transforms from a queue level by level and checks every child before enqueuing it. The first
 * match is returned, so a shallower match wins over a deeper one, and among siblings the lower
 * child index wins. Null is returned when nothing matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Extensions
{    
    /// <summary>
    /// All three values are relative to the parent, so the resulting world placement still depends
    /// on the parent transform.
    /// </summary>
    public static void ResetLocal(this Transform t)
    {        
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;       
    }
 
    public static void ResetRotation(this Transform t)
    {
        t.localRotation = Quaternion.identity;
    }
 
        /// <summary>
        /// 从hierarchy树中查找与目标相同标签和名字的对象
        /// 注意：如果有多个符合条件角色，会返回第一个
        /// </summary>
        /// <param name="t">用来查找的物件</param>
        /// <param name="tag">标签</param>
        /// <param name="name">名字</param>
        /// <returns>符合条件的Transform/null</returns>
        public static Transform FindWithTagAndName(this Transform t, string tag ,string name)
        {
            if (t.tag==tag && t.name ==name)
            {
                return t;
            }
            // The root is queued even though it was already tested, so that its children are
            // checked next. Each child is tested as it is discovered, which means every match one
            // level down is found before any deeper level is scanned.
            Queue<Transform> queue = new Queue<Transform>();
            queue.Enqueue(t);

            while (queue.Count != 0)
            {
                Transform n = queue.Dequeue();

                for (int i = 0; i < n.childCount; i++)
                {
                    Transform child = n.GetChild(i);
                    if (child.tag == tag && child.name == name)
                    {
                        return child;
                    }
                    queue.Enqueue(child);
                }
            }

            return null;
        }

    /// <summary>
    /// 从hierarchy树中查找与目标相同标签的对象
    /// 注意：如果有多个符合条件角色，会返回第一个
    /// </summary>
    /// <param name="t">用来查找的物件</param>
    /// <param name="tag">标签</param>
    /// <returns>符合条件的Transform/null</returns>
    public static Transform FindChildWithTag(this Transform t, string tag)
    {
        if (t.tag == tag)
        {
            return t;
        }
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(t);

        while (queue.Count != 0)
        {
            Transform n = queue.Dequeue();

            for (int i = 0; i < n.childCount; i++)
            {
                Transform child = n.GetChild(i);
                if (child.tag == tag)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }

        return null;
    }
    /// <summary>
    /// 从hierarchy树中按名字查找物件（包括自身）
    /// 注意：如果有多个符合条件的物件，会返回第一个
    /// </summary>
    /// <param name="t">用来查找的物件</param>
    /// <param name="name">名字</param>
    /// <returns>符合条件的Transform/null</returns>
    public static Transform FindChildWithName(this Transform t, string name)
    {
        // String.CompareTo compares with the current culture's rules, unlike the == used in the
        // other two searches, and a result of 0 counts as a match.
        if (t.name.CompareTo(name) == 0)
        {
            return t;
        }
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(t);

        while (queue.Count != 0)
        {
            Transform n = queue.Dequeue();

            for (int i = 0; i < n.childCount; i++)
            {
                Transform child = n.GetChild(i);
                if (child.name.CompareTo(name) == 0)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }

        return null;
    }


}
