using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of play modes on the activity screen: its child objects (Items, in order) sit side by
/// side, and the row eases so that the chosen one comes to the middle; a tap on an item chooses
/// it. While the row moves m_isEasing is set; when it stops, m_callBack gets the chosen item's
/// index. The first item is chosen at the start.
/// </summary>
public class ActivityScrollView : MonoBehaviour
{
    /// <summary>
    /// Seconds the row takes to bring an item to the middle.
    /// </summary>
    const float EASE_TIME = 0.3f;

    public List<GameObject> Items = new List<GameObject>();
    public System.Action<int> m_callBack;
    public bool m_isEasing;

    int mIndex;
    float mFromX;
    float mToX;
    float mTime;

    void Awake()
    {
        Items.Clear();
        foreach (Transform child in transform)
        {
            Items.Add(child.gameObject);
        }
        for (int i = 0; i < Items.Count; i++)
        {
            UIEventListener.Get(Items[i]).onClick = OnItemClick;
        }
    }

    void Start()
    {
        MoveTo(0);
    }

    void OnItemClick(GameObject go)
    {
        int index = Items.IndexOf(go);
        if (index >= 0)
        {
            MoveTo(index);
        }
    }

    void MoveTo(int index)
    {
        if (index >= Items.Count)
        {
            return;
        }
        mIndex = index;
        mFromX = transform.localPosition.x;
        mToX = -Items[index].transform.localPosition.x;
        mTime = 0f;
        m_isEasing = true;
    }

    void Update()
    {
        if (!m_isEasing)
        {
            return;
        }
        mTime += Time.deltaTime;
        float t = Mathf.Clamp01(mTime / EASE_TIME);
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Lerp(mFromX, mToX, 1f - (1f - t) * (1f - t));
        transform.localPosition = pos;
        if (t >= 1f)
        {
            m_isEasing = false;
            if (m_callBack != null)
            {
                m_callBack(mIndex);
            }
        }
    }
}
