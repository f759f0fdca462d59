// Stand-in for UnityEngine.Time (Unity engine is not part of this project): frame time, advanced by StandIn.RunFrame.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float sTimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return sTimeScale; }
            set { sTimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Real time here is only the sum of the frame steps, unlike Unity, which reads the
            // wall clock.
            realtimeSinceStartup += dt;
            deltaTime = dt * sTimeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0f; deltaTime = 0f; unscaledTime = 0f; unscaledDeltaTime = 0f; realtimeSinceStartup = 0f;
            frameCount = 0; sTimeScale = 1f;
        }
    }
}
