//名称:  变换操作 
//功能:   用Quaternion.Slerp的平滑方式Tween到目标朝向
using UnityEngine;

/// <summary>
/// Eases this object's position and rotation toward a target transform over the given time, then
/// removes itself.
/// </summary>
public class TweenToTarget : MonoBehaviour
{
    public delegate void OnTweenFinished();
    public Transform target;
    public float time;
    private float startTime;
    public bool tweenPosition=true;
    public bool tweenRotation=true;
    public OnTweenFinished onTweenFinished;
    /// <summary>
    /// Returns null and logs an error if the object already has a tween. Otherwise it adds one;
    /// OnEnable runs during AddComponent, so timing starts right away.
    /// </summary>
    public static TweenToTarget BeginTween(GameObject go, Transform target, float time, OnTweenFinished callback=null)
    {
        TweenToTarget tween = go.GetComponent<TweenToTarget>();
        if (tween != null)
        {
            Debug.LogError("there is a component(TweenToTarget) in target("+go+")");
            return null;
        }
        tween = go.AddComponent<TweenToTarget>();
        tween.target = target;
        tween.time = time;
        tween.onTweenFinished = callback;
        return tween;
    }
    void OnEnable()
    {
        startTime = Time.time;
    }
    void LateUpdate()
    {//用Quaternion.Slerp的平滑方式Tween到目标朝向
        // On the frame after time runs out, the callback fires and the component is destroyed.
        // That frame does not snap the object onto the target, so the final pose is whatever the
        // last blend reached.
        if (Time.time - startTime > this.time)
        {
            if (onTweenFinished != null)
                onTweenFinished();
            Destroy(this);
            return;
        }
        // Fraction of the time elapsed, rising from 0 toward 1.
        float lerpValue = (Time.time - startTime) / time;
        if (tweenPosition)
        {
            // Blends from the already moved position each frame, so the path is not linear.
            // Example: at lerpValue 0.5, half of the remaining gap closes in that frame.
            transform.position = target.position * lerpValue + transform.position * (1- lerpValue);
        }
        if (tweenRotation)
        {
            Quaternion qa = target.rotation;
            // The goal is the target's rotation turned 180 degrees about Y, so the object ends up
            // facing back along the target's forward axis.
            Quaternion qb = Quaternion.AngleAxis(180, Vector3.up);
            Quaternion qc = qa * qb;
            transform.rotation = Quaternion.Slerp(transform.rotation, qc, lerpValue);
        }
    }

}
