// Replacement for NGUI's UIPanel (NGUI is not part of this project): the container of widgets that keeps depth, alpha
// and its clipping window (mode, region, offset, softness, mask texture). A scroll view moves content by moving the
// panel's transform and shifting clipOffset the other way; every clipOffset change is reported through onClipMove.
// Nothing is clipped or drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    // Called whenever clipOffset changes.
    public OnClippingMoved onClipMove;

    // The render queue of the panel's first batch.
    public int startingRenderQueue = 3000;

    float mAlpha = 1f;
    int mDepth;
    UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    Vector2 mClipOffset = Vector2.zero;
    Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    Vector2 mClipSoftness = new Vector2(4f, 4f);
    Texture2D mClipTexture;
    UIDrawCall mDrawCall;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset.x == value.x && mClipOffset.y == value.y) return;
            mClipOffset = value;
            if (onClipMove != null) onClipMove(this);
        }
    }

    // The clipping window before the offset: centre x, y and size z (width), w (height), in the panel's local space.
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }

    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    public Texture2D clipTexture { get { return mClipTexture; } set { mClipTexture = value; } }

    // The window the panel shows, in its local space: the clip region moved by clipOffset; without clipping, the whole
    // screen in UI units (screen pixels times the UIRoot's pixelSizeAdjustment) around the panel's origin.
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None)
            {
                UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
                float adj = root != null ? root.pixelSizeAdjustment : 1f;
                return new Vector4(mClipOffset.x, mClipOffset.y, Screen.width * adj, Screen.height * adj);
            }
            return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
        }
    }

    // The window's corners in local space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] localCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - r.z * 0.5f, y0 = r.y - r.w * 0.5f, x1 = r.x + r.z * 0.5f, y1 = r.y + r.w * 0.5f;
            return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public float height { get { return finalClipRegion.w; } }

    // The batch the panel's widgets go in.
    public UIDrawCall drawCall
    {
        get
        {
            if (mDrawCall == null || mDrawCall.panel != this) mDrawCall = new UIDrawCall(this);
            return mDrawCall;
        }
    }
}
