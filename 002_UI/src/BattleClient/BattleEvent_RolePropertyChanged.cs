/*
 * Defines the payload objects for battle events raised on the client. Most classes pass a fixed
 * BattleEventType to the BattleEvent base. BattleEvent_Role and BattleEvent_RoleBuffAttached
 * instead take the type from the caller. Role-related events derive from BattleEvent_Role, which
 * holds the affected role. The animation-speed and danger-tip events carry no role. All fields are
 * public and are set only in the constructors.
 */
using BattleInterface;

namespace BattleClient
{
    /// <summary>
    /// Shared base for events about one role. The role is stored as given, and GetRole returns the
    /// same reference as the public field.
    /// </summary>
    internal class BattleEvent_Role : BattleEvent
    {
        public ClientRole role;

        public BattleEvent_Role(BattleEventType type, ClientRole role)
            : base(type)
        {
            this.role = role;
        }

        public ClientRole GetRole()
        {
            return role;
        }
    }

    internal class BattleEvent_RolePropertyChanged : BattleEvent_Role
    {
        /// <summary>
        /// Which property changed. The caller supplies the direction and amount separately in
        /// gainlose and deita.
        /// </summary>
        public RoleProperty property;
        public GainLose gainlose;
        public float deita;
        public ChangePropertyByWayType waytype;
        public BuffStatusType typeBuffStatus;
        /// <summary>
        /// If buffType is omitted, typeBuffStatus gets the enum's zero value. Events unrelated to a
        /// buff status still carry a defined value.
        /// </summary>
        public BattleEvent_RolePropertyChanged(ClientRole role, RoleProperty property, GainLose gainlose, float deita, ChangePropertyByWayType waytype, BuffStatusType buffType = default(BuffStatusType))
            : base(BattleEventType.RolePropertyChanged, role)
        {
            this.property = property;
            this.gainlose = gainlose;
            this.deita = deita;
            this.waytype = waytype;
            typeBuffStatus = buffType;
        }
    }

    internal class BattleEvent_RoleBeDamage : BattleEvent_Role
    {
        public BeDamageData data;

        /// <summary>
        /// Builds a new BeDamageData from the attacker, skill and first-release flag. Any other
        /// BeDamageData fields keep their default values.
        /// </summary>
        public BattleEvent_RoleBeDamage(ClientRole role, ClientRole attacker, Skill skill, bool isFirstRelease)
            : base(BattleEventType.RoleBeDamage, role)
        {
            data = new BeDamageData();
            data.attacker = attacker;
            data.skill = skill;
            data.isFirstRelease = isFirstRelease;
        }

        /// <summary>
        /// Keeps the caller's BeDamageData object rather than copying it. If data is null,
        /// GetAttacker and GetSkill throw when they read from it.
        /// </summary>
        public BattleEvent_RoleBeDamage(ClientRole role, BeDamageData data)
            : base(BattleEventType.RoleBeDamage, role)
        {
            this.data = data;
        }

        public ClientRole GetAttacker()
        {
            return data.attacker;
        }

        public Skill GetSkill()
        {
            return data.skill;
        }
    }
    internal class BattleEvent_RoleBuffAttached : BattleEvent_Role
    {
        public ClientBuff buff;

        /// <summary>
        /// Unlike BattleEvent_RoleBuffRemoved, the event type comes from the caller. This lets one
        /// class be raised under more than one event type.
        /// </summary>
        public BattleEvent_RoleBuffAttached(BattleEventType type, ClientRole role, ClientBuff buff)
            : base(type, role)
        {
            this.buff = buff;
        }
    }

    internal class BattleEvent_RoleBuffRemoved : BattleEvent_Role
    {
        public ClientBuff buff;

        public BattleEvent_RoleBuffRemoved(ClientRole role, ClientBuff buff)
            : base(BattleEventType.RoleBuffRemoved, role)
        {
            this.buff = buff;
        }
    }

    /// <summary>
    /// Derives from BattleEvent directly, so no role is attached. Subscribers get only the
    /// animation name and its speed.
    /// </summary>
    internal class BattleEvent_RoleAnimationSpeed : BattleEvent
    {
        public string aniName;
        public float aniSpeed;

        public BattleEvent_RoleAnimationSpeed(string aniName, float aniSpeed) : base(BattleEventType.RoleAnimationSpeedChange)
        {
            this.aniName = aniName;
            this.aniSpeed = aniSpeed;
        }
    }

    internal class BattleEvent_RoleStateChanged : BattleEvent_Role
    {
        /// <summary>
        /// The attacker is kept apart from the affected role in the base class. GetAttacker returns
        /// this field.
        /// </summary>
        public ClientRole attacker;
        public RoleStatusChangeType changeType;
        public BuffStatusType status;
        public BattleEvent_RoleStateChanged(ClientRole role, ClientRole attacker, RoleStatusChangeType changeType, BuffStatusType status)
            : base(BattleEventType.RoleStateChanged, role)
        {
            this.attacker = attacker;
            this.changeType = changeType;
            this.status = status;
        }

        public ClientRole GetAttacker()
        {
            return attacker;
        }
    }
    /// <summary>
    /// Records a RoleMask gained or lost on the role, with the direction in gainlose.
    /// </summary>
    internal class BattleEvent_RoleMaskChanged : BattleEvent_Role
    {
        public RoleMask mask;
        public GainLose gainlose;

        public BattleEvent_RoleMaskChanged(ClientRole role, RoleMask mask, GainLose gainlose)
            : base(BattleEventType.RoleMaskChanged, role)
        {
            this.mask = mask;
            this.gainlose = gainlose;
        }
    }

    /// <summary>
    /// Carries only the tip text, with no role.
    /// </summary>
    internal class BattleEvent_ShowDanger : BattleEvent
    {
        public string strTip;
        public BattleEvent_ShowDanger(string str)
            : base(BattleEventType.ShowDanger)
        {
            strTip = str;
        }
    }

}
