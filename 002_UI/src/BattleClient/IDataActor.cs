/*
 * Declares battle client enums for row position, role kinds and drop kinds, each numbered from 0
 * by position.
 */
using BattleHost;

namespace BattleClient
{
    public enum Row
    {
        FrontRow,  
        BackRow 
    }
    /// <summary>
    /// 卡牌类别，目前有普通卡、敌方、召唤物、卡牌召唤物
    /// </summary>
    public enum RoleType
    {
        None,
        Card,
        Monster,
        CardAnimal,
		MonsterAniaml,
    }

    public enum RoleDropType
    {
        Item,
        Coin,
        Exp
    }
}
