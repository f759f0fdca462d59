/*
 * Settles one hit of a skill on one target. SkillSettlement fills an OutReleaseSkill with the
 * hit's indices, time and flags, then chooses cure, damage or neither by the skill's kind. The
 * cure and damage paths each compute their number and push the filled record to ResultQueue. Only
 * then do they apply the effect to the sufferer, through BeCure, or through BeHit followed by
 * BeDamage. Damage first checks the immunities and dodge in a fixed order, and the first one that
 * applies ends the settlement. Damage values are computed as positive numbers and stored negated
 * in the record and in BeDamageData.
 */
using BattleInterface;

namespace BattleHost
{
    /// <summary>
    /// 技能结算：命中、免疫、闪避、暴击、伤害和治疗。数值以 1/10000 为单位，
    /// 结果写进 OutReleaseSkill 交给客户端，再由角色的 BeHit/BeDamage/BeCure/Dodge 生效。
    /// </summary>
    static class Settlement
    {
        /// <summary>
        /// 暴击伤害倍数，1/10000
        /// </summary>
        const long CRITICAL_FACTOR = 15000;

        /// <summary>
        /// 刀枪不入判断：无敌的角色不受任何伤害
        /// </summary>
        public static bool InvincibleImmuneJudgement(Role suffer)
        {
            return suffer.HasBuffOfType(BuffStatusType.Invincible);
        }

        /// <summary>
        /// One hit of a skill on one target. A target that is gone or already dead settles nothing.
        /// </summary>
        public static void SkillSettlement(Skill skill, Role attacker, Role sufferer, bool isFirstHit, bool isLastHit)
        {
            // Returning here pushes no record at all, so a hit on a missing, dead or removed
            // target leaves no result.
            if (sufferer == null || sufferer.isDeath || sufferer.isRemoved)
                return;

            OutReleaseSkill outRelease = new OutReleaseSkill();
            outRelease.roleIndex = sufferer.roleIndex;
            outRelease.time = Singleton<Battle>.me.timer;
            outRelease.attackerIndex = attacker.roleIndex;
            outRelease.definderIndex = sufferer.roleIndex;
            outRelease.skillIndex = skill.index;
            outRelease.isFirstHit = isFirstHit;
            outRelease.isLastHit = isLastHit;
            // This is the target's current fly status; the damage path overwrites it with the
            // result from PursuitController.
            outRelease.flyStatus = sufferer.flyStatus;

            if (skill.IsCureSkill())
            {
                CureSettlement(outRelease, skill, attacker, sufferer);
            }
            else if (skill.IsHitSkill())
            {
                DamageSettlement(outRelease, skill, attacker, sufferer, isFirstHit, isLastHit);
            }
            else
            {
                // A skill that neither cures nor hits still sends its record, with no result flags
                // set.
                Singleton<ResultQueue>.me.PushOutBase(outRelease);
            }
        }

        static void CureSettlement(OutReleaseSkill outRelease, Skill skill, Role attacker, Role sufferer)
        {
            outRelease.isCure = true;
            // A target that cannot be healed gets a record marked isJinLiao, and BeCure is not
            // called.
            if (!sufferer.CanBeCure())
            {
                outRelease.isJinLiao = true;
                Singleton<ResultQueue>.me.PushOutBase(outRelease);
                return;
            }

            // The heal is attack power times EffectValue in 1/10000 units, for example Ap 2000
            // with EffectValue 5000 heals 1000; integer division drops any remainder.
            long cure = attacker.data.Ap * skill.data.EffectValue / 10000;
            outRelease.cure = cure;
            Singleton<ResultQueue>.me.PushOutBase(outRelease);

            BeCureData beCureData = new BeCureData();
            beCureData.attacker = attacker;
            beCureData.skill = skill;
            beCureData.cure = cure;
            sufferer.BeCure(beCureData);
        }

