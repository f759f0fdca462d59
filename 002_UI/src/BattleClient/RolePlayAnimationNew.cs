using UnityEngine;

namespace BattleClient
{
    /// <summary>
    /// One timed animation a role is told to play (ClientRole.AddPlayAnim): it starts fDelay
    /// seconds after it is queued and holds the role's animation for fDuation seconds, looping
    /// the clip; a duration of 0 plays the clip once for its own length. While it holds, the
    /// role's idle and debuff clips do not take over (UpdateRoleAnimation).
    /// </summary>
    public class RolePlayAnimationNew
    {
        private ClientRole m_role;
        private string m_strAnim;
        private float m_fDuation;
        private float m_fStartTime;
        private float m_fEndTime;
        private bool m_bStarted = false;

        public RolePlayAnimationNew(ClientRole role, string strAnim, float fDuation, float fDelay)
        {
            m_role = role;
            m_strAnim = strAnim;
            m_fDuation = fDuation;
            m_fStartTime = Time.time + fDelay;
        }

        public void OnUpdate()
        {
            if (IsEnd() || Time.time < m_fStartTime)
            {
                return;
            }
            if (!m_bStarted)
            {
                m_bStarted = true;
                if (m_fDuation > 0f)
                {
                    m_fEndTime = m_fStartTime + m_fDuation;
                }
                else
                {
                    m_fEndTime = m_fStartTime + m_role.updateRoleAnim.GetAnimLength(m_strAnim);
                    m_role.updateRoleAnim.PlayOnceAnim(m_strAnim);
                    return;
                }
            }
            if (m_fDuation > 0f && !IsEnd())
            {
                m_role.updateRoleAnim.PlayLoopAnim(m_strAnim);
            }
        }

        /// <summary>
        /// True from its start to its end.
        /// </summary>
        public bool IsControlling()
        {
            return m_bStarted && !IsEnd();
        }

        public bool IsEnd()
        {
            return m_bStarted && Time.time >= m_fEndTime;
        }
    }
}
