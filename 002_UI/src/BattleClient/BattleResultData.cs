/*
 * Pairs a battle's setup with its result type.
 */
namespace BattleClient
{
	using BattleInterface;

	public class BattleResultData
	{
		public BattleData battleData;
		public BattleResultType battleResultType;
	}
}
