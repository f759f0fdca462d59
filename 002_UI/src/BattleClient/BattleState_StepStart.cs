/*
 * Starts each battle step and plays out its output data. Enter logs the step and round, then loads
 * the step's data from the reserved buffer, the fake-battle source or the host, in that priority.
 * Update counts down the shared stateTimer. Once it drops below zero, it either advances to the
 * next output entry or, when all data has been processed, triggers the big collect effect and
 * moves to StepOver.
 */
using UnityEngine;

using BattleInterface;
using BattleHost;

namespace BattleClient
{
    public class BattleState_StepStart : BattleState
    {
        public BattleState_StepStart()
            : base("StepStart")
        {
        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_StepStart _instance = null;
        public static BattleState_StepStart GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                        _instance = new BattleState_StepStart();
                }
            }
            return _instance;
        } 

        public override void Enter()
        {
            Debuger.LogWarning("BattleState_StepStart.Enter:step(" + Singleton<BattleClient>.me.step + "),round(" + Singleton<BattleClient>.me.round + ")_" + Time.time);

            HostProcessStepData();
        }


        private void ProessShot(ShotData shotData)
        {
        }

        public override void Update()
        {
            Singleton<BattleClient>.me.stateTimer -= Time.deltaTime;
            // The test is strictly below zero, so a timer landing exactly on 0 waits one more
            // frame.
            if (Singleton<BattleClient>.me.stateTimer < 0)
            {
                // The data is not yet exhausted, so ShowOutDataIndex advances display to the next
                // output entry; this branch only compares the timer and never sets it.
                if (Singleton<BattleClient>.me.IsProcessDataEnd())
                {
                    BattleClientScene.GetInstance().ProcessCollectBigDestEffect();
                    Singleton<BattleClient>.me.SetNextState(BattleState_StepOver.GetInstance());
                }
                else
                {
                    Singleton<BattleClient>.me.ShowOutDataIndex();
                } 
            }
        }

        void HostProcessStepData()
        {
		    BattleClient battle = Singleton<BattleClient>.me;
            // Reserved output data takes precedence over both fake-battle data and the host's next
            // step.
            if (Singleton<BattleClient>.me.IsExistReserveOutDatas())
            {
                battle.ProcessReserveOutDatas();
            }
            else if (battle.IsFakeBattle())
            {
                battle.ProcessFakeBattleData();
            }
            else
            {
                // Host path: the next step is fetched and handed straight to ProcessHostStepData
                // in the same call.
                OutStepData next = battle.GetHostNextOutStep();
                battle.ProcessHostStepData(next);
            }
        }
         
    }
}
