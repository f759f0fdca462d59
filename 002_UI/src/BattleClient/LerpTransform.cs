using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// Carries an object from one anchor to another in a given time after a delay (the team's
    /// station set walking in and out). The anchors are followed while they move; at the end the
    /// object stays on the target anchor until this component is removed, or removes itself when
    /// bDestroyOnEnd is set. A new Begin on the object replaces the one under way.
    /// </summary>
    public class LerpTransform : MonoBehaviour
    {
        private Transform m_trsFrom;
        private Transform m_trsTo;
        private float m_fDuration;
        private float m_fDelay;
        private bool m_bDestroyOnEnd;
        private float m_fElapse;

        public static LerpTransform Begin(GameObject obj, Transform from, Transform to, float duration, float delay = 0f, bool bDestroyOnEnd = false)
        {
            LerpTransform lerp = obj.GetComponent<LerpTransform>();
            if (lerp == null)
            {
                lerp = obj.AddComponent<LerpTransform>();
            }
            lerp.m_trsFrom = from;
            lerp.m_trsTo = to;
            lerp.m_fDuration = duration;
            lerp.m_fDelay = delay;
            lerp.m_bDestroyOnEnd = bDestroyOnEnd;
            lerp.m_fElapse = 0f;
            obj.transform.position = from.position;
            return lerp;
        }

        void Update()
        {
            m_fElapse += Time.deltaTime;
            if (m_fElapse < m_fDelay)
            {
                return;
            }
            float t = m_fDuration > 0f ? Mathf.Clamp01((m_fElapse - m_fDelay) / m_fDuration) : 1f;
            transform.position = Vector3.Lerp(m_trsFrom.position, m_trsTo.position, t);
            if (t >= 1f && m_bDestroyOnEnd)
            {
                Destroy(this);
            }
        }
    }
}