        static void DamageSettlement(OutReleaseSkill outRelease, Skill skill, Role attacker, Role sufferer, bool isFirstHit, bool isLastHit)
        {
            DamageType damageType = skill.data.SkillDamageType;
            // Invincibility is checked before skill immunity, which comes before the physical and
            // magic immunities. Dodge is only rolled when none of them applies, so an immune
            // target draws no random number for dodge.
            if (InvincibleImmuneJudgement(sufferer))
                outRelease.isInvincibleImmune = true;
            else if (sufferer.HasBuffOfType(BuffStatusType.SkillImmune))
                outRelease.isSkillImmune = true;
            else if (damageType == DamageType.PhysicDamage && !sufferer.CanBePhysicDamage())
                outRelease.isPhysicImmune = true;
            else if (damageType == DamageType.MagicDamage && !sufferer.CanBeMagicDamage())
                outRelease.isMagicImmune = true;
            else if (sufferer.CanDodge() && sufferer.CanDodge(skill) && !HitJudgement(attacker, sufferer))
                outRelease.isDodge = true;

            // Any of these outcomes ends the hit with only the record; a dodge also notifies the
            // sufferer through Dodge.
            if (outRelease.isInvincibleImmune || outRelease.isSkillImmune || outRelease.isPhysicImmune || outRelease.isMagicImmune || outRelease.isDodge)
            {
                Singleton<ResultQueue>.me.PushOutBase(outRelease);
                if (outRelease.isDodge)
                    sufferer.Dodge(skill);
                return;
            }

            outRelease.isHit = true;

            // 基础伤害：攻击力乘技能的效果值，减去对应的防御，至少为1
            long defence = damageType == DamageType.PhysicDamage ? sufferer.data.Dpp : (damageType == DamageType.MagicDamage ? sufferer.data.Dmp : 0);
            // Because EffectValue is negated, a damaging skill needs a negative EffectValue to do
            // positive damage. For example, Ap 3000 with EffectValue -12000 against Dpp 500 gives
            // 3000*12000/10000-500 = 3100. Damage types other than physic and magic subtract no
            // defence.
            long baseDamage = attacker.data.Ap * -skill.data.EffectValue / 10000 - defence;
            // Defence at or above the attack part leaves a base of 1, before the crit multiplier
            // and AddDamage are applied.
            if (baseDamage < 1)
                baseDamage = 1;

            // 暴击：必暴，或按暴击减抗暴的机率（每次都抽一次随机数，服务器和客户端抽的次数一致）
            bool critical = Singleton<RandomHelper>.me.IsRandomHit((int)Mathf.Clamp(attacker.data.Cp - sufferer.data.Dcp, 0L, 10000L));
            if (attacker.HasBuffOfType(BuffStatusType.BiBao))
                critical = true;
            if (critical)
                baseDamage = baseDamage * CRITICAL_FACTOR / 10000;

            long damage = baseDamage + skill.data.AddDamage;
            // PursuitController may change the total through the ref parameter; the record's
            // baseDamage and damageAdd keep the values from before that change.
            PursuitController.AdjustDamage(ref damage, skill, attacker, sufferer);

            FlyStatus flyStatus = PursuitController.FlyStatusSettlement(skill, attacker, sufferer, isLastHit);

            outRelease.isCritical = critical;
            outRelease.isAddDamage = skill.data.AddDamage > 0;
            // The record's fields are negated so that damage reads as a negative change, and
            // damage holds the adjusted total.
            outRelease.baseDamage = -baseDamage;
            outRelease.damageAdd = -skill.data.AddDamage;
            outRelease.damage = -damage;
            outRelease.flyStatus = flyStatus;
            Singleton<ResultQueue>.me.PushOutBase(outRelease);

            BeHitData beHitData = new BeHitData();
            beHitData.attacker = attacker;
            beHitData.skill = skill;
            beHitData.isFirstHit = isFirstHit;
            beHitData.isLastHit = isLastHit;
            // BeHit runs before BeDamage, and both run only after the record is queued.
            sufferer.BeHit(beHitData);

            BeDamageData beDamageData = new BeDamageData();
            beDamageData.attacker = attacker;
            beDamageData.skill = skill;
            beDamageData.damage = -damage;
            beDamageData.flyStatus = flyStatus;
            beDamageData.isFirstHit = isFirstHit;
            beDamageData.isLastHit = isLastHit;
            beDamageData.isCritical = critical;
            sufferer.BeDamage(beDamageData);
        }

        /// <summary>
        /// 命中判断：命中率为 Formula.TpFormula(命中, 闪避)。没有闪避（Dtp 为0或更低，如被束缚）的目标总被命中。
        /// </summary>
        static bool HitJudgement(Role attacker, Role sufferer)
        {
            // A negative hit rating counts as 0 in the formula.
            long tp = attacker.data.Tp < 0 ? 0 : attacker.data.Tp;
            long dtp = sufferer.data.Dtp;
            // In this case no random number is drawn.
            if (dtp <= 0)
                return true;
            return Singleton<RandomHelper>.me.IsRandomHit((int)Formula.TpFormula(tp, dtp));
        }
    }
}
