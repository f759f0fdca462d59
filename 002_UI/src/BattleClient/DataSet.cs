/*
 * Holds which role and skill fire, and a manual flag, plus a container for all step data and a map
 * of role groups.
 */
namespace BattleClient
{
    using System.Collections.Generic;
	using BattleInterface;

	public class ShotData
	{
		public int roleidx = 0;
		public int skillidx = 0;
		public bool isManual = false;
	}

	public class BattleAllData 
	{
		public List<OutStepData> m_listAllStepData = new List<OutStepData>();			//记录所有的战斗数据

		public Dictionary<int,bool>  m_mapRoleGroup = new Dictionary<int,bool>();

		/// <summary>
		/// Empties both collections but keeps the same instances, so any references held elsewhere
		/// still point at the cleared data.
		/// </summary>
		public void Init()
		{
			m_listAllStepData.Clear();
			m_mapRoleGroup.Clear();
		}
	}
}
