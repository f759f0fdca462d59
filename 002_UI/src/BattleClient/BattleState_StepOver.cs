/*
 * Runs the phase that follows each battle step. On entry it processes the step-over output data,
 * raises a StepOver event and starts the fake-battle story for the current step, passing
 * OnPlayStoryOver as the callback. That callback resets the leave timer. Update counts down the
 * shared stateTimer and, once the timer's Try succeeds, LeaveCurrentState picks the next state
 * from a fixed priority list.
 */
using UnityEngine;

using BattleInterface;
using BattleHost;

namespace BattleClient
{    
    public class BattleState_StepOver : BattleState
    {
        public bool hasFinishStory;

        /// <summary>
        /// Only OnPlayStoryOver resets this timer here, so leaving the state waits on the story
        /// callback.
        /// </summary>
        private TimePoint timeToLeaveCurrentState = new TimePoint();
        public int frameToContinue;

        public BattleState_StepOver()
            : base("StepOver")
        {
        }

        private static readonly object _lockHelper = new object();
        /// <summary>
        /// Double-checked locking: the volatile field plus the second null test inside the lock
        /// ensure only one instance is created even if two threads race on the first call.
        /// </summary>
        private static volatile BattleState_StepOver _instance = null;
        public static BattleState_StepOver GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                        _instance = new BattleState_StepOver();
                }
            }
            return _instance;
        } 

        public override void Enter()
        {
            Singleton<BattleClient>.me.ProcessStepOverOutDatas();
            Singleton<BattleClient>.me.ProcessEvent(new BattleEvent(BattleEventType.StepOver));

            // Cleared before the story starts, so a callback that fires inside PlayFakeBattleStory
            // still leaves the flag true afterwards.
            hasFinishStory = false;
            ClientPlaystory.PlayFakeBattleStory(Singleton<BattleClient>.me.step, OnPlayStoryOver);
        }

        public override void Update()
        {
            Singleton<BattleClient>.me.stateTimer -= Time.deltaTime;
            if (timeToLeaveCurrentState.Try())
            {
                LeaveCurrentState();
            }
        }

        public void OnPlayStoryOver()
        {
            timeToLeaveCurrentState.Reset(0);
            // Zeroes the shared countdown so it does not carry leftover time into the next state.
            Singleton<BattleClient>.me.stateTimer = 0;
            hasFinishStory = true;
        }

        void LeaveCurrentState() 
        {
            // Checked in priority order: animal enter, animal quit, battle over, branch over. If
            // none applies, the next step starts; isCallingAnimal is cleared before switching to
            // the animal state.
            if (CanEnterAnimalEnterState())
            {
                Singleton<Battle_GodAnimal>.me.isCallingAnimal = false;
                Singleton<BattleClient>.me.SetNextState( BattleState_AnimalToBattle.GetInstance());
            }
            else if (CanEnterAnimalQuitState())
            {
                Singleton<BattleClient>.me.SetNextState( BattleState_AnimalQuit.GetInstance());
            }
            else if (CanEnterBattleOver()) 
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_BattleOver.GetInstance());
            }
            else if (CanEnterBanchOver())
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_BanchOver.GetInstance());
            }
            else
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_StepStart.GetInstance());
            }
        }
    }
}
