/*
 * Runs the god animal (神兽) for both camps: it decides when one may enter, takes its camp's six
 * roles out of battle while it fights, drives its skills, and puts the living roles back when it
 * leaves. The battle flow asks CanAnimalEnter or CanAnimalLeave and then calls ProcessAnimalEnter
 * or ProcessAnimalLeave. Entry sets animalInBattle, roundOfBattleEnter, lastSkill and the per-camp
 * hasInBattleAnimal fields, and the leave check and AutoAnimalSkills read them. Two delegates let
 * a battle mode replace the camp 0 entry check and the entry processing. onEvent queues animal
 * skills when an animal enters or is hit.
 */
namespace BattleHost
{
    /// <summary>
    /// 神兽战斗逻辑控制器
    /// </summary>
    class GodAnimalController : Singleton<GodAnimalController>, BattleController, EventReceiver
    {
        /// <summary>
        /// 阵营在献祭数据中的战斗神兽
        /// </summary>
        public Role hasInBattleAnimal0;

        /// <summary>
        /// 阵营在献祭数据中的战斗神兽
        /// </summary>
        public Role hasInBattleAnimal1;

        /// <summary>
        /// 出战神兽
        /// </summary>
        public Role animalInBattle;

        /// <summary>
        /// 神兽最后释放的技能
        /// </summary>
        public Skill lastSkill;

        /// <summary>
        /// 神兽出战换算的回合数
        /// </summary>
        private int roundOfBattleEnter;
        /// <summary>
        /// Request from a manual call. Outside auto battle, camp 0's animal enters only while this
        /// is true. RealProcessAnimalEnter, ResetBanch and Reset clear it.
        /// </summary>
        public bool manualCall;

        /// <summary>
        /// When set, CanAnimal0Enter returns this delegate's result and skips all of its own
        /// checks.
        /// </summary>
        public delegate bool DelegateCanAnimal0Enter();
        public DelegateCanAnimal0Enter delegateCanAnimal0Enter;

        /// <summary>
        /// When set, ProcessAnimalEnter calls this instead of RealProcessAnimalEnter.
        /// </summary>
        public delegate void DelegateProcessAnimalEnter();
        public DelegateProcessAnimalEnter delegateProcessAnimalEnter;

        /// <summary>
        /// Clears all state, including both delegates, so hooks installed for one battle do not
        /// reach the next one until they are installed again.
        /// </summary>
        public void Reset()
        {
            hasInBattleAnimal0 = null;
            hasInBattleAnimal1 = null;
            animalInBattle = null;
            lastSkill = null;
            roundOfBattleEnter = 0;
            manualCall = false;
            delegateCanAnimal0Enter = null;
            delegateProcessAnimalEnter = null;
            m_bIsAnimalLeaveStep = false;
        }

        public void ResetStep()
        {

        }
		
        /// <summary>
        /// Only the manual call request is dropped. hasInBattleAnimal0/1 survive, so under the
        /// default checks each camp's animal can enter only once until Reset.
        /// </summary>
        public void ResetBanch()
        {
            manualCall = false;
        }

        /// <summary>
        /// 自动释放神兽大招
        /// </summary>
        public void AutoAnimalSkills()
        {
            if (animalInBattle == null) return;
            // Camp 0's animal is driven here only in auto battle. Outside auto battle its skills
            // come from manual input.
            if (animalInBattle.camp.campIndex == 0 && !Battle.me.isAutoBattle) return;

            // Alternates between skills 1 and 2. With no last skill the index starts at 1 and
            // flips to 2, so a new animal tries its big skill first. After 2 it tries 1. After 1,
            // or any other index, it tries 2 or 1 as the flip gives.
            int skillIdx = lastSkill != null ? lastSkill.index : 1;
            skillIdx = skillIdx == 1 ? 2 : 1;

            bool flag = skillIdx == 1 ? animalInBattle.CanUseSmallSkill() : animalInBattle.CanUseBigSkill();
            // If the chosen skill can't be used, nothing is queued and lastSkill stays the same,
            // so the same skill is tried on the next call.
            if (flag)
            {
                lastSkill = animalInBattle.GetSkill(skillIdx);
                BattleInterface.ManualInputData data = new BattleInterface.ManualInputData(animalInBattle.roleIndex, skillIdx, true);
                Battle.me.EnqueueInputData(data);
            }
        }

