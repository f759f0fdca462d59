/*
 * Full-screen fade mask kept as one lazily created instance. GetInstance instantiates the
 * "UIPrefab/UIMaskPanel" prefab under UIUtility's root panel, and BeginShowMask and HideMask both
 * drive one TweenAlpha on it. Showing fades from 0 to normalValue, and hiding fades back to 0 and
 * then deactivates the object. UIUtility's Awake must have run before the first GetInstance call.
 */
using UnityEngine;

public class UIMask : MonoBehaviour
{
    UIPanel selfPanel;
    static UIMask instance;

    public GameObject objTexture = null;

    /// <summary>
    /// tween对象
    /// </summary>
    TweenAlpha twAlpha;

    /// <summary>
    /// maskPanel正常的alpha值
    /// </summary>
    public float normalValue = 1;
    /// <summary>
    /// 获得UIMask的单例
    /// </summary>
    /// <returns></returns>
    public static UIMask GetInstance()
    {
        if (instance == null)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("UIPrefab/UIMaskPanel"));
            //显示在第一层
            obj.transform.parent = UIUtility.GetInstance().rootPanel.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            instance = obj.GetComponent<UIMask>();
            instance.InitMaskPanel();
            // Left inactive until BeginShowMask reactivates it through InitMaskPanel.
            obj.SetActive(false);
        }
        return instance;
    }
    /// <summary>
    /// 初始化遮罩脚本
    /// </summary>
    public void InitMaskPanel()
    {
        if (selfPanel == null)
        {
            selfPanel = GetComponent<UIPanel>();
          
        }
        // Each show starts fully transparent and active.
        selfPanel.alpha = 0;
        this.gameObject.SetActive(true);
    }

    #region MyRegion
    /// <summary>
    /// 开始遮罩效果
    /// </summary>
    /// <param name="duration">渐变时间</param>
    /// <param name="delayTime">延迟时间</param>
    /// <param name="callback">渐变后执行的方法</param>
    #endregion
    public void BeginShowMask(float duration, float delayTime = 0, EventDelegate.Callback callback = null)
    {
        InitMaskPanel();
        if (twAlpha == null)
        {
            twAlpha = this.gameObject.AddComponent<TweenAlpha>();
        }
        // Removes a deactivation left by an earlier HideMask, so a show that interrupts a hide is
        // not switched off when its tween ends.
        EventDelegate.Remove(twAlpha.onFinished, InActiveMask);
        twAlpha.from = 0;
        twAlpha.to = normalValue;
        twAlpha.duration = duration;
        twAlpha.delay = delayTime;
        twAlpha.ignoreTimeScale = false;
        // Added with oneShot set, so the callback runs once and is then removed.
        EventDelegate.Add(twAlpha.onFinished, callback, true);
        twAlpha.ResetToBeginning();
        twAlpha.PlayForward();
    }

    #region MyRegion
    /// <summary>
    /// 渐变隐藏mask遮罩
    /// </summary>
    /// <param name="duration">渐变时间</param>
    /// <param name="delayTime">延迟时间</param>
    /// <param name="callBack">渐变完成后执行的方法</param>
    #endregion
    public void HideMask(float duration, float delayTime = 0, EventDelegate.Callback callBack = null)
    {
        // A hide always starts from normalValue, even if a show was only part way through.
        selfPanel.alpha = normalValue;
        if (twAlpha == null)
        {
            twAlpha = this.gameObject.AddComponent<TweenAlpha>();
        }
        twAlpha.enabled = false;
        // Stops the running tween and fires its pending callbacks now, so a show callback still
        // runs when a hide cuts it short; the list is then cleared.
        EventDelegate.Execute(twAlpha.onFinished);
        twAlpha.onFinished.Clear();
        twAlpha.from = normalValue;
        twAlpha.to = 0;
        twAlpha.duration = duration;
        twAlpha.delay = delayTime;
        twAlpha.ignoreTimeScale = false;
        EventDelegate.Add(twAlpha.onFinished, callBack, true);
        // Added after the caller's callback, so that callback runs before the mask is deactivated.
        EventDelegate.Add(twAlpha.onFinished, InActiveMask, true);
        twAlpha.ResetToBeginning();
        twAlpha.PlayForward();
    }

    void InActiveMask()
    {
        gameObject.SetActive(false);
    }
}
