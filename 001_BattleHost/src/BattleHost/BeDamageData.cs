/*
 * Damage details for BattleEvent_RoleBeDamage. The defaults describe one normal, non-critical hit
 * that is both first and last.
 */
using BattleInterface;
namespace BattleHost
{
    class BeDamageData
    {
        public Role attacker;
        public Skill skill;
        public long damage;
        public FlyStatus flyStatus = FlyStatus.Normal;
        public bool isFirstHit = true;
        public bool isLastHit = true;
        public bool isCritical = false;
    }
}
