/*
 * When a toggle is switched on, finds its object's name among three fixed names and saves that
 * position as platformType and in PlayerPrefs under "prevSelectLoginType"; switching a toggle off
 * changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;
public class ToggleEvent : MonoBehaviour 
{
	public int  platformType;//状态标识 

    string[] gameobjNames = new string[] 
    { 
      "FaceBookDuiGou", "ShiWanDuiGou", "ZhangHaoDuiGou"
    };
    List<string> gameobjList = new List<string>();
    void Start()
    {
        gameobjList.Add("FaceBookDuiGou");
        gameobjList.Add("ShiWanDuiGou");
        gameobjList.Add("ZhangHaoDuiGou");
    }
    public void onClickHandle()
    {
        if(UIToggle.current.value)
        {
            // IndexOf gives -1 for a name not in the list, or for a click before Start has filled
            // it, and that -1 is stored as well.
            platformType = gameobjList.IndexOf(UIToggle.current.gameObject.name);
            PlayerPrefs.SetInt("prevSelectLoginType", platformType);
            Debuger.Log("index = " + gameobjList.IndexOf(UIToggle.current.gameObject.name));
        }
    }
}
