/*
 * Grows the host object from zero to unit local scale over half a second when it starts, then
 * snaps the scale to exactly one and removes this component, leaving the object in place.
 */
using System;
using System.Collections;
using UnityEngine;

public class AnimationScrol : MonoBehaviour
{
    void Start()
    {
        gameObject.transform.localScale = Vector3.zero;
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.5f);
        hash.Add("x", 1);
        hash.Add("y", 1);
        hash.Add("z", 1);
        hash.Add("islocal", true);
        hash.Add("oncomplete", new Action<object>(AnimationEnd));
        hash.Add("oncompleteparams", "end");
        hash.Add("oncompletetarget", this.gameObject);
        iTween.ScaleTo(gameObject, hash);
    }
   
    void AnimationEnd(object o)
    {
        gameObject.transform.localScale = Vector3.one;
        DestroySelf();
    }

    //释放预制对象
    public void DestroySelf()
    {
        Destroy(this);
    }
}
