/*
 * An on-screen log window. Any code can call the static OutDebug to queue a line in a shared
 * buffer. Each Update moves the buffered lines into this instance's list, and OnGUI draws that
 * list as labels in a scroll view with a Clear button. Because the buffer is static, lines queued
 * while no window exists wait there, and with several windows the first to update takes them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowDebug : MonoBehaviour
{
    private Vector2 m_scrollPosition;
    private List<GUIContent> m_listChats = new List<GUIContent>();
    public bool m_bShowInput = true;
    public static List<string> s_listStrBuffer = new List<string>();




    //------------------------------
    void Start()
    {

    }


    //------------------------------
    void Update()
    {
        if (s_listStrBuffer.Count != 0)
        {
            foreach (string strConetn in s_listStrBuffer)
                AddChat(strConetn);

            // Clearing after the loop, not inside it, avoids changing the list while it is being
            // enumerated.
            s_listStrBuffer.Clear();
        }

    }


    //------------------------------
    void OnGUI()
    {
        bool bHaveNewMessage = false;
        if (m_bShowInput)
        {
            GUILayout.BeginArea(new Rect(10, 10, 1000, 300), GUI.skin.box);
            GUILayout.BeginVertical();
            m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition);

            float viewPort = m_scrollPosition.y;
            if (!bHaveNewMessage)
            {
                viewPort = 0;
                foreach (GUIContent content in m_listChats)
                {
                    GUILayout.Label(content);
                    viewPort += (GUI.skin.label.CalcHeight(content, 300f));
                }
            }
            GUILayout.EndScrollView();
            GUILayout.EndVertical();
            GUILayout.EndArea();

            // Clear empties only the displayed list, not the static buffer.
            if (GUI.Button(new Rect(200, 270, 100, 30), "Clear"))
                ClearChat();
        }
    }


    //----------------------------------------
    public static void OutDebug(string strContent)
    {
        s_listStrBuffer.Add(strContent);
    }


    //----------------------------------------
    private void AddChat(string strChat)
    {
        m_listChats.Add(new GUIContent(strChat));
    }


    //----------------------------------------
    private void ClearChat()
    {
        m_listChats.Clear();
    }
}
