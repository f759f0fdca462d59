/*
 * Models one battle participant: a deep-copied RoleData it mutates, skills in a dictionary keyed
 * by slot number, a buff list, event-receiving modifiers and a bit mask. Each state change is
 * reported two ways. A BattleEvent is posted to receivers registered with BattleEventSystem, and
 * an Out* record stamped with the Battle timer is pushed to ResultQueue. Hp changes go through
 * TryChangePropertity or ChangePropertity and then CheckDeath, which moves the pre-built
 * excToDeath to the current time. Death does the final cleanup. Removed buffs leave null holes in
 * the list, which lookups skip and UpdateBuffs compacts.
 */
using System;
using System.Collections.Generic;
using BattleInterface;

namespace BattleHost
{
	internal class Role
	{
		/// <summary>
		/// Integer division splits the station index into two camps. Index 5 gives 10 / 18 = 0 and
		/// index 12 gives 24 / 18 = 1, so indices 0–8 map to camps[0] and 9–17 to camps[1].
		/// </summary>
		public Camp camp
		{
			get
			{
				Battle me = Singleton<Battle>.me;
				return me.camps[this.roleIndex * 2 / 18];
			}
		}

		/// <summary>
		/// Always the other entry of the two-camp array. Index 12 maps to camp 1, so its foe is 1 -
		/// 1 = camps[0].
		/// </summary>
		public Camp foeCamp
		{
			get
			{
				Battle me = Singleton<Battle>.me;
				return me.camps[1 - this.roleIndex * 2 / 18];
			}
		}

		/// <summary>
		/// Slots 0–4 hold the regular skills, keyed by the index AddSkill was given. A missing slot
		/// reads as null, so callers must null-check.
		/// </summary>
		public Skill skill0 { get {	return (this.skills.ContainsKey(0))? this.skills[0] : null; } }

		public Skill skill1 {
            get
            {
                return (this.skills.ContainsKey(1)) ? this.skills[1] : null;
            }
        }

		public Skill skill2
		{
			get
			{
				return (this.skills.ContainsKey(2))? this.skills[2] : null;
			}
		}

		public Skill skill3
		{
			get
			{
                return (this.skills.ContainsKey(3)) ? this.skills[3] : null;
			}
		}

		public Skill skill4
		{
			get
			{
                return (this.skills.ContainsKey(4)) ? this.skills[4] : null;
			}
		}

		/// <summary>
		/// Slot 7 holds a pursuit skill. The `as` cast also yields null if whatever sits in slot 7
		/// is not a PursuitSkill.
		/// </summary>
		public PursuitSkill pursuit3
		{
			get
			{
                return (this.skills.ContainsKey(7)) ? this.skills[7] as PursuitSkill : null;
			}
		}

		public PursuitSkill pursuit4
		{
			get
			{
                return (this.skills.ContainsKey(8)) ? this.skills[8] as PursuitSkill : null;
			}
		}

		/// <summary>
		/// Slot 10 is filled only by InitDeathSkill. This is the skill that CanTriggerDeathSkill
		/// and ExecDeathOrDeathSkill look at.
		/// </summary>
		public DeathSkill deathSkill
		{
			get
			{
                return (this.skills.ContainsKey(10)) ? this.skills[10] as DeathSkill : null;
			}
		}

		public bool isAlive
		{
			get
			{
				return !this.isDeath;
			}
		}

		public bool isInBattle
		{
			get
			{
				return this._isInBattle;
			}
		}

		/// <summary>
		/// True only for indices 6 and 15, one in each camp half. Such roles get the extra
		/// GodGainEfb modifier, can never be hit flying, and do not log the small-skill mp warning.
		/// </summary>
		public bool isAnimal
		{
			get
			{
				return this.roleIndex == 6 || this.roleIndex == 15;
			}
		}

		/// <summary>
		/// The station enum value itself is the role index used in every Out* record and in the
		/// camp arithmetic.
		/// </summary>
		public int roleIndex
		{
			get
			{
				return (int)this.statioin;
			}
		}

		/// <summary>
		/// The flag is set before the event is posted, so receivers already see isInBattle true and
		/// CanBeTarget can pass.
		/// </summary>
		public void EnterBattle()
		{
			this._isInBattle = true;
			new BattleEvent_RoleEnterBattle(this).post();
			OutRoleEnterBattle outRoleEnterBattle = new OutRoleEnterBattle(Singleton<Battle>.me.timer, this.roleIndex);
			Singleton<ResultQueue>.me.PushOutBase(outRoleEnterBattle);
		}

		public void LeaveBattle()
		{
			this._isInBattle = false;
			new BattleEvent_RoleLeaveBattle(this).post();
			OutRoleLeaveBattle outRoleLeaveBattle = new OutRoleLeaveBattle(Singleton<Battle>.me.timer, this.roleIndex);
			Singleton<ResultQueue>.me.PushOutBase(outRoleLeaveBattle);
		}

		/// <summary>
		/// Bits are ORed in, and the Gain event is posted on every call, even when the bit was
		/// already set.
		/// </summary>
		public void SetMask(RoleMask mask)
		{
			this.mask |= (int)mask;
			new BattleEvent_RoleMaskChanged(this, mask, GainLose.Gain).post();
		}

		public void ClearMask(RoleMask mask)
		{
			this.mask &= ~(int)mask;
			new BattleEvent_RoleMaskChanged(this, mask, GainLose.Lose).post();
		}

		/// <summary>
		/// True if any bit of the given mask is set, so a multi-bit mask does not require all of
		/// its bits.
		/// </summary>
		public bool TestMask(RoleMask mask)
		{
			return (this.mask & (int)mask) != 0;
		}

