/*
 * Holds the flow controller for the current battle. SelectFlowController builds a new controller
 * chosen by BattleType, and the controller property returns it. Reset sets it back to null. A
 * battle type with no branch leaves the field as it was, so after a Reset the property returns
 * null.
 */
using BattleInterface;

namespace BattleHost
{
    class FlowCtrlSelector : Singleton<FlowCtrlSelector>
    {
        BattleFlowController flowController = null;

        public void Reset()
        {
            flowController = null;
        }

        /// <summary>
        /// Each call builds a new instance, so per-battle fields such as banch and the manual queue
        /// start fresh. Several types share a class: Arena, EscortLand and EscortShip use the arena
        /// controller, and None and HeroTrain both use PveCheckBattleController. Trial and Trian
        /// are separate values with separate classes.
        /// </summary>
        public void SelectFlowController(BattleType battleType)
        {
            if (battleType == BattleType.BattleType_KOF)
            {
                flowController = new KofBattleController();
            }
            else if (battleType == BattleType.BattleType_Arena || battleType == BattleType.BattleType_EscortLand ||
               battleType == BattleType.BattleType_EscortShip)
            {
                flowController = new ArenaBattleController();
            }
            else if (battleType == BattleType.BattleType_Exped)
            {
                flowController = new ExpedBattleController();
            }
            else if (battleType == BattleType.BattleType_None)
            {
                flowController = new PveCheckBattleController();
            }
            else if (battleType == BattleType.BattleType_Trial)
            {
                flowController = new TrialBattleController();
            }
            else if (battleType == BattleType.BattleType_GodAnimal)
            {
                flowController = new GodAnimalBattleController();
            }
            else if (battleType == BattleType.BattleType_LabourIns)
            {
                flowController = new LabourInsBattleController();
            }
            else if (battleType == BattleType.BattleType_Trian)
            {
                flowController = new TrianBattleController();
            }
            else if (battleType == BattleType.BattleType_HeroTrain)
            {
                flowController = new PveCheckBattleController();
            }
            else if (battleType == BattleType.BattleType_WorldBoss)
            {
                flowController = new WorldBossBattleController();
            }
            else if (battleType == BattleType.BattleType_ThousandLayersTower)
            {
                flowController = new ThousandLayersTowerBattleController();
            }
        }

        public BattleFlowController controller
        {
            get
            {
                return flowController;
            }
        }
    }
}
