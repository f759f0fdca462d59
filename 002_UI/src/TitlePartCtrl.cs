/*
 * Counts caller-fed time and flags the part ended once that time reaches the lifetime Init copies
 * from fLifeTime.
 */
using UnityEngine;

public class TitlePartCtrl : MonoBehaviour {

    public float fLifeTime;
    private bool m_bEnd = false;                //是否已经结束
    public float m_fElapseTime = 0;  //用时（仅用来检测时间）
    private float m_fLifeTime;       //生命（仅用来检测时间）

    public void OnUpdate(float fDeltaTime)
    {
        m_fElapseTime += fDeltaTime;
        if (m_fElapseTime >= m_fLifeTime)
        {
            m_bEnd = true;
        }
    }

    public void Init()
    {
        m_bEnd = false;
        m_fElapseTime = 0f;
        // Skip Init and this copy stays 0, so the first OnUpdate ends the part at once.
        m_fLifeTime = fLifeTime;
    }

    public bool IsEnd()
    {
        return m_bEnd;
    }

    public void ForceEnd()
    {
        m_bEnd = true;
    }
}
