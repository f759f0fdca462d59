/*
 * One monster wave: the monster roles in a fixed array of slots, and the scene that wave uses.
 */
namespace BattleClient
{
	using BattleInterface;

	public class BattleMosnterRoundData
	{
		public RoleData[] mosnterCardsData;
		public string sceneName;

		
		/// <summary>
		/// The array is always null when the constructor starts, so every instance gets 7 slots.
		/// </summary>
		public BattleMosnterRoundData()
		{
			if(mosnterCardsData == null)
			{
				mosnterCardsData = new RoleData[7];
			}
		}
		
		/// <summary>
		/// The array keeps its 7-slot length. sceneName becomes empty, not null.
		/// </summary>
		public void Reset()
		{
			// Clears every slot.
			for(int i = 0;i < mosnterCardsData.Length; i++)
			{
				mosnterCardsData[i] = null;
			}
			
			sceneName = string.Empty;
		}
	}
}
