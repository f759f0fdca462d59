/*
 * A flow packet holding its stage, step and output queue; subclasses add round numbers for round
 * switches.
 */
using System.Collections.Generic;

namespace BattleInterface
{
    public class FlowData
    {
        public BattleFlowType type;

        public int step = 0;

        /// <summary>
        /// Starts null, not empty.
        /// </summary>
        public List<OutBase> outqueue = null;
    }

    public class SwitchRound : FlowData
    {
        public int round = 0;
    }

    public class SwitchKofRound : FlowData
    {
        public int round = 0;

        public int kofRound = 0;
    }
}
