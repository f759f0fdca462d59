/*
 * Holds per-card and whole-battle PVP results, a compact record of a big-skill use, and the
 * server-side card stats. Two results are compared with a chain of checks. Each checker logs the
 * first mismatch it finds with Debug.Log and returns false at that point.
 * PVPBattleResultData.IsEqual compares its Self and Target lists by position through
 * CardResultData.IsEqual.
 */
namespace BattleClient
{
    using System;
    using System.Collections.Generic;
    using System.Text;
	using UnityEngine;
	
	public class CardResultData
	{
		public int Id {get;set;}

		public int Hp {get;set;}
		
		public int Mp {get;set;}

		public override string ToString ()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat("id is {0},hp{1},mp{2}",Id,Hp,Mp);

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Two nulls count as equal, and a single null counts as unequal. Otherwise Id, Hp and Mp
		/// are compared in that order, and the first difference ends the check.
		/// </summary>
		public static bool IsEqual(CardResultData dataFirst,CardResultData dataSecond)
		{
			if(dataFirst == null && dataSecond == null)
			{ 
				Debug.Log("dataFirst == null && dataSecond == null");
				return true;
				}
			
			if(dataFirst == null || dataSecond == null)
			{
				Debug.Log("dataFirst == null || dataSecond == null");
				return false;
			}
				
			if(dataFirst.Id != dataSecond.Id)
			{
				Debug.Log("dataFirst.Id != dataSecond.Id");
				return false;
			}

			if(dataFirst.Hp != dataSecond.Hp)
			{
				Debug.Log("dataFirst.Hp != dataSecond.Hp");
				return false;
			}

			if(dataFirst.Mp != dataSecond.Mp)
			{
				Debug.Log("dataFirst.Mp != dataSecond.Mp");
				return false;
			}

			return true;
		}
	}


	/// <summary>
	/// A PVP battle result: both sides' card results plus totals. This is the type that IsEqual
	/// compares.
	/// </summary>
	public class PVPBattleResultData
	{
		public List<CardResultData> Self = new List<CardResultData>();

		public List<CardResultData> Target = new List<CardResultData>();

		public BattleInterface.BattleStats Statistics = new BattleInterface.BattleStats();

		public bool WinBattle;

		public int TotalSteps = 0;

		public int Star = 0;

		public int TotalRounds = 0;

		/// <summary>
		/// Recreates the lists if they were set to null, so ToString and IsEqual can use them
		/// afterwards. Statistics is not reset.
		/// </summary>
		public void Reset()
		{
			if (Self==null){Self = new List<CardResultData>();}
			Self.Clear();

			if(Target==null){Target = new List<CardResultData>();}
			Target.Clear();

			WinBattle = false;

			TotalSteps = 0;

			Star = 0;
			
			TotalRounds = 0;
		}

