/*
 * Who cured, with which skill, and how much; read by BattleEvent_RoleBeCure.
 */
using BattleInterface;
namespace BattleHost
{
    class BeCureData
    {
        public Role attacker;
        public Skill skill;
        public long cure;
    }
}
