using UnityEngine;

/// <summary>
/// Brings a main-city hero back to its idle loop whenever its animation stops, e.g. when the
/// action a tap started (MainRoleData) has ended.
/// </summary>
public class GotoPlay : MonoBehaviour
{
    void Update()
    {
        Animation anim = GetComponent<Animation>();
        if (anim != null && !anim.isPlaying && anim["idle"] != null)
        {
            anim.Play("idle");
        }
    }
}
