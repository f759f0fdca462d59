using UnityEngine;

/// <summary>
/// The iOS native bridge the main object carries beside Game (Game.m_iosInterface); the scripts
/// call nothing on it.
/// </summary>
public class IosInterface : MonoBehaviour
{
}
