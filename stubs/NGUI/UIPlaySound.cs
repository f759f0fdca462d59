// Replacement for NGUI's UIPlaySound (NGUI is not part of this project): plays its clip through an AudioSource on its
// object, when clicked or when Play is called. (The stand-in's audio makes no sound.)
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;
    public float pitch = 1f;

    public void Play()
    {
        if (audioClip == null) return;
        AudioSource src = GetComponent<AudioSource>();
        if (src == null) src = gameObject.AddComponent<AudioSource>();
        src.clip = audioClip;
        src.volume = volume;
        src.pitch = pitch;
        src.Play();
    }

    void OnClick()
    {
        if (enabled) Play();
    }
}
