// Replacement for NGUI's UIWidget (NGUI is not part of this project): the base of labels, sprites and textures, keeping
// colour, alpha, size, depth and pivot; it gives its corners from those values. Nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    protected Color mColor = Color.white;
    protected Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    protected int mDepth;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width { get { return mWidth; } set { mWidth = Math.Max(2, value); OnSizeChanged(); } }

    public int height { get { return mHeight; } set { mHeight = Math.Max(2, value); OnSizeChanged(); } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    // Where the transform's origin sits in the widget: (0,0) bottom-left to (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            float x = mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft ? 0f
                : mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight ? 1f : 0.5f;
            float y = mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight ? 1f
                : mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight ? 0f : 0.5f;
            return new Vector2(x, y);
        }
    }

    // The corners in the widget's local space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    // The panel the widget belongs to (its nearest UIPanel parent).
    public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(transform); } }

    // The batch the widget is drawn in: its panel's (null without a panel).
    public UIDrawCall drawCall
    {
        get
        {
            UIPanel p = panel;
            return p != null ? p.drawCall : null;
        }
    }

    // Called when width or height is set.
    protected virtual void OnSizeChanged() { }

    // Puts the widget on whole units; sprites and textures also take their image's own size.
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }
}
