/*
 * Handles knock-up chains. FlyStatusSettlement decides from a hit whether the defender is launched
 * (Fly), launched again (RepeatFly) or hit down. When a role in Fly or RepeatFly takes damage,
 * onEvent uses CanBePursuit to lock one pursued target per step. It then picks a pursuer from that
 * role's foe camp with GetPursuitRoleAndSkill, works out a delay from animation data with
 * GetPursuitDelay, and queues the pursuit skill. ResetStep clears the lock at each step.
 */
using System.Collections.Generic;

namespace BattleHost
{
    /// <summary>
    /// Pursuit即追击，追击逻辑控制器
    /// </summary>
    class PursuitController : BattleController, EventReceiver
    {               
        public void Reset()
        {
        }

        /// <summary>
        /// Signature of the three role filters passed to AddPursuitRoleToCandidate.
        /// </summary>
        public delegate bool PursuitFilter(Role r);


        /// <summary>
        /// Index of the role locked as pursuit target this step; -1 means none yet.
        /// </summary>
        public int indexOfBePursuitRole = -1;   // 本回合要被追击的目标

        /// <summary>
        /// 每个step时重置数据
        /// </summary>
        public void ResetStep()
        {
            indexOfBePursuitRole = -1;
        }

        /// <summary>
        /// 受到追击技能的减伤
        /// </summary>
        /// <param name="damage"></param>
        public static void AdjustDamage(ref long damage, Skill skill, Role attacker, Role definder)
        {
            HostDebuger.Log("BattleHost: PursuitController.AdjustDamage");
            // Skills 7 and 8 deal 70%: 1000 becomes 1000*7000/10000 = 700. Multiplying before
            // dividing keeps the long integer result exact to the unit.
            if (skill.index == 7 || skill.index == 8)
            {
                damage = damage * 7000 / 10000;
            }
        }

        /// <summary>
        /// The three filters split roles by which pursuit skills they hold: only 3, only 4, or
        /// both. A role with neither passes none of them.
        /// </summary>
        private bool FilterPursuitRoleWithOnlyType3(Role role)
        {
            if (role == null)
                return false;

            if (role.pursuit3 != null && role.pursuit4 == null)
                return true;

            return false;
        }

        public bool FilterPursuitRoleWithOnlyType4(Role role)
        {
            if (role == null)
                return false;

            if (role.pursuit4 != null && role.pursuit3 == null)
                return true;

            return false;
        }

        public bool FilterPursuitRoleBothType3AndType4(Role role)
        {
            if (role == null)
                return false;

            if (role.pursuit3 != null && role.pursuit4 != null)
                return true;

            return false;
        }

        /// <summary>
        /// Adds roles from slots 0-5 that are alive, have not acted (hasSkilled false), can attack
        /// and pass the filter.
        /// </summary>
        public void AddPursuitRoleToCandidate(ref List<Role> candidate, Camp camp, PursuitFilter filter)
        {
            for (int i = 0; i < 6; i++)
            {
                Role role = camp.GetRoleByIndex(i);
                if (role != null 
                    && role.isAlive 
                    && !role.hasSkilled 
                    && role.CanAttack())
                {
                    if (filter(role))
                        candidate.Add(role);
                }
            }
        }


