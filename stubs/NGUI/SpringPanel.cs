// Replacement for NGUI's SpringPanel (NGUI is not part of this project): springs a panel's transform to a target local
// position over the stand-in's time (each frame it closes the share of the gap that a spring of this strength closes),
// shifting the panel's clipOffset the opposite way as a scroll view does, and reports onFinished on arrival.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    // Starts (or retargets) the spring on the panel's object.
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
        bool arrived = (after - target).magnitude < 0.01f;
        if (arrived) after = target;
        Vector3 move = after - before;
        UIScrollView sv = GetComponent<UIScrollView>();
        if (sv != null)
        {
            sv.MoveRelative(move);
        }
        else
        {
            transform.localPosition = after;
            UIPanel p = GetComponent<UIPanel>();
            if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - move.x, p.clipOffset.y - move.y);
        }
        if (arrived)
        {
            enabled = false;
            if (onFinished != null) onFinished();
        }
    }
}
