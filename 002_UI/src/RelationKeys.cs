/// <summary>
/// Keys of the player's extra daily attempts (Player.Ext.ExtTimes, read by
/// UserData.GetRelationExtTimes), the same numbers the game server uses.
/// </summary>
public enum RelationType
{
    Arena = 1,                  // 竞技场挑战
}

public enum RelationShipEnum
{
    EXP_D = 2,                  // 远征
}

public enum RelationDefine
{
    LabourInstanceCount = 3,    // 公会副本
}

public enum DataCheckID
{
    AnimalFuNum = 4,            // 神兽副本
}

public enum EnumRelations
{
    InstanceAddTimes = 5,       // 英魂石(试炼)
}

/// <summary>
/// Keys of the player's daily counts (Player.Instance.DailyInstanceTimes, read by
/// UserData.GetRelationRefTimes); the activity stages count under 60000 (trial), 70000 (training),
/// 80000 (god animal), the expedition under 90000.
/// </summary>
public enum RelationRefreshEnum
{
    Expd = 90000,               // 远征
}
