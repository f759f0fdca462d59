/*
 * Battle input as delivered for PVE and PVP battles, plus the drop tables.
 */
namespace BattleClient
{
	using System.Collections.Generic;
	using UnityEngine;

	public class PVEServerBattleData
	{
		public List<BattleServerCard> Self;

		public List<int> MonsterGroup;

		public List<BattleInterface.CardResultData> Monsters;

		/// <summary>
		/// Manual inputs are kept in a queue, which hands them back in the order they were added.
		/// </summary>
		public Queue<BattleInterface.ManualInputData> Manuals;

		public int StartGroup;

		public ulong Seed;

		public int BattleType;
	}

	/// <summary>
	/// DropCoin starts at 0, and every drop dictionary stays null until it is assigned.
	/// </summary>
	public class BattleDropPacks
	{
		public int DropCoin = 0;
		public Dictionary<int,int> DropPack1;
		public Dictionary<int,int> DropPack2;
		public Dictionary<int,int> DropPack3;
		public Dictionary<int,int> DropPack4;
		public Dictionary<int,int> DropPack5;
		public Dictionary<int,int> DropPackBoss;
	}

	/// <summary>
	/// Both sides of a PVP battle are plain card lists, with a shared seed.
	/// </summary>
	public class PVPServerBattleData
	{
		public List<BattleServerCard> Self;

		public List<BattleServerCard> Target;

		public ulong Seed;

		public int BattleType;
    }
}
