// Replacement for NGUI's UIDragDropItem (NGUI is not part of this project): the base of items that can be dragged and
// dropped, with the virtual steps subclasses override. Events come as messages (UICamera.Notify): OnPress(bool) records
// the touch (UICamera.currentTouch) and time; OnDragStart checks the restriction and starts the drag (on a clone placed
// beside the item when cloneOnDrag, which takes over the touch); OnDrag(delta) moves the dragged item; OnDragEnd drops
// it on UICamera.hoveredObject. The base release puts a moved item back where the drag began (and has its grid lay
// out again) and destroys a clone.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction
    {
        None,
        Horizontal,
        Vertical,
        PressAndHold,
    }

    // Which drags may start: any, mostly sideways, mostly up/down, or only after holding pressAndHoldDelay seconds.
    public Restriction restriction = Restriction.None;
    // Drag a copy and leave the item in place.
    public bool cloneOnDrag;
    public float pressAndHoldDelay = 1f;

    protected Transform mTrans;
    protected Transform mParent;
    protected UICamera.MouseOrTouch mTouch;
    protected bool mPressed;
    protected bool mDragging;
    protected float mPressTime;
    Vector3 mStartPosition;

    protected virtual void Start()
    {
        mTrans = transform;
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mPressed = true;
            mPressTime = RealTime.time;
            mTouch = UICamera.currentTouch;
        }
        else
        {
            mPressed = false;
        }
    }

    // A tap on the item (no drag): nothing in the base.
    protected virtual void OnClick() { }

    protected virtual void OnDragStart()
    {
        if (!enabled || mTouch != UICamera.currentTouch) return;
        if (restriction != Restriction.None && mTouch != null)
        {
            Vector2 d = mTouch.totalDelta;
            if (restriction == Restriction.Horizontal && Mathf.Abs(d.x) < Mathf.Abs(d.y)) return;
            if (restriction == Restriction.Vertical && Mathf.Abs(d.x) > Mathf.Abs(d.y)) return;
            if (restriction == Restriction.PressAndHold && mPressTime + pressAndHoldDelay > RealTime.time) return;
        }
        if (cloneOnDrag)
        {
            GameObject clone = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : null, gameObject);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
            if (mTouch != null) mTouch.dragged = clone;
            item.mTouch = mTouch;
            item.mPressed = true;
            item.mDragging = true;
            item.Start();
            item.OnDragDropStart();
            mTouch = null;
            mPressed = false;
        }
        else
        {
            OnDragDropStart();
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!mDragging || !enabled || mTouch != UICamera.currentTouch) return;
        OnDragDropMove(delta);
    }

    protected virtual void OnDragEnd()
    {
        if (!mDragging || !enabled || mTouch != UICamera.currentTouch) return;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    // The drag begins: the item remembers where it was.
    protected virtual void OnDragDropStart()
    {
        if (mTrans == null) mTrans = transform;
        mDragging = true;
        mParent = mTrans.parent;
        mStartPosition = mTrans.localPosition;
    }

    // The item follows the drag.
    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition = mTrans.localPosition + new Vector3(delta.x, delta.y, 0f);
    }

    // The item is let go over surface (null for none).
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        mDragging = false;
        mPressed = false;
        mTouch = null;
        if (cloneOnDrag)
        {
            NGUITools.Destroy(gameObject);
            return;
        }
        if (mTrans == null) mTrans = transform;
        if (mParent != null && mTrans.parent != mParent) mTrans.SetParent(mParent, false);
        mTrans.localPosition = mStartPosition;
        UIGrid grid = NGUITools.FindInParents<UIGrid>(mTrans.parent);
        if (grid != null) grid.repositionNow = true;
    }
}
