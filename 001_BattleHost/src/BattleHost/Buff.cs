/*
 * Models one buff instance on a role, built from a BuffData row. The constructor takes a uid from
 * BuffFactory's counter and creates the buff's trigger. TryAttach checks CanAttach and hands the
 * buff to the suffer, and OnAttached applies the immediate effects. Each onStep advances a
 * small-step counter, and every 18 small steps continuous effects apply and the remaining step
 * count drops until the buff removes itself. OnDetached reverses fixed and status effects. Through
 * onEvent a matching trigger can, after a probability roll, spawn another buff on selected targets
 * at once or deferred through ExecQueue.
 */
using System;
using BattleInterface;

namespace BattleHost
{
	class Buff : EventReceiver
	{
		public int uid;
		public BuffData data;
		public BuffType buffType;
		public BuffStatusType type;
		public Role suffer;
		public Role caster;
		public Role casterroot;
		public Buff casterBuff;
		public int step;
		public int smallStep;
		public Trigger trigger;

		/// <summary>
		/// smallStep starts at minus RoundDelay to delay the first tick. With RoundDelay 18, the
		/// first continuous effect comes on the 36th onStep, while BiBao's -1 makes it the 19th.
		/// casterroot falls back to caster.
		/// </summary>
		public Buff(BuffData data, Role caster, Buff casterBuff = null, Role casterroot = null)
		{
			HostDebuger.Log("BattleHost: Buff.Buff");

			uid = ++Singleton<BuffFactory>.me.uidCounter;
			this.data = data;
			this.caster = caster;
			this.casterBuff = casterBuff;
			step = data.Step;
			type = data.Type;
			buffType = data.BuffType;
			trigger = Trigger.New(data.Trigger, this);
			smallStep = -data.RoundDelay;

			if(casterroot!=null)
			{
				this.casterroot = casterroot;
			}
			else
			{
				this.casterroot = caster;
			}
			if(data.Type==BuffStatusType.BiBao){
				smallStep = -1;
			}
		}
		
		/// <summary>
		/// Dead roles reject every buff. MianKong blocks the listed control types and reports a
		/// MianKongTrigger message, and BianShenQiShi blocks BianYang.
		/// </summary>
		public virtual bool CanAttach(Role suffer)
		{
			if (!suffer.isAlive)
				return false;
			if (suffer.HasBuffOfType(BuffStatusType.MianKong) && (type == BuffStatusType.Stagger || type == BuffStatusType.Frozen || type == BuffStatusType.Lifting || type == BuffStatusType.BianYang || type == BuffStatusType.ShiHua || type == BuffStatusType.JinGu || type == BuffStatusType.Shufu || type == BuffStatusType.DingShen || type == BuffStatusType.Silent))
			{
				OutBattleMessage msg = new OutBattleMessage(SpecialMessageType.MianKongTrigger);
				msg.roleIndex = suffer.roleIndex;
				Singleton<ResultQueue>.me.PushOutBase(msg);
				return false;
			}
			if (suffer.HasBuffOfType(BuffStatusType.BianShenQiShi) && type == BuffStatusType.BianYang)
			{
				return false;
			}
			return true;
		}

		public bool TryAttach(Role suffer)
		{
			if(!CanAttach(suffer))
				return false;
			this.suffer = suffer;
			suffer.AddBuff(this);

			return true;
		}

		public virtual void OnAttached(Role suffer)
		{
			ApplyFirst();
		}

		public virtual void OnDetached(Role suffer)
		{
			BuffDestroy();
		}
		
		/// <summary>
		/// Does nothing without a ReleaseBuffId or a target array. One OutBuffTrigger is reported
		/// for the whole release. Each target gets a fresh buff whose caster is this buff's suffer
		/// but whose casterroot is passed through, so chains keep the original root.
		/// </summary>
		public void ReleaseBuff(bool delay = false)
		{
			HostDebuger.Log("BattleHost: Buff.ReleaseBuff");
			HostDebuger.Log("BattleHost: buffid:" + data.Id + ", uid:" + uid);
			if(data.ReleaseBuffId==0){
				HostDebuger.LogError("BattleHost: data.ReleaseBuffId == 0.");
				return;
			}
			Role[] targets=Camp.SelectTargets(suffer,data.TargetCamp,data.Target,true);
			if(targets==null){
				HostDebuger.LogError("BattleHost: No targets.");
				return;
			}
			if(targets.Length>0){
				OutBuffTrigger outBuffTrigger=new OutBuffTrigger();
				outBuffTrigger.roleIndex=suffer.roleIndex;
				outBuffTrigger.time=Singleton<Battle>.me.timer;
				outBuffTrigger.buffid=data.Id;
				outBuffTrigger.uid=uid;
				Singleton<ResultQueue>.me.PushOutBase(outBuffTrigger);
			}
			for(int i=0;i<targets.Length;i++)
			{
				if(targets[i]==null){
					HostDebuger.LogError("BattleHost: target == null.");
					continue;
				}
				BuffData bd=Table.GetBuffData(data.ReleaseBuffId);
				if(bd==null){
					HostDebuger.LogError("BattleHost: bd == null.");
					continue;
				}
				HostDebuger.Log("BattleHost: Buff ("+data.Name+")release a buff("+bd.Name+")");
				Buff bf=BuffFactory.New(bd,suffer,null,casterroot);
				if(!delay)
					bf.TryAttach(targets[i]);
				else
					Singleton<ExecQueue>.me.PushTail(new AttachBuffToTarget(MatchingTime.StepOver,bf,targets[i]));
			}
		}

		void ApplyEffect1(int factor = 1)
		{
			ApplyEffect(data.EffectProperty1,data.EffectValue1*factor);
		}

