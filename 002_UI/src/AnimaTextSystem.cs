using UnityEngine;

/// <summary>
/// Scrolls a news banner's label once from right to left when IsMove is set: the label starts
/// half a screen to the right of where it was laid out and moves left at speed units a second
/// until its right end has passed half a screen to the left. Then it goes back to its place, the
/// banner is hidden and the notice it showed (m_itemData, null for a system notice) is marked as
/// no longer running, so the next notice can show.
/// </summary>
public class AnimaTextSystem : MonoBehaviour
{
    public float speed = 100f;
    public bool IsMove;
    public Client.Data.TvItemData m_itemData;

    bool mMoving;
    Vector3 mHome;
    UILabel mLabel;

    void Awake()
    {
        mHome = transform.localPosition;
        mLabel = GetComponent<UILabel>();
    }

    void Update()
    {
        if (!IsMove)
        {
            return;
        }
        float half = Screen.width * 0.5f;
        Vector3 pos = transform.localPosition;
        if (!mMoving)
        {
            mMoving = true;
            pos.x = mHome.x + half;
        }
        pos.x -= speed * Time.deltaTime;
        transform.localPosition = pos;
        float width = mLabel != null ? mLabel.width : 0f;
        if (pos.x + width < mHome.x - half)
        {
            Finish();
        }
    }

    void Finish()
    {
        IsMove = false;
        mMoving = false;
        transform.localPosition = mHome;
        if (m_itemData != null)
        {
            m_itemData.IsRuning = false;
            m_itemData = null;
        }
        gameObject.SetActive(false);
    }
}