        /// <summary>
        /// 追击的角色和技能
        /// </summary>
        /// <param name="flyStatus"></param>
        /// <param name="camp"></param>
        /// <returns></returns>
        public Pair<Role, PursuitSkill> GetPursuitRoleAndSkill(BattleInterface.FlyStatus flyStatus, Camp camp)
        {
            // Only an airborne target can be pursued.
            if (flyStatus != BattleInterface.FlyStatus.Fly && flyStatus != BattleInterface.FlyStatus.RepeatFly)
                return null;

            List<Role> candidate = new List<Role>();
            Role specificRole = null;
            PursuitSkill pursuitSkill = null;
            // On Fly, tiers are tried in order: only type 3, then both (using pursuit3), then only
            // type 4. Each tier is sorted with CompareRoleBySp and its first role is taken. A
            // later tier runs only when the earlier one added nothing, so tiers never mix.
            if (flyStatus == BattleInterface.FlyStatus.Fly)
            {
                if (specificRole == null)
                {
                    AddPursuitRoleToCandidate(ref candidate, camp, FilterPursuitRoleWithOnlyType3);
                    if (candidate.Count != 0)
                    {
                        candidate.Sort(Battle.CompareRoleBySp);
                        specificRole = candidate[0];
                        pursuitSkill = specificRole.pursuit3;
                    }
                }

                if (specificRole == null)
                {
                    AddPursuitRoleToCandidate(ref candidate, camp, FilterPursuitRoleBothType3AndType4);
                    if (candidate.Count != 0)
                    {
                        candidate.Sort(Battle.CompareRoleBySp);
                        specificRole = candidate[0];
                        pursuitSkill = specificRole.pursuit3;
                    }
                }

                if (specificRole == null)
                {
                    AddPursuitRoleToCandidate(ref candidate, camp, FilterPursuitRoleWithOnlyType4);
                    if (candidate.Count != 0)
                    {
                        candidate.Sort(Battle.CompareRoleBySp);
                        specificRole = candidate[0];
                        pursuitSkill = specificRole.pursuit4;
                    }
                }
            }
            else if (flyStatus == BattleInterface.FlyStatus.RepeatFly)
            {
                if (specificRole == null)
                {
                    AddPursuitRoleToCandidate(ref candidate, camp, FilterPursuitRoleWithOnlyType4);
                    if (candidate.Count != 0)
                    {
                        candidate.Sort(Battle.CompareRoleBySp);
                        specificRole = candidate[0];
                        pursuitSkill = specificRole.pursuit4;
                    }
                }

                if (specificRole == null)
                {
                    AddPursuitRoleToCandidate(ref candidate, camp, FilterPursuitRoleBothType3AndType4);
                    if (candidate.Count != 0)
                    {
                        candidate.Sort(Battle.CompareRoleBySp);
                        specificRole = candidate[0];
                        pursuitSkill = specificRole.pursuit4;
                    }
                }
            }

            // The chosen pursuer still has to pass a roll on its skill's Param[0]. A failed roll
            // returns null and does not fall back to another candidate.
            if (specificRole != null)
            {
                int prob = pursuitSkill.pursuitData.Param[0];
                if (Singleton<RandomHelper>.me.IsRandomHit(prob))
                {
                    return new Pair<Role, PursuitSkill>(specificRole, pursuitSkill);
                }
            }

            return null;
        }

        public static BattleInterface.FlyStatus FlyStatusSettlement(Skill skill, Role attacker, Role definder, bool isLastHit)
        {   
            // Only the last hit of a skill can change fly status, and only on a defender that can
            // be launched.
            if (!isLastHit)
                return BattleInterface.FlyStatus.Normal;

            if (!definder.CanBeHitFly())
            {
                return BattleInterface.FlyStatus.Normal;                
            }

            // For a grounded defender hit by a non-pursuit skill other than index 2: pusuit2
            // launches when its Param contains the current round, so {1,3} launches in rounds 1
            // and 3. Failing that, pusuit1 on skill 0 launches if its Param[0] roll hits.
            if (!skill.IsPursuitSkill() && skill.index != 2 && definder.flyStatus == BattleInterface.FlyStatus.Normal)
            {
                if (attacker.pusuit2 != null)
                {
                    int[] prob = attacker.pusuit2.Param;
                    if (prob != null && prob.Length > 0)
                    {
                        for (int i = 0; i < prob.Length; i++)
                        {
                            if (prob[i] == Battle.me.round)
                                return BattleInterface.FlyStatus.Fly;
                        }
                    }
                }

                if (attacker.pusuit1 != null && skill.index == 0)
                {
                    if (Singleton<RandomHelper>.me.IsRandomHit(attacker.pusuit1.Param[0]))
                    {
                        return BattleInterface.FlyStatus.Fly;
                    }
                }
                             
                return BattleInterface.FlyStatus.Normal;
            }

            // 判断追击技能效果生效
            else
            {
                if (definder.flyStatus == BattleInterface.FlyStatus.Fly && skill.IsPursuitSkill())
                {
                    PursuitSkill pursuitSkill = skill as PursuitSkill;
                    if (pursuitSkill.pursuitData.SkillType == 3)
                    {
                        return BattleInterface.FlyStatus.RepeatFly;
                    }
                    else if (pursuitSkill.pursuitData.SkillType == 4)
                    {
                        return BattleInterface.FlyStatus.HitDown;
                    }
                }
                else if (definder.flyStatus == BattleInterface.FlyStatus.RepeatFly && skill.IsPursuitSkill())
                {
                    PursuitSkill pursuitSkill = skill as PursuitSkill;
                    if (pursuitSkill.pursuitData.SkillType == 4)
                    {
                        return BattleInterface.FlyStatus.HitDown;
                    }
                }
            }

            return BattleInterface.FlyStatus.Normal;
        }

