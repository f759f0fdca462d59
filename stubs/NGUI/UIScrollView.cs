// Replacement for NGUI's UIScrollView (NGUI is not part of this project): sits on a clipped UIPanel and scrolls the
// widgets under it by moving the panel's transform and shifting the panel's clipOffset the opposite way (so the window
// stays put and the content slides). Positions come from the widgets' sizes and transforms; nothing is drawn. Drags
// arrive through UIDragScrollView (or Drag/Press called directly).
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
    }

    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    // Pull the content back inside the window when a drag ends.
    public bool restrictWithinPanel = true;
    public OnDragNotification onDragFinished;

    bool mDragging;

    UIPanel panel { get { return GetComponent<UIPanel>(); } }

    bool canMoveHorizontally { get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; } }

    bool canMoveVertically { get { return movement == Movement.Vertical || movement == Movement.Unrestricted; } }

    // The box around the widgets under the scroll view, in its local space.
    public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

    // Moves the content by relative (in the parent's space) while the window stays where it is.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition = transform.localPosition + relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
    }

    // Places the window along the content: x 0 = left edge, 1 = right edge; y 0 = top, 1 = bottom. Only the axes the
    // movement allows change. updateScrollbars is accepted for the callers; there are no scroll bars here.
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        if (p == null) return;
        DisableSpring();
        Bounds b = bounds;
        Vector4 clip = p.finalClipRegion;
        float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
        float wantX = Mathf.Lerp(b.min.x + hw, b.max.x - hw, x);
        float wantY = Mathf.Lerp(b.max.y - hh, b.min.y + hh, y);
        // Content smaller than the window: its left / top edge goes to the window's.
        if ((b.max.x - b.min.x) < clip.z) wantX = b.min.x + hw;
        if ((b.max.y - b.min.y) < clip.w) wantY = b.max.y - hh;
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally) move.x = clip.x - wantX;
        if (canMoveVertically) move.y = clip.y - wantY;
        if (move.x != 0f || move.y != 0f) MoveRelative(move);
    }

    // Back to the start: the content's top-left corner at the window's.
    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
    }

    // Stops a SpringPanel moving this panel.
    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    // How far the content must move so that the window lies within it (or, when the content is smaller than the
    // window, so that the content's top-left lines up with the window's). Zero when it is in place.
    Vector3 ConstrainOffset()
    {
        UIPanel p = panel;
        if (p == null) return Vector3.zero;
        Bounds b = bounds;
        Vector4 clip = p.finalClipRegion;
        float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
        Vector3 move = Vector3.zero;
        if (canMoveHorizontally)
        {
            float left = clip.x - hw, right = clip.x + hw;
            if ((b.max.x - b.min.x) <= clip.z) move.x = left - b.min.x;
            else if (left < b.min.x) move.x = left - b.min.x;
            else if (right > b.max.x) move.x = right - b.max.x;
        }
        if (canMoveVertically)
        {
            float bottom = clip.y - hh, top = clip.y + hh;
            if ((b.max.y - b.min.y) <= clip.w) move.y = top - b.max.y;
            else if (top > b.max.y) move.y = top - b.max.y;
            else if (bottom < b.min.y) move.y = bottom - b.min.y;
        }
        return move;
    }

    // Brings the content back inside the window: at once, or springing there over the next frames. True when it had to
    // move.
    public bool RestrictWithinBounds(bool instant)
    {
        Vector3 move = ConstrainOffset();
        if (move.magnitude < 0.01f) return false;
        if (instant)
        {
            DisableSpring();
            MoveRelative(move);
        }
        else
        {
            SpringPanel.Begin(gameObject, transform.localPosition + move, 13f);
        }
        return true;
    }

    // A press on the content starts or ends a drag; the end pulls the content back (restrictWithinPanel) and reports
    // onDragFinished.
    public void Press(bool pressed)
    {
        if (!enabled) return;
        if (pressed)
        {
            DisableSpring();
            mDragging = false;
            return;
        }
        bool wasDragging = mDragging;
        mDragging = false;
        if (restrictWithinPanel) RestrictWithinBounds(false);
        if (wasDragging && onDragFinished != null) onDragFinished();
    }

    // The content follows a drag of delta (UI units) along the axes the movement allows.
    public void Drag(Vector2 delta)
    {
        if (!enabled) return;
        mDragging = true;
        Vector3 move = new Vector3(canMoveHorizontally ? delta.x : 0f, canMoveVertically ? delta.y : 0f, 0f);
        if (move.x != 0f || move.y != 0f) MoveRelative(move);
    }
}
