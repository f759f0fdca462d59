using UnityEngine;

/// <summary>
/// The game's log calls; they go to Unity's log.
/// </summary>
public static class Debuger
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
