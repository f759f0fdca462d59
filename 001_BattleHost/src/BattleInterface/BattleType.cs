/*
 * Names the stages a client battle flow moves through and the kinds of switch between stages. Both
 * enums take implicit values from 0 in declaration order, so inserting a member renumbers every
 * later one.
 */
namespace BattleInterface
{
    /// <summary>
    /// 战斗类型流程
    /// </summary>
    public enum BattleFlowType
    {
        // MyCamp 表示阵营确定，玩家阵营上阵的（根据给的CallAnimalBefore和新阵营CallAnimalFirst）一个召唤兽或者先锋， 进入Ready
        MyCampEnterBattle,
        // OPPcamp 表示阵营确定，玩家阵营已经上阵，根据对方给的CallAnimalBefore一个召唤兽或者先锋并确定新的对面阵营CallAnimalFirst，进入MyCampEnterBattle
        // 如果对方第一个是OPPready，则直接进入myEnter
        BattleReady, 
        // 进行战斗，获取一个step包之后，判断type，如果是数据，直接进行前端攻防演出，如果是轮次变化，进行轮次切换，攻防演出
        StartBattle,
        // 战局数据
        StepData,
        //战局变化，轮次变化或者召唤兽变化
        SwitchRound,
        //格斗赛变化轮次
        SwitchKofRound,
        //召唤兽变化，战场停留2秒，回初始化一个
        SwitchAnimal,
        //结束战斗,结算
        EndBattle,
        /// <summary>
        /// Result comes last, after EndBattle.
        /// </summary>
        Result
    }

    /// <summary>
    /// SwitchAnimal, SwitchRound and SwitchKofRound here do not share numbers with the same names
    /// in BattleFlowType (1, 2, 3 against 6, 4, 5), so convert between the enums by name.
    /// </summary>
    public enum BattleFlowSwitchType
    {
        NoFlowSwitch,
        SwitchAnimal,
        SwitchRound,
        SwitchKofRound,
        SwitchToReady,
        SwitchBanchOver,
        SwitchBanchStart,
    };
}
