// Replacement for NGUI's UITweener (NGUI is not part of this project): the base of the Tween* components. An enabled
// tween moves its factor from 0 to 1 (or back, when reversed) over duration seconds of the stand-in's time (unscaled
// when ignoreTimeScale), after an initial delay, shaped by animationCurve, and hands the value to its subclass. Style
// Once stops at the end, disables itself and reports: onFinished (with UITweener.current set), then
// callWhenFinished sent to eventReceiver. Loop starts over; PingPong turns around. Disabling pauses it.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    // The tween whose finish callbacks are running.
    public static UITweener current;

    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    // A tag telling tweens on one object apart.
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    // Old-style finish report: the method callWhenFinished is sent to eventReceiver.
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    // Begins a run: the delay starts counting and the value is put at the current factor.
    void BeginRun()
    {
        mStarted = true;
        mDelayLeft = delay;
        Sample(mFactor, false);
    }

    protected virtual void Start()
    {
        if (!mStarted) BeginRun();
    }

    protected virtual void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (!mStarted) BeginRun();
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        float step = duration > 0f ? dt / duration : 1f;
        mFactor += step * mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = Mathf.Clamp01(2f - mFactor);
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = Mathf.Clamp01(-mFactor);
                mDirection = -mDirection;
            }
        }

        if (style == Style.Once && (duration <= 0f || (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finished();
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void Finished()
    {
        UITweener before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
        }
        finally
        {
            current = before;
        }
    }

    // Puts the value at factor (shaped by the curve).
    public void Sample(float factor, bool isFinished)
    {
        float val = animationCurve != null ? animationCurve.Evaluate(Mathf.Clamp01(factor)) : Mathf.Clamp01(factor);
        OnUpdate(val, isFinished);
    }

    // Sets the tweened value for the (curve-shaped) factor.
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    // Plays from where it is toward the end (forward) or the start.
    void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    // Back to the start of the current direction (from when forward), delay included; the value is put there.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    // Makes from the value the tween target has now.
    public virtual void SetStartToCurrentValue() { }

    // The tween of type T on go (added when missing), set to run from its start over duration.
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