		/// <summary>
		/// Setup order matters here. The modifiers are registered with BattleEventSystem at once.
		/// The expGroupSet is built from the chosen skill script before InitSkills, because
		/// InitPursuitSkill queries it.
		/// </summary>
		public Role(RoleData data, Stations statioins)
		{
			HostDebuger.Log(string.Concat(new object[]{"BattleHost: Role.Role:ID(", data.Id, "),SkillScript(", data.SkillScript, "),statioins(", statioins, "),Level(", data.Level, ")"}));
			this.statioin = statioins;
			if (data != null)
			{
				this.skills = new Dictionary<int, Skill>();
				this.excToDeath = new ExecRoleToDeath(0L, this);
				this.buffs = new List<Buff>();
				this.modifiers = new List<RoleModifier>();
				this.mask = 0;
				this.SetMask(RoleMask.ShowBuffEffect);
                this.SetMask(RoleMask.ModelVisible);
				this.AddModifier(new RoleModifier_KillReward(this));
				this.AddModifier(new RoleModifier_DamageReward(this));
				if (this.isAnimal)
				{
					this.AddModifier(new RoleModifier_GodGainEfb(this));
				}
				// Two separate deep copies: data is the working copy that property changes mutate,
				// while this class never writes originaldata.
				this.data = (RoleData)Utils.DeepCopy(data);
				this.originaldata = (RoleData)Utils.DeepCopy(data);
				// iChangeScript is still 0 here, so the first entry of SkillScript is used.
				this.expGroupSet = new ExpGroupSet(this, data.SkillScript[this.iChangeScript]);
				this._isInBattle = false;
				this.InitSkills();
			}
		}

		/// <summary>
		/// Slots 3 and 4 load from the passive table. Death-skill setup must come after them,
		/// because GetDeathSkillId reads skill3 and skill4.
		/// </summary>
		public void InitSkills()
		{
			this.AddSkill(this.data.Skill0, 0, false);
			this.AddSkill(this.data.Skill1, 1, false);
			this.AddSkill(this.data.Skill2, 2, false);
			this.AddSkill(this.data.Skill3, 3, true);
			this.AddSkill(this.data.Skill4, 4, true);
			this.InitPursuitSkill();
			this.InitDeathSkill();
		}

		/// <summary>
		/// Returns null without adding anything when skillid is 0, when the slot is already taken
		/// (an existing skill is never replaced), or when the table has no entry. Otherwise it
		/// builds the Skill and stores it under index.
		/// </summary>
		public Skill AddSkill(int skillid, int index, bool passive = false)
		{
			Skill result;
			if (skillid == 0)
			{
                HostDebuger.LogWarning("BattleHost: Load skill data is null , skill id is " + skillid);
				result = null;
			}
			else if (this.skills.ContainsKey(index))
			{
				HostDebuger.LogWarning("BattleHost: Role.AddSkill");
				result = null;
			}
			else
			{
				// The passive flag picks which table is searched. The same id may resolve
				// differently, or not at all, in the other table.
				SkillData skillData = (!passive) ? Table.GetSkillData(skillid) : Table.GetPassiveSkillData(skillid);
				if (skillData == null)
				{
                    HostDebuger.LogWarning(string.Concat(new object[]{"BattleHost: Role.AddSkill(skillid:", skillid, ",index:", index, ",passive:", passive, ")"}));
					result = null;
				}
				else
				{
					Skill skill = new Skill(skillData, this, index);
					this.AddSkill(skill);
					result = skill;
				}
			}
			return result;
		}

		/// <summary>
		/// Unlike the id overload, this one overwrites whatever is stored under skill.index without
		/// a check.
		/// </summary>
		public void AddSkill(Skill skill)
		{
			HostDebuger.Log("BattleHost: Role.AddSkill(" + skill.index + ")");
			this.skills[skill.index] = skill;
		}

		public void RemoveSkill(int index)
		{
			HostDebuger.Log("BattleHost: Role.RemoveSkill(" + index + ")");
			this.skills.Remove(index);
		}

		/// <summary>
		/// The old key is dropped and the new skill is stored under its own index, which may
		/// differ. The output record reports the old index with the new skill's data.
		/// </summary>
		public void ChangeSkill(int index, Skill skill)
		{
			HostDebuger.Log("BattleHost: Role.ChangeSkill(" + skill.index + ")");
			this.skills.Remove(index);
			this.skills[skill.index] = skill;
			Singleton<ResultQueue>.me.PushOutBase(new OutChangeSkill(Singleton<Battle>.me.timer, this.roleIndex, index, skill.data));
		}

		/// <summary>
		/// The requested index is stored as-is, even when it is out of range, and only the script
		/// string falls back. The output record also carries the requested value.
		/// </summary>
		public void SwitchScirpt(int iCurChangleScript)
		{
			this.iChangeScript = iCurChangleScript;
			Singleton<ResultQueue>.me.PushOutBase(new OutRoleSwitchScript(Singleton<Battle>.me.timer, this.roleIndex, iCurChangleScript));
			string scriptstr = "";
			// With two scripts and a request of 3, script [0] is loaded while iChangeScript stays
			// 3.
			if (this.iChangeScript < this.data.SkillScript.Length)
			{
				scriptstr = this.data.SkillScript[this.iChangeScript];
			}
			else
			{
				scriptstr = this.data.SkillScript[0];
			}
			this.expGroupSet = new ExpGroupSet(this, scriptstr);
            // Only slots 0–2 are refreshed. Passive, pursuit and death skills keep whatever the
            // old script gave them.
            if (this.skill0 != null)
                this.skill0.RefreshScript();
            if (this.skill1 != null)
                this.skill1.RefreshScript();
            if (this.skill2 != null)
                this.skill2.RefreshScript();
		}

