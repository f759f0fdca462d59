/*
 * Holds the state of one skill being processed: the attacker, the skill, and the current and full
 * target lists for the skill and its buffs.
 */
namespace BattleClient
{
	public class SkillProcessData
	{
        
		public ClientRole attacker = null;

        
		public Skill skill = null;
		
        
		public ClientRole curSkillTarget = null;
		
        
		public ClientRole curBuffTarget = null;

		
		public ClientRole[] skillTargets = null;
		
		
		public ClientRole[] buffTargets = null;

		public bool isPassiveSkillAttack = false;

		/// <summary>
		/// This flag defaults to true, while isPassiveSkillAttack defaults to false.
		/// </summary>
		public bool isNeedToChangeMp = true;


	}
}
