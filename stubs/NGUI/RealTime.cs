// Replacement for NGUI's RealTime (NGUI is not part of this project): time that ignores Time.timeScale, read from the
// engine stand-in's clock (advanced by StandIn.RunFrame).
using UnityEngine;

public static class RealTime
{
    public static float time { get { return Time.realtimeSinceStartup; } }

    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
