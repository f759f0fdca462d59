// Stand-in for UnityEngine.Rect (Unity engine is not part of this project): a 2D rectangle value.
using System;

namespace UnityEngine
{
    public struct Rect
    {
        float mX, mY, mW, mH;

        public Rect(float x, float y, float width, float height) { mX = x; mY = y; mW = width; mH = height; }

        internal float x { get { return mX; } set { mX = value; } }
        internal float y { get { return mY; } set { mY = value; } }
        public float width { get { return mW; } set { mW = value; } }
        public float height { get { return mH; } set { mH = value; } }
        /// <summary>
        /// With a negative width or height this gives the lesser coordinate, unlike Unity, where
        /// min is always (x, y).
        /// </summary>
        public Vector2 min { get { return new Vector2(Math.Min(mX, mX + mW), Math.Min(mY, mY + mH)); } }
        public Vector2 max { get { return new Vector2(Math.Max(mX, mX + mW), Math.Max(mY, mY + mH)); } }

        public bool Contains(Vector2 point)
        {
            return point.x >= mX && point.x < mX + mW && point.y >= mY && point.y < mY + mH;
        }

        public bool Contains(Vector3 point) { return Contains(new Vector2(point.x, point.y)); }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", mX, mY, mW, mH);
        }
    }
}
