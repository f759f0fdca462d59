/*
 * Hit source and skill. The defaults mark a lone hit that is both first and last.
 */
using BattleInterface;
namespace BattleHost
{
    class BeHitData
    {
        public Role attacker;
        public Skill skill;
        public bool isFirstHit = true;
        public bool isLastHit = true;
    }
}
