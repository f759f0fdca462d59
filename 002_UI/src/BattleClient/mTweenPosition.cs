using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// Moves an object in world space from one point to another in a given time, on the battle's
    /// clock (it follows the speed-up and stops in a pause), then calls back and removes itself.
    /// A new move on the same object replaces the one under way.
    /// </summary>
    public class mTweenPosition : MonoBehaviour
    {
        public delegate void OnFinished();

        protected Vector3 from;
        protected Vector3 to;
        protected float duration;
        private float m_fElapse;
        private OnFinished m_onFinished;

        public static mTweenPosition TweenPosition(GameObject obj, float duration, Vector3 from, Vector3 to, OnFinished onFinished = null)
        {
            return Begin<mTweenPosition>(obj, duration, from, to, onFinished);
        }

        protected static T Begin<T>(GameObject obj, float duration, Vector3 from, Vector3 to, OnFinished onFinished) where T : mTweenPosition
        {
            mTweenPosition old = obj.GetComponent<mTweenPosition>();
            if (old != null)
            {
                DestroyImmediate(old);
            }
            T tween = obj.AddComponent<T>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.m_onFinished = onFinished;
            obj.transform.position = from;
            return tween;
        }

        /// <summary>
        /// The point at the part t (0 to 1) of the way.
        /// </summary>
        protected virtual Vector3 Sample(float t)
        {
            return Vector3.Lerp(from, to, t);
        }

        void Update()
        {
            m_fElapse += Time.deltaTime;
            float t = duration > 0f ? Mathf.Clamp01(m_fElapse / duration) : 1f;
            transform.position = Sample(t);
            if (t >= 1f)
            {
                Destroy(this);
                if (m_onFinished != null)
                {
                    m_onFinished();
                }
            }
        }
    }

    /// <summary>
    /// The same move along an arc whose top is a quarter of the distance above the straight line
    /// (a lobbed bullet).
    /// </summary>
    public class TweenPosAsParabola : mTweenPosition
    {
        public static TweenPosAsParabola Begin(GameObject obj, float duration, Vector3 from, Vector3 to)
        {
            return Begin<TweenPosAsParabola>(obj, duration, from, to, null);
        }

        protected override Vector3 Sample(float t)
        {
            float height = Vector3.Distance(from, to) * 0.25f;
            return Vector3.Lerp(from, to, t) + Vector3.up * (height * 4f * t * (1f - t));
        }
    }
}
