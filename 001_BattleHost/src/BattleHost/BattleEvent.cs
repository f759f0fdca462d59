/*
 * Defines the event objects that BattleEventSystem delivers to each registered receiver. Role
 * events derive from BattleEvent_Role, which exposes the affected role through IGetRole; flow,
 * skill and call-monster events do not. Most subclasses fix their BattleEventType in the base
 * call, so a receiver can switch on the type and then cast. The base classes and
 * BattleEvent_RoleBuffAttached take the type from the caller. IGetAttacker and IGetSkill let
 * handlers read the attacker and skill without knowing the concrete class.
 */
using BattleInterface;
namespace BattleHost
{
    //role
    class BattleEvent_Role : BattleEvent, IGetRole
    {
        /// <summary>
        /// The role this event concerns, returned as is by GetRole.
        /// </summary>
        public Role role;
        public BattleEvent_Role(BattleEventType type, Role role) : base(type)
        {
            this.role = role;
        }
        public Role GetRole()
        {
            return role;
        }
    }
    /// <summary>
    /// The attacker is read from data, so data must be set before GetAttacker is called. The class
    /// carries no IGetSkill even though BeCureData has a skill.
    /// </summary>
    class BattleEvent_RoleBeCure : BattleEvent_Role, IGetAttacker
    {
        public BeCureData data;
        public BattleEvent_RoleBeCure(Role role, BeCureData data) : base(BattleEventType.RoleBeCure, role)
        {
            this.data = data;
        }
        public Role GetAttacker()
        {
            return data.attacker;
        }
    }
    /// <summary>
    /// Both getters read from data, so a null data makes either one throw.
    /// </summary>
    class BattleEvent_RoleBeDamage : BattleEvent_Role, IGetAttacker, IGetSkill
    {
        public BeDamageData data;
        public BattleEvent_RoleBeDamage(Role role, BeDamageData data) : base(BattleEventType.RoleBeDamage, role)
        {
            this.data = data;
        }
        public Role GetAttacker()
        {
            return data.attacker;
        }
        public Skill GetSkill()
        {
            return data.skill;
        }
    }
    /// <summary>
    /// Attacker and skill are stored directly rather than in a data object. The constructor always
    /// overwrites the true default of isFirstReleaseSkillHit.
    /// </summary>
    class BattleEvent_RoleBeHit : BattleEvent_Role, IGetAttacker, IGetSkill
    {
        public Role attacker;
        public Skill skill;
        public bool isFirstReleaseSkillHit = true;
        public BattleEvent_RoleBeHit(Role role,Role attacker,Skill skill, bool isFirstRelease) : base(BattleEventType.RoleBeHit, role)
        {
            this.skill = skill;
            this.attacker = attacker;
            this.isFirstReleaseSkillHit = isFirstRelease;
        }
        public Role GetAttacker()
        {
            return attacker;
        }
        public Skill GetSkill()
        {
            return skill;
        }
    }
    /// <summary>
    /// Carries the attacker alongside the role under the RoleDodge type.
    /// </summary>
    class BattleEvent_RoleDodge : BattleEvent_Role, IGetAttacker
    {
        public Role attacker;
        public BattleEvent_RoleDodge(Role role, Role attacker) : base(BattleEventType.RoleDodge, role)
        {
            this.attacker = attacker;
        }
        public Role GetAttacker()
        {
            return attacker;
        }
    }
    /// <summary>
    /// Carries only the role, under the RoleReadyToDeath type.
    /// </summary>
    class BattleEvent_RoleReadyToDeath : BattleEvent_Role
    {
        public BattleEvent_RoleReadyToDeath(Role role) : base(BattleEventType.RoleReadyToDeath, role)
        {
        }
    }
    /// <summary>
    /// The caller chooses the event type, so this class can serve more than one attach-related
    /// type.
    /// </summary>
    class BattleEvent_RoleBuffAttached : BattleEvent_Role
    {
        public Buff buff;
        public BattleEvent_RoleBuffAttached(BattleEventType type, Role role, Buff buff) : base(type, role)
        {
            this.buff = buff;
        }
    }
    class BattleEvent_RoleBuffRemoved : BattleEvent_Role
    {
        public Buff buff;
        /// <summary>
        /// Defaults to true here and in the optional constructor argument alike.
        /// </summary>
        public bool isCanTriggerBuff = true;
        public BattleEvent_RoleBuffRemoved(Role role, Buff buff, bool isCanTriggerBuff=true) : base(BattleEventType.RoleBuffRemoved, role)
        {
            this.buff = buff;
            this.isCanTriggerBuff = isCanTriggerBuff;
        }
    }
    /// <summary>
    /// Carries the property, the amount deita with its GainLose value, the ChangePropertyByWayType
    /// and casterrootIndex, all as given.
    /// </summary>
    class BattleEvent_RolePropertyChanged : BattleEvent_Role
    {
        public RoleProperty property;
        public GainLose gainlose;
        public long deita;
        public ChangePropertyByWayType waytype;
        public int casterrootIndex;
        public BattleEvent_RolePropertyChanged(Role role, RoleProperty property, GainLose gainlose, long deita, ChangePropertyByWayType waytype, int casterrootIndex) : base(BattleEventType.RolePropertyChanged, role)
        {
            this.property = property;
            this.gainlose = gainlose;
            this.deita = deita;
            this.waytype = waytype;
            this.casterrootIndex = casterrootIndex;
        }
    }
    /// <summary>
    /// GetAttacker returns the killer, so IGetAttacker handlers see the killer on a death.
    /// </summary>
    class BattleEvent_RoleDeath : BattleEvent_Role, IGetAttacker
    {
        public Role killer;
        public BattleEvent_RoleDeath(Role role, Role killer) : base(BattleEventType.RoleDeath, role)
        {
            this.killer = killer;
        }
        public Role GetAttacker()
        {
            return killer;
        }
    }
    /// <summary>
    /// Exposes the role behind the status change as the attacker, with the change kind and the
    /// BuffStatusType.
    /// </summary>
    class BattleEvent_RoleStateChanged : BattleEvent_Role, IGetAttacker
    {
        public Role attacker;
        public RoleStatusChangeType changeType;
        public BuffStatusType status;
        public BattleEvent_RoleStateChanged(Role role, Role attacker, RoleStatusChangeType changeType, BuffStatusType status) : base(BattleEventType.RoleStateChanged, role)
        {
            this.attacker = attacker;
            this.changeType = changeType;
            this.status = status;
        }
        public Role GetAttacker()
        {
            return attacker;
        }
    }
    /// <summary>
    /// The skill is a plain field with no IGetSkill, so handlers must cast to reach it.
    /// </summary>
    class BattleEvent_RoleShot : BattleEvent_Role
    {
        public Skill skill;
        public BattleEvent_RoleShot(Role role, Skill skill) : base(BattleEventType.RoleShot, role)
        {
            this.skill = skill;
        }
    }
    class BattleEvent_RoleMaskChanged : BattleEvent_Role
    {
        /// <summary>
        /// The RoleMask involved, paired with its GainLose value.
        /// </summary>
        public RoleMask mask;
        public GainLose gainlose;
        public BattleEvent_RoleMaskChanged(Role role, RoleMask mask, GainLose gainlose) : base(BattleEventType.RoleMaskChanged, role)
        {
            this.mask = mask;
            this.gainlose = gainlose;
        }
    }
    /// <summary>
    /// Carries only the role; the leave event below does the same.
    /// </summary>
    class BattleEvent_RoleEnterBattle : BattleEvent_Role
    {
        public BattleEvent_RoleEnterBattle(Role role) : base(BattleEventType.RoleEnterBattle, role)
        {
        }
    }
    class BattleEvent_RoleLeaveBattle : BattleEvent_Role
    {
        public BattleEvent_RoleLeaveBattle(Role role) : base(BattleEventType.RoleLeaveBattle, role)
        {
        }
    }
    //flow
    class BattleEvent_Flow : BattleEvent
    {
        /// <summary>
        /// Flow events carry nothing beyond their type.
        /// </summary>
        public BattleEvent_Flow(BattleEventType type) : base(type)
        {
        }
    }
    class BattleEvent_RoundStart : BattleEvent_Flow
    {
        public BattleEvent_RoundStart() : base(BattleEventType.RoundStart)
        {
        }
    }
    class BattleEvent_BanchOver : BattleEvent_Flow
    {
        public BattleEvent_BanchOver() : base(BattleEventType.BanchOver)
        {
        }
    }
    //skill
    class BattleEvent_Skill : BattleEvent
    {
        public BattleEvent_Skill(BattleEventType type) : base(type)
        {
        }
    }
    /// <summary>
    /// Skill events hold role and skill in their own fields and do not derive from
    /// BattleEvent_Role, so IGetRole handlers do not see them.
    /// </summary>
    class BattleEvent_PreFireSkill : BattleEvent_Skill
    {
        public Role role;
        public Skill skill;
        public BattleEvent_PreFireSkill(Role role,Skill skill) : base(BattleEventType.PreFireSkill)
        {
            this.role = role;
            this.skill = skill;
        }
    }
    class BattleEvent_PostFireSkill : BattleEvent_Skill
    {
        public Role role;
        public Skill skill;
        public BattleEvent_PostFireSkill(Role role, Skill skill) : base(BattleEventType.PostFireSkill)
        {
            this.role = role;
            this.skill = skill;
        }
    }
    class BattleEvent_CallMonster : BattleEvent
    {
        public Role bossRole;
        /// <summary>
        /// Uses the CallMonsterDeath type and stores the given role as bossRole.
        /// </summary>
        public BattleEvent_CallMonster(Role role) : base(BattleEventType.CallMonsterDeath)
        {
            bossRole = role;
        }
    }
}
