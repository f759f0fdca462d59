// Replacement for NGUI's UIEventListener (NGUI is not part of this project): a component holding the delegates that an
// object's UI events call. UICamera.Notify(go, "OnClick", null) or go.SendMessage("OnClick") runs onClick(go);
// UICamera.Notify(go, "OnPress", true/false) runs onPress(go, pressed).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    // The object's listener, added when it has none.
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    public void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public void OnPress(bool isPressed)
    {
        if (onPress != null) onPress(gameObject, isPressed);
    }
}
