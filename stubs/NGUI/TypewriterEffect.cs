// Replacement for NGUI's TypewriterEffect as the game's copy of NGUI has it (NGUI is not part of this project): on a
// label, types each new text out charsPerSecond characters a second over the stand-in's time and runs onFinished when
// the whole text shows. setStarup switches the typing on (texts the label gets from then on are typed), setStop
// switches it off (the text shows whole), Finish shows the text at once and reports it finished.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mOn;
    bool mTyping;
    string mFullText = "";
    string mShownText;
    float mElapsed;

    UILabel Label { get { return GetComponent<UILabel>(); } }

    public void setStarup()
    {
        mOn = true;
        mShownText = null;
    }

    public void setStop()
    {
        mOn = false;
        if (!mTyping) return;
        mTyping = false;
        Show(mFullText);
    }

    public void Finish()
    {
        if (!mTyping) return;
        mTyping = false;
        Show(mFullText);
        EventDelegate.Execute(onFinished);
    }

    void Show(string text)
    {
        mShownText = text;
        UILabel l = Label;
        if (l != null) l.text = text;
    }

    void Update()
    {
        UILabel l = Label;
        if (!mOn || l == null) return;
        if (l.text != mShownText)
        {
            // A new text: type it from the start.
            mFullText = l.text;
            mElapsed = 0f;
            mTyping = true;
            Show("");
        }
        if (!mTyping) return;
        mElapsed += RealTime.deltaTime;
        int total = NGUIText.VisibleLength(mFullText);
        int n = Mathf.Min(total, (int)(mElapsed * charsPerSecond));
        Show(n >= total ? mFullText : NGUIText.CutVisible(mFullText, n));
        if (n >= total)
        {
            mTyping = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
