using System.Collections.Generic;
using Client.Data;
using Net.Data;

/// <summary>
/// The features tab of the card screen: the card's bonds. Flist holds the bonus of each open
/// bond (its property type and the value the formed bond gives, 0 while not formed), which the
/// equipment comparison adds to the card's totals; the bond view under the tab (ChouKaJiBan)
/// shows them.
/// </summary>
public class UICardTeZhi : UiCommon
{
    public List<MFriendShip> Flist = new List<MFriendShip>();

    ChouKaJiBan mJiBan;

    public override void Init()
    {
        mJiBan = GetComponentInChildren<ChouKaJiBan>();
    }

    public override void Show()
    {
        base.Show();
        UpdateUi();
    }

    public override void UpdateUi()
    {
        Flist.Clear();
        Client.Data.Card card = UiCardData.me.card;
        if (card == null)
        {
            return;
        }
        FriendShipManager manager = new FriendShipManager(card.data.Id);
        for (int i = 0; i < manager.friendList.Length; i++)
        {
            if (!manager.FriendShipIsOpenByGroup(i))
            {
                continue;
            }
            foreach (Friend friend in manager.friendList[i])
            {
                if (!friend.FriendShipIsOpen)
                {
                    continue;
                }
                RelationProperty property = null;
                if (card.card.Relations != null && i < card.card.Relations.Count)
                {
                    card.card.Relations[i].TryGetValue(friend.TargetId, out property);
                }
                MFriendShip bond = new MFriendShip();
                bond.mType = friend.TargetType;
                bond.mTypeValue = property != null ? property.Value : 0;
                Flist.Add(bond);
            }
        }
        if (mJiBan != null)
        {
            mJiBan.UpdateFriendShip(card.data);
        }
    }
}
