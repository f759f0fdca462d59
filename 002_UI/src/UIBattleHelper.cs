/*
 * Animates an energy fill and its "current/max" label toward a target. SetTargetSliderValue sets
 * the target fraction, the step speed and a completion callback. Each Update then steps the fill
 * with iTween.FloatUpdate. Near the target, it shows the final value and fires the callback once.
 */
using UnityEngine;

public class UIBattleHelper : MonoBehaviour
{
    public UISlider slider ;
    public UILabel lbEnergy;
    public UITexture textureAnimal;

    private float targetValue = 0l;
    private int currentValue = 0;
    private float currentFillAmount = 0f;

    private float speed = 200f;
    private int TargetMaxValue = 3000;

    private event IntDelegate callBack;

    public delegate void IntDelegate(int currentValue);

    void Awake()
    {
        lbEnergy.text = "0/3000";
    }

    public void SetTargetSliderValue(int current, int target, float fTime , IntDelegate overFunc)
    {
        // A call with the same current value as the last one is ignored, so the old target and
        // callback remain.
        if (currentValue != current)
        {
			TargetMaxValue = target;
			currentValue = Mathf.Clamp(current, 0, TargetMaxValue);
            callBack = overFunc;

            // The fraction uses the raw current value: 1500 of 3000 gives 0.5, and 4000 of 3000
            // gives 1 after Clamp01, while the label shows the clamped 3000.
            targetValue = Mathf.Clamp01((float)current / (float)target);
            //设置瞬间增加的时候的速度为200f;

            if (fTime <= 0)
                speed = 200f;
            else
                speed = 4f;
        }
    }

    void Update()
    {
        // Once within 0.001 of the target, the final value is shown and the callback fires
        // once.
        if (currentFillAmount == targetValue || Mathf.Abs(currentFillAmount - targetValue) < 0.001f)
        {
			lbEnergy.text = currentValue.ToString () + "/" + TargetMaxValue;
            IntDelegate cb = callBack;
            callBack = null;
            if (cb != null)
                cb(currentValue);
            return;
        }
        currentFillAmount = iTween.FloatUpdate(currentFillAmount, targetValue, speed);
        textureAnimal.fillAmount = currentFillAmount;
        // While animating, the label reads the slider's value, not currentFillAmount.
        lbEnergy.text = ((int)(slider.value*TargetMaxValue)).ToString() + "/" + TargetMaxValue;
    }
}
