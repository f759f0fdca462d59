/*
 * Shows one god entry in a list. setLable fills the name, portrait sprite and not-owned tag,
 * setDepth stacks its widgets so the mask draws on top, and setPosition moves the entry along x.
 * The owner keeps id, m_isHave and cardData on it.
 */
using Client;
using Common;
using DataMgr;
using UnityEngine;
using UI;

public class GodItem : UiCommon
{
    public int id;
    public UISprite m_bgSprite;
    public UILabel m_nameLabel;
    public UISprite m_bottomSprite;
    public UISprite m_qualitySprite;
    public UISprite m_dituSprite;
    public UISprite m_maskSprite;
    public UISprite m_unHaveTag;
    public GameObject m_GodRedPoint;
    public string des;

    [HideInInspector]
    public bool m_isHave = false;

    public CardTableData cardData;

    public void setLable(string text,string des,int id,bool b)
    {
        this.des = des;
        m_nameLabel.text = text;
        // The portrait sprite name is "TouXiang/" followed by the id passed in.
        m_bgSprite.spriteName ="TouXiang/"+ id;
        m_unHaveTag.gameObject.SetActive(b);
    }

    /// <summary>
    /// Each widget sits one step above the one before, from the bottom sprite at depth up to the
    /// mask at depth + 6.
    /// </summary>
    public void setDepth(int depth)
    {   
        m_bottomSprite.depth = depth;
        m_bgSprite.depth = depth + 1;
        m_qualitySprite.depth = depth + 2;
        m_dituSprite.depth = depth + 3;
        m_nameLabel.depth = depth + 4;
        m_unHaveTag.depth = depth + 5;
        m_maskSprite.depth = depth + 6;
    }

    public void setMaskVisble(bool b)
    {
        m_maskSprite.gameObject.SetActive(b);
    }

    public void setPosition(int _v)
    {

        var pos = this.gameObject.transform.localPosition;
        pos.x = _v;
        this.gameObject.transform.localPosition = pos;
    }
}
