/*
 * Reports client errors and exceptions to the server through the HTTP manager, at most one report
 * per minute. Init subscribes to Unity's log callback and opens sending. Each Error or Exception
 * log then sends the device model, name, platform, message and stack trace, and closes sending for
 * 60 seconds. Apart from Init, only OnUpdate reopens sending, so its owner must call it regularly
 * or no second report is ever sent.
 */
using UnityEngine;
using Net;
using System.Text;

//------------------------------------------------------------------------------
// 客户端异常上报
//------------------------------------------------------------------------------
public class ExceptionReportCtrl
{
    //---------------------------------------------
    private bool m_bCanSend = false;
    private float m_fNextSendTime = 0f;

    //---------------------------------------------
    public ExceptionReportCtrl()
    {
    }


    //---------------------------------------------
    public void Init()
    {
        Application.logMessageReceived += ProcessExceptionReport;
        m_bCanSend = true;
        m_fNextSendTime = 0f;
    }


    //---------------------------------------------
    private void ProcessExceptionReport(string strCondition, string strStackTrace, LogType eType)
    {
        if (eType == LogType.Error || eType == LogType.Exception)
        {
            string strDeviceModel = SystemInfo.deviceModel;
            string strDeviceName = SystemInfo.deviceName;
            string strDevice = SystemInfo.operatingSystem;
            string strPlatform = Application.platform.ToString();
            if (m_bCanSend)
            {
                WindowDebug.OutDebug("ProcessExceptionReport:SendMsg!_" + Time.time);
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg
                (
                    "setting/crash",
                    null,
                    false,
                    UrlParam.GenParams("model", strDeviceModel),
                    UrlParam.GenParams("name", strDeviceName),
                    UrlParam.GenParams("type", strPlatform),
                    UrlParam.GenParams("condition", strCondition),
                    UrlParam.GenParams("trace", WWW.EscapeURL(strStackTrace, Encoding.UTF8))
                );

                m_bCanSend = false;
                // Errors logged during the 60-second wait are dropped, not queued.
                m_fNextSendTime = Time.time + 60f;
            }

        }
    }


    //---------------------------------------------
    public void OnUpdate()
    {
        if (m_bCanSend == false && Time.time > m_fNextSendTime)
        {
            m_bCanSend = true;
            m_fNextSendTime = 0f;
        }
    } 
}
