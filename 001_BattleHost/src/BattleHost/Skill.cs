/*
 * Models one skill of a role and carries out its firing. fire selects or accepts targets and can
 * change the caster's MP. It then reports an OutFireSkill to the result queue and hands a
 * SkillProcessData to the parser group cached for the skill index, with pre- and post-fire events
 * around it. ReleaseBuffs reads the processData left by the latest fire and rolls each buff
 * target. It applies the skill's buff, replacing or supplementing it with combo buffs when the
 * target already carries the required status. PassiveSkill adds an overridable event hook.
 */
using System;
using System.Collections.Generic;

namespace BattleHost
{
    class Skill
    {
        public BattleInterface.SkillData data;
        public Role role;
        public int index;
        public SkillExpParserGroup expParserGroup;

        /// <summary>
        /// Per-fire state. Each fire call replaces it and ReleaseBuffs reads it afterwards, so
        /// ReleaseBuffs acts on the targets of the most recent fire.
        /// </summary>
        SkillProcessData processData;

        public Skill(BattleInterface.SkillData data, Role role, int index)
        {
            this.data = data;
            this.role = role;
            this.index = index;
            RefreshScript();
        }

        public void RefreshScript()
        {
            // Caches the parser group for this index from the role's set. fire uses the cached
            // group, so this must run again to pick up a different one.
            expParserGroup = role.expGroupSet.Get(index);
        }

        public virtual bool isPassiveSkill()
        {
            return false;
        }

        public virtual bool IsDeathSkill()
        {
            return index == 10;
        }

        public virtual bool IsPursuitSkill()
        {
            return false;
        }

        /// <summary>
        /// Damage and healing are told apart by the sign of EffectValue on Hp. A zero value or
        /// another property makes both checks false.
        /// </summary>
        public bool IsHitSkill()
        {
            return data.EffectValue < 0 && data.EffectProperty == BattleInterface.RoleProperty.Hp;
        }

        public bool IsCureSkill()
        {
            return data.EffectValue > 0 && data.EffectProperty == BattleInterface.RoleProperty.Hp;
        }

        bool CanFireTo(Role[] roles)
        {
            // Returns true as soon as any target is non-null and alive; an empty array yields
            // false.
            foreach (var role in roles)
            {
                // 被击杀的对象就不作任务技能目标
                if (role != null && role.isAlive)
                    return true;
            }

            return false;
        }

        public virtual void fire(Role[] skillTargets = null, bool changeMp = true)
        {
            new BattleEvent_PreFireSkill(this.role, this).post();

            // Set before the target checks, so the role counts as having used a skill even when
            // fire returns early below.
            this.role.hasSkilled = true;
            if (changeMp)
            {
                int deitaMp = GetDeitaMp();
                this.role.TryChangePropertity(BattleInterface.RoleProperty.Mp, deitaMp);
            }

            this.processData = new SkillProcessData();
            this.processData.attacker = this.role;
            this.processData.skill = this;
            this.processData.skillTargets = skillTargets != null ? skillTargets : SelectSkillTargets();

            if (this.processData.skillTargets == null)
            {
                HostDebuger.LogError("BattleHost : skill targets is null");
                return;
            }

            // When every target is dead or null, nothing is reported and the parser group does not
            // run. The pre-fire event, the MP change and the hasSkilled flag have already taken
            // effect by then.
            if (!this.CanFireTo(this.processData.skillTargets))
                return;

            if (data.BuffId != 0)
            {
                //buff list.
                HostDebuger.Log("BattleHost : skill.fire data.BuffId: " + data.BuffId);
                // FollowSkill shares the skill target array; otherwise buff targets are selected
                // separately. Buff targets stay null when BuffId is 0, and ReleaseBuffs rejects
                // that case.
                if (data.BufferTargetCamp == BattleInterface.TargetCamp.FollowSkill)
                    this.processData.buffTargets = this.processData.skillTargets;
                else
                    this.processData.buffTargets = this.SelectBuffTargets();
            }

            foreach (Role r in this.processData.skillTargets)
            {
               HostDebuger.Log("BattleHost: skilltarget:" + r.roleIndex);
            }

            if (this.processData.buffTargets != null)
            {
                foreach (Role r in this.processData.buffTargets)
                {
                    HostDebuger.Log("BattleHost: bufftarget:" + r.roleIndex);
                }
            }

            //out fire skill.
            BattleInterface.OutFireSkill outFire = new BattleInterface.OutFireSkill();
            outFire.outType = BattleInterface.OutType.OutFireSkill;
            // Stamped with the current battle clock, which ExecUnit.PreDo moves to each unit's
            // time.
            outFire.time = Battle.me.timer;
            outFire.roleIndex = this.role.roleIndex;
            outFire.skillIndex = this.index;
            outFire.targets = new List<int>();
            if (this.processData.skillTargets != null)
            {
                foreach (Role r in this.processData.skillTargets)
                {
                    outFire.targets.Add(r.roleIndex);
                }
            }

            ResultQueue.me.PushOutBase(outFire);

            expParserGroup.Do(processData);

            new BattleEvent_PostFireSkill(this.role, this).post();
        }

