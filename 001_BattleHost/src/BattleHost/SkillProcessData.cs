/*
 * Inputs for one skill use: attacker, skill and two target arrays. The defaults describe a
 * non-passive attack that changes Mp.
 */
using BattleInterface;
namespace BattleHost
{
    class SkillProcessData
    {
        public Role attacker;
        public Skill skill;
        public Role[] skillTargets;
        public Role[] buffTargets;
        public bool isPassiveSkillAttack = false;
        public bool isNeedToChangeMp = true;
    }
}
