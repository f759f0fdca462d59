/*
 * Makes a boss whose Mp drains by 1000 on each step. Its Mp jumps by 100000 whenever its buff
 * trigger accepts an event that names a non-null attacker, but only while the boss can attack.
 */
using BattleInterface;

namespace BattleHost
{
    class Buff_BossMoGu : Buff
    {
        public Buff_BossMoGu(BuffData data, Role caster, Buff casterBuff = null)
            : base(data, caster, casterBuff)
        {
            caster.isSpecialBoss = true;
            caster.TryAddBuffById(103, 1);
        }

        public override void onEvent(BattleEvent evt)
        {
            // trigger comes from the base Buff; without one, this buff only drains Mp.
            if (trigger != null && trigger.Try(evt,this))
            {
                HostDebuger.Log("BattleHost: Trigger a buff " + data.Name);
                ReleaseSkill(evt);
            }
        }

        public override void onStep()
        {
            suffer.TryChangePropertity(RoleProperty.Mp, -1000L);
        }

        public void ReleaseSkill(BattleEvent evt)
        {
            if (!suffer.CanAttack())
                return;

            // Events that don't implement IGetAttacker, or that report no attacker, leave Mp
            // unchanged.
            IGetAttacker attackEvt = evt as IGetAttacker;
            if (attackEvt != null)
            {
                Role attacker = attackEvt.GetAttacker();
                if (attacker != null)
                {
                    ReleaseBigSkill();
                }
            }
        }


        private void ReleaseBigSkill()
        {
            suffer.ChangePropertity(RoleProperty.Mp, 100000L);
        }

    }
}
