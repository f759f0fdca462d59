/*
 * Does the same count-up as NumberRolling but with a fixed 1.2 second duration and a plus sign in
 * front. For example, an update value of 41.6 displays "+42".
 */
using UnityEngine;

//--------------------------
//数字的Itween，动画
//--------------------------

public class NumberRollingExp : MonoBehaviour
{
    UILabel uilable;
    public void ItweenValueTo(GameObject go, int endNum, int startNum = 0)
    {
        uilable = go.GetComponentInChildren<UILabel>();
        iTween.ValueTo(gameObject, iTween.Hash("from", startNum,
                                            "to", endNum,
                                            "time", 1.2,
                                            "onupdate", "UpdateNumDisplay",
                                             "easetype", iTween.EaseType.linear));
    }
    /// <summary>
    /// iTween reaches this method by name through the "onupdate" key, so renaming it stops the
    /// label from updating.
    /// </summary>
    void UpdateNumDisplay(float num)
    {
        uilable.text = "+"+Mathf.RoundToInt(num).ToString();
    }
}
