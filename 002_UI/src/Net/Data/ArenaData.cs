/*
 * Arena data sent as messages. The NetMsg types hold a battle result, a score change, lists of
 * players and one opponent's detail. They are built from two plain records: TopData for a player's
 * ranking row and PvpData for a player with a card lineup. Every type has only public get/set
 * properties and an empty constructor, so no logic or checks run here.
 */
using System;
using BattleClient;

namespace Net.Data
{
	public class ArenaBattleFinish : NetMsg
	{
		public ArenaBattleFinish() {}
		public Boolean BattleWin { get; set; }	// 是否胜利
		public Int32 SelfPos { get; set; }
		public Int32 TargetPos { get; set; }
	}

    /*玩家的积分数据信息*/
    public class ArenaScore : NetMsg 
    {
        public ArenaScore() { }
        public int Id { get; set; }
        public int Value { get; set; }
        public int Changed { get; set; }
        public int AddValue { get; set; }
    }

   /*角斗场边缘玩家数据*/
	public class ArenaRand : NetMsg
	{
		public ArenaRand() {}
		/// <summary>
		/// Players and PvpData are two separate arrays, one of ranking rows and one of full card
		/// lineups.
		/// </summary>
		public TopData[] Players { get; set; }
        public PvpData[] PvpData { get; set; }
	}

	public class ArenaPvp : NetMsg
	{
		public ArenaPvp() {}
        public PvpData Pvp { get; set; }
        public Int32 Position { get; set; }
        public Int32 WinTimes { get; set; }
        public Int32 Fb { get; set; }
	}
	
	public class ArenaTop : NetMsg
	{
		public ArenaTop() {}
        public TopData[] Top { get; set; }
        /// <summary>
        /// FPs is its own int array beside Top, while each TopData row also has its own Fb value.
        /// </summary>
        public Int32[] FPs { get; set; }

	}

  /*玩家基本信息*/
	public class TopData 
	{
		public TopData() {}	
		public Int32 Pid { get; set; }
		public String Nick { get; set; }
		public Int32 Level { get; set; }
		public Int32 Head { get; set; }
        public int Frame { get; set; }
        public int Sex { get; set; }
        public Int32 LastPosTime { get; set; }		// 最后被占据山头时间
        public Int32 LastGainValue { get; set; }		//剩余积分
        public Int32 WinTimes { get; set; }
        public Int32 HistoryTop { get; set; }			// 历史最佳
        public Int32 LastTop { get; set; }
        public Int32 Position { get; set; }
        public Int32 Fb { get; set; }		//战力
	}

   /*玩家详情*/
    public class PvpData
    {
        public PvpData() { }
        public int Pid { get; set; }
        public int Head { get; set; }
        public int Frame { get; set; }
        public int Sex { get; set; }
        public String Nick { get; set; }
        public int TeamLevel { get; set; }
        public String Labour { get; set; }
        public Card[] Cards { get; set; }
    }
}
