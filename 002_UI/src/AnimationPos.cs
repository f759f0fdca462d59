/*
 * Moves the host object from its local origin to a given local position over half a second with
 * iTween, then runs the optional EndDo callback and removes this component.
 */
using System.Collections;
using System;
using UnityEngine;
public class AnimationPos : MonoBehaviour
{
    public Action EndDo;
	// Use this for initialization
    public void Init(Vector3 v)
    {
        gameObject.transform.localPosition =Vector3.zero;
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.5f);
        hash.Add("islocal", true);
        hash.Add("position", v);
        hash.Add("oncomplete", new Action<object>(AnimationEnd));
        hash.Add("oncompleteparams", "end");
        hash.Add("oncompletetarget", this.gameObject);
        iTween.MoveTo(gameObject, hash);
    }

    void AnimationEnd(object o)
    {
        if (EndDo!=null)
        {
            EndDo();
        }
        DestroySelf();
    } 
    //释放预制对象
    public void DestroySelf()
    {
        // Removes only this component; the GameObject stays where the tween left it.
        Destroy(this); 
    }
}
