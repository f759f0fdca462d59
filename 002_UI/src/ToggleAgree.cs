/*
 * Mirrors the clicked toggle's on/off value into the public IsAgree flag.
 */
using UnityEngine;

public class ToggleAgree : MonoBehaviour 
{
	public bool IsAgree;//是否同意协议
	void Start () 
	{
	
	}
	public void onClickHandle()
	{
		IsAgree = UIToggle.current.value;
	}
}
