/*
 * Measures frame rate over fixed real-time intervals and sets a global render-efficiency level
 * from it. It also draws a one-row debug strip with the package type, log state, FPS, host address
 * and server time. The strip is hidden in final packages unless the DebugerSystem on the same
 * object has EnableSystem set. Optional battle-cheat text is drawn below the strip. mStyle
 * recolours the shared m_GuiStyle before each label, so later users of the style get the last
 * colour set.
 */
using UnityEngine;
using System;
using Client.Data;

public class ShowFps : MonoBehaviour
{
	public float updateInterval = 0.5f;
	private double lastInterval;
	private int frames = 0;
	private float currFPS;
	private GUIStyle m_GuiStyle = new GUIStyle();
	public Color m_FontColor = new Color(255, 255, 255, 255);
	public Color m_FontColor1 = new Color(128, 128, 0, 255);
	public string OutNetPath = "http://192.168.1.220:80/api/";
	private DebugerSystem deSystem;

	void Start()
	{
		// Real time is used so the measurement ignores Time.timeScale.
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;

		m_GuiStyle.normal.textColor = m_FontColor;
		deSystem = GetComponent<DebugerSystem>();
	}

	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// For example, 30 frames counted over 0.6 s gives 50 FPS, which selects High; below 20
			// is Low, and 20 to under 40 is Middle.
			currFPS = (float)(frames / (timeNow - lastInterval));
			frames = 0;
			lastInterval = timeNow;

            if (currFPS < 20)
            {
                ParameterDef.s_eRenderEfficient = ERenderEfficient.Low;
            }
            else if (currFPS < 40)
            {
                ParameterDef.s_eRenderEfficient = ERenderEfficient.Middle;
            }
            else
            {
                ParameterDef.s_eRenderEfficient = ERenderEfficient.High;
            }
		}

		if( Input.GetKey(KeyCode.Escape) )
            {
		}

		return;
	}

	string boolstr(bool b)
	{
		if (b)
			return "已开启";
		else
			return "未开启";
	}

    string boolstr1(bool b)
    {
        if (b)
            return "是，参数异常";
        else
            return "否，测试包";
    }

    string boolstr2(bool b)
    {
        if (b)
            return "地址正确";
        else
            return "地址错误";
    }



	GUIStyle mStyle(bool b)
	{
		if (b)
			m_GuiStyle.normal.textColor = m_FontColor1;
		else
			m_GuiStyle.normal.textColor = m_FontColor;
		return m_GuiStyle;
	}

	void OnGUI()
	{
		if (Game.Ins.IsFinalPackage && !deSystem.EnableSystem)
		{
			return;
		}
		GUILayout.BeginHorizontal();
        GUILayout.Label("是否为最终外网包:" + boolstr1(Game.Ins.IsFinalPackage), mStyle(!Game.Ins.IsFinalPackage));
		bool dlb = false;
		// Log shows as on only when the component is enabled and EnableSystem is set, but the
		// label colour depends on EnableSystem alone.
		if (deSystem.enabled && deSystem.EnableSystem)
			dlb = true;
		GUILayout.Label("     系统Log:" + boolstr(dlb), mStyle(!deSystem.EnableSystem));
		GUILayout.Label("     FPS:" + currFPS.ToString("f2"), mStyle(true));
        GUILayout.Label("     当前包地址:" + GameData.Ins.hostURL, mStyle(true));

        DateTime t = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
        // Formatting to minutes and parsing back drops the seconds before the parts are shown.
        DateTime time = DateTime.Parse(t.ToString("yyyy-MM-dd HH:mm"));
        GUILayout.Label("     Server time:" + time.Year + "-" + time.Month + "-" + time.Day + " " + time.Hour + ":" + time.Minute, mStyle(true));
        GUILayout.EndHorizontal(); 

		ShowBattleCheat();
	}

    void ShowBattleCheat()
    {
        if (ParameterDef.s_bIsBattleCheat)
        {
            GUI.Label(new Rect(50, 200, 500, 800), ParameterDef.s_strBattleCheatContent, m_GuiStyle);
        }
    }

	void ShowTargetFrameRate()
	{
		int currFrame = Application.targetFrameRate;
		GUI.Label(new Rect(50, 200, 150, 50), "Frame:" + currFrame, m_GuiStyle);
		// Each press moves the target by 5; the value is capped at 90 going up and at 10 going
		// down.
		if (GUI.Button(new Rect(50, 250, 50, 50), "+"))
		{
			currFrame += 5;
			if (currFrame > 90)
				currFrame = 90;
			Application.targetFrameRate = currFrame;
		}

		if (GUI.Button(new Rect(150, 250, 50, 50), "-"))
		{
			currFrame -= 5;
			if (currFrame < 10)
				currFrame = 10;
			Application.targetFrameRate = currFrame;
		}
	}
}
