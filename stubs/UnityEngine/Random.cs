// Stand-in for UnityEngine.Random (Unity engine is not part of this project): seedable random numbers backed by System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random sRandom = new System.Random();

        public static void InitState(int seed) { sRandom = new System.Random(seed); }

        // Float range: min and max inclusive.
        public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }

        // Int range: max exclusive (min returned when max <= min).
        public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }

        public static float value { get { return (float)sRandom.NextDouble(); } }
    }
}
