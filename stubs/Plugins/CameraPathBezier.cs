// Stand-in for the Camera Path (Bezier) plugin (an outside Unity SDK, not part of this project): a path of control
// points and the animator that flies a transform along it. CameraPathBezier holds the control points (set in code, or
// when none are set, the CameraPathBezierControlPoint scripts under its object, in order, as a prefab line list gives
// them) and an optional look-at target. CameraPathBezierAnimator.Play moves animationTarget along the Bezier curve the
// points span (first point to last) over animationTime seconds of the engine stand-in's Time, turning it to face the
// path's target when there is one, then raises AnimationFinished; Stop stops it where it is. Not here: the editor,
// per-point handles, speeds, FOV, events along the path, loops and ping-pong.
using System;
using UnityEngine;

// One control point of a CameraPathBezier: its position is its transform's.
public class CameraPathBezierControlPoint : MonoBehaviour
{
}

public class CameraPathBezier : MonoBehaviour
{
    CameraPathBezierControlPoint[] mControlPoints;

    // What the animated transform looks at while it moves (none: it keeps its rotation).
    public Transform target;

    public CameraPathBezierControlPoint[] controlPoints
    {
        get
        {
            if (mControlPoints == null || mControlPoints.Length == 0)
                mControlPoints = GetComponentsInChildren<CameraPathBezierControlPoint>(true);
            return mControlPoints;
        }
        set { mControlPoints = value; }
    }

    // The point at fraction t (0..1) along the curve the control points span (de Casteljau).
    internal Vector3 PointAt(float t)
    {
        CameraPathBezierControlPoint[] points = controlPoints;
        int n = points.Length;
        if (n == 0) return transform.position;
        Vector3[] p = new Vector3[n];
        for (int i = 0; i < n; i++) p[i] = points[i] != null ? points[i].transform.position : transform.position;
        for (int level = n - 1; level > 0; level--)
            for (int i = 0; i < level; i++) p[i] = Vector3.Lerp(p[i], p[i + 1], t);
        return p[0];
    }
}

public class CameraPathBezierAnimator : MonoBehaviour
{
    public delegate void AnimationFinishedEventHandler();

    // Raised once each time a Play runs to the end of the path (not on Stop).
    public event AnimationFinishedEventHandler AnimationFinished;

    // The transform that flies along the path.
    public Transform animationTarget;

    // How long one run along the path takes, in seconds.
    public float animationTime = 5f;

    bool mPlaying;
    float mElapsed;

    // Starts from the beginning of the path.
    public void Play()
    {
        mPlaying = true;
        mElapsed = 0f;
        Place(0f);
    }

    public void Stop()
    {
        mPlaying = false;
    }

    void Update()
    {
        if (!mPlaying) return;
        mElapsed += Time.deltaTime;
        float t = animationTime <= 0f ? 1f : Mathf.Clamp01(mElapsed / animationTime);
        Place(t);
        if (t < 1f) return;
        mPlaying = false;
        AnimationFinishedEventHandler finished = AnimationFinished;
        if (finished == null) return;
        try { finished(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    void Place(float t)
    {
        CameraPathBezier path = GetComponent<CameraPathBezier>();
        if (path == null || animationTarget == null) return;
        animationTarget.position = path.PointAt(t);
        if (path.target != null) animationTarget.LookAt(path.target);
    }
}
