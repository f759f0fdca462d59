using System.Collections.Generic;
using Client.Data;
using UI;
using UnityEngine;

/// <summary>
/// The equipment list of the card screen (its equipment tab): one cell for each piece in the bag
/// that fits the slot picked on the card (ShowType 0), or for every piece (any other ShowType, or
/// when no slot is picked), best first. A tap on a cell opens the piece for wearing; the first
/// cell is the one the guide points at (m_guideItem). The cell template is the hidden child
/// "ItemTemplate"; cells go under "ScrollView/Grid", four to a row.
/// </summary>
public class UICardEquipMain : UiCommon
{
    const int COLUMNS = 4;
    const float CELL = 120f;

    public int ShowType;
    public GameObject m_guideItem;

    GameObject mTemplate;
    GameObject mGrid;
    List<GameObject> mCells = new List<GameObject>();

    public override void Init()
    {
        mTemplate = PanelTools.Find(gameObject, "ItemTemplate");
        mGrid = PanelTools.Find(gameObject, "ScrollView/Grid");
        if (mTemplate != null)
        {
            mTemplate.SetActive(false);
        }
    }

    public override void Show()
    {
        base.Show();
        UpdateUi();
    }

    public void SetShowType(int type)
    {
        ShowType = type;
        UpdateUi();
    }

    public override void UpdateUi()
    {
        PanelTools.DestroyGameObject(mCells);
        mCells.Clear();
        m_guideItem = null;
        if (UiCardData.me.card == null || mTemplate == null)
        {
            return;
        }
        int pos = ShowType == 0 ? UiCardData.me.mainPanel.equipIndex + 1 : 0;
        List<Equip> equips = new List<Equip>(UiCardData.me.PosEquipList(pos, UiCardData.me.card, true));
        for (int i = 0; i < equips.Count; i++)
        {
            GameObject go = PanelTools.AddChild(mGrid, mTemplate);
            go.SetActive(true);
            go.transform.localPosition = new Vector3((i % COLUMNS) * CELL, -(i / COLUMNS) * CELL, 0f);
            uiEquipBagItem cell = go.GetComponent<uiEquipBagItem>();
            cell.mEquip = equips[i];
            cell.UpdateEquipBagItemUi(equips[i]);
            mCells.Add(go);
        }
        if (mCells.Count > 0)
        {
            m_guideItem = mCells[0];
        }
    }
}
