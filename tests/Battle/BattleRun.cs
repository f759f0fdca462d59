using System.Collections.Generic;
using BattleExample;
using BattleInterface;

namespace Tests.Battle
{
    /// <summary>
    /// A battle run through GetHost.Get() with the example's tables, keeping every step it gave.
    /// </summary>
    class BattleRun
    {
        public IBattleHost host = GetHost.Get();
        public BattleStartInfo info;
        public List<OutStepData> steps = new List<OutStepData>();
        public BattleResult result;

        /// <param name="tables">changes the example's tables before the battle starts</param>
        public BattleRun(InputData input, HostType hostType = HostType.Client, bool debug = false, System.Action<InitData> tables = null)
        {
            InitData initData = BattleTables.CreateInitData(hostType, debug);
            if (tables != null)
                tables(initData);
            host.Init(initData);
            info = host.StartBattle(input);
        }

        public BattleRun(BattleType battleType) : this(BattleTables.CreateInputData(battleType))
        {
        }

        /// <summary>
        /// Pulls steps to the end (or until stop says so); onStep sees each step as the client would.
        /// </summary>
        public BattleRun Run(System.Action<OutStepData> onStep = null, System.Func<bool> stop = null)
        {
            OutStepData step;
            while (result == null && (stop == null || !stop()) && (step = host.GetNextOutStep()) != null)
            {
                steps.Add(step);
                if (onStep != null)
                    onStep(step);
                foreach (OutBase outBase in step.outqueue)
                    if (outBase is OutBattleResult)
                        result = ((OutBattleResult)outBase).result;
            }
            return this;
        }

        public List<T> Outs<T>() where T : OutBase
        {
            List<T> outs = new List<T>();
            foreach (OutStepData step in steps)
                foreach (OutBase outBase in step.outqueue)
                    if (outBase is T)
                        outs.Add((T)outBase);
            return outs;
        }
    }
}
