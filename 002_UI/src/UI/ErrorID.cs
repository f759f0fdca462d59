namespace UI
{
    /// <summary>
    /// Error codes. Def and the E_TO_/E_BAG_ codes are the client's own (what a prompt does when
    /// closed); the others are the ids of the server's Error message (Error.Id), above the success
    /// code DataManager.OPER_SUCC (100000).
    /// </summary>
    public enum ErrorID
    {
        Def = 0,
        E_TO_LOGIN = 1,                             // 关闭提示后回到登录
        E_TO_COINHAND = 2,                          // 关闭提示后打开点金
        E_BAG_FULL = 3,                             // 背包已满

        E_COM_UNLOGIN = 100001,                     // 未登录
        E_COM_JINBI_NOT_ENOUGH = 100002,            // 金币不足
        E_COM_ZUANSHI_NOT_ENOUGH = 100003,          // 钻石不足
        E_INS_TIMES_NOT_ENOUGH = 100004,            // 次数不足
        CANT_SELL = 100005,                         // 不能出售
        E_SELL_MATERIAL = 100006,                   // 出售材料
        E_HERO_EQUIT_ON = 100007,                   // 英雄穿着装备
        E_HERO_SOLIDIER_ON_TEAM = 100008,           // 英雄在队伍中
        CRUSADE_COST_POWER_FOR_BUY = 100009,        // 征伐次数购买
        COMBO_SHANGXIAN = 100010,                   // 连击上限
        SEAWAY_ISLAND_GET_ISLAND_ERROE = 100011,    // 岛屿信息获取失败
        SEAWAY_GET_ROUTE_OWNER_STATE_ERROR = 100012, // 航线船只状态获取失败
    }
}
