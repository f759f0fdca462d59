/*
 * Drag-and-drop slot for team grids, built on NGUI's UIDragDropItem. A click empties the slot, and
 * a drag clones the slot and records the pressed original in GameData.Ins.GridPressItem. A drop on
 * another slot then swaps the two slots' cards, reading the source slot from GridPressItem. Each
 * change is mirrored in GameData.Ins.m_gridTempArr, indexed by slot id and holding a card id, or 0
 * for an empty slot, and is announced through SLG.GlobalEventSet. When the grid's drag panel type
 * is CheckPanel, start and finish events are fired as well.
 */
using UnityEngine;
using Client.Data;
using DataMgr;
using SLG;

/// <summary>
/// Example script showing how items can be dragged from one panel to another.
/// This script is placed on every grid's slot item, serving as sort of a template.
/// It's cloned every time a new slot is needed, and is deleted when it's no longer needed.
/// </summary>
[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class UiGridDragDropItem : UIDragDropItem
{
    public GameObject prefab;
    /// <summary>
    /// When false, OnDragStart returns at once, so the slot can still be clicked but never dragged.
    /// </summary>
    public bool IsDragDrop;

    /// <summary>
    /// Removes the slot's card: the slot is cleared, its m_gridTempArr entry set to 0, and a
    /// GridDragDrop event carrying the card's id and data Type is fired.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        int id = 0;
        SLG.EventArgs e = null;

        // While the check-team view has a grid under check, clicks change nothing.
        if (DataManager.getCheckTeamData().isCheckGrid)
        {
            return;
        }

        // Crusade grids and all other grid types differ only in that other grids also protect the
        // challenge card.
        GridType gType = DataManager.getGridData().m_gridType;
        switch (gType)
        {
            case GridType.CrusadeGrid:
                UIGrid1Item g1Item = gameObject.GetComponent<UIGrid1Item>();
                {
                    if (g1Item == null)
                    {
                        UIGrid1Item awakengItem = gameObject.GetComponent<UIGrid1Item>();
                        if (awakengItem.Card == null)
                            return;
                        id = awakengItem.Card.data.Id;
                        e = new SLG.EventArgs(id);
                        e.m_type = awakengItem.Card.data.Type;
                        awakengItem.Card = null;
                        // Zero marks the slot as empty in the shared id array that drops also
                        // write.
                        GameData.Ins.m_gridTempArr[awakengItem.id] = 0;
                    }
                    else
                    {
                        if (g1Item.Card == null)
                            return;
                        id = g1Item.Card.data.Id;
                        e = new SLG.EventArgs(id);
                        e.m_type = g1Item.Card.data.Type;
                        g1Item.Card = null;
                        GameData.Ins.m_gridTempArr[g1Item.id] = 0;
                    }
                }
                break;
            default:
                {
                    UIGrid1Item gItem = gameObject.GetComponent<UIGrid1Item>();
                    if (gItem.Card == null)
                    {
                        return;
                    }
                    // The card currently held by the challenge data cannot be removed from the
                    // grid by clicking.
                    if (DataManager.getChallengeData().cardData != null
                        && gItem.Card.data.Id == DataManager.getChallengeData().cardData.data.Id)
                    {
                        return;
                    }
                    id = gItem.Card.data.Id;
                    e = new SLG.EventArgs(id);
                    e.m_type = gItem.Card.data.Type;
                    gItem.Card = null;
                    GameData.Ins.m_gridTempArr[gItem.id] = 0;
                }
                break;
        }
        // Every path that reaches this point has built e, so listeners always get the removed
        // card's id and type.
        SLG.GlobalEventSet.FireEvent(eEventType.GridDragDrop, e);
    }

    /// <summary>
    /// Overrides NGUI's drag start to add grid checks before the usual axis and press-and-hold
    /// restrictions.
    /// </summary>
    protected override void OnDragStart()
    {
        if (!IsDragDrop)
        {
            return;
        }

        // On crusade grids a slot needs a card, and cards whose card.Type is 2 stay put; on other
        // grids, slots whose own Type is 2 are fixed.
        if (DataManager.getGridData().m_gridType == GridType.CrusadeGrid)
        {

            if (null == gameObject.GetComponent<UIGrid1Item>())
            {
                return;
            }

            if (gameObject.GetComponent<UIGrid1Item>().Card == null
                || gameObject.GetComponent<UIGrid1Item>().Card.card.Type == 2)
            {
                return;
            }
        }
        else
        {
           if(gameObject.GetComponent<UIGrid1Item>().Type==2)
           {
               return;
           }
        }
        // Horizontal drags need |x| at least |y| in the touch's total movement, so a delta of (3,
        // 5) cancels the drag; Vertical is the reverse; PressAndHold waits until pressAndHoldDelay
        // has passed since the press.
        if (restriction != Restriction.None)
        {
            if (restriction == Restriction.Horizontal)
            {
                Vector2 totalIp = UICamera.currentTouch.totalDelta;
                float mag = Mathf.Abs(totalIp.x);
                float mag2 = Mathf.Abs(totalIp.y);

                if (mag < mag2) return;
            }
            else if (restriction == Restriction.Vertical)
            {
                Vector2 totalIp = UICamera.currentTouch.totalDelta;
                float mag = Mathf.Abs(totalIp.x);
                float mag2 = Mathf.Abs(totalIp.y);

                if (mag > mag2) return;
            }
            else if (restriction == Restriction.PressAndHold)
            {
                if (mPressTime + pressAndHoldDelay > RealTime.time) return;
            }
        }

        // With cloning, the original stays in the grid and a copy follows the finger, so the drop
        // handler must look up the source slot through GridPressItem rather than through the
        // clone.
        if (cloneOnDrag)
        {
            // Saved before cloning so OnDragDropRelease, which runs on the clone, can find the
            // slot the drag began from.
            GameData.Ins.GridPressItem = gameObject;
            // The clone is parented under the same grid with the same local transform, so it
            // starts exactly over the original.
            GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;

            UIButtonColor bc = clone.GetComponent<UIButtonColor>();

            // Copying the default tint keeps the clone from taking the original's current pressed
            // or hover colour as its resting colour.
            if (bc != null) bc.defaultColor = GetComponent<UIButtonColor>().defaultColor;

            // Hands the live touch to the clone and marks it pressed and dragging, so NGUI keeps
            // sending drag events to the copy.
            UICamera.currentTouch.dragged = clone;
            UiGridDragDropItem item = clone.GetComponent<UiGridDragDropItem>();
            item.mTouch = mTouch;
            item.mPressed = true;
            item.mDragging = true;
            // Start has to run before OnDragDropStart so the clone's own setup is done before
            // dragging begins.
            item.Start();
            item.OnDragDropStart();

            if (UICamera.currentTouch == null) UICamera.currentTouch = mTouch;
            // The original gives up the touch and is told it is no longer pressed or hovered, so
            // it does not stay highlighted while the clone moves.
            mTouch = null;
            UICamera.Notify(this.gameObject, "OnPress", false);
            UICamera.Notify(this.gameObject, "OnHover", false);

            //用於检查ui的 上阵之后拖出之后仍有一个空白云彩
            if (DataManager.getGridData().pDragPanelType == DragPanelType.CheckPanel)
            {
                SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDropStart, null);
            }
        }
        else
        {
            // Without cloning, this slot object itself is dragged.
            OnDragDropStart();

        }
    }

    /// <summary>
    /// Called on the dragged object when it is let go; surface is whatever it was released over,
    /// possibly null.
    /// </summary>
    protected override void OnDragDropRelease(GameObject surface)
    {
        if (surface != null)
        {
            // Only surfaces with ExampleDragDropSurface count as grid slots; anything else falls
            // through to NGUI's default release.
            ExampleDragDropSurface item = surface.GetComponent<ExampleDragDropSurface>();

            if (item != null)
            {
                Card cardTemp = null;
                int itemIndex = 0;

                //添加判断是否是出战阵位
                GridType gType = DataManager.getGridData().m_gridType;

                if (gType == GridType.CrusadeGrid)
                {
                    // The source slot is the pressed original, not this dragged object.
                    UIGrid1Item temp = GameData.Ins.GridPressItem.GetComponent<UIGrid1Item>();
                    // Id -1 tells listeners this is a move between slots, and m_type is read
                    // before the swap so it describes the dragged card.
                    SLG.EventArgs e = new SLG.EventArgs(-1);
                    e.m_type = temp.Card.data.Type;

                    UIGrid1Item itemBase = surface.gameObject.GetComponent<UIGrid1Item>();
                    // cardTemp keeps the target's old card so it can move back into the source
                    // slot.
                    if (itemBase.Card != null)
                        cardTemp = itemBase.Card;

                    itemIndex = temp.id;
                    itemBase.Card = temp.Card;

                    int[] gridTemTemp = GameData.Ins.m_gridTempArr;

                    // Worked swap: source slot 2 holds card 105 and target slot 4 holds card 88;
                    // afterwards slot 4 shows 105 with m_gridTempArr[4] = 105 and slot 2 shows 88
                    // with m_gridTempArr[2] = 88. An empty target instead leaves m_gridTempArr[2]
                    // = 0.
                    gridTemTemp[itemBase.id] = temp.Card.card.Id;
                    temp.Card = cardTemp;

                    if (cardTemp == null)
                    {
                        gridTemTemp[itemIndex] = 0;
                    }
                    else
                    {
                        gridTemTemp[itemIndex] = cardTemp.card.Id;
                    }

                    SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDrop, e);
                }
                else
                {
                    UIGrid1Item temp = GameData.Ins.GridPressItem.GetComponent<UIGrid1Item>();
                    SLG.EventArgs e = new SLG.EventArgs(-1);
                    e.m_type = temp.Card.data.Type;
                    // Only non-crusade drops set m_obj to 1, so listeners can tell the two grid
                    // kinds apart.
                    e.m_obj = 1;

                    UIGrid1Item itemBase = surface.gameObject.GetComponent<UIGrid1Item>();
                    if (itemBase.Card != null)
                        cardTemp = itemBase.Card;

                    if (cardTemp != null)
                    {
                        // Dropping onto a slot that already holds the same card id changes
                        // nothing; the dragged object is just removed, and the finish event still
                        // fires for CheckPanel.
                        if (temp.Card.card.Id == cardTemp.card.Id)
                        {
                            NGUITools.Destroy(gameObject);
                            if (DataManager.getGridData().pDragPanelType == DragPanelType.CheckPanel)
                            {
                                SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDropFinish, null);
                            }
                            return;
                        }
                    }

                    itemIndex = temp.id;
                    itemBase.Card = temp.Card;
                    
					int[] gridTemTemp = GameData.Ins.m_gridTempArr;

                    gridTemTemp[itemBase.id] = temp.Card.card.Id;
                    temp.Card = cardTemp;

                    if (cardTemp == null)
                    {
                        gridTemTemp[itemIndex] = 0;
                    }
                    else
                    {
                        gridTemTemp[itemIndex] = cardTemp.card.Id;
                    }

                    SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDrop, e);
                }
                // After a swap the dragged object is removed, since the slot widgets now show the
                // new cards.
                NGUITools.Destroy(gameObject);

                if (DataManager.getGridData().pDragPanelType == DragPanelType.CheckPanel)
                {
                    SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDropFinish, null);
                }

                return;
            }
        }
        // Drops onto anything but a grid slot get NGUI's default release behaviour.
        base.OnDragDropRelease(surface);

        // On CheckPanel every exit path of this method fires GridDragDropFinish, matching the
        // start event fired when a clone was made.
        if (DataManager.getGridData().pDragPanelType == DragPanelType.CheckPanel)
        {
            SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDropFinish, null);
        }
    }
}
