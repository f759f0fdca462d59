/*
 * Runs battle actions as a time-ordered queue of ExecUnit objects. Each unit runs PreDo, RealDo
 * and PostDo in turn: PreDo moves the battle clock to the unit's time, and PostDo updates the
 * event system and counts the run. A tail queue holds units back until the main queue drains, then
 * moves them in at the current clock inside a new result step. Reset must run before Push or
 * Update, since it creates both lists.
 */
using System.Collections.Generic;

namespace BattleHost
{
    class ExecUnit
    {
        public BattleInterface.MatchingTime matchTime;
        public long time;
        public ExecUnit(long time)
        {
            matchTime = BattleInterface.MatchingTime.OutTime;
            this.time = time;
        }

        /// <summary>
        /// Reinserts this unit at its new time in the main queue. Removing it first keeps it from
        /// appearing twice, and pushing it again restores the sorted order.
        /// </summary>
        public void ChangeTime(long time)
        {
            if (ExecQueue.me.queue.Contains(this))
            {
                ExecQueue.me.queue.Remove(this);
            }
            this.time = time;
            ExecQueue.me.Push(this);
        }

        // 全部执行
        public virtual void Do()
        {
            PreDo();
            RealDo();
            PostDo();
        }
        // 执行前置
        public virtual void PreDo()
        {
            Battle.me.timer = time;
        }
        // 执行后置
        public virtual void PostDo()
        {
            BattleEventSystem.me.Update();
            ExecQueue.me.counter++;
        }

        public virtual void RealDo() { }
    }

    class ExecQueue : Singleton<ExecQueue>
    {
        public List<ExecUnit> queue;
        public List<ExecUnit> tailQueue;
        public int counter;

        public void Reset()
        {
            HostDebuger.Log("BattleHost: ExecQueue.Reset");
            this.queue = new List<ExecUnit>();
            this.tailQueue = new List<ExecUnit>();
            this.counter = 0;
        }

        public void Init()
        {
            HostDebuger.Log("BattleHost: ExecQueue.Init");
            this.Reset();
        }

        public void Update()
        {
            // Units pushed while other units run are picked up by this same loop, so Update
            // returns only once both queues are empty.
            while (queue.Count != 0 || tailQueue.Count != 0)
            {
                if (queue.Count == 0)
                {
                    ResultQueue.me.EndStep();//结束这一步
                    ResultQueue.me.StartStep();//开始这一步
                    while (tailQueue.Count != 0)
                    {
                        // ChangeTime inserts each tail unit into the main queue at the current
                        // clock. Equal times keep push order, so apart from ExecRoleToDeath units
                        // they run in the order they were queued.
                        tailQueue[0].ChangeTime(Battle.me.timer);
                        tailQueue.RemoveAt(0);
                    }
                }
                ExecUnit unit = Pop();
                unit.Do();
            }
        }

        public void Push(ExecUnit unit)
        {
            PushToQueue(ref this.queue, unit);
        }

        public void PushTail(ExecUnit unit)
        {
            PushToQueue(ref this.tailQueue, unit);
        }

        /// <summary>
        /// Keeps the list sorted by ascending time. A unit goes after every unit with an equal or
        /// earlier time, so ties run first-in first-out, except that an ExecRoleToDeath goes before
        /// the first equal-time unit. For example, with times [5, 5, 8] a normal unit at 5 lands at
        /// index 2 and a death unit at 5 lands at index 0.
        /// </summary>
        private void PushToQueue(ref List<ExecUnit> queue, ExecUnit unit)
        {
            if (queue.Count == 0)
            {
                queue.Insert(0, unit);
            }
            else
            {
                int idx = 0;
                while (true)
                {
                    ExecUnit execUnit = queue[idx];
                    if (unit.time < execUnit.time)
                    {
                        break;
                    }

                    // 执行时间相同时，角色死亡优先级大于所有
                    if (unit.time == execUnit.time && unit is ExecRoleToDeath)
                    {
                        break;
                    }

                    ++idx;
                    if (idx >= queue.Count)
                        break;
                }

                queue.Insert(idx, unit);
            }
        }

        public ExecUnit Pop()
        {
            if (queue.Count != 0)
            {
                ExecUnit unit = queue[0];
                queue.RemoveAt(0);

                return unit;
            }

            return null;
        }

        /// <summary>
        /// 判断当前角色是否在执行技能队列里
        /// </summary>
        public bool IsExistRoleIndexFromeExecQueueFireSkill(int iRoleIndex)
        {
            // Only the main queue is scanned, so fire-skill units waiting in the tail queue are
            // not found.
            bool bIsRoleInExecQueue = false;
            for (int i = 0; i <queue.Count; i++)
            {
                ExecUnit unit = queue[i];
                if (unit is ExecFireSkill)
                {
                    ExecFireSkill tempUnit = unit as ExecFireSkill;
                    if (iRoleIndex == tempUnit.GetSkillRoleIndex())
                    {
                        bIsRoleInExecQueue = true;
                        break;
                    }
                }

            }

            return bIsRoleInExecQueue;
        }
    }
}
