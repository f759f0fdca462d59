/*
 * Spins the host object to a local y angle of -90 over 0.3 seconds as soon as it starts, then back
 * to 0. ChangeBg fires between the two halves, and EndDo fires after the second, before the
 * component removes itself.
 */
using System.Collections;
using System;
using UnityEngine;
public class AnimationRotate : MonoBehaviour
{
    public Action EndDo; //动画播放完后   
    public Action ChangeBg;
    int value = -90;
	void Start ()
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", 0.3f);
        hash.Add("y", value);
        hash.Add("islocal", true);
        hash.Add("easetype", iTween.EaseType.linear);
        hash.Add("oncomplete", new Action<object>(AnimationEnd));
        hash.Add("oncompleteparams", "end");
        hash.Add("oncompletetarget", this.gameObject);
        iTween.RotateTo(gameObject, hash);
	}
    void AnimationEnd(object o)
    {
        // Unity reports -90 as 270, so the first completion takes this branch: value becomes 0 and
        // the tween reruns. The second completion ends near 0 and falls through to EndDo.
        if (gameObject.transform.eulerAngles.y > 265)
        {
            value = 0;
            Start();
            if (ChangeBg!=null)
            {
                ChangeBg();
            }
        }
        else
        {
            if (EndDo != null)
            {
                EndDo();
            }
            DestroySelf();
       }
    }
    //释放预制对象
    public void DestroySelf()
    {
        Destroy(this);
    }
}
