/*
 * Animates a UILabel found under the given object from startNum to endNum over time seconds with a
 * linear iTween. Each intermediate float is rounded to the nearest integer for display.
 */
using UnityEngine;

//--------------------------
//数字的Itween，动画
//--------------------------

public class NumberRolling : MonoBehaviour
{
	UILabel uilable;
	public void ItweenValueTo(GameObject go,int endNum, int startNum  = 0,float time = 2.0f)
	{
		uilable=go.GetComponentInChildren<UILabel>();
		iTween.ValueTo(gameObject, iTween.Hash("from", startNum,
		                                       "to", endNum,
		                                       "time", time,
		                                       "onupdate", "UpdateNumDisplay",
		                                        "easetype", iTween.EaseType.linear));
	}
	void UpdateNumDisplay(float num)
	{
		uilable.text = Mathf.RoundToInt(num).ToString();
	}
}
