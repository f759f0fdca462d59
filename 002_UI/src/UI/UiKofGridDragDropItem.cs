using Client.Data;
using UnityEngine;

/// <summary>
/// A lineup slot of the tournament (KOF) screens: a filled slot (IsDragDrop) can be dragged onto
/// another lineup slot, which swaps the two slots' cards in Kof.ReadyCards; with IsClick a tap
/// takes the slot's card off the lineup. Either change fires GridDragDrop so the screens redraw.
/// </summary>
public class UiKofGridDragDropItem : UIDragDropItem
{
    public bool IsDragDrop;
    public bool IsClick;

    protected override void OnClick()
    {
        base.OnClick();
        if (!IsClick)
        {
            return;
        }
        UIGrid1Item slot = gameObject.GetComponent<UIGrid1Item>();
        if (slot == null || slot.Card == null)
        {
            return;
        }
        SLG.EventArgs e = new SLG.EventArgs(slot.Card.data.Id);
        e.m_type = slot.Card.data.Type;
        Singleton<UserData>.me.player.Kof.ReadyCards[slot.id] = 0;
        slot.Card = null;
        SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDrop, e);
    }

    /// <summary>
    /// Only a filled slot is dragged; the pressed slot is remembered, because the drop is handled
    /// by the dragged copy.
    /// </summary>
    protected override void OnDragStart()
    {
        if (!IsDragDrop)
        {
            return;
        }
        GameData.Ins.GridPressItem = gameObject;
        base.OnDragStart();
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        UIGrid1Item target = surface != null && surface.GetComponent<ExampleDragDropSurface>() != null ? surface.GetComponent<UIGrid1Item>() : null;
        UIGrid1Item source = GameData.Ins.GridPressItem != null ? GameData.Ins.GridPressItem.GetComponent<UIGrid1Item>() : null;
        if (target != null && source != null && source != target && source.Card != null)
        {
            int[] ready = Singleton<UserData>.me.player.Kof.ReadyCards;
            int cardId = ready[source.id];
            ready[source.id] = ready[target.id];
            ready[target.id] = cardId;
            Card card = source.Card;
            source.Card = target.Card;
            target.Card = card;
            SLG.EventArgs e = new SLG.EventArgs(-1);
            e.m_type = card.data.Type;
            SLG.GlobalEventSet.FireEvent(SLG.eEventType.GridDragDrop, e);
        }
        base.OnDragDropRelease(surface);
    }
}
