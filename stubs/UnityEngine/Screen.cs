// Stand-in for UnityEngine.Screen and UnityEngine.ScreenOrientation (Unity engine is not part of this project): there
// is no display here; the screen is a fixed 1280x720 landscape surface and the settings the scripts make are kept.
using System;

namespace UnityEngine
{
    public enum ScreenOrientation
    {
        AutoRotation = 5
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }
}
