using System.Collections.Generic;
using BattleClient;
using Net.Data;

/// <summary>
/// The bonds of one card, read from its row of the friendship table: two groups, each with up to
/// three targets (a target id of 0 is an empty slot).
/// </summary>
public class FriendShipManager
{
    /// <summary>
    /// The targets of each group, group 0 first.
    /// </summary>
    public List<Friend>[] friendList = new List<Friend>[2];

    public FriendShipManager(int cardId)
    {
        for (int i = 0; i < friendList.Length; i++)
        {
            friendList[i] = new List<Friend>();
        }
        FriendshipData data = Table<FriendshipData>.me.GetById(cardId);
        if (data == null)
        {
            return;
        }
        Add(0, data.Name1, data.Target1_1Id, data.Target1_1Type, data.Target1_1Values, data.Target1_1Open);
        Add(0, data.Name1, data.Target1_2Id, data.Target1_2Type, data.Target1_2Values, data.Target1_2Open);
        Add(0, data.Name1, data.Target1_3Id, data.Target1_3Type, data.Target1_3Values, data.Target1_3Open);
        Add(1, data.Name2, data.Target2_1Id, data.Target2_1Type, data.Target2_1Values, data.Target2_1Open);
        Add(1, data.Name2, data.Target2_2Id, data.Target2_2Type, data.Target2_2Values, data.Target2_2Open);
        Add(1, data.Name2, data.Target2_3Id, data.Target2_3Type, data.Target2_3Values, data.Target2_3Open);
    }

    void Add(int group, string name, int targetId, int targetType, int[] targetValues, int open)
    {
        if (targetId <= 0)
        {
            return;
        }
        Friend friend = new Friend();
        friend.Name = name;
        friend.TargetId = targetId;
        friend.TargetType = targetType;
        friend.TargetValues = targetValues ?? new int[0];
        friend.FriendShipIsOpen = open != 0;
        friendList[group].Add(friend);
    }

    /// <summary>
    /// A group is open when at least one of its targets is.
    /// </summary>
    public bool FriendShipIsOpenByGroup(int group)
    {
        foreach (Friend friend in friendList[group])
        {
            if (friend.FriendShipIsOpen)
            {
                return true;
            }
        }
        return false;
    }
}
