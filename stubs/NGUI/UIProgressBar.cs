// Replacement for NGUI's UIProgressBar and UISlider (NGUI is not part of this project): a value from 0 to 1 (values
// outside are clamped); the slider is a progress bar the user can drag. Nothing is drawn.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}
