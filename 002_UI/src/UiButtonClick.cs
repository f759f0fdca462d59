/*
 * Shrinks a button to 0.95 scale while pressed. Unless the object or its parent is tagged
 * TaskItem, each click toggles between NormalSprite and OnClickSprite.
 */
using UnityEngine;

public class UiButtonClick : MonoBehaviour
{
    public GameObject NormalSprite;
    public GameObject OnClickSprite;
    private bool IsFirstClick;

    void Start()
    {
        IsFirstClick = false;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        // The parent is read only when the object itself is not tagged TaskItem, and must exist
        // then.
        if (gameObject.tag == "TaskItem" || gameObject.transform.parent.gameObject.tag == "TaskItem")
        {

        }
        else
        {
            // The first click shows NormalSprite, the second shows OnClickSprite, then the cycle
            // repeats; Start resets it.
            if (IsFirstClick == false)
            {
                NormalSprite.SetActive(true);
                OnClickSprite.SetActive(false);
                IsFirstClick = true;
            }
            else
            {
                OnClickSprite.SetActive(true);
                NormalSprite.SetActive(false);
                IsFirstClick = false;
            }
        }
    }

    void OnPress(bool IsPress)
    {
        if (IsPress)
        {
            gameObject.transform.localScale = new Vector3(0.95f,0.95f,0.95f);
        }
        if (!IsPress)
        {
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    void OnDrag(Vector2 delta)
    {
    }

    //返回底部
    void back()
    {
        // Adds a 0.05 TweenScale from 0.95 back to 1 and removes the tweeners when it finishes.
        TweenScale t = gameObject.AddComponent<TweenScale>();
        t.from = new Vector3(0.95f, 0.95f, 0.95f);
        t.to = new Vector3(1f, 1f, 1f);
        t.duration = 0.05f;
        t.AddOnFinished(Delete);

    }

    //清空所有tweener组件
    void Delete()
    {
        // Removes every UITweener on the object, including the one that just finished.
        UITweener[] ts = gameObject.GetComponents<UITweener>();
        foreach (UITweener t in ts)
        {
            Destroy(t);
        }
    }
}
