/*
 * Describes how a battle starts. pveData, pvpData and pvpResultData start null, so a reader must
 * check whichever one the battle type needs.
 */
namespace BattleClient
{
	using BattleInterface;

	public class BattleStartData
	{
		public bool replay;

		public int instanceId;

		public BattleType battleType = BattleType.BattleType_None;

		public PVEServerBattleData pveData = null;

		public PVPServerBattleData pvpData = null;

		public BattleDropPacks DropPacks;

		public PVPBattleResultData pvpResultData = null;
	}
}