		void ApplyEffect2(int factor = 1)
		{
			ApplyEffect(data.EffectProperty2,data.EffectValue2*factor);
		}

		/// <summary>
		/// The multipliers are ratios over 10000, so BianYang with Dpp 2000 adds -600. With factor
		/// -1 it adds +600, and C# truncation toward zero makes removal exactly undo attachment.
		/// </summary>
		void ApplyEffectOthers(int factor = 1)
		{
			if(type == BuffStatusType.BianYang){
				ApplyEffect(RoleProperty.Dpp,-suffer.originaldata.Dpp*3000*factor/10000);
				ApplyEffect(RoleProperty.Dmp,-suffer.originaldata.Dmp*3000*factor/10000);
			}
			if(type == BuffStatusType.ShiHua){
				ApplyEffect(RoleProperty.Dpp,-suffer.originaldata.Dpp*5000*factor/10000);
				ApplyEffect(RoleProperty.Dmp,suffer.originaldata.Dmp*5000*factor/10000);
			}
			if(type == BuffStatusType.BiBao){
				ApplyEffect(RoleProperty.Dpp,-suffer.originaldata.Dpp*1000*factor/10000);
				ApplyEffect(RoleProperty.Dmp,-suffer.originaldata.Dmp*1000*factor/10000);
			}
			if(type == BuffStatusType.Shufu){
				ApplyEffect(RoleProperty.Dtp,-1000000*factor);
			}
			if(type == BuffStatusType.Frozen){
				ApplyEffect(RoleProperty.Dpp,suffer.originaldata.Dpp*5000*factor/10000);
				ApplyEffect(RoleProperty.Dmp,suffer.originaldata.Dmp*5000*factor/10000);
			}
			if(type == BuffStatusType.DingShen){
				ApplyEffect(RoleProperty.Dcp,-suffer.originaldata.Dcp*5000*factor/10000);
			}
		}

		/// <summary>
		/// A negative Hp change is dropped when the invincibility judgement says immune, and an Mp
		/// gain is dropped when the suffer cannot recover Mp. The doubling depends on whether the
		/// suffer holds BuffDamageDouble at the moment of each call, removal included.
		/// </summary>
		void ApplyEffect(RoleProperty property,long changeValue)
		{
			bool needApplyChange = true;
			if(property == RoleProperty.Hp){
				if(changeValue < 0){
					// 刀枪不入判断
					bool isImmune = Settlement.InvincibleImmuneJudgement(suffer);
					if (isImmune)
					{
						needApplyChange = false;
					}
				}
			}
			
			if(property == RoleProperty.Mp){
				if(!suffer.CanRecoveryMp() && changeValue > 0)	needApplyChange = false;
			}

			if(needApplyChange)
			{
				if(suffer.HasBuffOfType(BuffStatusType.BuffDamageDouble))
				{
					changeValue *=2;
				}
				suffer.TryChangePropertity(property,changeValue, new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeByBuff, type, casterroot.roleIndex));
			}	
		}

		public virtual void BuffDestroy()
		{
			// Only AddFixedValue effects and status-type effects are reversed on removal; immediate
			// and continuous changes stay.
			if(data.EffectType1==BufferEffectType.AddFixedValue)
				ApplyEffect1(-1);
			if(data.EffectType2==BufferEffectType.AddFixedValue)
				ApplyEffect2(-1);
			// Status effects are reversed by re-running ApplyEffectOthers with factor -1.
			if(type != BuffStatusType.None)
				ApplyEffectOthers(-1);
		}

		/// <summary>
		/// A buff whose step is already 0 or below is removed on its next onStep. Otherwise each 18
		/// small steps applies continuous effects once and uses up one step.
		/// </summary>
		public virtual void onStep()
		{
			smallStep++;
			if(step<=0){
				suffer.RemoveBuff(this,true);
			}

			if(smallStep>=18){
				ApplyBuffEffect();
				smallStep = 0;
				step --;			
				if(step<=0){
					suffer.RemoveBuff(this,true);
				}
			}
		}
		
		/// <summary>
		/// Fixed and immediate values apply once on attach, while continuous values wait for
		/// onStep.
		/// </summary>
		public virtual void ApplyFirst()
		{
			if(data.EffectType1 == BufferEffectType.AddFixedValue || data.EffectType1 == BufferEffectType.ImmediateFixedValue){
				ApplyEffect1();
			}
			if(data.EffectType2 == BufferEffectType.AddFixedValue || data.EffectType2 == BufferEffectType.ImmediateFixedValue){
				ApplyEffect2();
			}
			if(type != BuffStatusType.None){
				ApplyEffectOthers();
			}
		}

		public void ApplyBuffEffect()
		{
			if(data.EffectType1 == BufferEffectType.ContinuesAddFixedValue){
				ApplyEffect1();
			}

			if(data.EffectType2 == BufferEffectType.ContinuesAddFixedValue){
				ApplyEffect2();			
			}
		}

		/// <summary>
		/// BuffComeProb is rolled only after the trigger matches. Releases are deferred unless the
		/// event is RoleShot, and the NvDiShiHua trigger always releases at once.
		/// </summary>
		public virtual void onEvent(BattleEvent evt)
		{
			if(trigger!=null && trigger.Try(evt,this))
			{
				HostDebuger.Log("BattleHost: Trigger a buff "+data.Name);
				if(Singleton<RandomHelper>.me.IsRandomHit((int)data.BuffComeProb)){
					bool delay = evt.eventType!=BattleEventType.RoleShot;
					if(trigger.type==TriggerType.NvDiShiHua)
						delay = false;

					ReleaseBuff(delay);
				}
			}
		}
	}
}
