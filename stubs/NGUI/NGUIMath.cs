// Replacement for part of NGUI's NGUIMath (NGUI is not part of this project): the maths the other replacement classes
// share (spring movement, points carried between transforms, the bounds of the widgets under an object). Internal: the
// scripts call none of it.
using System;
using UnityEngine;

internal static class NGUIMath
{
    // Moves from toward to, closing the fraction of the gap that a spring of this strength closes in deltaTime.
    internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float t = 1f - (float)Math.Exp(-strength * deltaTime);
        return from + (to - from) * t;
    }

    internal static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        float t = 1f - (float)Math.Exp(-strength * deltaTime);
        return from + (to - from) * t;
    }

    // A point in t's local space carried up into the local space of its ancestor (or world space for null).
    internal static Vector3 ToAncestor(Transform t, Transform ancestor, Vector3 p)
    {
        for (; t != null && t != ancestor; t = t.parent)
        {
            Vector3 s = t.localScale;
            p = t.localPosition + t.localRotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }
        return p;
    }

    static bool IsUnder(Transform t, Transform ancestor)
    {
        for (; t != null; t = t.parent)
            if (t == ancestor) return true;
        return false;
    }

    // The box around the active widgets under content (content's own widgets included), in relativeTo's local space.
    // relativeTo must be content or one of its parents. An empty box at relativeTo's origin when there are none.
    internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        if (content == null || !IsUnder(content, relativeTo)) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        Vector3 min = Vector3.zero, max = Vector3.zero;
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            foreach (Vector3 corner in w.localCorners)
            {
                Vector3 p = ToAncestor(w.transform, relativeTo, corner);
                if (!any)
                {
                    min = p; max = p; any = true;
                    continue;
                }
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }
        if (!any) return new Bounds(Vector3.zero, Vector3.zero);
        return new Bounds((min + max) * 0.5f, max - min);
    }
}
