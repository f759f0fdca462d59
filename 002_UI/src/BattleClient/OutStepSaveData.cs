/*
 * Stores battle output grouped by step. Each OutStepSaveData records its step, round and flow
 * position plus its output records. BattleSaveData collects these step records in a list.
 */
using System.Collections.Generic;

using BattleClient;
using BattleInterface;

namespace BattleClient
{
    public class OutStepSaveData
    {
        public int iStep;
        public int iRound;
        public int iKofRound;
        public int iBanch;
        public BattleFlowSwitchType eFlowSwitchType;
        public List<OutSaveBase> listOutDatas = new List<OutSaveBase>();
    }

    public class BattleSaveData
    {
        /// <summary>
        /// 所有的step数据
        /// </summary>
        public List<OutStepSaveData> listAllStepData = new List<OutStepSaveData>();
        /// <summary>
        /// 记录当前战报的role的角色和队伍
        /// </summary>
        public Dictionary<int, bool> mapRoleGroup;

        /// <summary>
        /// Clears only the step list. mapRoleGroup is left unchanged and is never created here, so
        /// it can stay null.
        /// </summary>
        public void Init()
        {
            listAllStepData.Clear();
        }
    }
}
