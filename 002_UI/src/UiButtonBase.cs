/*
 * Swaps a level button's state sprites on press. When mIsPress is set and mOpenSate is 1, all
 * three state objects are hidden, then the pressed sprite shows while held and the normal sprite
 * shows on release. The hidden data fields are not read here.
 */
using UnityEngine;

public class UiButtonBase : MonoBehaviour
{
    public GameObject NormalSprite;                 //普通状态Sprite
    public GameObject OnClickSprite;                //按钮状态Sprite
    public GameObject mUnOpenState;                 //未开放状态Sprite
    [HideInInspector]                       
    public int Id;                                  //副本唯一Id
    [HideInInspector]
    public int mOpenSate;//1区分开放状态和未开放状态 0未开放
    [HideInInspector]
    public string mChapterName;                    //副本章节名称
    [HideInInspector]
    public int mStartId;                            //该条件对应的前置副本Id
    [HideInInspector]
    public int mIndex;                              //副本Index
    public bool mIsPress = true; 

    void OnPress(bool isDown)
    {
        // Buttons with mOpenSate 0 ignore presses and keep whatever state objects are active.
        if (mIsPress && mOpenSate == 1)
        {
            NormalSprite.SetActive(false);      //正常状态不可见
            OnClickSprite.SetActive(false);     //已开启状态不可见
            mUnOpenState.SetActive(false);      //未开放状态不可见
            if (isDown)                         //按下状态显示按钮状态
            {
                OnClickSprite.SetActive(true);
            }
            else                                //抬起时显示正常状态
            {
                NormalSprite.SetActive(true);
            }
        }
    }

}
