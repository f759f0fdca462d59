/*
 * Switches a button between two looks by turning one sprite object on and the other off.
 */
using UnityEngine;

public class UIEquipButton : MonoBehaviour
{
	public GameObject NormalSprite;
	public GameObject OnClickSprite;

	public UIEquipButton()
	{}

	public void NormalBtn()
	{
        NormalSprite.SetActive(true);
        OnClickSprite.SetActive(false);
	}

	public void ClickBtn()
	{
        NormalSprite.SetActive(false);
        OnClickSprite.SetActive(true);
	}

}