        public bool CanAnimalEnter()
        {
            // No entry while an animal is already on the field or while either camp has no living
            // role. Camp 0 is checked before camp 1, the same order RealProcessAnimalEnter uses to
            // pick the animal.
            if (animalInBattle != null) 
                return false;

            if (!Battle.me.camps[0].HasAlived(false))
                return false;

            if (!Battle.me.camps[1].HasAlived(false))
                return false;

            if (CanAnimal0Enter())
            {
                return true;
            }
            else if(CanAnimal1Enter())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 1号阵营神兽是否可以出场
        /// </summary>
        /// <returns></returns>
        public bool CanAnimal0Enter()
        {
            if (delegateCanAnimal0Enter != null)
                return delegateCanAnimal0Enter();

            Role campAnimal = Battle.me.camps[0].GetCampAnimal();
            // Needs Efb of at least 6000, which is the amount deducted on entry, a living animal
            // with Hp above 0, and no earlier entry by camp 0's animal. After that, auto battle
            // lets it in at once; otherwise it waits for manualCall.
            if (campAnimal != null && campAnimal.data.Efb >= 6000 
                && campAnimal.isAlive 
                && campAnimal.data.Hp > 0 
                && hasInBattleAnimal0 == null)
            {
                if (Battle.me.isAutoBattle)
                    return true;

                if (manualCall)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 2号阵营神兽是否可以出场
        /// </summary>
        /// <returns></returns>
        public bool CanAnimal1Enter()
        {
            // Camp 1 has no manual gate and no delegate: its animal enters as soon as the Efb,
            // life and once-only conditions hold.
            Role campAnimal = Battle.me.camps[1].GetCampAnimal();
            if (campAnimal != null && campAnimal.data.Efb >= 6000
                && campAnimal.isAlive
                && campAnimal.data.Hp > 0
                && hasInBattleAnimal1 == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 神兽是否可以离场
        /// </summary>
        public bool CanAnimalLeave()
        {
            if (animalInBattle == null)
            {
                return false;
            }

            // The animal leaves as soon as either camp has no living role left.
            if (!Battle.me.camps[0].HasAlived(false))
            {
                return true;
            }
            else if (!Battle.me.camps[1].HasAlived(false))
            {
                return true;
            }

            Role campAnimal0 = Battle.me.camps[0].GetCampAnimal();
            Role campAnimal1 = Battle.me.camps[1].GetCampAnimal();

            // An animal that is still marked in battle but is no longer alive also forces a leave.
            if (campAnimal0 != null && (!campAnimal0.isAlive && campAnimal0.isInBattle))
            {
                return true;
            }
            else if (campAnimal1 != null && (!campAnimal1.isAlive && campAnimal1.isInBattle))
            {
                return true;
            }
            else if ((Battle.me.round - roundOfBattleEnter + 1) > 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 处理神兽出场
        /// </summary>
        public void ProcessAnimalEnter()
        {
            if (delegateProcessAnimalEnter != null)
                delegateProcessAnimalEnter();
            else
                RealProcessAnimalEnter();
        }

        /// <summary>
        /// 真正处理神兽出场
        /// </summary>
        public Role RealProcessAnimalEnter()
        {
            HostDebuger.Log("BattleHost： GodAnimalController.RealProcessAnimalEnter");
            // Clearing lastSkill makes AutoAnimalSkills start the new animal with skill 2.
            lastSkill = null;

            Role animal = null;
            // Setting hasInBattleAnimal0/1 here is what makes the default entry checks refuse that
            // camp's animal from now on.
            if (CanAnimal0Enter())
            {
                animal = Battle.me.camps[0].GetCampAnimal();
                hasInBattleAnimal0 = animal;
            }
            else if (CanAnimal1Enter())
            {
                animal = Battle.me.camps[1].GetCampAnimal();
                hasInBattleAnimal1 = animal;
            }
            else
            {
                HostDebuger.LogError("BattleHost:RealProcessAnimalEnter:以上两个if条件必须满足一个");
            }

            animalInBattle = animal;
            // Entry round for the two-round limit in CanAnimalLeave.
            roundOfBattleEnter = Battle.me.round;
            // Slots 0-5 of the animal's camp lose their Normal-type buffs and are taken out of
            // battle before the animal enters. Empty slots are skipped.
            for (int i = 0; i < 6; i++)
            {
                Role tmp = animal.camp.GetRoleByIndex(i);
                if (tmp != null)
                {
                    tmp.ClearBuffByType(BattleInterface.BuffType.Normal);
                    tmp.LeaveBattle();
                }
            }
            animal.EnterBattle();

            // Entry is reported to the result queue first. Then the 6000 Efb cost is charged and
            // the manual call request is used up.
            Singleton<ResultQueue>.me.PushOutBase(new BattleInterface.OutAnimalEnter(Battle.me.timer, animal.roleIndex));
            animal.TryChangePropertity(BattleInterface.RoleProperty.Efb, -6000, null);
            manualCall = false;
            HostDebuger.Log("BattleHost： GodAnimalController.RealProcessAnimalEnter（step:" + Battle.me.step + ", roleidx:" + animal.roleIndex +")");
            return animal;
        }

        /// <summary>
        /// 处理神兽离场
        /// </summary>
        public void ProcessAnimalLeave()
        {
            // Leave is reported first. The animal then leaves, and only living roles in slots 0-5
            // of its camp enter battle again; dead ones stay out.
            Singleton<ResultQueue>.me.PushOutBase(new BattleInterface.OutAnimalLeave(Battle.me.timer, animalInBattle.roleIndex));
            animalInBattle.LeaveBattle();
            for (int i = 0; i < 6; i++)
            {
                Role tmp = animalInBattle.camp.GetRoleByIndex(i);
                if (tmp != null && tmp.isAlive)
                {
                    tmp.EnterBattle();
                }
            }

            // With animalInBattle null, CanAnimalEnter can accept the other camp's animal. Pending
            // input data is dropped.
            animalInBattle = null;
            Battle.me.inputQueue.Reset();

            m_bIsAnimalLeaveStep = true;   			
        }

        public void onEvent(BattleEvent evt)
        {
            // RoleDeath events get no handling here.
            if (evt.eventType == BattleEventType.RoleDeath)
            {
            }
            else if (evt.eventType == BattleEventType.RoleEnterBattle)
            {
                BattleEvent_RoleEnterBattle enterBattle = evt as BattleEvent_RoleEnterBattle;
                // An animal that enters battle fires its skill2 at once, at the current timer,
                // with no explicit targets.
                if (enterBattle.role.isAnimal)
                {                    
                    Skill skill = enterBattle.role.skill2;
                    ExecQueue.me.Push(new ExecFireSkill(Battle.me.timer, skill, null, true));
                }
            }
            else if (evt.eventType == BattleEventType.RoleBeDamage)
            {
                BattleEvent_RoleBeDamage beDamage = evt as BattleEvent_RoleBeDamage;
                // On the last hit of any non-Big skill that lands on an animal, the animal answers
                // with skill0 if it can use its normal skill. This gives at most one answer per
                // damaging skill.
                if (beDamage.role.isAnimal 
                    && beDamage.data.isLastHit 
                    && beDamage.data.skill.data.Type != BattleInterface.SkillType.Big)
                {
                    if (beDamage.role.CanUseNormalSkill())
                    {
                        Skill skill = beDamage.role.skill0;
                        ExecQueue.me.Push(new ExecFireSkill(Battle.me.timer, skill, null, false));
                    }
                }
            }

        }

        /// <summary>
        /// Set by ProcessAnimalLeave and read once by ProcessAnimalLeaveBigSkill.
        /// </summary>
        bool m_bIsAnimalLeaveStep = false;
        public void ProcessAnimalLeaveBigSkill()
        {
            // After a leave, if no animal has entered since, BigSkillQueue.OnSwitchAutoBattle
            // runs. The flag is cleared either way, so this happens once per leave.
            if (m_bIsAnimalLeaveStep)
            {
                HostDebuger.Log("BattleHost： GodAnimalController.ProcessAnimalLeaveBigSkill:m_bIsAnimalLeaveStep(" + m_bIsAnimalLeaveStep + ")");
                if (animalInBattle == null)
                {
                    Singleton<BigSkillQueue>.me.OnSwitchAutoBattle();
                }

                m_bIsAnimalLeaveStep = false;
            }            

        }
    }
}
