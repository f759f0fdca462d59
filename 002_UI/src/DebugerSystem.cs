using UnityEngine;

/// <summary>
/// The debug switch placed beside ShowFps: EnableSystem turns the system log and the debug
/// overlay on in a final package.
/// </summary>
public class DebugerSystem : MonoBehaviour
{
    public bool EnableSystem;
}
