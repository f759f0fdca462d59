/*
 * Serializable table rows for instances, monster groups and friendship targets. Fixed numbered
 * properties stand in for variable-length lists. An instance has three step and scene slots next
 * to StepCount. A monster group has six M slots and two boss slots. A friendship row has two named
 * groups, and each group has three targets made of an Id, a Type, a Values array and an Open
 * value.
 */
namespace BattleClient
{
	using System;
	
	[Serializable]
	public class InstanceData
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public string Greet { get; set; }

		public int PreId { get; set; }

		public string Dialogue { get; set; }

		public int MapType { get; set; }

		public int ViewType { get; set; }

		public int NextId { get; set; }

		public int NeedLevel { get; set; }

		public int DailyTimes { get; set; }

		public int ConsumeVigour { get; set; }

		/// <summary>
		/// Nothing in this class limits StepCount to the three Step and SceneId slots that follow.
		/// </summary>
		public int StepCount { get; set; }

		public int Step1 { get; set; }

		public int Step2 { get; set; }

		public int Step3 { get; set; }

		public string SceneId1 { get; set; }
		public string SceneId2 { get; set; }
		public string SceneId3 { get; set; }

		public int Exp { get; set; }

		public int Coin { get; set; }

		/// <summary>
		/// Five numbered drops plus Boss1Drop have the same five-plus-boss shape as the DropPack
		/// fields in BattleDropPacks.
		/// </summary>
		public int Drop1 { get; set; }

		public int Drop2 { get; set; }

		public int Drop3 { get; set; }
		
		public int Drop4 { get; set; }
		
		public int Drop5 { get; set; }

		public int Boss1Drop { get; set; }

		public string Desc { get; set; }

		public string Icon { get; set; }

		/// <summary>
		/// These array properties stay null until they are assigned. Nothing here ties the lengths
		/// of FirstDrop and FirstDropCount together.
		/// </summary>
		public int[] DropIcon { get; set; }
		public int[] FirstDrop { get; set; }
		public int[] FirstDropCount { get; set; }
		public int[] BestHeros { get; set; }
	} 
	
	[Serializable]
	public class MonsterGroupData
	{
		public int Boss1 { get; set; }

		public int Boss2 { get; set; }

		public string Desc { get; set; }

		public int Id { get; set; }

		public int Level { get; set; }

		public int M1 { get; set; }

		public int M2 { get; set; }

		public int M3 { get; set; }

		public int M4 { get; set; }

		public int M5 { get; set; }

		public int M6 { get; set; }

		public int MStatus { get; set; }

		public int Quality { get; set; }

		public int Star { get; set; }

		/// <summary>
		/// Threshold is the only float column in this row.
		/// </summary>
		public float Threshold { get; set; }
	}
	
	/// <summary>
	/// Each target repeats the same four-field pattern, so any new target has to add all four
	/// properties.
	/// </summary>
	[Serializable]
	public class FriendshipData
	{
		public int Id { get; set; }

		public string Name1 { get; set; }

		public int Target1_1Id { get; set; }
		
		public int Target1_1Type { get; set; }

		public int[] Target1_1Values { get; set; }

		public int Target1_1Open { get; set; }

		public int Target1_2Id { get; set; }

		public int Target1_2Type { get; set; }

		public int[] Target1_2Values { get; set; }

		public int Target1_2Open { get; set; }

		public int Target1_3Id { get; set; }
		
		public int Target1_3Type { get; set; }

		public int[] Target1_3Values { get; set; }
		
		public int Target1_3Open { get; set; }

		public string Name2 { get; set; }

		public int Target2_1Id { get; set; }
		
		public int Target2_1Type { get; set; }
		
		public int[] Target2_1Values { get; set; }
		
		public int Target2_1Open { get; set; }
		
		public int Target2_2Id { get; set; }
		
		public int Target2_2Type { get; set; }
		
		public int[] Target2_2Values { get; set; }
		
		public int Target2_2Open { get; set; }
		
		public int Target2_3Id { get; set; }
		
		public int Target2_3Type { get; set; }
		
		public int[] Target2_3Values { get; set; }
		
		public int Target2_3Open { get; set; }
	}
}
