// Stand-in for UnityEngine.QualitySettings and UnityEngine.RenderSettings (Unity engine is not part of this project):
// plain holders of the settings the scripts make; nothing is rendered.
using System;

namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }
}