		/// <summary>
		/// Null entries are skipped. The result lists Self lines, a "----Target----" separator,
		/// Target lines, and then one summary line with the win flag, star count, rounds and steps.
		/// </summary>
		public override string ToString ()
		{
			StringBuilder stringBuilder = new StringBuilder();
			for(int i = 0;i < Self.Count;i++)
			{
				if(Self[i] != null)
				{
					stringBuilder.AppendLine(Self[i].ToString());
				}
			}

			stringBuilder.Append("----Target----" + "\n");
			
			for(int j = 0;j < Target.Count;j++)
			{
				if(Target[j] != null)
				{
					stringBuilder.AppendLine(Target[j].ToString());
				}
			}

			stringBuilder.AppendFormat("WinBattle(" + WinBattle +
									   "),Star(" + Star +
			                           "),TotalRounds(" + TotalRounds +
			                           "),TotalSteps(" + TotalSteps +
			                           ")");
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The scalar totals are checked first. Statistics is never compared.
		/// </summary>
		public static bool IsEqual(PVPBattleResultData dataFirst,PVPBattleResultData dataSecond)
		{
			if(dataFirst.TotalRounds != dataSecond.TotalRounds)
			{
				Debug.Log("TotalRounds!");
				return false;
			}

			if(dataFirst.WinBattle != dataSecond.WinBattle)
			{
				Debug.Log("WinBattle!");
				return false;
			}

			if(dataFirst.Star != dataSecond.Star)
			{
				Debug.Log("Star!");
				return false;
			}

			if(dataFirst.TotalSteps != dataSecond.TotalSteps)
			{
				Debug.Log("TotalSteps!");
				return false;
			}

			// This step changes both inputs: null entries are removed from their lists in place.
			// The loops run backwards so that RemoveAt does not shift an unvisited entry into the
			// current index. For example, Self [A, null, B] and [A, B] match after this step.
			for(int i = dataFirst.Self.Count - 1;i >= 0;i--)
			{
				if (dataFirst.Self[i] == null)
				{
					dataFirst.Self.RemoveAt(i);
				}
			}

			for(int i = dataSecond.Self.Count - 1;i >= 0;i--)
			{
				if (dataSecond.Self[i] == null)
				{
					dataSecond.Self.RemoveAt(i);
				}
			}

			for(int i = dataFirst.Target.Count - 1;i >= 0;i--)
			{
				if (dataFirst.Target[i] == null)
				{
					dataFirst.Target.RemoveAt(i);
				}
			}

			for(int i = dataSecond.Target.Count - 1;i >= 0;i--)
			{
				if (dataSecond.Target[i] == null)
				{
					dataSecond.Target.RemoveAt(i);
				}
			}

			// Counts are compared only after the nulls are gone, so the lists must differ in real
			// entries to fail here.
			if(dataFirst.Self.Count != dataSecond.Self.Count)
			{
				Debug.Log("Self.Count!");
				return false;
			}

			if(dataFirst.Target.Count != dataSecond.Target.Count)
			{
				Debug.Log("Target.Count!");
				return false;
			}

			// Cards are matched by position, not by Id, so the same cards in a different order
			// compare unequal.
			for(int i = 0;i < dataFirst.Self.Count;i++)
			{
				if(!CardResultData.IsEqual(dataFirst.Self[i],dataSecond.Self[i]))
				{
					Debug.Log("Self(" + i + ")");
					return false;
				}
			}

			for(int j = 0;j < dataFirst.Target.Count;j++)
			{
				if(!CardResultData.IsEqual(dataFirst.Target[j],dataSecond.Target[j]))
				{
					Debug.Log("Target(" + j + ")");
					return false;
				}
			}
			
			return true;
		}
	}

	public class BigSkillProcess
	{
		public int FightStep = 0;

		public int RoleIndex = 0;

		public int SkillIndex = 0;

		/// <summary>
		/// For FightStep 3, RoleIndex 1 and SkillIndex 0 this returns "|3,1,0". Each value starts
		/// with '|'.
		/// </summary>
		public string GetStringValue()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendFormat("|{0},{1},{2}",FightStep,RoleIndex,SkillIndex);

			return stringBuilder.ToString();
		}
	}

	/// <summary>
	/// Per-card stats as sent for a battle. The list and array properties start null until
	/// assigned.
	/// </summary>
	public class BattleServerCard
	{
		public int Id {get;set;}
		public int Type {get;set;}
		public List<int> Skills {get;set;} 
		public List<int> PassSkills {get;set;}
		public List<int> PursuitSkills { get;set;} 
		public int Quality {get;set;} 
		public int Star {get;set;} 
		public int Level {get;set;} 
		public int MaxHp {get;set;} 
		public int Lp {get;set;}
		public int Hp {get;set;} 
		public int Ap {get;set;} 
		public int Vp {get;set;} 
		public int Dpp {get;set;} 
		public int Dmp {get;set;} 
		public int Sp {get;set;} 
		public int Cp {get;set;} 
		public int Dcp {get;set;} 
		public int Tp {get;set;} 
		public int Dtp {get;set;} 
		public int Op {get;set;} 
		public int Mp {get;set;} 
		public int[] Talent {get;set;} 
		public int Rhp {get;set;} 
		public int Rep {get;set;} 
		public bool Break {get;set;}
	}
}
