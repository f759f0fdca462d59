// Replacement for NGUI's UILabel (NGUI is not part of this project): keeps its text, font, colours and size values;
// nothing is drawn. A label that resizes to its text (ResizeFreely, ResizeHeight) takes the plain size estimate of
// NGUIText (character count times font size, see there), not a measured one.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    string mText = "";
    int mFontSize = 16;
    Font mTrueTypeFont;
    Overflow mOverflow = Overflow.ShrinkContent;
    NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    bool mMultiline = true;

    public Color effectColor = Color.black;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            FitToText();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = Math.Max(0, value);
            FitToText();
        }
    }

    public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            FitToText();
        }
    }

    public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }

    public bool multiLine
    {
        get { return mMultiline; }
        set
        {
            mMultiline = value;
            FitToText();
        }
    }

    protected override void OnSizeChanged()
    {
        if (mOverflow == Overflow.ResizeHeight) FitToText();
    }

    // ResizeFreely: the label takes the text's size; ResizeHeight: the text wraps at the width and the label takes its
    // height. Other overflow modes keep the size they were given.
    void FitToText()
    {
        if (mOverflow == Overflow.ResizeFreely)
        {
            Vector2 size = NGUIText.EstimateSize(mText, mFontSize, 0f, false);
            mWidth = Math.Max(2, Mathf.CeilToInt(size.x));
            mHeight = Math.Max(2, Mathf.CeilToInt(size.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            Vector2 size = NGUIText.EstimateSize(mText, mFontSize, mWidth, mMultiline);
            mHeight = Math.Max(2, Mathf.CeilToInt(size.y));
        }
    }
}
