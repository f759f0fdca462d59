/*
 * Holds a lazily created debug message box for battles. The first GetInstance loads the prefab,
 * attaches it under the UI root panel with zero position and unit scale, and keeps its component;
 * later calls reuse that component. SetMsg writes text and shows the box, and ShowMsg toggles it.
 */
using UnityEngine;
using System;

public class UIBattleDebugMsg : MonoBehaviour
{
    public GameObject gbMessage;
    public UILabel lbMsg;

    private static UIBattleDebugMsg instance;
    public static UIBattleDebugMsg GetInstance()
    {
        // Unity's null check also counts a destroyed object, so the box is rebuilt after
        // destruction.
        if (instance == null)
        {
            UnityEngine.Object obj = (GameObject)UnityEngine.Resources.Load("UIPrefab/UIBattleDebug");
            if (obj == null)
            {
                Debuger.LogError("Battle Debug Msg Prefab is null.");
            }
            GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
            go.transform.parent = UIUtility.GetInstance().rootPanel.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            instance = go.GetComponent<UIBattleDebugMsg>();
        }
        return instance;
    }

    public void SetMsg(string msg)
    {
        // Setting a message always makes the box visible.
        if (!gbMessage.activeSelf)
        {
            gbMessage.SetActive(true);
        }

        lbMsg.text = msg;
    }

    public void ShowMsg(bool isShow)
    {
        gbMessage.SetActive(isShow);
    }
}
