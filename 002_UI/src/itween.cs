/*
 * Drives a UISlider's value from startNum to endNum over 1.2 seconds with a linear iTween. When
 * iTween reports completion, the supplied finish callback is invoked.
 */
using UnityEngine;
//--------------------------
//数字的Itween，动画
//--------------------------
public class Itween : MonoBehaviour
{
    UISlider slider;

    public delegate void CallBackFinish();

	/// <summary>
	/// Holds only the latest callback. A second ItweenValueTo call made before the first finishes
	/// replaces both the slider and the callback.
	/// </summary>
	private CallBackFinish[] callFinishes;

	public void ItweenValueTo(UISlider slider, CallBackFinish callFinish, float endNum, float startNum  = 0)
    {
		callFinishes = new CallBackFinish[]{callFinish};
        this.slider = slider;
        iTween.ValueTo(gameObject, iTween.Hash("from", startNum,
                                            "to", endNum,
                                            "time", 1.2,
                                            "onupdate", "UpdateNumDisplay",
                                             "oncomplete", "OnItweenComplete",
                                             "easetype", iTween.EaseType.linear));
    }
    void UpdateNumDisplay(float num)
    {
            slider.value = num;
    }

	void OnItweenComplete()
	{
		// A null callback is skipped, so passing null just runs the slider animation.
		if (callFinishes[0] != null)
		{
			callFinishes[0]();
		}
	}
}
