// Replacement for NGUI's UIToggle (NGUI is not part of this project): an on/off value that runs its onChange list (with
// UIToggle.current set) when it changes. Toggles sharing a non-zero group act as radio buttons: turning one on turns
// the others off. A click (OnClick) flips it; in a group it only turns it on. Before Start, value is startsActive.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> sAll = new List<UIToggle>();

    // The toggle whose onChange list is running.
    public static UIToggle current;

    public int group;
    // The state the toggle starts with.
    public bool startsActive;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set { Set(value); }
    }

    void OnEnable() { if (!sAll.Contains(this)) sAll.Add(this); }

    void OnDisable() { sAll.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = startsActive;
    }

    public void Set(bool state)
    {
        if (!mStarted)
        {
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (UIToggle other in sAll.ToArray())
                if (other != this && other != null && other.group == group && other.value) other.Set(false);
        mIsActive = state;
        UIToggle before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = before;
        }
    }

    public void OnClick()
    {
        if (!enabled) return;
        if (group == 0) Set(!value);
        else Set(true);
    }
}
