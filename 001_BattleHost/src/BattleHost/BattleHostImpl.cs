/*
 * Runs one battle per call for a client or server host. Init stores the configuration and
 * CreateSingleton constructs the shared per-battle singletons. StartBattle validates the input,
 * resets those singletons, picks a flow controller for the battle type and runs its first step.
 * After that a caller either pulls output one step at a time with GetNextOutStep, or runs the
 * whole battle with GetBattleResult. Manual input (skills, animal calls, auto toggle) goes to the
 * Battle, BigSkillQueue or current controller singletons. Nearly every method reads initData or
 * the selected controller, so Init and StartBattle have to come first.
 */
using System.Collections.Generic;
using BattleInterface;
using System.Xml.Serialization;

namespace BattleHost
{
	class BattleHostImpl : Singleton<BattleHostImpl>, IBattleHost
	{
		/// <summary>
		/// Set only by Init and null before it. GetBattleHostDebuger and GetBattleHostHelper check
		/// for null, but the other methods dereference it directly.
		/// </summary>
		public InitData initData;

		public void Init(InitData initData)
		{
			this.initData = initData;
			HostDebuger.Log("BattleHost: BattleHostImpl.Init");
			HostDebuger.Log("BattleHost: InitData（hostType：" + initData.hostType + ", tablePath:" + initData.tablePath);
		}

		/// <summary>
		/// Only constructs the instances. Per-battle state is cleared separately by the Reset calls
		/// in StartBattle.
		/// </summary>
		public void CreateSingleton()
		{
			Singleton<Battle>.Construct();
			Singleton<BattleEventSystem>.Construct();
			Singleton<BattleHostDebugerImpl>.Construct();
			Singleton<BattleHostHelperImpl>.Construct();
			Singleton<BigSkillQueue>.Construct();
			Singleton<BuffFactory>.Construct();
			Singleton<FlowCtrlSelector>.Construct();
			Singleton<GodAnimalController>.Construct();
			Singleton<ExecQueue>.Construct();
			Singleton<RandomHelper>.Construct();
			Singleton<ResultQueue>.Construct();
		}
		
		/// <summary>
		/// Gives a queue only when hosting a client whose current controller is
		/// LabourInsBattleController or PveCheckBattleController. Every other case logs an error
		/// and returns null.
		/// </summary>
		public Queue<BattleInterface.ManualInputData> GetManualQueue()
		{
			if(initData.hostType==BattleInterface.HostType.Client){
				if(Singleton<FlowCtrlSelector>.me.controller is LabourInsBattleController){
					LabourInsBattleController ctrler = Singleton<FlowCtrlSelector>.me.controller as LabourInsBattleController;
					if(ctrler!=null)
						return ctrler.manuals;
				}
				else if(Singleton<FlowCtrlSelector>.me.controller is PveCheckBattleController){
					PveCheckBattleController ctrler = Singleton<FlowCtrlSelector>.me.controller as PveCheckBattleController;
					if(ctrler!=null)
						return ctrler.manuals;
				}
			}

			HostDebuger.LogError("BattleHostImpl.GetManualQueue");
			return null;
		}

		/// <summary>
		/// Uses the same controller dispatch as GetManualQueue but reads callAnimalStep. It falls
		/// back to 0 after logging an error.
		/// </summary>
		public int GetCallAnimalStep()
		{
			if(initData.hostType==BattleInterface.HostType.Client){
				if(Singleton<FlowCtrlSelector>.me.controller is LabourInsBattleController){
					LabourInsBattleController ctrler = Singleton<FlowCtrlSelector>.me.controller as LabourInsBattleController;
					if(ctrler!=null)
						return ctrler.callAnimalStep;
				}
				else if(Singleton<FlowCtrlSelector>.me.controller is PveCheckBattleController){
					PveCheckBattleController ctrler = Singleton<FlowCtrlSelector>.me.controller as PveCheckBattleController;
					if(ctrler!=null)
						return ctrler.callAnimalStep;
				}
			}
			
			HostDebuger.LogError("BattleHostImpl.GetIndexOfAnimalEnterBattle");
			return 0;
		}

