/*
 * One selectable combo entry. Awake caches the selected and unselected state objects, the icon and
 * the name label, and initView must run after it to fill them from a ComboData and reset the entry
 * to unselected.
 */
using UnityEngine;
using UI;


public class ComboItem : MonoBehaviour
{
    public bool m_IsOpen = false;
    public ComboData m_comboData;
    GameObject normalState;
    GameObject selectState;
    UISprite Icon;
    UILabel Name;
    void Awake()
    {
        selectState = PanelTools.FindChild(this.gameObject, "XuanZhong");
        normalState = PanelTools.FindChild(this.gameObject, "WeiXuanZhong");
        Icon = PanelTools.FindChild<UISprite>(this.gameObject, "Icon");
        Name = PanelTools.FindChild<UILabel>(this.gameObject, "SkName");
    }
    public void initView(ComboData data)
    {
        m_IsOpen = data.IsOpen;
        // Locked combos show the fixed sprite Buff2/0 in place of their own icon.
        if (m_IsOpen)
        {
            Icon.spriteName = "Buff2/" + data.Icon;
        }
        else
        {
            Icon.spriteName = "Buff2/0";
        }
        Name.text = data.Name;
        SetState(false);
    }
    /// <summary>
    /// Exactly one of the two state objects is active: true shows XuanZhong and false shows
    /// WeiXuanZhong.
    /// </summary>
    public void SetState(bool b)
    {
        normalState.SetActive(!b);
        selectState.SetActive(b);
    }
}
