/*
 * A serializable battle setting: a battle type, four switches and a three-entry float array.
 */
namespace BattleClient
{
	using System;
	using BattleInterface;

	[Serializable]
	public class BattleConfig
	{
		public BattleType battleType = BattleType.BattleType_None;
		public bool Hp = false;
		public bool Mp = false;
		public bool Ap = false;
		public bool Sp = false;
		/// <summary>
		/// Starts as three zeros.
		/// </summary>
		public float[] accelerateArray = new float[3];
	}
}
