// Stand-in for UnityEngine.Bounds (Unity engine is not part of this project): an axis-aligned box value.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 mCenter;
        Vector3 mExtents;

        public Bounds(Vector3 center, Vector3 size) { mCenter = center; mExtents = size * 0.5f; }

        internal Vector3 center { get { return mCenter; } set { mCenter = value; } }
        internal Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
        public Vector3 min { get { return mCenter - mExtents; } }
        public Vector3 max { get { return mCenter + mExtents; } }
    }
}