        public void ReleaseBuffs()
        {
            if (data.BuffId == 0)
            {
                HostDebuger.LogError("BattleHost: Skill.ReleaseBuffs(BuffId == 0) ");
                return;
            }

            if (this.processData.buffTargets == null)
            {
                HostDebuger.LogError("BattleHost: Skill.ReleaseBuffs(buffTargets == null) ");
                return;
            }

            if (this.processData.buffTargets.Length == 0)
            {
                HostDebuger.LogError("BattleHost: Skill.ReleaseBuffs(buffTargets.Length == 0) ");
                return;
            }

            int buffComeProb = (int)this.processData.skill.data.BuffComeProb;

            // Outside PVP, a JiSi buff gets probability 0 in LabourIns and WorldBoss battles. In
            // other battles its probability is doubled when the caster's roleIndex is below 9, so
            // 30 becomes 60.
            if (!Battle.me.IsPVPBattle())
            {
                BattleInterface.BuffData bufftab = Table.GetBuffData(this.processData.skill.data.BuffId);
                if (bufftab != null)
                {
                    if (bufftab.Type == BattleInterface.BuffStatusType.JiSi)
                    {
                        if (Battle.me.battleType == BattleInterface.BattleType.BattleType_LabourIns || Battle.me.battleType == BattleInterface.BattleType.BattleType_WorldBoss)
                        {
                            buffComeProb = 0;
                        }
                        else
                        {
                            if (this.role.roleIndex < 9)
                            {
                                buffComeProb *= 2;
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < this.processData.buffTargets.Length; i++)
            {
                Role sufferer = this.processData.buffTargets[i];

                // Each target is rolled independently, so a multi-target skill can land on some
                // targets and miss others.
                bool hit = Singleton<RandomHelper>.me.IsRandomHit(buffComeProb);

                if (hit)
                {
                    // The buff data is fetched again for every hit and a fresh Buff is built per
                    // target. A missing table entry skips only that target.
                    BattleInterface.BuffData buffData = Table.GetBuffData(this.processData.skill.data.BuffId);
                    if (buffData == null)
                    {
                        HostDebuger.LogError("Buff(" + this.processData.skill.data.BuffId + ") not exist in buff table.");
                        continue;
                    }
                    Buff buff = BuffFactory.New(buffData, processData.attacker);
                    bool can = buff.CanAttach(sufferer);
                    if (false == can)
                    {
                        continue;
                    }

                    // needA and needB record whether the target already carries ComStatus1 or
                    // ComStatus2. comnum numbers the combos that fire, so with both present the
                    // first is 1 and the second is 2.
                    bool needA = false; //是不是需要附加A
                    bool needB = false; //是不是需要附加B
                    bool needAddB = false;
                    int comnum = 0;//第几个组合
                    JudgeCompBuff(processData, sufferer, ref needA, ref needB);
                    if (needA)
                    {
                        comnum++;
                        CompBuff(processData, sufferer, processData.skill.data.ComStatus1, buff, processData.skill.data.ComBuffId1, processData.skill.data.CompType1, processData.skill.data.ComId1, comnum, ref needAddB);
                    }

                    if (needB)
                    {
                        comnum++;
                        CompBuff(processData, sufferer, processData.skill.data.ComStatus2, buff, processData.skill.data.ComBuffId2, processData.skill.data.CompType2, processData.skill.data.ComId2, comnum, ref needAddB);
                    }
                    // With no combo, the skill's own buff is attached. With a combo, it is
                    // attached only if the combo type set needAddB (APlusBEqualABC or
                    // APlusBEqualBC); otherwise the combo buff takes its place.
                    if (!needA && !needB)
                    {
                        needAddB = true;
                    }
                    if (needAddB)
                    {
                        buff.TryAttach(sufferer);
                    }
                }
            }
        }

		Role[] SelectSkillTargets()
        {
            return Camp.SelectTargets(role, this.data.SkillTargetCamp, this.data.SkillTarget, false);
        }

        Role[] SelectBuffTargets()
        {
            return Camp.SelectTargets(role, this.data.BufferTargetCamp, this.data.BufferTarget, true);
        }

        #region 判定是否触发特殊组合Buff
        /// <summary>
        /// Only ever sets the flags to true, so callers start them at false. A combo slot counts
        /// only when its CompType is nonzero and the target has a buff of its status type.
        /// </summary>
        public static void JudgeCompBuff(SkillProcessData data, Role target, ref bool b1, ref bool b2)
        {
            // 目标身上是否有BUFF组合所需的BUFF1
            if (data.skill.data.CompType1 != 0 && target.HasBuffOfType(data.skill.data.ComStatus1))
                b1 = true;

            // 目标身上是否有BUFF组合所需的BUFF2
            if (data.skill.data.CompType2 != 0 && target.HasBuffOfType(data.skill.data.ComStatus2))
                b2 = true;
        }

        /// <summary>
        /// Applies one combo by its type. It always reports an OutCombo with the attacker, target,
        /// combo id and combo number, even when comtype matches no case.
        /// </summary>
        public static void CompBuff(SkillProcessData data, Role R, BattleInterface.BuffStatusType A, Buff B, int C, BattleInterface.BuffCompType comtype, int comId, int comnum, ref bool isNeedAddB)
        {
            switch (comtype)
            {
                case BattleInterface.BuffCompType.APlusBEqualC:
                    ComBuff_APlusBEqualC(data.skill, R, A, B, C);
                    break;
                case BattleInterface.BuffCompType.APlusBEqualABC:
                    ComBuff_APlusBEqualABC(data.skill, R, A, B, C);
                    isNeedAddB = true;
                    break;
                case BattleInterface.BuffCompType.APlusBEqualAC:
                    ComBuff_APlusBEqualAC(data.skill, R, A, B, C);
                    break;
                case BattleInterface.BuffCompType.APlusBEqualBC:
                    ComBuff_APlusBEqualBC(data.skill, R, A, B, C);
                    isNeedAddB = true;
                    break;
            }

            Singleton<ResultQueue>.me.PushOutBase(new BattleInterface.OutCombo(Singleton<Battle>.me.timer, data.attacker.roleIndex, R.roleIndex, comId, comnum));
            
        }

        /// <summary>
        /// Removes every buff of status A from the target and attaches one new buff C for each one
        /// removed; with two A buffs, C is attached twice.
        /// </summary>
        public static void ComBuff_APlusBEqualC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            var buffs = R.FindBuffsByType(A);

            foreach (var buff in buffs)
            {
                R.RemoveBuff(buff);
                var cbd = Table.GetBuffData(C);
                var cB = BuffFactory.New(cbd, skill.role);
                cB.TryAttach(R);
            }
        }

        /// <summary>
        /// Attaches C and leaves A in place. CompBuff also marks the skill buff for attaching.
        /// </summary>
        public static void ComBuff_APlusBEqualABC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            var cbd = Table.GetBuffData(C);
            var cB = BuffFactory.New(cbd, skill.role);
            cB.TryAttach(R);
        }

        /// <summary>
        /// Attaches C and leaves A in place. The skill buff itself is not attached afterwards.
        /// </summary>
        public static void ComBuff_APlusBEqualAC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            var cbd = Table.GetBuffData(C);
            var cB = BuffFactory.New(cbd, skill.role);
            cB.TryAttach(R);
        }

        /// <summary>
        /// Does the same replacement as ComBuff_APlusBEqualC, but CompBuff also marks the skill
        /// buff for attaching, so it is then attached as well.
        /// </summary>
        public static void ComBuff_APlusBEqualBC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            var buffs = R.FindBuffsByType(A);

            foreach (var buff in buffs)
            {
                R.RemoveBuff(buff);
                var cbd = Table.GetBuffData(C);
                var cB = BuffFactory.New(cbd, skill.role);
                cB.TryAttach(R);
            }
        }

        #endregion

        /// <summary>
        /// Indexes 7 and 8 use fixed amounts of 30 and 50 and ignore the table's DeitaMp; every
        /// other index uses DeitaMp.
        /// </summary>
        public int GetDeitaMp()
        {
            int mp = data.DeitaMp;
            if (index == 7)
            {
                mp = 30;
            }
            else if (index == 8)
            {
                mp = 50;
            }
            return mp;
        }
    }

    class PassiveSkill : Skill, EventReceiver
    {
        public PassiveSkill(BattleInterface.SkillData data, Role role, int index)
            : base(data, role, index)
        {
        }

        public override bool isPassiveSkill()
        {
            return true;
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to react to battle events.
        /// </summary>
        public virtual void onEvent(BattleEvent evt)
        {
        }
    }
}