		public Skill GetSkill(int index)
		{
            return (this.skills.ContainsKey(index)) ? this.skills[index] : null;
		}

		/// <summary>
		/// Follows the chain skill → its BuffId → that buff's ReleaseSkillId → skill type. It
		/// returns (death skill id, buff id) only when the released skill has type Death, and null
		/// otherwise.
		/// </summary>
		public Pair<int, int> GetDeathSkillId(Skill skill)
		{
			if (skill != null && skill.data.BuffId != 0)
			{
				BuffData buffData = Table.GetBuffData(skill.data.BuffId);
				if (buffData.ReleaseSkillId != 0)
				{
					SkillData skillData = Table.GetSkillData(buffData.ReleaseSkillId);
					if (skillData.Type == SkillType.Death)
					{
						return new Pair<int, int>(buffData.ReleaseSkillId, skill.data.BuffId);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Slot 3 takes priority: slot 4 is tried only when slot 3 gives no death skill.
		/// </summary>
		public Pair<int, int> GetDeathSkillId()
		{
			Pair<int, int> pair = this.GetDeathSkillId(this.skill3);
			if (pair == null)
			{
				pair = this.GetDeathSkillId(this.skill4);
			}
			return pair;
		}

		/// <summary>
		/// Both ids come from GetDeathSkillId. The buff data rides along so ExecDeathOrDeathSkill
		/// can read its SkillComeProb.
		/// </summary>
		public void InitDeathSkill()
		{
			Pair<int, int> deathSkillId = this.GetDeathSkillId();
			if (deathSkillId != null)
			{
				SkillData skillData = Table.GetSkillData(deathSkillId.first);
				BuffData buffData = Table.GetBuffData(deathSkillId.second);
				DeathSkill skill = new DeathSkill(skillData, buffData, this, 10);
				this.AddSkill(skill);
			}
		}

		public void InitPursuitSkill()
		{
			this.InitPursuitSkill(this.data.Pursuit0);
			this.InitPursuitSkill(this.data.Pursuit1);
		}

		/// <summary>
		/// Id 0 and unknown ids are skipped, and so are roles below OpenLevel. Types 1 and 2 only
		/// record the data in pusuit1 or pusuit2 when expression group 7 exists; no skill object is
		/// made for them.
		/// </summary>
		public void InitPursuitSkill(int skillid)
		{
			if (skillid != 0)
			{
				PursuitSkillData pursuitSkillData = Table.GetPursuitSkillData(skillid);
				if (pursuitSkillData == null)
				{
					HostDebuger.LogWarning("BattleHost: Role.InitPursuitSkill");
				}
				else if (this.data.Level < pursuitSkillData.OpenLevel)
				{
					HostDebuger.LogWarning("BattleHost: Role.InitPursuitSkill data.Level < pursuitData.OpenLevel");
				}
				else if (pursuitSkillData.SkillType == 1 && this.expGroupSet.Get(7) != null)
				{
					this.pusuit1 = pursuitSkillData;
				}
				else if (pursuitSkillData.SkillType == 2 && this.expGroupSet.Get(7) != null)
				{
					this.pusuit2 = pursuitSkillData;
				}
				else
				{
					// Types 1 and 2 without group 7 also arrive here. Only type 3 goes to slot 7,
					// and every other type goes to slot 8.
					int type = (pursuitSkillData.SkillType != 3) ? 8 : 7;
					SkillData skillData = Table.GetSkillData(this.data.Skill0);
					skillData.BufferTargetCamp = TargetCamp.FollowSkill;
					PursuitSkill pursuitSkill = new PursuitSkill(skillData, pursuitSkillData, this, type);
					// The thousands part of Buff is kept and the level, passed through
					// Mathf.ClampMax with 80, is added. Buff 123456 at level 45 gives 123000 + 45
					// = 123045, and Buff 0 gives 0.
					pursuitSkill.buffId = ((pursuitSkillData.Buff <= 0) ? 0 : (pursuitSkillData.Buff / 1000 * 1000 + Mathf.ClampMax(this.data.Level, 80)));
					// The built skill is stored only when the matching expression group exists: 8
					// for slot 7, 13 for slot 8. Otherwise it is discarded.
					if (type == 7 && this.expGroupSet.Get(8) != null)
					{
						this.AddSkill(pursuitSkill);
					}
					if (type == 8 && this.expGroupSet.Get(13) != null)
					{
						this.AddSkill(pursuitSkill);
					}
				}
			}
		}

		/// <summary>
		/// Clears the per-step state: whether the role has used a skill, and its fly status.
		/// </summary>
		public void ResetStep()
		{
			this.hasSkilled = false;
			this.flyStatus = FlyStatus.Normal;
		}

		/// <summary>
		/// Restarts the SkillSeq cursor, so the next SelectNextSkill reads entry 0.
		/// </summary>
		public void ResetBanch()
		{
			this.currentSkillIndex = 0;
		}

		/// <summary>
		/// Entry value 2 asks for skill1. Any other value, or a failed small-skill check, falls
		/// back to skill0, and null comes back when neither is usable. The cursor advances even on
		/// null.
		/// </summary>
		public Skill SelectNextSkill()
		{
            // Post-increment, then wrap. With SkillSeq {1,2,1} the calls read 1, 2, 1, 1, 2, …
            // SkillSeq must not be empty.
            int type = this.data.SkillSeq[this.currentSkillIndex++];
			if (this.currentSkillIndex >= this.data.SkillSeq.Length)
				this.currentSkillIndex = 0;
			if (type == 2 && this.CanUseSmallSkill())
			{
				return this.skill1;
			}
			if (this.CanUseNormalSkill())
			{
				return this.skill0;
			}
			return null;
		}

		/// <summary>
		/// Needs Hp above 0 and a role in battle, and none of the eight listed control statuses may
		/// be present.
		/// </summary>
		public bool CanAttack()
		{
			return this.data.Hp > 0L && this.isInBattle && !this.HasBuffOfType(BuffStatusType.Frozen) && 
				!this.HasBuffOfType(BuffStatusType.Stagger) && !this.HasBuffOfType(BuffStatusType.ShiHua) && 
				!this.HasBuffOfType(BuffStatusType.Lifting) && !this.HasBuffOfType(BuffStatusType.Shufu) 
				&& !this.HasBuffOfType(BuffStatusType.BianYang)
				&& !this.HasBuffOfType(BuffStatusType.DingShen) && !this.HasBuffOfType(BuffStatusType.JinGu);
		}

		/// <summary>
		/// Dead, marked isDeath1, animal, or under Frozen, ShiHua, Shufu or DingShen all block
		/// this. So does a script without expression group 11.
		/// </summary>
		public bool CanBeHitFly()
		{
			bool result;
			if (this.isDeath)
			{
				result = false;
			}
			else if (this.isDeath1)
			{
				result = false;
			}
			else if (this.isAnimal)
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.Frozen))
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.ShiHua))
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.Shufu))
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.DingShen))
			{
				result = false;
			}
			else if (!this.expGroupSet.groups.ContainsKey(11))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Silent does not block the normal skill. The mp test adds the skill's DeitaMp to current
		/// Mp: Mp 30 with DeitaMp -50 gives -20 and fails, while Mp 50 gives 0 and passes.
		/// </summary>
		public bool CanUseNormalSkill()
		{
			bool result;
			if (this.isDeath)
			{
				result = false;
			}
			else if (this.skill0 == null)
			{
				result = false;
			}
			else if (!this.CanAttack())
			{
				result = false;
			}
			else if (this.skill0.data.DeitaMp + this.data.Mp < 0L)
			{
				HostDebuger.LogWarning("Normal skill need mp.");
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Same checks as the normal skill, plus Silent. The mp warning is suppressed for animal
		/// roles.
		/// </summary>
		public bool CanUseSmallSkill()
		{
			bool result;
			if (this.isDeath)
			{
				result = false;
			}
			else if (this.skill1 == null)
			{
				result = false;
			}
			else if (!this.CanAttack())
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.Silent))
			{
				result = false;
			}
			else if (this.skill1.data.DeitaMp + this.data.Mp < 0L)
			{
				if (!this.isAnimal)
				{
					HostDebuger.LogWarning("BattleHost: Small skill need mp.");
				}
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Same as the small-skill check but for slot 2, and it logs nothing when mp is short.
		/// </summary>
		public bool CanUseBigSkill()
		{
			bool result;
			if (this.isDeath)
			{
				result = false;
			}
			else if (this.skill2 == null)
			{
				result = false;
			}
			else if (!this.CanAttack())
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.Silent))
			{
				result = false;
			}
			else if (this.skill2.data.DeitaMp + this.data.Mp < 0L)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Needs a death skill in slot 10 and no BianYang. Being dead already is not checked.
		/// </summary>
		public bool CanTriggerDeathSkill()
		{
			bool result;
			if (this.deathSkill == null)
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.BianYang))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// This is the only damage gate that looks at isDeath; the physic and magic checks below
		/// test buffs only.
		/// </summary>
		public bool CanBeDamage()
		{
			bool result;
			if (this.isDeath)
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.Invincible))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Only the isDeath1 mark, set by a non-final lethal skill hit, stops dodging. The
		/// skill-aware overload accepts every skill.
		/// </summary>
		public bool CanDodge()
		{
			bool result;
			if (this.isDeath1)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		public bool CanDodge(Skill skill)
		{
			return true;
		}

		/// <summary>
		/// Invincible or PhyImmune blocks physical damage. Death state is not consulted here.
		/// </summary>
		public bool CanBePhysicDamage()
		{
			bool result;
			if (this.HasBuffOfType(BuffStatusType.Invincible))
			{
				result = false;
			}
			else if (this.HasBuffOfType(BuffStatusType.PhyImmune))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		public bool CanBeMagicDamage()
		{
			bool result;
			if (this.HasBuffOfType(BuffStatusType.Invincible))
			{
				result = false;
			}
            else if (this.HasBuffOfType(BuffStatusType.MagImmune))
			{
				result = false;
			}
            else
            {
                result = true;
            }
			return result;
		}

		public bool CanBeCure()
		{
			bool result;
			if (this.HasBuffOfType(BuffStatusType.JinLiao))
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		public bool CanRecoveryMp()
		{
			return !this.HasBuffOfType(BuffStatusType.Sealed);
		}

		/// <summary>
		/// Needs a living role that has not been removed and is inside the battle.
		/// </summary>
		public bool CanBeTarget()
		{
			bool result;
			if (this.isDeath)
			{
				result = false;
			}
			else if (this.isRemoved)
			{
				result = false;
			}
			else if (!this.isInBattle)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Death is the only gate here; TryChangePropertity rejects every change once isDeath is
		/// set.
		/// </summary>
		public bool CanChangePropertity()
		{
			bool result;
			if (this.isDeath)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The loop runs by index and skips the null holes that RemoveBuff leaves. Count is re-read
		/// each pass, so buffs appended during onStep are also stepped.
		/// </summary>
		public void OnStepChangeDealBuff()
		{
			for (int i = 0; i < this.buffs.Count; i++)
			{
				if (this.buffs[i] != null)
				{
					this.buffs[i].onStep();
				}
			}
		}

		/// <summary>
		/// A modifier receives battle events from the moment it is added until RemoveModifier
		/// unregisters it.
		/// </summary>
		public void AddModifier(RoleModifier modifier)
		{
			this.modifiers.Add(modifier);
			Singleton<BattleEventSystem>.me.RegistReceiver(modifier);
		}

		public void RemoveModifier(RoleModifier modifier)
		{
			this.modifiers.Remove(modifier);
			Singleton<BattleEventSystem>.me.UnRegistReceiver(modifier);
		}

		/// <summary>
		/// Walks backwards so that RemoveAt does not shift indices still to be visited. This is the
		/// only place where the null slots left by RemoveBuff are dropped.
		/// </summary>
		public void UpdateBuffs()
		{
			for (int i = this.buffs.Count - 1; i >= 0; i--)
			{
				if (this.buffs[i] == null)
				{
					this.buffs.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Ids in the two listed ranges are capped by count. At 5 copies, 5 &gt; 5 is false and a
		/// sixth is added; at 6 the new buff is dropped silently.
		/// </summary>
		public void AddBuff(Buff buff)
		{
			if (buff == null)
			{
				HostDebuger.LogError("BatleHost:");
			}
			else
			{
				HostDebuger.Log(string.Concat(new object[]{"BattleHost: Role.AddBuff roleIndex:", this.roleIndex, ", buffid:", buff.data.Id}));
				if ((buff.data.Id >= 905001 && buff.data.Id <= 905080) || (buff.data.Id >= 9050011 && buff.data.Id <= 9050801))
				{
					if (this.FindBuffCountById(buff.data.Id) > 5)
					{
						return;
					}
				}
				// Presence of the buff's status type is sampled before and after the add. The
				// state-change event fires only when that presence flips, so a second buff of the
				// same type posts none.
				bool flag = this.HasBuffOfType(buff.type);
				buff.suffer = this;
				this.buffs.Add(buff);
				Singleton<BattleEventSystem>.me.RegistReceiver(buff);
				new BattleEvent_RoleBuffAttached(BattleEventType.RoleBuffAttached, this, buff).post();
				bool flag2 = this.HasBuffOfType(buff.type);
				if (buff.type != BuffStatusType.None && flag != flag2)
				{
					new BattleEvent_RoleStateChanged(this, buff.caster, (!flag2) ? RoleStatusChangeType.Remove : RoleStatusChangeType.Add, buff.type).post();
				}
				OutBuffChanged outBuffChanged = new OutBuffChanged();
				outBuffChanged.roleIndex = this.roleIndex;
				outBuffChanged.time = Singleton<Battle>.me.timer;
				outBuffChanged.gainlose = GainLose.Gain;
				outBuffChanged.buffid = buff.data.Id;
				outBuffChanged.uid = buff.uid;
				Singleton<ResultQueue>.me.PushOutBase(outBuffChanged);
				// OnAttached runs last, after registration, the events and the output record.
				buff.OnAttached(this);
			}
		}

		/// <summary>
		/// The buff is found by reference; a buff that is not in the list causes nothing to happen.
		/// isCanTriggerBuff travels in the removal event for receivers to read.
		/// </summary>
		public void RemoveBuff(Buff buff, bool isCanTriggerBuff = true)
		{
			if (buff == null)
			{
				HostDebuger.LogError("BattleHost: RemoveBuff");
			}
			else
			{
				HostDebuger.Log(string.Concat(new object[]{"BattleHost: Role.RemoveBuff roleIndex:", this.roleIndex, ", buffid:", buff.data.Id}));
				bool flag = this.HasBuffOfType(buff.type);
				int num = this.FindBuffIndex(buff);
				if (num != -1)
				{
					// The event is posted while the buff is still in the list and still
					// registered, so receivers can inspect it.
					new BattleEvent_RoleBuffRemoved(this, buff, isCanTriggerBuff).post();
					Singleton<BattleEventSystem>.me.UnRegistReceiver(buff);
					// The slot is set to null instead of removed, so callers looping forward by
					// index, such as ClearBuff, do not skip entries. UpdateBuffs compacts the list
					// later.
					this.buffs[num] = null;
					bool flag2 = this.HasBuffOfType(buff.type);
					if (buff.type != BuffStatusType.None && flag != flag2)
					{
						new BattleEvent_RoleStateChanged(this, buff.caster, (!flag2) ? RoleStatusChangeType.Remove : RoleStatusChangeType.Add, buff.type).post();
					}
					OutBuffChanged outBuffChanged = new OutBuffChanged();
					outBuffChanged.roleIndex = this.roleIndex;
					outBuffChanged.time = Singleton<Battle>.me.timer;
					outBuffChanged.gainlose = GainLose.Lose;
					outBuffChanged.buffid = buff.data.Id;
					outBuffChanged.uid = buff.uid;
					Singleton<ResultQueue>.me.PushOutBase(outBuffChanged);
					buff.OnDetached(this);
				}
			}
		}

		/// <summary>
		/// EffectValue1 on the table's BuffData is multiplied by param before the buff is built.
		/// Whether it attaches is left to Buff.TryAttach.
		/// </summary>
		public void TryAddBuffById(int buffid, int param = 1)
		{
			BuffData buffData = Table.GetBuffData(buffid);
			if (null == buffData)
			{
				HostDebuger.LogError("TryAddBuffById Fail,Id is ==========" + buffid);
			}
			else
			{
				buffData.EffectValue1 *= param;
				Buff buff = BuffFactory.New(buffData, this, null, null);
				buff.TryAttach(this);
			}
		}

		/// <summary>
		/// Returns a new array, so callers may remove the buffs it lists while iterating over it.
		/// </summary>
		public Buff[] FindBuffsByType(BuffStatusType type)
		{
			List<Buff> list = new List<Buff>();
			for (int i = 0; i < this.buffs.Count; i++)
			{
				if (this.buffs[i] != null && this.buffs[i].type == type)
				{
					list.Add(this.buffs[i]);
				}
			}
			return list.ToArray();
		}

		public Buff FindBuffById(int buffId)
		{
			for (int i = 0; i < this.buffs.Count; i++)
			{
				if (this.buffs[i] != null && this.buffs[i].data.Id == buffId)
				{
					return this.buffs[i];
				}
			}
			return null;
		}

		public int FindBuffCountById(int buffId)
		{
			int num = 0;
			for (int i = 0; i < this.buffs.Count; i++)
			{
				if (this.buffs[i] != null && this.buffs[i].data.Id == buffId)
				{
					num++;
				}
			}
			return num;
		}

		public int FindBuffIndex(Buff buff)
		{
			for (int i = 0; i < this.buffs.Count; i++)
			{
				if (this.buffs[i] == buff)
				{
					return i;
				}
			}
			return -1;
		}

		public bool HasBuffOfType(BuffStatusType buffType)
		{
			for (int i = 0; i < this.buffs.Count; i++)
			{
				if (this.buffs[i] != null && this.buffs[i].type == buffType)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Both the caster role and the caster buff must match by reference. Iterates backwards
		/// over the list.
		/// </summary>
		public void RemoveBuffByCaster(Role casterRole, Buff casterBuff)
		{
			for (int i = this.buffs.Count - 1; i >= 0; i--)
			{
				Buff buff = this.buffs[i];
				if (buff != null && buff.casterBuff == casterBuff && buff.caster == casterRole)
				{
					this.RemoveBuff(buff, true);
				}
			}
		}

		/// <summary>
		/// Passes false, so the removal events from a full clear carry isCanTriggerBuff false.
		/// </summary>
		public void ClearBuff()
		{
			for (int i = 0; i < this.buffs.Count; i++)
			{
				if (this.buffs[i] != null)
				{
					this.RemoveBuff(this.buffs[i], false);
				}
			}
		}

		/// <summary>
		/// Removes every buff whose buffType matches, with isCanTriggerBuff true.
		/// </summary>
		public void ClearBuffByType(BuffType buffType)
		{
			for (int i = 0; i < this.buffs.Count; i++)
			{
				Buff buff = this.buffs[i];
				if (buff != null && buff.buffType == buffType)
				{
					this.RemoveBuff(buff, true);
				}
			}
		}

		/// <summary>
		/// 驱散：移除除 except 之外所有得失为 gainlose 的普通Buff
		/// </summary>
		public void ClearBuffByGainLose(GainLose gainlose, Buff except)
		{
			for (int i = 0; i < this.buffs.Count; i++)
			{
				Buff buff = this.buffs[i];
				if (buff != null && buff != except && buff.buffType == BuffType.Normal && buff.data.Gainlose == gainlose)
				{
					this.RemoveBuff(buff, true);
				}
			}
		}

		/// <summary>
		/// Returns whether the change was applied. Any change is refused once the role is dead. Mp
		/// gains are refused under Sealed, for ids in CantChangeMpIds, and in arena battles when
		/// data.Type is 3. Hp gains are refused under JinLiao. Losses pass every gate except death.
		/// </summary>
		public bool TryChangePropertity(RoleProperty roleProperty, long deita, ReasonForRolePropertityChange reson = null)
		{
			bool result;
			if (!this.CanChangePropertity())
			{
				result = false;
			}
			else if (roleProperty == RoleProperty.Mp && this.HasBuffOfType(BuffStatusType.Sealed) && deita > 0L)
			{
				result = false;
			}
			else if (roleProperty == RoleProperty.Mp && CantChangeMpIds.Contains(data.Id) && deita > 0L)
			{
				result = false;				
			}
			else if (roleProperty == RoleProperty.Mp && Singleton<Battle>.me.battleType == BattleType.BattleType_Arena && data.Type == 3 && deita > 0L)
			{
				result = false;
			}
			else if (roleProperty == RoleProperty.Hp && deita > 0L && this.HasBuffOfType(BuffStatusType.JinLiao))
			{
				result = false;
			}
			else
			{
				this.ChangePropertity(roleProperty, deita, reson);
				result = true;
			}
			return result;
		}

        /// <summary>
        /// RoleData ids whose Mp may not increase through TryChangePropertity; decreases are still
        /// allowed.
        /// </summary>
        List<int> CantChangeMpIds = new List<int>() { 30041, 30061, 30071, 30091, 30101 };

        /// <summary>
        /// Applies the delta with no gating. It records origin and current, pushes the output
        /// record, posts the property event, and runs the death check for Hp only.
        /// </summary>
        public void ChangePropertity(RoleProperty roleProperty, long deita, ReasonForRolePropertityChange reason = null)
		{
			HostDebuger.Log(string.Concat(new object[]{"BattleHost: Role.ChangePropertity:roleIndex(", this.roleIndex, "),roleProperty(", roleProperty, "),deita(", deita, ")"}));
			OutRolePropertityChanged outRolePropertityChanged = new OutRolePropertityChanged();
			outRolePropertityChanged.roleIndex = this.roleIndex;
			outRolePropertityChanged.time = Singleton<Battle>.me.timer;
			outRolePropertityChanged.roleProperty = roleProperty;
			outRolePropertityChanged.deita = deita;
			outRolePropertityChanged.reson = reason;
			switch (roleProperty)
			{
			case RoleProperty.Hp:
				outRolePropertityChanged.origin = this.data.Hp;
				this.data.Hp += deita;
				// Hp is clamped into 0..MaxHp. With Hp 100, MaxHp 120 and delta +50, current
				// becomes 120, while the record's deita still says +50.
				this.data.Hp = Mathf.Clamp(this.data.Hp, 0L, this.data.MaxHp);
				outRolePropertityChanged.current = this.data.Hp;
				break;
			case RoleProperty.Mp:
				outRolePropertityChanged.origin = this.data.Mp;
				this.data.Mp += deita;
				this.data.Mp = Mathf.Clamp(this.data.Mp, 0L, this.data.MaxMp);
				outRolePropertityChanged.current = this.data.Mp;
				break;
			// Raising or lowering MaxHp does not re-clamp current Hp; that clamp happens only on
			// the next Hp change.
			case RoleProperty.MaxHp:
				outRolePropertityChanged.origin = this.data.MaxHp;
				this.data.MaxHp += deita;
				outRolePropertityChanged.current = this.data.MaxHp;
				break;
			case RoleProperty.MaxMp:
				outRolePropertityChanged.origin = this.data.MaxMp;
				this.data.MaxMp += deita;
				outRolePropertityChanged.current = this.data.MaxMp;
				break;
			case RoleProperty.Ap:
				outRolePropertityChanged.origin = this.data.Ap;
				this.data.Ap += deita;

				outRolePropertityChanged.current = this.data.Ap;
				break;
			case RoleProperty.Dmp:
				outRolePropertityChanged.origin = this.data.Dmp;
				this.data.Dmp += deita;
				outRolePropertityChanged.current = this.data.Dmp;
				break;
			case RoleProperty.Dpp:
				outRolePropertityChanged.origin = this.data.Dpp;
				this.data.Dpp += deita;
				outRolePropertityChanged.current = this.data.Dpp;
				break;
			case RoleProperty.Sp:
				outRolePropertityChanged.origin = this.data.Sp;
				this.data.Sp += deita;

				outRolePropertityChanged.current = this.data.Sp;
				break;
			case RoleProperty.Cp:
				outRolePropertityChanged.origin = this.data.Cp;
				this.data.Cp += deita;
				outRolePropertityChanged.current = this.data.Cp;
				break;
			case RoleProperty.Dcp:
				outRolePropertityChanged.origin = this.data.Dcp;
				this.data.Dcp += deita;
				outRolePropertityChanged.current = this.data.Dcp;
				break;
			case RoleProperty.Tp:
				outRolePropertityChanged.origin = this.data.Tp;
				this.data.Tp += deita;
				outRolePropertityChanged.current = this.data.Tp;
				break;
			case RoleProperty.Dtp:
				outRolePropertityChanged.origin = this.data.Dtp;
				this.data.Dtp += deita;
				outRolePropertityChanged.current = this.data.Dtp;
				break;
			case RoleProperty.Efb:
				outRolePropertityChanged.origin = this.data.Efb;
				this.data.Efb += deita;
				// Among the properties here only Hp, Mp and Efb are clamped, Efb to 0..6000.
				this.data.Efb = Mathf.Clamp(this.data.Efb, 0L, 6000L);
				outRolePropertityChanged.current = this.data.Efb;
				break;
			}
			Singleton<ResultQueue>.me.PushOutBase(outRolePropertityChanged);
			// A delta of exactly 0 is reported as Lose.
			GainLose gainLose = (deita <= 0L) ? GainLose.Lose : GainLose.Gain;
			ChangePropertyByWayType byway = (reason != null) ? reason.byway : ChangePropertyByWayType.None;
			int casterrootIndex = (reason != null) ? reason.casterrootIndex : 0;
			new BattleEvent_RolePropertyChanged(this, roleProperty, gainLose, deita, byway, casterrootIndex).post();
			// Runs after the event is posted, so receivers see the new Hp before any death
			// handling.
			if (roleProperty == RoleProperty.Hp)
			{
				this.CheckDeath(reason);
			}
		}

		/// <summary>
		/// One random roll against the death buff's SkillComeProb. On a hit, the death skill fire
		/// is pushed before the death exec; either way a death exec is queued.
		/// </summary>
		private void ExecDeathOrDeathSkill()
		{
			if (this.CanTriggerDeathSkill() && Singleton<RandomHelper>.me.IsRandomHit((int)this.deathSkill.buffData.SkillComeProb))
			{
				Singleton<ExecQueue>.me.Push(new ExecFireSkill(Singleton<Battle>.me.timer, this.deathSkill, null, true));
				Singleton<ExecQueue>.me.Push(new ExecRoleToDeath(Singleton<Battle>.me.timer, this));
			}
			else
			{
				Singleton<ExecQueue>.me.Push(new ExecRoleToDeath(Singleton<Battle>.me.timer, this));
			}
		}

		/// <summary>
		/// Acts only at Hp 0 or below, and only if the role is not already dead. A non-final skill
		/// hit only marks isDeath1. The final hit, buff damage, or a null reason without isDeath1
		/// moves excToDeath to the current timer. Other reason types, such as ChangeStrength, do
		/// nothing.
		/// </summary>
		private void CheckDeath(ReasonForRolePropertityChange reason)
		{
			if (this.data.Hp <= 0L)
			{
				if (!this.isDeath)
				{
					if (reason == null)
					{
						HostDebuger.Log("CheckDeath:ChangePropertity:roleIndex(" + this.roleIndex + "),reason(null)");
						if (!this.isDeath1)
						{
							this.excToDeath.ChangeTime(Singleton<Battle>.me.timer);
						}
					}
					else
					{
						HostDebuger.Log(string.Concat(new object[]{"CheckDeath:ChangePropertity:roleIndex(", this.roleIndex, "),reason(", reason.byway, ")"}));
						if (reason.byway == ChangePropertyByWayType.ChangeByBuff)
						{
							this.excToDeath.ChangeTime(Singleton<Battle>.me.timer);
						}
						else if (reason.byway == ChangePropertyByWayType.ChangeBySkill)
						{
							if (!reason.isLastHit)
							{
								this.isDeath1 = true;
							}
							if (reason.isLastHit)
							{
								this.excToDeath.ChangeTime(Singleton<Battle>.me.timer);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The cure event is posted before the Hp change, which can still be refused, for example
		/// under JinLiao.
		/// </summary>
		public void BeCure(BeCureData beCureData)
		{
			new BattleEvent_RoleBeCure(this, beCureData).post();
			this.TryChangePropertity(RoleProperty.Hp, beCureData.cure, null);
		}

		/// <summary>
		/// The damage value is applied as the Hp delta unchanged, so its sign decides gain or loss.
		/// The hit flags decide how CheckDeath reacts.
		/// </summary>
		public void BeDamage(BeDamageData beDamageData)
		{
			this.killer = beDamageData.attacker;
			new BattleEvent_RoleBeDamage(this, beDamageData).post();
			ReasonForRolePropertityChange reasonForRolePropertityChange = new ReasonForRolePropertityChange();
			reasonForRolePropertityChange.byway = ChangePropertyByWayType.ChangeBySkill;
			reasonForRolePropertityChange.isFirstHit = beDamageData.isFirstHit;
			reasonForRolePropertityChange.isLastHit = beDamageData.isLastHit;
			this.flyStatus = beDamageData.flyStatus;
			this.TryChangePropertity(RoleProperty.Hp, beDamageData.damage, reasonForRolePropertityChange);
		}

		/// <summary>
		/// The attacker becomes killer even when it is on the same camp, but the hit event is
		/// posted only for an attacker from the other camp.
		/// </summary>
		public void BeHit(BeHitData beHitData)
		{
			this.killer = beHitData.attacker;
			if (beHitData.attacker.camp != this.camp)
				new BattleEvent_RoleBeHit(this, beHitData.attacker, beHitData.skill, beHitData.isFirstHit).post();
		}

		public void Dodge(Skill skill)
		{
			new BattleEvent_RoleDodge(this, skill.role).post();
		}

		/// <summary>
		/// Buffs are cleared first, with isCanTriggerBuff false. Hp is then zeroed through
		/// ChangePropertity, which skips the refusal gates. isDeath is set only after that, and
		/// then the death event and output follow.
		/// </summary>
		public void Death()
		{
			if (this.isAlive)
			{
				HostDebuger.Log("BattleHost: Role " + this.data.Name + "Death");
				this.ClearBuff();
				// CheckDeath takes no branch for ChangeStrength, so zeroing Hp here schedules no
				// further death exec.
				ReasonForRolePropertityChange reason = new ReasonForRolePropertityChange(ChangePropertyByWayType.ChangeStrength);
				this.ChangePropertity(RoleProperty.Hp, -this.data.Hp, reason);
				this.isDeath = true;
				new BattleEvent_RoleDeath(this, this.killer).post();
				OutRoleDeath outRoleDeath = new OutRoleDeath();
				outRoleDeath.roleIndex = this.roleIndex;
				outRoleDeath.time = Singleton<Battle>.me.timer;
				Singleton<ResultQueue>.me.PushOutBase(outRoleDeath);
			}
		}

		/// <summary>
		/// Starts true, but the constructor sets it false; EnterBattle and LeaveBattle toggle it.
		/// </summary>
		private bool _isInBattle = true;

		/// <summary>
		/// Kept apart from data so the starting values survive later property changes.
		/// </summary>
		public RoleData originaldata;

		/// <summary>
		/// The working copy whose Hp, Mp and stats ChangePropertity mutates.
		/// </summary>
		public RoleData data;

		public Dictionary<int, Skill> skills;

		/// <summary>
		/// Cursor into data.SkillSeq, advanced by SelectNextSkill and reset by ResetBanch.
		/// </summary>
		private int currentSkillIndex = 0;

		public List<Buff> buffs;

		public List<RoleModifier> modifiers;

		public ExpGroupSet expGroupSet;

		public PursuitSkillData pusuit1;

		public PursuitSkillData pusuit2;

		public Stations statioin;

		public bool isRemoved = false;

		/// <summary>
		/// Set by a lethal but non-final skill hit. It blocks dodging and hit-fly, and stops a
		/// null-reason Hp change from rescheduling death.
		/// </summary>
		public bool isDeath1 = false;

		public bool isDeath = false;

		public FlyStatus flyStatus = FlyStatus.Normal;

		/// <summary>
		/// Bit set of RoleMask values, changed only through SetMask and ClearMask so that events
		/// are posted.
		/// </summary>
		public int mask = 0;

		public bool hasSkilled = false;

		public Role killer;

		/// <summary>
		/// Built at time 0 in the constructor and moved by ChangeTime in CheckDeath.
		/// </summary>
		public ExecRoleToDeath excToDeath;

		/// <summary>
		/// Index of the active skill script; it may exceed the script count, see SwitchScirpt.
		/// </summary>
		private int iChangeScript = 0;

		private bool bIsSpecialBoss = false;
        /// <summary>
        /// Setting the value to true pushes an OutSpeciallBoss record every time, even when it was
        /// already true; setting it to false pushes nothing.
        /// </summary>
        public bool isSpecialBoss
        {
            get { return bIsSpecialBoss; }
            set
            {
                if (value)
                {
                    OutSpeciallBoss outSpeacilBossResult = new OutSpeciallBoss();
                    outSpeacilBossResult.roleIndex = roleIndex;
                    outSpeacilBossResult.time = Singleton<Battle>.me.timer;
                    Singleton<ResultQueue>.me.PushOutBase(outSpeacilBossResult);
                }
                bIsSpecialBoss = value;
            }
        }

		public bool bIsLastHit = true;
	}
}