		/// <summary>
		/// Returns the debugger only for a non-server host with debug enabled. Otherwise it returns
		/// null, including before Init.
		/// </summary>
		public BattleHostDebuger GetBattleHostDebuger()
		{
			if(initData==null)
				return null;

			if(initData.hostType == HostType.Server)
				return null;

			if(!initData.debug)
				return null;

			return Singleton<BattleHostDebugerImpl>.me;
		}

		/// <summary>
		/// Unlike the debugger, the helper is returned for every host type and debug setting once
		/// Init has run.
		/// </summary>
		public BattleHostHelper GetBattleHostHelper()
		{
			if(initData==null)
				return null;
			return Singleton<BattleHostHelperImpl>.me;
		}

		/// <summary>
		/// A rejected battle type or input leaves every singleton untouched and only reports
		/// canStart false.
		/// </summary>
		public BattleStartInfo StartBattle(InputData inputData)
		{
			string inputStr = initData.Serialize(inputData);
			HostDebuger.Log("InputData: ");
			HostDebuger.Log(inputStr);
			BattleStartInfo info = new BattleStartInfo();
			HostDebuger.Log("BattleHost: BattleHostImpl.StartBattle");
			HostDebuger.Log("BattleHost: InputData（battleType：" + inputData.battleType + ",isAutoBattle:" + inputData.isAutoBattle + ",seed:" + inputData.seed);
			if(!CheckIfSupportBattleType(inputData.battleType)){
				info.canStart = false;
				return info;
			}
			
			if(!CheckInputParameter(inputData)){
				info.canStart = false;
				return info;
			}


			// Each per-battle singleton is reset before a controller is selected and initialised,
			// and the random helper receives inputData.seed here.
			Singleton<FlowCtrlSelector>.me.Reset();
			Singleton<RandomHelper>.me.Reset(inputData.seed);
			Singleton<BattleEventSystem>.me.Reset();
			Singleton<BuffFactory>.me.Reset();
			Singleton<ExecQueue>.me.Reset();
			Singleton<ResultQueue>.me.Reset();
			Singleton<GodAnimalController>.me.Reset();
			Singleton<BigSkillQueue>.me.Reset();
			Singleton<Battle>.me.Reset();
			// The controller is chosen from battleType, and only then given the input and asked
			// for its first step.
			Singleton<FlowCtrlSelector>.me.SelectFlowController(inputData.battleType);
			Singleton<FlowCtrlSelector>.me.controller.InitBattle(inputData);
			Singleton<FlowCtrlSelector>.me.controller.ProcessFirstStep();

			// Scans all 18 role slots. Only occupied slots write their isInBattle flag, and empty
			// slots leave info.infos as it was.
			for(int i = 0; i < 18; i++){
				Role r = Singleton<Battle>.me.roles[i];
				if(r!=null)
					info.infos[i] = r.isInBattle;
			}

			return info;
		}

		/// <summary>
		/// Ignored while the battle is automatic. The default skillIndex 2 matches the index
		/// BigSkillQueue uses for big skills.
		/// </summary>
		public void ManualFireSkill(int roleIndex, int skillIndex = 2)
		{
			if(!Singleton<Battle>.me.isAutoBattle){
				HostDebuger.Log("BattleHost: BattleHostImpl.ManualFireSkill:roleIndex(" + roleIndex+"),skillIndex(" + skillIndex + ")");
				Singleton<Battle>.me.EnqueueInputData(new ManualInputData(roleIndex,skillIndex,true));
			}
		}

		public void ManualCallAnimal()
		{
			Singleton<FlowCtrlSelector>.me.controller.ManualCallAnimal();
		}

		/// <summary>
		/// Arena, EscortLand and EscortShip ignore the request. CheckInputParameter already makes
		/// them start automatic, so they stay automatic. Other types update the flag, and
		/// BigSkillQueue then queues eligible player roles.
		/// </summary>
		public void SwitchAutoBattle(bool autoBattle)
		{
			HostDebuger.Log("BattleHost: BattleHostImpl.SwitchAutoBattle(" + autoBattle+")");
			if(Singleton<FlowCtrlSelector>.me.controller.inputData.battleType == BattleType.BattleType_Arena || Singleton<FlowCtrlSelector>.me.controller.inputData.battleType == BattleType.BattleType_EscortLand || Singleton<FlowCtrlSelector>.me.controller.inputData.battleType == BattleType.BattleType_EscortShip)
			{
			}
			else
			{
				Singleton<Battle>.me.isAutoBattle = autoBattle;
				Singleton<BigSkillQueue>.me.OnSwitchAutoBattle();
			}
		}

