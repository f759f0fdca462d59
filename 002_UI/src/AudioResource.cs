/*
 * Returns the bundle's first asset as an AudioClip, or null if it is not a clip.
 */
using UnityEngine;

/// <summary>
/// Audio资源
/// </summary>
public class AudioResource : AssemblyResource
{
    public AudioResource()
    {
        
    }

    public AudioClip GetClip()
    {
        AudioClip aAudioClip = mainData as AudioClip;
        return aAudioClip;
    }
}
