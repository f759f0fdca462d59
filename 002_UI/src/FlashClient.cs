/*
 * Temporarily replaces the battle camera's background with a solid colour. After delay, the colour
 * is applied and the scene's battle background is switched through ChangeShowBattleBg. After a
 * further duation, the camera's initial colour is put back and the component removes itself. When
 * several of these sit on one object, IsChangeBKColor decides whether this one restores;
 * ChangeColorTrigger only pairs a start time with a colour.
 */
using UnityEngine;
using BattleClient;
public class ChangeColor : MonoBehaviour
{
    ///延时;
    public float delay;

    ///间隔时间
    public float duation;

    // 设置背景颜色
    public Color color;

    private Color oldColor;
    /// <summary>
    /// 开始时间
    /// </summary>
    public float startTime;
    /// <summary>
    ///结束时间
    /// </summary>
    public float endTime;

    public bool first;

    void Start () 
    {
        startTime = Time.time + delay;
        endTime = startTime + duation;
        first = true;
    }
	
    private void Update()
    {
        if (first && Time.time > startTime)
        {
            Camera childCamera = BattleClientScene.GetInstance().GetBattleCamera();
            childCamera.clearFlags = CameraClearFlags.Color;
            
            // The colour restored later is the scene's initial background colour, not whatever the
            // camera showed just before this flash.
            oldColor = BattleClientScene.GetInstance().GetCameraInitBKColor();
            childCamera.backgroundColor = color;
            first = false;
            BattleClientScene.GetInstance().ChangeShowBattleBg();
        }
        // If delay and duation both elapse within one frame, the colour is applied and restored in
        // that same Update.
        if (Time.time > endTime)
        {
            if (IsChangeBKColor())
            {
                Camera childCamera = BattleClientScene.GetInstance().GetBattleCamera();
                childCamera.clearFlags = CameraClearFlags.Color;
                childCamera.backgroundColor = oldColor;
                BattleClientScene.GetInstance().ChangeShowBattleBg();
            }
            first = false;
            Destroy(this);
        }
    }

    public bool IsChangeBKColor()
    {
        bool bRet = false;
        // Returns false when any other ChangeColor on this object has first set to false. That
        // holds once the other has applied its colour, and also before its own Start runs, since
        // the field defaults to false; only in that case is the restore skipped.
        ChangeColor[] cColors = gameObject.GetComponents<ChangeColor>();
        if(cColors.Length <= 1)
        {
            bRet = true;
        }else
        {
            bRet = true;
            for(int i = 0;i<cColors.Length;i++)
            {
                ChangeColor changeColor = cColors[i];
                if(changeColor != this)
                {
                    if(changeColor.first == false)
                    {
                        bRet = false;
                        break;
                    }
                }
            }
        }
        return bRet;
    }
}

public class ChangeColorTrigger
{
    //开始触发的时间点
    public float m_fStartTime;
    //开始的颜色
    public Color m_StartColor;

    public ChangeColorTrigger(float fStartTime,Color colorStart)
    {
        m_fStartTime = fStartTime;
        m_StartColor = colorStart;
    }

    public override string ToString()
    {
        string strRet = string.Empty;
        strRet = strRet + "m_fStartTime(" + m_fStartTime + ")," + m_StartColor.ToString()
            ;
        return strRet;
    }
}
