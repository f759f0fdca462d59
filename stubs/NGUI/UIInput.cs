// Replacement for NGUI's UIInput (NGUI is not part of this project): an input field keeping its value (cut to
// characterLimit) and showing it on its label. Typing is done through Insert, which passes each character through
// onValidate (a '\0' result drops it) and the limit. No keyboard is read.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    // Most characters the value may hold (0 = no limit).
    public int characterLimit;
    public OnValidate onValidate;

    string mValue = "";

    UILabel mLabel;

    // The label that shows the text; the first label under the input when not set.
    public UILabel label
    {
        get
        {
            if (mLabel == null) mLabel = GetComponentInChildren<UILabel>();
            return mLabel;
        }
        set { mLabel = value; }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            mValue = v;
            UILabel l = label;
            if (l != null) l.text = v;
        }
    }

    // Types the text at the end of the value, character by character.
    public void Insert(string text)
    {
        if (string.IsNullOrEmpty(text)) return;
        string v = mValue;
        foreach (char c in text)
        {
            if (characterLimit > 0 && v.Length >= characterLimit) break;
            char ch = onValidate != null ? onValidate(v, v.Length, c) : c;
            if (ch != '\0') v += ch;
        }
        value = v;
    }
}
