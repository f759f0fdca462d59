/*
 * An empty class with no fields or members.
 */
namespace BattleClient
{
	using BattleInterface;

	public class TriggerData
	{
	}
}