        public bool CanBePursuit(Role role)
        {
            // The defender needs expression group 11, which GetPursuitDelay reads for Fly. The
            // first airborne role damaged in a step takes the lock. Later damage to that role
            // passes whatever its status, and every other role is refused.
            if (!role.expGroupSet.groups.ContainsKey(11))
                return false;

            if (indexOfBePursuitRole == -1 && (role.flyStatus == BattleInterface.FlyStatus.Fly || role.flyStatus == BattleInterface.FlyStatus.RepeatFly))
            {
                indexOfBePursuitRole = role.roleIndex;
                return true;
            }
            else if (indexOfBePursuitRole == role.roleIndex)
                return true;

            return false;
        }

        public bool GetPursuitDelay(ref long delay, Skill skill, Role attacker, Role definder)
        {
            // Group 11 holds the Fly hit animation and 12 is used for any other status. Hit time ×
            // 10000 gives timer units, so 0.5 becomes 5000.
            int key = definder.flyStatus == BattleInterface.FlyStatus.Fly ? 11 : 12;
            SkillExpParserGroup expGroup_definder = definder.expGroupSet.Get(key);
            SkillExp_PlayAnimation exp_PlayAnimation = expGroup_definder != null ? expGroup_definder.GetByType(SkillExpType.PlayAnimation) as SkillExp_PlayAnimation : null;

            if (expGroup_definder == null || exp_PlayAnimation == null)
                return false;

            long animationTime = (long)(exp_PlayAnimation.m_fHitTime * 10000.0f);
            // The attacker's group 7 serves skill 7 and group 8 serves every other skill. A
            // ReleaseSkill delay is used first, with FireBullet as the fallback. The result is the
            // animation time minus that delay, so 5000 − 2000 gives 3000, and it is negative when
            // the release delay is longer.
            int key2 = skill.index == 7 ? 7 : 8;
            SkillExpParserGroup expGroup_attacker = attacker.expGroupSet.Get(key2);
            long releaseSkillOrFireBulletDelay = 0;

            SkillExp_ReleaseSkill exp_ReleaseSkill = expGroup_attacker != null ? expGroup_attacker.GetByType(SkillExpType.ReleaseSkill) as SkillExp_ReleaseSkill : null;
            if (expGroup_attacker == null || exp_ReleaseSkill == null)
            {
                SkillExp_FireBullet exp_FireBullet = expGroup_attacker != null ? expGroup_attacker.GetByType(SkillExpType.FireBullet) as SkillExp_FireBullet : null;
                if (exp_FireBullet == null)
                {
                    return false;
                }
                releaseSkillOrFireBulletDelay = exp_FireBullet.delay;
            }
            else
            {
                releaseSkillOrFireBulletDelay = exp_ReleaseSkill.delay;
            }
            
            delay = animationTime - releaseSkillOrFireBulletDelay;
            return true;
        }


        /// <summary>
        /// 监控角色受伤的事件
        /// </summary>
        public void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoleBeDamage)
            {
                BattleEvent_RoleBeDamage beDamage = evt as BattleEvent_RoleBeDamage;
                if (CanBePursuit(beDamage.role))
                {
                    // 获取追击的角色和技能
                    Pair<Role, PursuitSkill> pair = GetPursuitRoleAndSkill(beDamage.role.flyStatus, beDamage.role.foeCamp);
                    if (pair != null)
                    {
                        Role attacker = pair.first;
                        Role definder = beDamage.role;
                        long delay = 0;
                        bool flag = GetPursuitDelay(ref delay, pair.second, attacker, definder);
                        if (flag)
                        {
                            // The pursuit skill is queued at the current timer plus the delay and
                            // targets the damaged role. If no delay data is found, nothing is
                            // queued.
                            ExecQueue.me.Push(new ExecFireSkill(Battle.me.timer + delay, pair.second, new Role[] { beDamage.role }, true));
                        }                        
                    }
                }
            }
        }

    }
}
