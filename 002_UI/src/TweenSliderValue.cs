using UnityEngine;

/// <summary>
/// Runs a slider's value to a target in a given time (an hp bar draining), then stops; a new
/// target starts from the value shown.
/// </summary>
public class TweenSliderValue : MonoBehaviour
{
    private UISlider m_slider;
    private float m_fFrom;
    private float m_fTo;
    private float m_fDuration;
    private float m_fElapse;

    public static TweenSliderValue TweenToTargetValue(GameObject go, float targetValue, float duration)
    {
        TweenSliderValue tween = go.GetComponent<TweenSliderValue>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenSliderValue>();
        }
        tween.m_slider = go.GetComponent<UISlider>();
        tween.m_fFrom = tween.m_slider.value;
        tween.m_fTo = targetValue;
        tween.m_fDuration = duration;
        tween.m_fElapse = 0f;
        tween.enabled = true;
        return tween;
    }

    /// <summary>
    /// Stops the run where it is.
    /// </summary>
    public void DisableTween()
    {
        enabled = false;
    }

    void Update()
    {
        m_fElapse += Time.deltaTime;
        float t = m_fDuration > 0f ? Mathf.Clamp01(m_fElapse / m_fDuration) : 1f;
        m_slider.value = Mathf.Lerp(m_fFrom, m_fTo, t);
        if (t >= 1f)
        {
            enabled = false;
        }
    }
}
