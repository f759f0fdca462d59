/*
 * Collects battle output into numbered steps for a consumer to read in order. StartStep opens a
 * step stamped with Battle's current step and round, PushOutBase appends outputs to it, and
 * EndStep queues it and advances Battle's step counter; PopStepData hands queued steps back first
 * in, first out. Init or Reset must run before StartStep, and StartStep before PushOutBase or
 * EndStep, since both dereference the open step.
 */
namespace BattleHost
{
    using BattleInterface;
    using System.Collections.Generic;

    internal class ResultQueue : Singleton<ResultQueue>
    {
        private bool debug = false;
        /// <summary>
        /// Finished, non-empty steps waiting for PopStepData.
        /// </summary>
        public Queue<OutStepData> steps;
        public OutStepData curStepData;
        /// <summary>
        /// Last output pushed to the open step.
        /// </summary>
        public OutBase curOutBase;

        public void Init()
        {
            HostDebuger.Log("BattleHost: ResultQueue.Init");
            this.Reset();
        }

        public void Reset()
        {
            HostDebuger.Log("BattleHost: ResultQueue.Reset");
            // Drops steps not yet popped; clearing curStepData makes the next step's KOF round
            // start at 0.
            this.steps = new Queue<OutStepData>();
            this.curStepData = null;
            this.curOutBase = null;
        }

        /// <summary>
        /// Replaces any step still open; outputs pushed to it but not ended are lost. The new step
        /// keeps the KOF round of the one before, so steps opened inside a flow step (ExecQueue)
        /// carry the round that the flow set.
        /// </summary>
        public OutStepData StartStep()
        {
            HostDebuger.Log(string.Concat(new object[] { "BattleHost: ResultQueue.StartStep:step(", Singleton<Battle>.me.step, "),round(", Singleton<Battle>.me.round, ")" }));
            OutStepData last = this.curStepData;
            this.curStepData = new OutStepData();
            this.curStepData.flowSwitchType = BattleFlowSwitchType.NoFlowSwitch;
            this.curStepData.step = Singleton<Battle>.me.step;
            this.curStepData.round = Singleton<Battle>.me.round;
            this.curStepData.kofround = last == null ? 0 : last.kofround;
            this.curStepData.outqueue = new List<OutBase>();
            return this.curStepData;
        }

        public OutStepData EndStep()
        {
            if (this.debug)
            {
                HostDebuger.Log("BattleHost: ResultQueue.EndStep");
            }
            // An empty step is neither queued nor counted, and Battle's step and timer stay as
            // they were.
            if (this.curStepData.outqueue.Count != 0)
            {
                this.steps.Enqueue(this.curStepData);
                HostDebuger.LogWarning("BattleHost: ResultQueue.EndStep:steps(" + this.steps.Count + ")");
                // Once the battle is over the counter stops, so later steps share the same step
                // number.
                if (!Singleton<Battle>.me.hasBattleOver)
                {
                    Singleton<Battle>.me.step++;
                }
                Singleton<Battle>.me.timer = 0L;
            }
            // curStepData stays set after EndStep, so outputs pushed before the next StartStep
            // land in the step just returned.
            return this.curStepData;
        }

        public bool PushOutBase(OutBase outBase)
        {
            if (this.debug)
            {
                HostDebuger.Log("BattleHost: ResultQueue.PushOutBase(" + outBase.outType + ")");
            }
            this.curOutBase = outBase;
            this.curStepData.outqueue.Add(outBase);
            return true;
        }

        public OutStepData PopStepData()
        {
            if (this.debug)
            {
                HostDebuger.Log("BattleHost: ResultQueue.PopStepData");
            }
            if (this.steps.Count != 0)
            {
                OutStepData curStepData = this.steps.Dequeue();
                if (this.debug)
                {
                    HostDebuger.Log(string.Concat(new object[] { "BattleHost: outStepData(step:", curStepData.step, ", round:", curStepData.round, ")" }));
                }
                // Only logs, and has no effect on the returned step.
                foreach (OutBase outBase in curStepData.outqueue)
                {
                    if (this.debug)
                    {
                        HostDebuger.Log("BattleHost: outBase:" + StringUtils.ToString(outBase));
                    }
                }
                return curStepData;
            }
            // Null means nothing is waiting.
            return null;
        }

        private bool IsEmptyStep(OutStepData stepData)
        {
            return false;
        }
    }
}
