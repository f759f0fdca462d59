// Replacement for NGUI's UIButtonColor and UIButton (NGUI is not part of this project). UIButtonColor keeps the colour
// its target widget has when idle. UIButton keeps its onClick list, runs it when clicked (UICamera.Notify(go, "OnClick",
// null), go.SendMessage("OnClick") or OnClick()) while enabled, and puts its normalSprite on its sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    // The object whose widget the button colours and whose sprite it swaps; its own object when not set.
    public GameObject tweenTarget;

    bool mHasDefault;
    Color mDefaultColor = Color.white;

    protected GameObject Target { get { return tweenTarget != null ? tweenTarget : gameObject; } }

    // The idle colour: the target widget's colour when first asked, unless set.
    public Color defaultColor
    {
        get
        {
            if (!mHasDefault)
            {
                UIWidget w = Target.GetComponent<UIWidget>();
                mDefaultColor = w != null ? w.color : Color.white;
                mHasDefault = true;
            }
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mHasDefault = true;
        }
    }
}

public class UIButton : UIButtonColor
{
    // The button being clicked while its onClick list runs.
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;

    // The sprite name shown when idle; setting it puts it on the target's sprite.
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sp = Target.GetComponent<UISprite>();
                if (sp != null) return sp.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sp = Target.GetComponent<UISprite>();
            if (sp != null) sp.spriteName = value;
        }
    }

    // A button takes clicks while it is enabled and its collider (if any) is on; setting it switches the collider, or
    // the button itself when there is no collider.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
        }
    }

    public void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}
