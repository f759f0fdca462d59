// Replacement for NGUI's UIDragScrollView (NGUI is not part of this project): put on a widget inside a scroll view, it
// passes the press and drag events the widget gets (OnPress, OnDrag, delivered by UICamera.Notify) to that scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    // The scroll view to drive; the nearest one above when not set.
    public UIScrollView scrollView;

    UIScrollView Target
    {
        get
        {
            if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
            return scrollView;
        }
    }

    void OnPress(bool pressed)
    {
        UIScrollView sv = Target;
        if (enabled && sv != null) sv.Press(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        UIScrollView sv = Target;
        if (enabled && sv != null) sv.Drag(delta);
    }
}
