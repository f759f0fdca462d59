using UnityEngine;

/// <summary>
/// Ends a spawned effect duation seconds after Init: a pooled one goes back to the pool under
/// its path (ObjectsPoolMgr.ProcessEffectObjectDead), any other is destroyed. The pool reuses
/// the object only after its dead time, the end plus the linger given to Init, so the particles
/// it left can die out first.
/// </summary>
public class DestroyByTimeCtrl : MonoBehaviour
{
    public float duation;

    private bool m_bPool;
    private string m_strPath;
    private float m_fLinger;
    private float m_fStartTime;
    private float m_fDeadTime;

    public void Init(bool bPool, string strPath, float fLinger)
    {
        m_bPool = bPool;
        m_strPath = strPath;
        m_fLinger = fLinger;
        m_fStartTime = Time.time;
        m_fDeadTime = float.MaxValue;
        enabled = true;
    }

    public float GetDeadTime()
    {
        return m_fDeadTime;
    }

    void Update()
    {
        if (Time.time - m_fStartTime < duation)
        {
            return;
        }
        enabled = false;
        m_fDeadTime = Time.time + m_fLinger;
        if (m_bPool)
        {
            ObjectsPoolMgr.me.ProcessEffectObjectDead(gameObject, m_strPath, false);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
