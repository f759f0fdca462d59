/*
 * Units of deferred battle work pushed onto the ExecQueue: each stores its arguments at
 * construction and acts in RealDo when the queue runs it. ExecShot resolves a shot into a skill
 * and pushes an ExecFireSkill stamped with the current Battle.timer. The other units attach a
 * buff, advance buffs, run a delegate, settle hits, release a skill's buffs, change a property, or
 * kill a role.
 */
using System;
using System.Collections.Generic;

namespace BattleHost
{
    /// <summary>
    /// Attaches one buff to one target when run; whether it takes hold is left to TryAttach.
    /// </summary>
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
        /// Passes 0 as the timer and stores matchTime on the base unit instead.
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
            // Runs Battle.ProcessBuff once per unit.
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
            // A role that died between the push and this run does not fire; changeMp is passed
            // through to fire and defaults to true.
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
            // A skill whose BuffId is 0 releases nothing.
            if (skillProcessData.skill.data.BuffId == 0)
            {
                HostDebuger.Log("BattleHost: skillProcessData.skill.data.BuffId == 0");
                return;
            }

            // A null or empty target list is logged as an error and skipped; otherwise
            // ReleaseBuffs is called without the targets, using the skill's own state.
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
            // Every target is settled separately, each with the same first and last flags.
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
            // Applies the raw delta through ChangePropertity, with no reason record attached.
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

            // Returns for a role already dead, so a second queued death unit cannot clear buffs or
            // roll the death skill again.
            if (this.role.isDeath) return;

            // Buffs are cleared before the death skill roll and before Death.
            this.role.ClearBuff();

            // The skill fires directly here, before Death, instead of through ExecFireSkill, which
            // would skip the role once it is dead; the roll uses SkillComeProb cast to int.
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
            // An empty station at roleidx makes the shot do nothing.
            Role role = Battle.me.roles[shotData.roleidx];
            if (null == role)
                return;

            Skill skill = null;
            // A manual shot fires only the requested slot (2 for skill2, 1 for skill1) if it is
            // still usable when run; any other index, or an unusable skill, leaves skill null and
            // nothing fires.
            if (shotData.isManual)
            {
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
                skill = role.SelectNextSkill();
            }

            if (skill != null)
            {
                // The RoleShot event is posted before ExecFireSkill is queued; the skill fires
                // when the queue reaches that unit.
                new BattleEvent_RoleShot(role, skill).post();
                ExecQueue.me.Push(new ExecFireSkill(Battle.me.timer, skill));
            }
        }
    }
}
