// Replacement for NGUI's TweenPosition, TweenScale, TweenRotation, TweenAlpha and TweenColor (NGUI is not part of this
// project): UITweener subclasses moving one value of their object from `from` to `to` (see UITweener for the timing).
using UnityEngine;

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    // Tween the world position instead of the local one.
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace) transform.position = value;
            else transform.localPosition = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public override void SetStartToCurrentValue() { from = value; }

    // Moves go from where it is to pos over duration (at once when duration <= 0).
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public override void SetStartToCurrentValue() { from = value; }
}

// Angles are tweened as Euler angles, so a turn from 0 to 360 goes all the way round.
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

    protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(from * (1f - factor) + to * factor); }

    public override void SetStartToCurrentValue() { from = value.eulerAngles; }
}

// Tweens the alpha of the object's widget or panel (or of the first one under it); without one it keeps the value.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float mAlpha = 1f;

    UIRect Target
    {
        get
        {
            UIRect r = GetComponent<UIRect>();
            return r != null ? r : GetComponentInChildren<UIRect>();
        }
    }

    public float value
    {
        get
        {
            UIRect r = Target;
            return r != null ? r.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIRect r = Target;
            if (r != null) r.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public override void SetStartToCurrentValue() { from = value; }

    // Fades go from its alpha to alpha over duration (at once when duration <= 0).
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}

// Tweens the colour of the object's widget; without one it keeps the value.
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    Color mColor = Color.white;

    public Color value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.color : mColor;
        }
        set
        {
            mColor = value;
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public override void SetStartToCurrentValue() { from = value; }
}
