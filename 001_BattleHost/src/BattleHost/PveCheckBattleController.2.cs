using System;
using System.Collections.Generic;

namespace BattleHost
{
   

    class AttachBuffToTarget : ExecUnit
    {
        private Buff buff;
        private Role target;

        public AttachBuffToTarget(long timer, Buff buff, Role target)
            : base(timer)
        {
            this.buff = buff;
            this.target = target;
        }

        /// <summary>
        /// Queued at time 0 and identified by its matching time instead of a clock time.
        /// </summary>
        public AttachBuffToTarget(BattleInterface.MatchingTime matchTime, Buff buff, Role target)
            : base(0)
        {
            this.matchTime = matchTime;
            this.buff = buff;
            this.target = target;
        }

        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecAttachBuff.RealDo");
            buff.TryAttach(target);
        }
    }

    class ExecBuffStep : ExecUnit
    {
        public ExecBuffStep(long timer)
            : base(timer)
        {
        }

        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecBuffStep.RealDo");
            Battle.me.ProcessBuff();
        }
    }

    class ExecCustomOper : ExecUnit
    {
        System.Action action;
        public ExecCustomOper(long timer, System.Action action)
            : base(timer)
        {
            this.action = action;
        }

        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecCustomOper.RealDo");
            action();
        }
    }

    class ExecFireSkill : ExecUnit
    {
        private Skill skill;
        private Role[] targets;
        private bool changeMp;
        public ExecFireSkill(long timer, Skill skill, Role[] targets = null, bool changeMp = true)
            : base(timer)
        {
            this.skill = skill;
            this.targets = targets;
            this.changeMp = changeMp;
        }
        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecFireSkill.RealDo:roleIndex(" + skill.role.roleIndex + "),Name(" + skill.role.data.Name + "),SkillName(" + skill.data.SkillName + "),skill.index(" + skill.index + "),isDeath(" + skill.role.isDeath+")");
            // Checked at run time because the caster may die between push and execution; a dead
            // caster's skill is dropped.
            if (!skill.role.isDeath)
            {
                skill.fire(targets, changeMp);
            }
        }

        /// <summary>
        /// 获取执行技能的角色的索引号
        /// </summary>
        /// <returns></returns>
        public int GetSkillRoleIndex()
        {
            return skill.role.roleIndex;
        }
    }

    class ExecReleaseBuff : ExecUnit
    {
        SkillProcessData skillProcessData;
        public ExecReleaseBuff(long timer, SkillProcessData skillProcessData)
            : base(timer)
        {
            this.skillProcessData = skillProcessData;
        }
        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecReleaseBuff.RealDo");
            // A skill with no buff, or with a null or empty buff target list, releases nothing.
            if (skillProcessData.skill.data.BuffId == 0)
            {
                HostDebuger.Log("BattleHost: skillProcessData.skill.data.BuffId == 0");
                return;
            }

            if (skillProcessData.buffTargets == null)
            {
                HostDebuger.LogError("BattleHost:");
                return;
            }

            if (skillProcessData.buffTargets.Length == 0)
            {
                HostDebuger.LogError("BattleHost:");
                return;
            }

            skillProcessData.skill.ReleaseBuffs();
        }
    }

    class ExecReleaseSkill : ExecUnit
    {
        SkillProcessData skillProcessData;
        public bool isLastReleaseSkill;
        public bool isFirstReleaseSkill;

        public ExecReleaseSkill(long timer, SkillProcessData skillProcessData, bool isFirstReleaseSkill, bool isLastReleaseSkill)
            : base(timer)
        {
            this.skillProcessData = skillProcessData;
            this.isLastReleaseSkill = isLastReleaseSkill;
            this.isFirstReleaseSkill = isFirstReleaseSkill;
        }
        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecReleaseSkill.RealDo");
            // Null targets settle nothing.
            if (skillProcessData.skillTargets == null)
                return;

            foreach (Role sufferer in skillProcessData.skillTargets)
            {
                Settlement.SkillSettlement(skillProcessData.skill, skillProcessData.attacker, sufferer, isFirstReleaseSkill, isLastReleaseSkill);
            }
        }
    }

    class ExecRoleChangePropertity : ExecUnit
    {
        Role role;
        BattleInterface.RoleProperty roleProperty;
        long deita;

        public ExecRoleChangePropertity(long timer, Role role, BattleInterface.RoleProperty roleProperty, long deita)
            : base(timer)
        {
            this.role = role;
            this.roleProperty = roleProperty;
            this.deita = deita;
        }
        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecRoleChangePropertity.RealDo");
            this.role.ChangePropertity(this.roleProperty, this.deita);
        }
    }

    class ExecRoleToDeath : ExecUnit
    {
        private Role role;

        public ExecRoleToDeath(long timer, Role role)
            : base(timer)
        {
            this.role = role;
        }

        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: RoleToDeath.RealDo");

            // A role already dead is skipped, so duplicate death units are harmless.
            if (this.role.isDeath) return;

            // Buffs are cleared before the death skill can fire.
            this.role.ClearBuff();

            // The random draw happens only when a death skill can trigger, so server and client
            // draw the same number of times.
            if (this.role.CanTriggerDeathSkill() && Singleton<RandomHelper>.me.IsRandomHit((int)this.role.deathSkill.buffData.SkillComeProb))
                this.role.deathSkill.fire();

            this.role.Death();
        }
    }

    class ExecShot : ExecUnit
    {
        private ShotData shotData;

        public ExecShot(long timer, ShotData shotData)
            : base(timer)
        {
            this.shotData = shotData;
        }

        public override void RealDo()
        {
            HostDebuger.Log("BattleHost: ExecShot.RealDo:shotData.roleidx(" + shotData.roleidx + "),skillidx(" + shotData.skillidx + "),isManual(" + shotData.isManual + ")");
            ProessShot(shotData);
        }

        private void ProessShot(ShotData shotData)
        {
            Role role = Battle.me.roles[shotData.roleidx];
            if (null == role)
                return;

            Skill skill = null;
            if (shotData.isManual)
            {
                // A manual shot uses skill2 for index 2 or skill1 for index 1, each only if the
                // role can use it; otherwise nothing fires.
                if (shotData.skillidx == 2 && role.CanUseBigSkill())
                {
                    skill = role.skill2;
                }
                else if (shotData.skillidx == 1 && role.CanUseSmallSkill())
                {
                    skill = role.skill1;
                }
            }
            else
            {
                // Automatic shots let the role choose its next skill.
                skill = role.SelectNextSkill();
            }

            if (skill != null)
            {
                new BattleEvent_RoleShot(role, skill).post();
                // Queued at the current time, so it runs after units already queued for that time.
                ExecQueue.me.Push(new ExecFireSkill(Battle.me.timer, skill));
            }
        }
    }

    class Formula
    {
        static public long TpFormula(long tp, long dtp)
        {
            // With non-negative inputs and a positive sum, the result is between 3000 and 10000;
            // tp equal to dtp gives 3000 + 3500 = 6500. Both zero divides by zero and throws.
            return 3000 + 7000 * tp / (tp + dtp);
        }
    }

    class Mathf
    {
        static public long Abs(long value)
        {
            if (value < 0)
                return -value;

            return value;
        }

        static public long Min(long value1, long value2)
        {
            return value1 > value2 ? value2 : value1;
        }

        static public int CeilToInt(float f)
        {
            return (int)System.Math.Ceiling(f);
        }

        static public long Clamp(long value, long min, long max)
        {
            // If min is greater than max, a value below min returns min.
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }

            return value;
        }

        static public int Clamp(int value, int min, int max)
        {
            if (value < min)
            {
                value = min;
            }
            else if (value > max)
            {
                value = max;
            }

            return value;
        }

        static public float ClampMin(float value, float min)
        {
            if (value < min)
            {
                value = min;
            }
            return value;
        }

        static public float ClampMax(float value, float max)
        {
            if (value > max)
            {
                value = max;
            }
            return value;
        }

        static public int ClampMax(int value, int max)
        {
            if (value > max)
            {
                value = max;
            }
            return value;
        }

        static public float Pow(float v1, float v2)
        {
            return (float)System.Math.Pow(v1, v2);
        }
    }

    class Skill
    {
        public BattleInterface.SkillData data;
        public Role role;
        public int index;
        public SkillExpParserGroup expParserGroup;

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
            // The script group is looked up by skill index, so index also selects the behavior
            // script.
            expParserGroup = role.expGroupSet.Get(index);
        }

        public virtual bool isPassiveSkill()
        {
            return false;
        }

        public virtual bool IsDeathSkill()
        {
            // Index 10 marks the death skill.
            return index == 10;
        }

        public virtual bool IsPursuitSkill()
        {
            return false;
        }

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
            // Firing needs at least one non-null living target.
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

            // The skill is marked used and MP changes before targets are checked, so both happen
            // even when it finds no live target.
            this.role.hasSkilled = true;
            if (changeMp)
            {
                int deitaMp = GetDeitaMp();
                this.role.TryChangePropertity(BattleInterface.RoleProperty.Mp, deitaMp);
            }

            // The process data is kept on the skill, so a later fire replaces what ReleaseBuffs
            // will use.
            this.processData = new SkillProcessData();
            this.processData.attacker = this.role;
            this.processData.skill = this;
            // Explicit targets replace normal target selection.
            this.processData.skillTargets = skillTargets != null ? skillTargets : SelectSkillTargets();

            if (this.processData.skillTargets == null)
            {
                HostDebuger.LogError("BattleHost : skill targets is null");
                return;
            }

            if (!this.CanFireTo(this.processData.skillTargets))
                return;

            if (data.BuffId != 0)
            {
                //buff list.
                HostDebuger.Log("BattleHost : skill.fire data.BuffId: " + data.BuffId);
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
            outFire.time = Battle.me.timer;
            outFire.roleIndex = this.role.roleIndex;
            outFire.skillIndex = this.index;
            // The output lists every skill target, dead ones included.
            outFire.targets = new List<int>();
            if (this.processData.skillTargets != null)
            {
                foreach (Role r in this.processData.skillTargets)
                {
                    outFire.targets.Add(r.roleIndex);
                }
            }

            ResultQueue.me.PushOutBase(outFire);

            // The script runs after the fire output is queued, so anything it pushes comes after
            // the fire in the result.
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

            // Outside PVP, JiSi-type buffs never land in LabourIns or WorldBoss and have doubled
            // odds when the caster's index is below 9: 30 becomes 60.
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

                // One draw per target, hit or not, so the draw count always equals the target
                // count.
                bool hit = Singleton<RandomHelper>.me.IsRandomHit(buffComeProb);

                if (hit)
                {
                    BattleInterface.BuffData buffData = Table.GetBuffData(this.processData.skill.data.BuffId);
                    if (buffData == null)
                    {
                        HostDebuger.LogError("Buff(" + this.processData.skill.data.BuffId + ") not exist in buff table.");
                        continue;
                    }
                    Buff buff = BuffFactory.New(buffData, processData.attacker);
                    // The buff is created before the attach check; a target that refuses it is
                    // skipped with no combo check.
                    bool can = buff.CanAttach(sufferer);
                    if (false == can)
                    {
                        continue;
                    }

                    bool needA = false; //是不是需要附加A
                    bool needB = false; //是不是需要附加B
                    bool needAddB = false;
                    // Counts matched combos, 1 or 2, and is reported with each combo.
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
                    // With no combo matched, the original buff attaches as usual.
                    if (!needA && !needB)
                    {
                        needAddB = true;
                    }
                    // After a combo, the original buff attaches only if an ABC or BC combo asked
                    // for it.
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
        /// Only ever sets the flags to true, so callers must pass them in false. A CompType of 0
        /// means no combo.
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

            // Reported for every combo call, even a type that matches no case above.
            Singleton<ResultQueue>.me.PushOutBase(new BattleInterface.OutCombo(Singleton<Battle>.me.timer, data.attacker.roleIndex, R.roleIndex, comId, comnum));
            
        }

        public static void ComBuff_APlusBEqualC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            // Every A-type buff is removed and one C buff attached per removed A; the original
            // buff is not attached here.
            var buffs = R.FindBuffsByType(A);

            foreach (var buff in buffs)
            {
                R.RemoveBuff(buff);
                var cbd = Table.GetBuffData(C);
                var cB = BuffFactory.New(cbd, skill.role);
                cB.TryAttach(R);
            }
        }

        public static void ComBuff_APlusBEqualABC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            // A stays and C is added; the caller then attaches the original buff.
            var cbd = Table.GetBuffData(C);
            var cB = BuffFactory.New(cbd, skill.role);
            cB.TryAttach(R);
        }

        public static void ComBuff_APlusBEqualAC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            // A stays and C is added; the original buff is not attached.
            var cbd = Table.GetBuffData(C);
            var cB = BuffFactory.New(cbd, skill.role);
            cB.TryAttach(R);
        }

        public static void ComBuff_APlusBEqualBC(Skill skill, Role R, BattleInterface.BuffStatusType A, Buff B, int C)
        {
            // Each A-type buff is replaced by one C buff; the caller then attaches the original
            // buff.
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

        public int GetDeitaMp()
        {
            int mp = data.DeitaMp;
            // Index 7 always costs 30 and index 8 costs 50, whatever DeitaMp the data holds.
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
        /// Default reacts to no event.
        /// </summary>
        public virtual void onEvent(BattleEvent evt)
        {
        }
    }

}
