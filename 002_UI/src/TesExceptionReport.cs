/*
 * A test component that, once started, writes the type, message, stack trace and device identifier
 * of each Error or Exception log to the WindowDebug buffer. Its Test button does nothing.
 */
using UnityEngine;

public class TesExceptionReport : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        Application.logMessageReceived += ProcessExceptionReport;

    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 500, 100, 30), "Test"))
        {
        }
    }


    //---------------------------------------------
    private void ProcessExceptionReport(string strCondition, string strStackTrace, LogType eType)
    {
        if (eType == LogType.Error || eType == LogType.Exception)
        {
            // The identifier is read again for each log and is only written to the debug window.
            string strIdentifier = SystemInfo.deviceUniqueIdentifier;
            WindowDebug.OutDebug("eType(" + eType + ")");
            WindowDebug.OutDebug("strCondition(" + strCondition + ")");
            WindowDebug.OutDebug("strStackTrace(" + strStackTrace + ")");
            WindowDebug.OutDebug("strIdentifier(" + strIdentifier + ")");
        }
    }
}
