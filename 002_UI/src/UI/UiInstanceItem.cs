using UnityEngine;
using UI;

/// <summary>
/// One stage marker on the chapter map: the stage's head, its number on the path, the stars won,
/// the locked look (mUnOpenState) and the greeting bubble of the stage to play next. A locked
/// marker ignores taps (isClick); m_isMove tells whether entering the stage lets the map move on
/// to the newest chapter afterwards.
/// </summary>
public class UiInstanceItem : UiCommon
{
    public bool m_isMove = true;
    public bool isClick;
    public GameObject mUnOpenState;

    UISprite mHead;
    UILabel mShuZi;
    GameObject mDialog;
    UILabel mDialogLabel;
    GameObject[] mStars = new GameObject[3];

    public override void Init()
    {
        mUnOpenState = PanelTools.Find(gameObject, "UnOpen");
        mHead = PanelTools.Find<UISprite>(gameObject, "TouXiang/Icon");
        mShuZi = PanelTools.Find<UILabel>(gameObject, "ShuZi");
        mDialog = PanelTools.Find(gameObject, "QiPao");
        mDialogLabel = PanelTools.Find<UILabel>(gameObject, "QiPao/Label");
        for (int i = 0; i < mStars.Length; i++)
        {
            mStars[i] = PanelTools.Find(gameObject, "XingXing/Star" + (i + 1));
        }
        SetLock(true);
    }

    public void InitHead(string icon)
    {
        if (mHead != null)
        {
            mHead.spriteName = icon;
        }
    }

    /// <summary>
    /// Shows the marker's place on the chapter path, counted from 1.
    /// </summary>
    public void ShowPassIndex(int index)
    {
        if (mShuZi != null)
        {
            mShuZi.text = (index + 1).ToString();
            mShuZi.gameObject.SetActive(true);
        }
    }

    public void SetShuZi(bool show)
    {
        if (mShuZi != null)
        {
            mShuZi.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Lights the first star stars.
    /// </summary>
    public void UpdateStar(int star)
    {
        for (int i = 0; i < mStars.Length; i++)
        {
            if (mStars[i] != null)
            {
                mStars[i].SetActive(i < star);
            }
        }
    }

    public void SetLock(bool isLock)
    {
        isClick = isLock;
        if (mUnOpenState != null)
        {
            mUnOpenState.SetActive(isLock);
        }
        if (isLock && mDialog != null)
        {
            mDialog.SetActive(false);
        }
    }

    /// <summary>
    /// The greeting bubble; an empty greeting hides it.
    /// </summary>
    public void SetDialogShow(string greet)
    {
        if (mDialog == null)
        {
            return;
        }
        mDialog.SetActive(!string.IsNullOrEmpty(greet));
        if (mDialogLabel != null)
        {
            mDialogLabel.text = greet;
        }
    }
}
