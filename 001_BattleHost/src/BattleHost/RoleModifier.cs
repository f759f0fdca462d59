/*
 * A base event receiver bound to one role, with empty onEvent and Ticker hooks.
 * RoleModifier_GodGainEfb raises its role's Efb only while that role is not in battle, with the
 * rule chosen by role Id. Id 100002 gains 3000 on an ally's death and 6000 on an ally HP change
 * when its camp's total HP is below half. Id 100003 gains 1500 when an ally fires skill index 2.
 * Id 100001 gains 3000 when a non-animal enemy dies.
 */
namespace BattleHost
{
    class RoleModifier :  EventReceiver
    {
        public Role role;

        public RoleModifier(Role role)
        {
            this.role = role;
        }

        public virtual void onEvent(BattleEvent evt)
        {
        }

        public virtual void Ticker()
        { }
    }

    class RoleModifier_GodGainEfb : RoleModifier
    {
        public RoleModifier_GodGainEfb(Role role)
            : base(role)
        { }

        /// <summary>
        /// Sums over camp indexes 0–5. Example: MaxHp 1000+1000 and Hp 300+600 gives 0.45, so the
        /// method returns true. The 1.0 factor makes the division floating-point, since long
        /// division would give 0.
        /// </summary>
        public bool LoseHalfHp(Camp camp)
        {
            long allMaxHp = 0;
            long allHp = 0;
            for (int i = 0; i < 6; ++i)
            {
                Role role = camp.GetRoleByIndex(i);
                if (role != null)
                {
                    allMaxHp += role.data.MaxHp;
                    allHp += role.data.Hp;
                }
            }
            return 1.0 * allHp / allMaxHp < 0.5;
        }

        public override void onEvent(BattleEvent evt)
        {
            if (role.data.Id == 100002)
            {
                if (evt.eventType == BattleEventType.RoleDeath)
                {
                    var ed = evt as BattleEvent_RoleDeath;
                    // Only deaths in this role's own camp count.
                    if (ed.role.camp == role.camp)
                    {
                        if (!role.isInBattle)
                            role.TryChangePropertity(BattleInterface.RoleProperty.Efb, 3000);
                    }
                }
                else if (evt.eventType == BattleEventType.RolePropertyChanged)
                {
                    var ed = evt as BattleEvent_RolePropertyChanged;
                    if (ed.role.camp == role.camp && ed.property == BattleInterface.RoleProperty.Hp)
                    {
                        if (!role.isInBattle)
                        {
                            if (LoseHalfHp(role.camp))
                            {//小于一半
                                role.TryChangePropertity(BattleInterface.RoleProperty.Efb, 6000);
                            }
                        }
                    }
                }
            }
            else if (role.data.Id == 100003)
            {
                if (evt.eventType == BattleEventType.PreFireSkill)
                {
                    var ed = evt as BattleEvent_PreFireSkill;
                    if (ed.role.camp == role.camp && ed.skill.index == 2)
                    {
                        if (!role.isInBattle)
                            role.TryChangePropertity(BattleInterface.RoleProperty.Efb, 1500);
                    }
                }
            }
            else if (role.data.Id == 100001)
            {
                if (evt.eventType == BattleEventType.RoleDeath)
                {
                    var ed = evt as BattleEvent_RoleDeath;
                    // foeCamp matching this role's camp means the role that died was on the
                    // opposing side.
                    if (ed.role.foeCamp == role.camp && !ed.role.isAnimal)
                    {
                        if (!role.isInBattle)
                            role.TryChangePropertity(BattleInterface.RoleProperty.Efb, 3000);
                    }
                }
            }
        }
    }
}