		/// <summary>
		/// Returns buffered output first. Otherwise it advances the controller one step at a time
		/// until a step produces output or the battle ends, so the result can be null once the
		/// battle is over.
		/// </summary>
		public OutStepData GetNextOutStep()
		{
			OutStepData data  = Singleton<ResultQueue>.me.PopStepData();
			if(data != null)
				return data;
			else{
				do{
					Singleton<FlowCtrlSelector>.me.controller.ProcessOneStep();
					data = Singleton<ResultQueue>.me.PopStepData();
				}
				while(data == null && !Singleton<Battle>.me.hasBattleOver);

				return data;
			}
		}

		public OutData GetBattleData()
		{
			HostDebuger.Log("BattleHost: BattleHostImpl.GetBattleData");
			OutData outData = new OutData();
			return outData;
		}

		/// <summary>
		/// Whitelist of accepted battle types, and BattleType_None is one of them. Any type not
		/// listed makes StartBattle refuse to start.
		/// </summary>
		bool CheckIfSupportBattleType(BattleType battleType)
		{
			if(battleType==BattleType.BattleType_Arena
			   ||battleType==BattleType.BattleType_EscortLand
			   ||battleType==BattleType.BattleType_EscortShip
			   ||battleType==BattleType.BattleType_KOF
			   ||battleType==BattleType.BattleType_None
			   ||battleType==BattleType.BattleType_Trial
			   ||battleType==BattleType.BattleType_Trian
			   ||battleType==BattleType.BattleType_GodAnimal
			   ||battleType==BattleType.BattleType_Exped
			   ||battleType==BattleType.BattleType_LabourIns
			   ||battleType==BattleType.BattleType_HeroTrain
			   ||battleType==BattleType.BattleType_WorldBoss
			   ||battleType==BattleType.BattleType_ThousandLayersTower){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Arena, EscortLand and EscortShip must be automatic. For example, a manual Arena input
		/// returns false and StartBattle reports canStart false.
		/// </summary>
		bool CheckInputParameter(InputData inputData)
		{
			if(inputData.isAutoBattle==false && inputData.battleType == BattleType.BattleType_Arena)
				return false;

			if(inputData.isAutoBattle==false && inputData.battleType == BattleType.BattleType_EscortLand)
				return false;

			if(inputData.isAutoBattle==false && inputData.battleType == BattleType.BattleType_EscortShip)
				return false;

			return true;
		}

		/// <summary>
		/// Both branches log the serialized input and compute the result the same way. The debug
		/// branch also logs the serialized result.
		/// </summary>
		public BattleResult GetBattleResult(InputData inputData)
		{
			if(!initData.debug)
			{
				string inputStr = initData.Serialize(inputData);
				HostDebuger.Log("InputData: ");
				HostDebuger.Log(inputStr);

				return RealGetBattleResult(inputData);
			}
			else{
				string path = initData.logPath + initData.hostType.ToString() + "_" + inputData.seed + ".log";
				string inputStr = initData.Serialize(inputData);
				HostDebuger.Log("InputData: ");
				HostDebuger.Log(inputStr);
				
				BattleResult result  = RealGetBattleResult(inputData);
				
				string outputStr = initData.Serialize(result);
				HostDebuger.Log("BattleResult: ");
				HostDebuger.Log(outputStr);

				return result;
			}
		}

		/// <summary>
		/// Runs the whole battle synchronously, one controller step at a time. Any failed start,
		/// including a manual Arena input rejected by CheckInputParameter, is reported as
		/// UnSupporttedBattleType.
		/// </summary>
		BattleResult RealGetBattleResult(InputData inputData)
		{
			if(!StartBattle(inputData).canStart){
				return new BattleResult(){errorCode = ErrorCode.UnSupporttedBattleType};
			}
			while(!Singleton<Battle>.me.hasBattleOver)
			{
				Singleton<FlowCtrlSelector>.me.controller.ProcessOneStep();
			}
			return Singleton<FlowCtrlSelector>.me.controller.GetBattleResult();
		}

		/// <summary>
		/// Always returns null, unlike GetManualQueue.
		/// </summary>
		public Queue<BattleInterface.ManualInputData> GetManualQuue()
		{
			return null;
		}
	}
}
