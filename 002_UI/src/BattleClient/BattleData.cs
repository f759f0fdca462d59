/*
 * Holds the setup of one battle: both sides' role slots, the monster waves, the seed, the battle
 * type and the scene.
 */
namespace BattleClient
{
	using BattleInterface;
	using System.Collections.Generic;

	public class BattleData
	{
		/// <summary>
		/// Both side arrays have 7 slots. Reset empties the slots but keeps the arrays.
		/// </summary>
		public RoleData[]		roles = new RoleData[7];
		public RoleData[]		oppositeRoles = new RoleData[7];
		
		public List<BattleMosnterRoundData> monsterDatas = new List<BattleMosnterRoundData>();

		public ulong 			randomSeed = 0;
		public int				waveCount;
		public string			battleSceneForOnlyOneWave = string.Empty;
		public bool				replay = false;

		public BattleType		battleType = BattleType.BattleType_None;
		public BattleCameraType battlecameratype = BattleCameraType.CameraMain;
		public BattleDropPacks dropPacks ;

		//用来临时保存需要召唤的role
		public RoleData callRole = new RoleData();

		/// <summary>
		/// The field initializers run before this call, so Reset always finds the arrays and list
		/// already allocated.
		/// </summary>
		public BattleData()
		{
			Reset();
		}
		
		/// <summary>
		/// Reset leaves battlecameratype, dropPacks and callRole as they are, so those keep their
		/// values across reuse.
		/// </summary>
		public void Reset()
		{
			replay = false;
			randomSeed = 0;
			battleType = BattleType.BattleType_None;
			for (int i=0; i<roles.Length; ++i)
			{
				roles[i] = null;
			}
			
			for (int i=0; i<oppositeRoles.Length; ++i)
			{
				oppositeRoles[i] = null;
			}
			
			if(monsterDatas!=null){monsterDatas.Clear();}
			waveCount = 0;
			battleSceneForOnlyOneWave = string.Empty;
		}
	}
}
