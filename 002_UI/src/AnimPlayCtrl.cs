using UnityEngine;

/// <summary>
/// Plays a model's StartAnim once, then keeps LoopAnim playing.
/// </summary>
public class AnimPlayCtrl : MonoBehaviour
{
    public string StartAnim;
    public string LoopAnim;

    private Animation m_Animation;

    /// <summary>
    /// Starts StartAnim; call after the two names are set.
    /// </summary>
    public void Init()
    {
        m_Animation = GetComponentInChildren<Animation>();
        if (m_Animation != null)
        {
            m_Animation.Play(StartAnim);
        }
    }

    void Update()
    {
        if (m_Animation != null && !m_Animation.isPlaying)
        {
            m_Animation.Play(LoopAnim);
        }
    }
}
