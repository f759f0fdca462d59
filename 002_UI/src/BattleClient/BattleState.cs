/*
 * Drives the client battle flow as a set of states, each a lazily created singleton that reads and
 * changes the shared Singleton<BattleClient> instance and picks its successor with SetNextState. A
 * state overrides Enter, Update and Exit; most arm TimePoint timers in Enter with fixed delays and
 * poll them with Try in Update, so the delay values set the order of the visual steps. BattleStart
 * leads to BanchStart, which leads to StepStart; RoundOver leads to BattleOver or RoundStart, and
 * RoundStart leads to StepStart once the shared stateTimer drops below zero. BanchOver rebuilds
 * the scene and goes on to BanchStart or BattleSucceed, BattleOver routes to a quit, BattleSucceed
 * or BattleFailed, and both animal states return to StepStart. Because each state object is
 * reused, its fields and timers persist between visits unless Enter resets them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleInterface;

namespace BattleClient
{
    /// <summary>
    /// Base of the battle states: a name, three empty hooks and condition helpers that forward to
    /// the shared BattleClient so a subclass can pick its next state.
    /// </summary>
    public class BattleState
    {
        /// <summary>
        /// Name passed up by each subclass constructor, e.g. "RoundOver" or "AnimalOffBattle".
        /// </summary>
        public string stateName;

        public BattleState(string stateName)
        {
            this.stateName = stateName;
        }

        /// <summary>
        /// Hooks do nothing by default; each state overrides only the ones it needs.
        /// </summary>
        public virtual void Enter()
        {

        }

        public virtual void Update()
        {

        }

        public virtual void Exit()
        {

        }

        //进入动物入场状态条件
        public bool CanEnterAnimalEnterState()
        {
            if (Singleton<BattleClient>.me.IsAnimalEnter())
            {
                return true;
            }

            return false;
        }

        //动物入场未结束
        protected bool CanEnterAnimalQuitState()
        {
            if (Singleton<BattleClient>.me.IsAnimalQuit())
            {
                return true;
            }

            return false;
        }

        //进入BattleOver状态条件
        protected bool CanEnterBattleOver()
        {
            if (Singleton<BattleClient>.me.IsBattleOver())
            {
                return true;
            }

            return false;
        }

        //进入BanchOver状态条件
        protected bool CanEnterBanchOver()
        {
            if (Singleton<BattleClient>.me.IsBanchOver())
            {
                return true;
            }

            return false;
        }

        //进入BattleSucceed状态条件
        protected bool CanEnterBattleSucceed()
        {
            if (Singleton<BattleClient>.me.IsBanchWin())
            {
                return true;
            }

            return false;
        }

        //进入BattleFailed状态条件
        protected bool CanEnterBattleFailed()
        {
            // True whenever the current banch is not won, whether or not the battle is over, so a
            // caller has to test for success first, as BattleOver.Enter does.
            if (Singleton<BattleClient>.me.IsBanchWin() == false)
            {
                return true;
            }

            return false;
        }

        //在BattleOver状态是否可以退出战斗：胜利奖励折线演示过关最后一关
        protected bool CanQuitBattle()
        {
            // True only for a fake battle while BattleClient's current state is BattleOver;
            // BattleOver.Enter tests this before success or failure, so such a battle ends with a
            // break result.
            if (Singleton<BattleClient>.me.currentState is BattleState_BattleOver && Singleton<BattleClient>.me.battleType == BattleType.BattleType_FakeBattle)
            {
                return true;
            }

            return false;
        }

        //敌方全部死亡
        protected void EnemyToDeath()
        {
            // Removes every role from camps[1]; camps[0] is left as it is.
            Singleton<BattleClient>.me.camps[1].RemoveAll();
        }
    }

    /// <summary>
    /// Takes the summoned animal off the field: an optional timed exit animation and effect, then a
    /// fixed sequence that hides the animal, restores the scene, replays spawn effects, brings
    /// roles back and returns to StepStart.
    /// </summary>
    public class BattleState_AnimalQuit : BattleState
    {
        /// <summary>
        /// Fetched again on each Enter; null is tolerated on the direct path, where
        /// MakeAnimalDisappear checks it, but the timed path dereferences it.
        /// </summary>
        private ClientRole animalToQuit;

        //当前阶段的计时器
        private TimePoint timeToMakeAnimalPlayAni = new TimePoint();
        private TimePoint timeToPlayQuitEffect    = new TimePoint();   
        /// <summary>
        /// These five timers are armed together by MakeAnimalPlayQuit with delays 0, 0.5, 1, 1.5
        /// and 3, so the animal vanishes first, then the scene switches back, spawn effects play,
        /// roles return and the state ends.
        /// </summary>
        private TimePoint timeToMakeAnimalDisappear = new TimePoint();
        private TimePoint timeToSwitchScene = new TimePoint();
        private TimePoint timeToShowBrithEffect=new TimePoint();
        private TimePoint timeToRoleOccur = new TimePoint();
        private TimePoint timeToLeaveState = new TimePoint();
        
        /// <summary>
        /// Per-animal settings chosen in PlayTimeQuitAniAndEffect; as fields of a reused singleton
        /// they keep their previous values when an Id falls into the default case.
        /// </summary>
        private string AnimalQuitEffectName;
        private string AnimalQuitEffectAnchor;
        private float  AnimalQuitBeginTime;
        private float  AnimalPlayEffectTime;

        public BattleState_AnimalQuit()
            : base("AnimalOffBattle")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_AnimalQuit _instance = null;

        /// <summary>
        /// Lazy singleton behind a double-checked lock; the same instance serves every entry into
        /// this state, so its fields carry over between visits.
        /// </summary>
        public static BattleState_AnimalQuit GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_AnimalQuit();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState_AnimalQuit.Enter:");

            // Read on each entry so the role from an earlier visit is not reused.
            this.animalToQuit = GetAnimalToQuit();

            // The timed exit plays only when the animal exists, has been in battle, is alive and
            // nAnimalRound equals 1; a dead animal or round 2, for example, goes straight to
            // MakeAnimalPlayQuit.
            if(animalToQuit !=null && 
               animalToQuit.isHadInBattle==true && 
               animalToQuit.isAlive==true && 
               Singleton<BattleClient>.me.nAnimalRound == 1)
            {
                //播放限时动物退场动画与特效
                PlayTimeQuitAniAndEffect();   
            }else
            {
                //让参战召唤兽播放退出动画
                MakeAnimalPlayQuit();
            }
        }

        //播放召唤兽退场动画与特效
        private void PlayTimeQuitAniAndEffect()
        {
            // Id selects the effect prefab, the bone it is anchored to and the delay before it
            // starts; an unlisted Id leaves all three unchanged.
            switch (animalToQuit.data.Id)
            {
                case 100001:
                    AnimalQuitEffectName     = "jiuwei_chuxian_effect";
                    AnimalQuitEffectAnchor   = "Dummy01";
                    AnimalQuitBeginTime      = 3.52f;
                    break;
                case 100002:
                    AnimalQuitEffectName     = "shenlong_lichang_sf";
                    AnimalQuitEffectAnchor   = "Dummy01";
                    AnimalQuitBeginTime      = 0f;
                    break;
                case 100003:
                    AnimalQuitEffectName = "jilian_lichang_sf";
                    AnimalQuitEffectAnchor = "w_fly";
                    AnimalQuitBeginTime = 0f;
                    break;
                default:
                    break;
            }

            // The length of the "lichang" clip decides both when the shared exit sequence starts
            // and how long the effect lasts.
            AnimalPlayEffectTime = animalToQuit.updateRoleAnim.GetAnimLength("lichang");

            // Both timers are armed in the same call, so for Id 100001 the effect comes 3.52 after
            // the clip starts, and MakeAnimalPlayQuit follows once the clip length has passed.
            timeToPlayQuitEffect.Reset(AnimalQuitBeginTime);
            timeToMakeAnimalPlayAni.Reset(AnimalPlayEffectTime);
            animalToQuit.realmodel.GetComponent<Animation>().Play("lichang");
        }

        private void PlayAnimalQuitEffect()
        {
            // Placed at the anchor bone's current position with no rotation, lasting
            // AnimalPlayEffectTime, loaded from the Effects/ folder.
            Singleton<BattleClient>.me.GetEffectManager().PlayEffect(AnimalQuitEffectName,
                animalToQuit.GetBonePosition(AnimalQuitEffectAnchor), Quaternion.identity, AnimalPlayEffectTime,"Effects/");
        }

        private void MakeAnimalPlayQuit()
        {
            // Hiding the animal gets the earliest delay so it happens before the scene is restored
            // at 0.5.
            timeToMakeAnimalDisappear.Reset(0f);
            timeToSwitchScene.Reset(0.5f);
            timeToShowBrithEffect.Reset(1f);
            timeToRoleOccur.Reset(1.5f);
            timeToLeaveState.Reset(3f);

            // Reached from both the timed and the direct path, so the animal state is reset
            // whenever the exit sequence begins.
            Singleton<BattleClient>.me.ResetAnimalState();
        }

        //获进行一次召唤兽退出的召唤兽
        private ClientRole GetAnimalToQuit()
        {
            return Singleton<BattleClient>.me.GetAnimalRole();
        }

        public override void Update()
        {
            // Timers are polled in this fixed order on every Update; the first two are armed only
            // on the timed path, the rest by MakeAnimalPlayQuit.
            if (timeToPlayQuitEffect.Try())
            {
                PlayAnimalQuitEffect();
            }

            // Once the exit clip has run its length, this arms the shared exit timers.
            if (timeToMakeAnimalPlayAni.Try())
            {
                MakeAnimalPlayQuit();
            }

            if (timeToMakeAnimalDisappear.Try())
            {
                MakeAnimalDisappear();
            }

            if (timeToShowBrithEffect.Try())
            {
                ShowBrithEffect();
            }

            if (timeToSwitchScene.Try())
            {
                SwitchScene();
            }

             if (timeToRoleOccur.Try())
            {
                RoleOccur();
            }

            if (timeToLeaveState.Try())
            {
                LeaveState();
            }          
        }

        //动物播放召唤状态踮脚状态动画
        private void MakeAnimalPlay()
        {
            animalToQuit.realmodel.GetComponent<Animation>().Play("lichang");
        }

        //让召唤兽消失掉
        private void MakeAnimalDisappear()
        {
            if (animalToQuit != null)
            {
                // Only the animal is hidden when present, but the mode goes back to NormalBattle
                // even when no animal was found.
                animalToQuit.SetEnable(false);
            }

            Singleton<BattleClient>.me.battleModeType = BattleModeType.NormalBattle;
            
        }

        //转换战斗模式类型
        private void ChangeBattleModeType()
        {
            bool canIn = Singleton<BattleClient>.me.camps[0].HasAnimalInBattle();
            bool canIn2 = Singleton<BattleClient>.me.camps[1].HasAnimalInBattle();

            if (canIn == false && canIn2 == false)
            {
                Singleton<BattleClient>.me.battleModeType = BattleModeType.NormalBattle;
            }
        }
        
        private void ShowBrithEffect()
        {
            // Slots 0 to 5 of BattleClient.roles; empty or dead slots get no spawn effect, and
            // each effect lasts 3.
            for (int i = 0; i < 6; i++)
            {
                ClientRole x = Singleton<BattleClient>.me.roles[i];

                if (x != null && x.hasDeath == false)
                {
                    Singleton<BattleClient>.me.GetEffectManager().PlayEffect("s_guai_chusheng", x.model.transform.position,
                        Quaternion.identity, 3, "Effects/s_buff/");
                }
            }
        }

        private void SwitchScene()
        {
            // Restores models, effects and fog and hides the second model group, undoing the view
            // used while the animal was on the field.
            BattleClientScene.GetInstance().ChangeModelsVisible(true);
            BattleClientScene.GetInstance().ChangeEffectsVisible(true);
            BattleClientScene.GetInstance().ChangeFogVisible(true);
            BattleClientScene.GetInstance().ChangeModelsVisible1(false);

            // If camp 0's animal took part in battle, the battle panel is told to leave its animal
            // card mode.
            var card=Singleton<BattleClient>.me.camps[0].GetCampAnimal();
            
            if (card != null && card.isHadInBattle)
            {                
                UI.PanelID panelById = UI.PanelID.BattlePanelClient;
                UI.PanelManage.me.GetPanel<UI.UIBattleXClient>(panelById).ExitCardAnimalBattle();
            }
        }

        private void RoleOccur()
        {
            // Runs at 1.5, after the scene is back at 0.5 and the spawn effects have started at 1.
            Singleton<BattleClient>.me.ProcessAnimalRoleInBattleDatas();
        }

        private void LeaveState()    
        {
            // Always returns to StepStart, 3 after the exit sequence began.
            Singleton<BattleClient>.me.SetNextState(BattleState_StepStart.GetInstance());
        }
    }

    /// <summary>
    /// Brings the animal into battle: plays its entry script at once and hands back to StepStart
    /// after the duration Battle_GodAnimal gives for that animal.
    /// </summary>
    public class BattleState_AnimalToBattle : BattleState
    {
        /// <summary>
        /// Set on each Enter from GetAnimalRole; Enter dereferences it at once, so a role has to
        /// exist when this state is entered.
        /// </summary>
        public ClientRole targetAnimal = null;

        //当前阶段的计时器     
        private TimePoint timeToPlayScript = new TimePoint();
        private TimePoint timeToLeaveState = new TimePoint(); 

        public BattleState_AnimalToBattle()
            : base("AnimalToBattle")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_AnimalToBattle _instance = null;

        public static BattleState_AnimalToBattle GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_AnimalToBattle();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState_AnimalToBattle.Enter:");

            targetAnimal = GetAnimalToBattle();
            // Set before the script plays, so the flag is already true when AnimalQuit later tests
            // isHadInBattle.
            targetAnimal.isHadInBattle = true;

            // Per-animal duration decides when LeaveState fires; a value of 2.5, for example,
            // keeps this state for 2.5 while the script runs.
            float animalInDurationTime=Singleton<Battle_GodAnimal>.me.GetAnimalToBattleDurationTime(targetAnimal);
           
            timeToPlayScript.Reset(0f);
            timeToLeaveState.Reset(animalInDurationTime);
            
            Singleton<BattleClient>.me.ResetAnimalState();
           
        }

        public override void Update()
        {
            if (timeToPlayScript.Try())
            {
                PlayScript();
                // Binds the HP bar to the animal right after its script starts.
                UIHpBar.SetRole(targetAnimal);
            }

            if (timeToLeaveState.Try())
            {
                LeaveState();
            } 
        }

        //播放动物参战动画脚本
        private void PlayScript()
        {
            Singleton<Battle_GodAnimal>.me.AnimalToBattle(targetAnimal);
        }

        private void LeaveState()
        {
            Singleton<BattleClient>.me.SetNextState(BattleState_StepStart.GetInstance());
        }

        private ClientRole GetAnimalToBattle()
        {
            return Singleton<BattleClient>.me.GetAnimalRole();
        }
    }

    /// <summary>
    /// Ends one banch: hides the UI, runs the roles to the end point, fades to black, tears down
    /// the monster anchor, then rebuilds the scene for the next banch or goes to victory.
    /// </summary>
    public class BattleState_BanchOver : BattleState
    {
        //当前阶段的计时器       
        private TimePoint timeToHideUi = new TimePoint();
        private TimePoint timeToRoleMove = new TimePoint();
        private TimePoint timeToFadeBlack = new TimePoint();        
        private TimePoint timeToRoleLeave = new TimePoint();
        private TimePoint timeToSwitchScene = new TimePoint();

        /// <summary>
        /// Gates SwitchState: disabled in Enter and armed only by OnSwitchOver, so the rebuild
        /// never starts before SwitchScene has run.
        /// </summary>
        private Counter switchSceneOver = new Counter();
        
        public BattleState_BanchOver()
            : base("BanchOver")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_BanchOver _instance = null;

        public static BattleState_BanchOver GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_BanchOver();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState: Banch Over");

            // Delays 0, 1, 2, 3 and 3; leaving and switching share 3, and Update polls RoleLeave
            // before SwitchScene.
            timeToHideUi.Reset(0f);
            timeToRoleMove.Reset(1f);
            timeToFadeBlack.Reset(2f);
            timeToRoleLeave.Reset(3f);
            timeToSwitchScene.Reset(3f);

            // Disabled so a count left from the previous banch cannot fire SwitchState early.
            switchSceneOver.Disable();

            // Raised to BattleClientSystem as the state begins, before any timed step.
            BattleEvent myEvent = new BattleEvent(BattleEventType.BanchOver);
            BattleClientSystem.GetInstance.onEvent(myEvent);
        }

        public override void Update()
        {
            if (timeToHideUi.Try())
            {
                //隐藏UI
                HideUi();
            }

            if (timeToRoleMove.Try())
            {
                //角色向右移动
                RoleMove();
            }

            if (timeToFadeBlack.Try())
            {
                //渐黑处理
                FadeBlack();
            }

            if (timeToRoleLeave.Try())
            {
                //角色进入屠宰船状态
                RoleLeave();
            }

            if (timeToSwitchScene.Try())
            {
                //切换场景
                SwitchScene();
            }            
           
            if (switchSceneOver.Try())
            {
                //状态切换
                SwitchState();
            }
        }

        //角色向右移动到屠宰船位置
        public void RoleMove()
        {
            // The speed value is the distance divided by 7, e.g. a distance of 14 gives 2; the
            // same value drives the run animation of slots 0 to 5 and the LerpTransform that moves
            // the role anchor to trsEndPos.
            float fDistance = Vector3.Distance(BattleClientScene.GetInstance().trsRolePos.position, BattleClientScene.GetInstance().trsEndPos.position);
            float fSpeed    = fDistance / 7.0f;
            for (int i = 0; i < 6; i++)
            {
                ClientRole role = Singleton<BattleClient>.me.roles[i];
                if (role != null)
                {
                    role.AddPlayAnim("run", fSpeed, 0f);
                }
            }
            LerpTransform.Begin(BattleClientScene.GetInstance().objRoleDefinePos, BattleClientScene.GetInstance().trsRolePos, BattleClientScene.GetInstance().trsEndPos, fSpeed);
        }

		public void HideUi()
		{
            // Hidden at delay 0; BanchStart shows it again after its story ends.
            var cliBattleClientPanel = UI.PanelManage.me.getPanelById ( UI.PanelID.BattlePanelClient );
            cliBattleClientPanel.SetVisible(false);
		}

		public void FadeBlack()
		{
			// Raises the mask on the same layer 1 that SwitchState later clears with HideMask(1,
			// 0, null).
			UIMask.GetInstance().BeginShowMask ( 1, 0, null );
		}       

        public void SwitchScene()
        {
            Debuger.Log("SwitchScene:");
            //移除左移
            LerpTransform lerpTransform = BattleClientScene.GetInstance().objRoleDefinePos.GetComponent<LerpTransform>();
            // Removes the LerpTransform added by RoleMove so the role anchor stops moving before
            // the scene is rebuilt.
            if (lerpTransform)
            {
                GameObject.Destroy(lerpTransform);
            }

            // The reference is cleared along with the object, so later code finds no monster
            // anchor until the scene is set up again.
            GameObject.Destroy(BattleClientScene.GetInstance().objMonsterDefinePos);
            BattleClientScene.GetInstance().objMonsterDefinePos = null;

            OnSwitchOver();
        }

        public void OnSwitchOver()
        {
            // Arms the counter that lets Update call SwitchState.
            switchSceneOver.Reset(2);
        }        

        //角色离场
        public void RoleLeave()
        {

        }

        public void SwitchState()
        {
            Debuger.Log("BattleState_BanchOver.SwitchState:");

            // Shuts the battle down, drops the mask raised by FadeBlack, and rebuilds scene,
            // client and UI from currentBattleData.battleType before choosing the next state.
            Singleton<BattleClient>.me.LeaveBattleShutDown();

            UIMask.GetInstance().HideMask(1, 0, null);
            var battleType = Singleton<BattleClient>.me.currentBattleData.battleType;
            BattleClientScene.GetInstance().InitBattleScene(battleType);
            Singleton<BattleClient>.me.InitForBattleWhenLoadSceneOver();
            BattleClientSystem.GetInstance.InitBattleConfigAndUI(false);

            //下一场战斗
            if (Singleton<BattleClient>.me.IsBattleOver())
            {
                // IsBattleOver is read after the rebuild above; true goes straight to
                // BattleSucceed, otherwise the next banch starts.
                Singleton<BattleClient>.me.SetNextState(BattleState_BattleSucceed.GetInstance());
            }
            else
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_BanchStart.GetInstance());
            }
        }
    }

    /// <summary>
    /// Opens a banch: runs the roles in, spawns the monsters, plays the banch story at the first
    /// speed setting, then shows the battle UI and hands over to StepStart.
    /// </summary>
    public class BattleState_BanchStart : BattleState
    {
        //当前阶段的计时器     
        private TimePoint timeToShowUi        = new TimePoint();
        private TimePoint timeToRoleMove      = new TimePoint();
        private TimePoint timeToPlayStory     = new TimePoint();
        private TimePoint timeToMonsterEffectOccur = new TimePoint();
        private TimePoint timeToMosterOccur     = new TimePoint();
        private TimePoint timeToShowHalo      = new TimePoint();
        private TimePoint timeToLeaveState    = new TimePoint();

        /// <summary>
        /// Holds back the UI and leave steps in Update until the story has ended or was not played.
        /// </summary>
        private bool hasFinishStory = false;
        /// <summary>
        /// Speed saved before the story forces BattleAccelerate_First, and restored in
        /// OnPlayStoryOver.
        /// </summary>
        private BattleAccelerate m_eCurAccelerate = BattleAccelerate.BattleAccelerate_First;

        public BattleState_BanchStart()
            : base("BanchStart")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_BanchStart _instance = null;

        public static BattleState_BanchStart GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {                       
                        _instance = new BattleState_BanchStart();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState: Enter BanchStart.");

            // The singleton keeps its timers between banches, so all seven are disabled before
            // five are armed again.
            ReSetAllTimePoint();

            // Clears the shared stateTimer and records the step at which this banch started.
            Singleton<BattleClient>.me.stateTimer = 0;
            Singleton<BattleClient>.me.banchStartStep = Singleton<BattleClient>.me.step;
            this.hasFinishStory = false;

            var cliBattleClientPanel = UI.PanelManage.me.getPanelById ( UI.PanelID.BattlePanelClient );
            // Kept hidden through the run-in and the story; Update shows it through timeToShowUi.
            cliBattleClientPanel.SetVisible(false);

            // Order by delay: roles move at 0.1, monster effect at 2, monsters appear at 2.5, halo
            // at 3.0 and the story at 3.1, after the monsters are visible.
            timeToRoleMove.Reset(0.1f);
            timeToPlayStory.Reset(0.1f + 3f);
            timeToMonsterEffectOccur.Reset(2f);
            timeToMosterOccur.Reset(2.5f);           
            timeToShowHalo.Reset(3.0f);
        }

        private void ReSetAllTimePoint()
        {
            timeToRoleMove.Disable();           
            timeToPlayStory.Disable();     
            timeToMonsterEffectOccur.Disable();
            timeToMosterOccur.Disable();     
            timeToShowHalo.Disable();
            timeToShowUi.Disable();     
            timeToLeaveState.Disable();     
        }

        private void StartPlayStory()
        {
            m_eCurAccelerate = Singleton<BattleClient>.me.currentAccelerate;
            Singleton<BattleClient>.me.SetAccelerate(BattleAccelerate.BattleAccelerate_First);
            // Story index is banch - 1, so banch 1 plays story 0; a false return means no story
            // started, and the callback is then run by hand so the state still moves on.
            this.hasFinishStory = !ClientPlaystory.PlayInstanceStroy(Singleton<BattleClient>.me.banch - 1, OnPlayStoryOver);
            if (this.hasFinishStory)
                OnPlayStoryOver(new UI.ActionObject());
        }

        private void OnPlayStoryOver(UI.ActionObject actObj)
        {
            // UI appears 0.1 and the state ends 0.5 after the story, with the saved speed put
            // back.
            timeToShowUi.Reset(0.1f);
            timeToLeaveState.Reset(0.5f);
            this.hasFinishStory = true;
            Singleton<BattleClient>.me.SetAccelerate(m_eCurAccelerate);
        }
        
        //玩家在第一章第五关才执行的引导操作
        private void GuideForChapterOneGateFive()
        {
           
        }

        public override void Update()
        {
            // These four steps come before the story check below, so the run-in and monster spawn
            // carry on while Update waits for the story.
            if (timeToPlayStory.Try())
            {
                //剧情播放
                StartPlayStory();
            }

            if (timeToRoleMove.Try())
            {
                //角色向右移动
                RoleMove();
            }          

            if (timeToMonsterEffectOccur.Try())
            {
                //怪物出生特效
                MonsterEffectOccur();
            }

            if (timeToMosterOccur.Try())
            {
                //怪物出生
                MosterOccur();
            }            

            //如果剧情还没播完，就等待。
            if (!this.hasFinishStory)
                return;

            // KOF battles use their own panel; other types show the standard panel, refresh its
            // role icons and rebuild the HP bars.
            if (timeToShowUi.Try())
            {
                //显示UI
                if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
                {
                    var panel = UI.PanelManage.me.getPanelById ( UI.PanelID.BattleKOFPanelClient );
                    panel.SetVisible(true);
                }
                else
                {                  
                    UI.UIBattleXClient cliBattleClientPanel = UI.PanelManage.me.GetPanel<UI.UIBattleXClient>(UI.PanelID.BattlePanelClient);
                    cliBattleClientPanel.SetVisible(true);
                    cliBattleClientPanel.UpdateRoleIconsInit();
                    ShowHp();
                }
            }

            // For KOF the panel is told that round 1 starts before the state is left.
            if (timeToLeaveState.Try())
            {
                //让角色血条显示出来
                if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
                {                  
                    var panel = UI.PanelManage.me.GetPanel<UI.UIBattleKOFClient>(UI.PanelID.BattleKOFPanelClient);
                    panel.SetRoundStart(1);
                }

                LeaveState();
            }
        }

        private void ShowHp()
        {
            // Bars are cleared, then bound again with their buffs for every non-null slot in
            // roles, monster slots included.
            UIHpBar.ResetAll();

            for (int i = 0; i < Singleton<BattleClient>.me.roles.Length; i++)
            {
                ClientRole ent = Singleton<BattleClient>.me.roles[i];

                if (ent != null)
                {
                    UIHpBar.SetRole(ent);
                    UIHpBar.SetRoleBuffs(ent);
                }
            }
        }

        //角色向右移动
        private void RoleMove()
        {
            // Fake battles pin the role anchor at trsRolePos with a zero value; other types run it
            // from trsBeginPos to trsRolePos.
            if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_FakeBattle)
            {
                LerpTransform.Begin(BattleClientScene.GetInstance().objRoleDefinePos, BattleClientScene.GetInstance().trsRolePos,
                   BattleClientScene.GetInstance().trsRolePos, 0);
            }
            else
            {
                // Duration is the gap between the monster-effect and role-move delays, 2 - 0.1 =
                // 1.9 with the values from Enter, so the roles arrive as the spawn effect plays;
                // the same value is passed as the run animation speed.
                float fDuration = timeToMonsterEffectOccur.delay - timeToRoleMove.delay;
                float fSpeed = fDuration;
                for (int i = 0; i < 6; i++)
                {
                    ClientRole role = Singleton<BattleClient>.me.roles[i];
                    if (role != null)
                    {
                        role.AddPlayAnim("run", fSpeed, 0f);
                        RoleReset.Begin(role, 0, false, 1f);
                    }
                }

                LerpTransform.Begin(BattleClientScene.GetInstance().objRoleDefinePos, BattleClientScene.GetInstance().trsBeginPos, BattleClientScene.GetInstance().trsRolePos, fDuration); 
            }            
        }

        //怪物出生特效
        private void MonsterEffectOccur()
        {
            for (int i = 0; i < 6; i++)
            {
                // i from 0 to 5 plus 9 covers slots 9 to 14; only roles flagged isInBattle get the
                // effect.
                int roleId = 9 + i;

                ClientRole x = Singleton<BattleClient>.me.roles[roleId];

                if (x != null && x.isInBattle)
                {
                    Singleton<BattleClient>.me.GetEffectManager().PlayEffect("s_guai_chusheng", x.model.transform.position,
                        Quaternion.identity, 3, "Effects/s_buff/");
                }
            }            
        }

        //怪物出生
        private void MosterOccur()
        {
            for (int i = 0; i < 6; i++)
            {
                int roleId = 9 + i;
                ClientRole x = Singleton<BattleClient>.me.roles[roleId];

                if (x != null)
                {   
                    // Monsters in battle become visible and bosses turn on the effect at their
                    // station; other roles in those slots have the visible mask cleared.
                    if (x.isInBattle)
                    {
                        x.SetMask(RoleMask.ModelVisible);

                        if (x.data.IsBoss == true)
                        {
                            BattleClientScene.GetInstance().SetMonsterEffectVisable(x.statioin, true);
                        }
                    }
                    else
                    {
                        x.ClearMask(RoleMask.ModelVisible);
                    }
                }
            }

            //把下一关的角色数据导入敌方战斗数据表里面
            if (Singleton<BattleClient>.me.banch > 1)
            {
                // Skipped on banch 1.
                Singleton<BattleClient>.me.ProcessBanchReserveOutDatas();
            }
        }

        //角色冒光
        private void ShowHalo()
        {
        }

        private void LeaveState()
        {
            GuideForChapterOneGateFive();
            //把演员移出来
            LerpTransform lerpTransform = BattleClientScene.GetInstance().objRoleDefinePos.GetComponent<LerpTransform>();
            if (lerpTransform != null)
            {
                GameObject.Destroy(lerpTransform);
            }
           
            Singleton<BattleClient>.me.SetNextState(BattleState_StepStart.GetInstance());
        }
    }

    /// <summary>
    /// Sends the player slots to death, waits 2.5 of frame time, then leaves the battle with a
    /// failed result or returns to the debug screen.
    /// </summary>
    public class BattleState_BattleFailed : BattleState
    {
        /// <summary>
        /// Makes RealFailBattle run once, though Update keeps being called after the countdown
        /// ends.
        /// </summary>
        private bool hasTrigger;
        private float fTimeToFinish = 2.5f;

        public BattleState_BattleFailed()
            : base("BattleFailed")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_BattleFailed _instance = null;

        public static BattleState_BattleFailed GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_BattleFailed();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("Enter State BattleFailed.");

            UIHpBar.ResetAll();

            // Both are reset on each entry because the singleton is reused.
            this.fTimeToFinish = 2.5f;
            this.hasTrigger = false;
            // Only slots 0 to 5 go to ExpdBattleToDeath; null slots are skipped.
            for (int i = 0; i < 6; i++)
            {
                ClientRole role = Singleton<BattleClient>.me.roles[i];
                if (role != null)
                    role.ExpdBattleToDeath();
            }

            
            //触发战斗结束事件
            BattleEvent myEvent = new BattleEvent(BattleEventType.BattleFailed);
            BattleClientSystem.GetInstance.onEvent(myEvent);
        }

        public override void Update()
        {
            // Counts down by frame time, e.g. at 0.02 per frame it reaches 0 after about 125
            // frames.
            fTimeToFinish -= UnityEngine.Time.deltaTime;
            if (fTimeToFinish <= 0 && !this.hasTrigger)
            {
                this.hasTrigger = true;
                RealFailBattle();                
            }
        }

        private void RealFailBattle()
        {
            // Quit first, then report; when the debug instance exists it takes the result in place
            // of BattleManageController.
            Singleton<BattleClient>.me.QuitBattle();

            if (BattleClientDebug.GetInstance() == null)
                BattleManageController.Instance.EndBattle(BattleResultType.BattleFailed);
            else
                BattleClientDebug.GetInstance().BackToBattleDebug();
        }
    }

    /// <summary>
    /// Decision state: raises the over event, clears pools and small-battle data, then in Enter
    /// routes to a quit, success or failure; Update does nothing.
    /// </summary>
    public class BattleState_BattleOver : BattleState
    {
        public BattleState_BattleOver()
            : base("BattleOver")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_BattleOver _instance = null;

        public static BattleState_BattleOver GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_BattleOver();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState_BattleOver.Enter:_" + Time.time);

            //触发战斗结束事件
            Singleton<BattleClient>.me.ProcessEvent(new BattleEvent(BattleEventType.BattleOver));
            
            // Cleanup runs before the routing, so each outcome starts from the cleared pools.
            Singleton<ObjectsPoolMgr>.me.RemoveAll();
            Singleton<BattleClient>.me.ClearWhenQuitSmallBattle();            

            // Order matters: the fake-battle quit is tested first, then a banch win;
            // CanEnterBattleFailed is the plain negation of IsBanchWin, so it catches the cases
            // left.
            if (CanQuitBattle())
            {                
                QuitBattle();
                return;
            }

            if (CanEnterBattleSucceed())
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_BattleSucceed.GetInstance());
                return;
            }

            if (CanEnterBattleFailed())
            {
                Singleton<BattleClient>.me.SetNextState(
                    BattleState_BattleFailed.GetInstance());
                return;
            }

            Debuger.LogError("Should not enter state BattleOver.");
        }

        public override void Update()
        {
           
        }
       
        private void QuitBattle()
        {
            //将战斗结果返回给战斗结果控制器BattleManageController
            BattleManageController.Instance.EndBattle(BattleResultType.BattleBreak);
        }
    }

    /// <summary>
    /// Entry state: starts the scene's battle music and moves to BanchStart from Enter.
    /// </summary>
    public class BattleState_BattleStart : BattleState
    {
        public BattleState_BattleStart()
            : base("BattleStart")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_BattleStart _instance = null;

        public static BattleState_BattleStart GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_BattleStart();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState_BattleStart.Enter:battleType("+Singleton<BattleClient>.me.battleType+")");
            // -- init bgm
            SceneConfigData cSceneConfigData = Singleton<Table<SceneConfigData>>.me.GetByKey<string>("SceneName", 
                Singleton<BattleClient>.me.currentSceneName);
            // Config is looked up by SceneName equal to currentSceneName; with no row the music is
            // left alone and the state still moves on.
            if (cSceneConfigData != null)
            {
                // Play is skipped when the same track already runs on the BgMusic channel, so that
                // track is not restarted.
                if (!SingletonMonoBehaviour<AudioManager>.me.IsPlaying(AudioManager.ChannelName.BgMusic, "Audios/battle/" + cSceneConfigData.BgMusic) )
                {
                    SingletonMonoBehaviour<AudioManager>.me.Play("Audios/battle/" + cSceneConfigData.BgMusic, AudioManager.ChannelName.BgMusic, true); 
                }           
            }
            // The move happens inside Enter, so Update is left empty.
            Singleton<BattleClient>.me.SetNextState(BattleState_BanchStart.GetInstance());
        }

        public override void Update()
        {            
           
        }

        public override void Exit()
        {
            Debuger.Log("BattleState: Exist BattleStart.");
        }
    }

	/// <summary>
	/// Plays the victory story, then on timers armed when it ends moves the winners, cheers and
	/// ends the battle.
	/// </summary>
	public class BattleState_BattleSucceed : BattleState
	{
        /// <summary>
        /// False while the victory story plays; Update does nothing until OnStoryOver sets it.
        /// </summary>
        private bool canContinue;

        private TimePoint fTimeMoveRole     = new TimePoint();
        private TimePoint fTimeToCheer      = new TimePoint();
        private TimePoint fTimeToFinish     = new TimePoint();

		public BattleState_BattleSucceed()
			: base("BattleSucceed")
		{

		}

		private static readonly object _lockHelper = new object();
		private static volatile BattleState_BattleSucceed _instance = null;

		public static BattleState_BattleSucceed GetInstance()
		{
			if (_instance == null)
			{
				lock (_lockHelper)
				{
					if (_instance == null)
					{
						_instance = new BattleState_BattleSucceed();
					}
				}
			}
			return _instance;
		}

		public override void Enter()
		{
			Debuger.Log("BattleState_BattleSucceed.Enter_" + Time.time);

            //隐藏血条
            UIHpBar.ResetAll();

            //走胜利剧情
            this.canContinue = !ClientPlaystory.PlayInstanceStroy(3, OnStoryOver);
            // Story 3 is fixed here; a false return means no story ran, and OnStoryOver is called
            // directly, which also arms the timers.
            if (this.canContinue)
                OnStoryOver(new UI.ActionObject());

            //触发战斗结束事件
            BattleEvent myEvent = new BattleEvent(BattleEventType.BattleSucceed);
            // The success event fires right after the story call, not when the story ends.
            BattleClientSystem.GetInstance.onEvent(myEvent);
		}

		public override void Update()
        {
            if (!this.canContinue)
                return;

            if (this.fTimeMoveRole.Try())
            {
                //角色向右移动
                MoveRole();
            }

            if (this.fTimeToCheer.Try())
            {
                //欢呼
                Cheer();
            }

            if (this.fTimeToFinish.Try())
            {
                //结束战斗
                RealBattleSuccess();
            }
		 }

        //欢呼声音
        private void PlayRolesSound()
        {
            List<ClientRole> roles = new List<ClientRole>();

            // Candidates come from slots 0 to 8, only roles in battle and alive.
            for (int i = 0; i < 9; i++)
            {
                //随机抽取一个英雄播放音效。
                ClientRole x = Singleton<BattleClient>.me.roles[i];
                 //因为roles可能为null，所以x也需要判断是否为null。
                 if (x != null && x.isInBattle == true && x.isAlive == true)
                 {
                     roles.Add(x);
                 }
            }

            if (roles.Count > 0)
            {
                //抽选一个角色播放胜利欢呼声音
                int index = UnityEngine.Random.Range(0, roles.Count);

                // Random.Range with int bounds excludes the maximum, so 3 candidates give index 0,
                // 1 or 2; the clip path ends with that role's data Id and "_0".
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/duibai/choukaduibai/" + roles[index].data.Id + "_0",
                    AudioManager.ChannelName.Dialogue); 
            }
            else
            {
                // Reached when no role is both alive and in battle; no sound plays.
                Debuger.LogError("Error PlayRolesSound:roles is 0 !" );
            }
        }

        private void MoveRole()
        {
            Debuger.Log("MoveRole:_" + Time.time);

            // Camp 0 roles run to victory spots; camp 1 roles are hidden with their station
            // effects off.
            ClientRole[] campRole = Singleton<BattleClient>.me.camps[0].InBattle();
            ClientRole[] campRole2 = Singleton<BattleClient>.me.camps[1].InBattle();

            for (int i = 0; i < campRole.Length; i++)
            {
                ClientRole role = campRole[i];
                // Target is chosen from index i and the number of in-battle roles in camp 0.
                Transform trsTarget = BattleClientScene.GetInstance().GetRoleWinBattleTransform(i, campRole.Length);
                float fDistance = (trsTarget.position - role.model.transform.position).magnitude;
                // Value is distance over 4, e.g. 8 units give 2, passed both to the tween and to
                // the run animation.
                float fSpeed = fDistance / 4f;
				mTweenPosition.TweenPosition (role.model, fSpeed, role.model.transform.position, trsTarget.position);
                role.AddPlayAnim("run", fDistance / 4);
            }

            for (int i = 0; i < campRole2.Length; i++)
            {
                ClientRole role = campRole2[i];

                BattleClientScene.GetInstance().SetMonsterEffectVisable(role.statioin, false);//屏蔽掉光特效播放
                role.model.SetActive(false);
            }
        }

        //胜利动画
        private void Cheer()
        {
            //播放欢呼声音
            PlayRolesSound();

            // Same filter as PlayRolesSound, so the role heard cheering is also one that plays
            // "win".
            for (int i = 0; i < 9; i++)
            {
                ClientRole x = Singleton<BattleClient>.me.roles[i];
                //因为roles可能为null，所以x也需要判断是否为null。
                if (x != null && x.isInBattle == true && x.isAlive == true)
                {
                    x.AddPlayAnim("win", 1f);
                }
            }
        }

        private void OnStoryOver(UI.ActionObject actObj)
        {
            // A paused battle is set back to Play before the timers are armed.
            if (Singleton<BattleClient>.me.playpause == BattlePlayPause.Pause)
            {
                Singleton<BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
            }

            // Move at 0.2, cheer 2 later at 2.2, finish 1 after that at 3.2.
            fTimeMoveRole.Reset(0.2f);
            fTimeToCheer.Reset(0.2f + 2f);
            fTimeToFinish.Reset(0.2f + 2f + 1f);
            this.canContinue = true;
        }

        private void RealBattleSuccess()
        {
            Singleton<BattleClient>.me.QuitBattle();

            if (BattleClientDebug.GetInstance() == null)
                BattleManageController.Instance.EndBattle(BattleResultType.BattleSucceed);
            else
                BattleClientDebug.GetInstance().BackToBattleDebug();
        }
	}
    
    /// <summary>
    /// Pass-through state: resets per-round counters and routes to BattleOver or RoundStart from
    /// Enter.
    /// </summary>
    public class BattleState_RoundOver : BattleState
    {
        public BattleState_RoundOver()
            : base("RoundOver")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_RoundOver _instance = null;

        public static BattleState_RoundOver GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_RoundOver();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState: Enter RoundOver.");

            // stateTimer at 0 is what RoundStart counts down from, so RoundStart leaves on its
            // first Update with any positive frame time, e.g. 0 - 0.016 < 0.
            Singleton<BattleClient>.me.buffStep = 0;
            Singleton<BattleClient>.me.stateTimer = 0;

            if (CanEnterBattleOver())
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_BattleOver.GetInstance());
            }
            else
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_RoundStart.GetInstance());
            }
        }

        public override void Update()
        {

        }
    }

    /// <summary>
    /// Waits until the shared stateTimer falls below 0, then goes to StepStart.
    /// </summary>
    public class BattleState_RoundStart : BattleState
    {
        public BattleState_RoundStart()
            : base("RoundStart")
        {

        }

        private static readonly object _lockHelper = new object();
        private static volatile BattleState_RoundStart _instance = null;

        public static BattleState_RoundStart GetInstance()
        {
            if (_instance == null)
            {
                lock (_lockHelper)
                {
                    if (_instance == null)
                    {
                        _instance = new BattleState_RoundStart();
                    }
                }
            }
            return _instance;
        }

        public override void Enter()
        {
            Debuger.Log("BattleState: Enter Round Start.");
        }

        public override void Update()
        {
            // stateTimer lives on BattleClient and is set by other states, to 0 by RoundOver and
            // BanchStart; a value of 1.5 would hold this state for 1.5 of frame time.
            Singleton<BattleClient>.me.stateTimer -= Time.deltaTime;
            if (Singleton<BattleClient>.me.stateTimer < 0)
            {
                Singleton<BattleClient>.me.SetNextState(BattleState_StepStart.GetInstance());
            }

        }
    }
}
