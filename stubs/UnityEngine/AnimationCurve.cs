// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe (Unity engine is not part of this project):
// a curve through keyframes, evaluated with Hermite interpolation over the key tangents.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        float mTime, mValue, mIn, mOut;

        public Keyframe(float time, float value) { mTime = time; mValue = value; mIn = 0f; mOut = 0f; }

        internal float time { get { return mTime; } }
        internal float value { get { return mValue; } }
        internal float inTangent { get { return mIn; } set { mIn = value; } }
        internal float outTangent { get { return mOut; } set { mOut = value; } }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] mKeys;

        /// <summary>
        /// Unlike Unity, whose curve keeps the tangents its keys carry (zero for keys built from
        /// time and value, so each key is flat), this stub replaces every key's tangents with the
        /// slope between its neighbours.
        /// </summary>
        public AnimationCurve(params Keyframe[] keys)
        {
            mKeys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0];
            Array.Sort(mKeys, delegate (Keyframe a, Keyframe b) { return a.time.CompareTo(b.time); });
            // Keys made from time and value get smooth tangents.
            for (int i = 0; i < mKeys.Length; i++)
            {
                Keyframe prev = mKeys[Math.Max(0, i - 1)], next = mKeys[Math.Min(mKeys.Length - 1, i + 1)];
                float dt = next.time - prev.time;
                float slope = dt > 0f ? (next.value - prev.value) / dt : 0f;
                mKeys[i].inTangent = slope;
                mKeys[i].outTangent = slope;
            }
        }

        public float Evaluate(float time)
        {
            if (mKeys.Length == 0) return 0f;
            if (time <= mKeys[0].time) return mKeys[0].value;
            if (time >= mKeys[mKeys.Length - 1].time) return mKeys[mKeys.Length - 1].value;
            int i = 0;
            while (time > mKeys[i + 1].time) i++;
            Keyframe a = mKeys[i], b = mKeys[i + 1];
            float dt = b.time - a.time;
            float t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }
}
