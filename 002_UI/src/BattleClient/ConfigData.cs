/*
 * A serializable lineup row with six role slots, one Animal0 slot and a BossPos value.
 */
namespace BattleClient
{
	using System;

	[Serializable]
	public class RoleGroupData
	{
		public int Id { get; set; }

		public int Role0 { get; set; }

		public int Role1 { get; set; }

		public int Role2 { get; set; }

		public int Role3 { get; set; }

		public int Role4 { get; set; }

		public int Role5 { get; set; }

		public int Animal0 { get; set; }

		public int BossPos { get; set; }
	}

	/// <summary>
	/// Adds no members, so it reads exactly the same columns as RoleGroupData.
	/// </summary>
	[Serializable]
	public class FakeBattleConfigData : RoleGroupData
	{

	}
	
}
