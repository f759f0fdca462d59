/*
 * A serializable record that holds an id, a name, a level and two skill values.
 */
namespace BattleClient
{
	using System;

	[Serializable]
	public class BatterConfigData
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public int Level { get; set; }

		public int Skill_1 { get; set; }

		public int Skill_2 { get; set; }
	}
}
