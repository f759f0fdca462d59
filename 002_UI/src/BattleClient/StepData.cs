/*
 * Pairs the role that acts in one step with the skill it uses.
 */
namespace BattleClient
{
	using BattleInterface;

	public class StepData
	{
        
		public ClientRole stepRole = null;

		public Skill stepSkill = null;
	}
}
