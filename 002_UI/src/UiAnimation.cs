/*
 * Cycles a UISprite through five frames named Loading00 plus a two-digit index, starting at
 * mStartIndex. It advances one frame every fireRate while ActivateWait is true.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class UiAnimation : MonoBehaviour
{
    public bool ActivateWait = true;                       //开启等待
    public float fireRate = 0.1f;                   //等待时间
    public int mStartIndex;                        //起始帧

    private int i;
    private float nextFire;
    private string mSubffix;

    void Start()
    {
        i = mStartIndex;
    }

    void Update()
    {
        if (ActivateWait == true)
        {
            // Frames run from mStartIndex to mStartIndex+4; for example, start 8 shows 08, 09, 10,
            // 11 and 12, then wraps back to 8.
            if (i < 5 + mStartIndex)                      //结束帧
            {
                if (Time.time > nextFire)
                {
                    nextFire = Time.time + fireRate;
                    // Pads indexes below 10 with a zero, so 7 gives Loading0007.
                    mSubffix = i < 10 ? "0" + i.ToString() : i.ToString();
                    GetComponent<UISprite>().spriteName = "Loading00" + mSubffix;
                    i++;
                }
            }
            else
            {
                i = mStartIndex;
            }


        }
    }
}
