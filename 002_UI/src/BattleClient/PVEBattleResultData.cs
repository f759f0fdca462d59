/*
 * Holds the outcome of a PVE battle (win flag, star count, round and step counters, per-role
 * results and statistics) and compares two such outcomes. The constructor calls Reset, so Roles
 * and Statistics are never null on a fresh instance, and Reset lets one object be reused between
 * battles. IsEqual checks the scalar counters first. It then drops null roles from both lists,
 * matches their counts and compares roles pairwise by index with CardResultData.IsEqual, logging
 * the first mismatch with client and server labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using BattleInterface;

namespace BattleClient
{
    public class PVEBattleResultData
    {
        public ErrorCode ErrorCode;
        public string ErrorString;
        public int TotalRounds;
        public int TotalSteps;
        public int TotalExecSteps;
        public bool Winlose;
        public int Star;

        public List<CardResultData> Roles;

        public BattleStats Statistics;

        public PVEBattleResultData()
        {
            Reset();
        }

        /// <summary>
        /// The existing Roles list is kept and cleared rather than reallocated, while Statistics is
        /// replaced with a new BattleStats; ErrorCode and ErrorString are left as they are.
        /// </summary>
        public void Reset()
        {
            if (Roles == null)
            {
                Roles = new List<CardResultData>();
            }
            Roles.Clear();
            Statistics = new BattleStats();
            Winlose = false;
            TotalRounds = 0;
            TotalSteps = 0;
            TotalExecSteps = 0;
            Star = 0;
        }

        /// <summary>
        /// Each non-null role goes on its own line, followed by one summary line of the scalar
        /// fields; ErrorCode, ErrorString and Statistics are not printed.
        /// </summary>
        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();
            for (int i = 0; i < Roles.Count; i++)
            {
                if (Roles[i] != null)
                {
                    strb.AppendLine(Roles[i].ToString());
                }
            }

            strb.AppendFormat("WinBattle({0}),Star({1}),TotalRounds({2}),TotalSteps({3}),TotalExecSteps({4})", Winlose, Star, TotalRounds, TotalSteps, TotalExecSteps);
            return strb.ToString();
        }

        /// <summary>
        /// Returns false at the first differing field, so at most one mismatch is logged per call;
        /// neither argument may be null, and Statistics is not compared.
        /// </summary>
        public static bool IsEqual(PVEBattleResultData dataFirst, PVEBattleResultData dataSecond)
        {
            if (dataFirst.TotalRounds != dataSecond.TotalRounds)
            {
                Debug.Log("TotalRounds!client=" + dataFirst.TotalRounds + "----server=" + dataSecond.TotalRounds);
                return false;
            }
            if (dataFirst.Winlose != dataSecond.Winlose)
            {
                Debug.Log("Winlose!client=" + dataFirst.Winlose + "----server=" + dataSecond.Winlose);
                return false;
            }
            if (dataFirst.Star != dataSecond.Star)
            {
                Debug.Log("Star!client=" + dataFirst.Star + "----server=" + dataSecond.Star);
                return false;
            }

            if (dataFirst.TotalSteps != dataSecond.TotalSteps)
            {
                Debug.Log("TotalSteps!client=" + dataFirst.TotalSteps + "----server=" + dataSecond.TotalSteps);
                return false;
            }
            if (dataFirst.TotalExecSteps != dataSecond.TotalExecSteps)
            {
                Debug.Log("TotalExecSteps!client=" + dataFirst.TotalExecSteps + "----server=" + dataSecond.TotalExecSteps);
                return false;
            }

            // Null entries are removed in place, so this call changes both arguments' Roles lists;
            // walking backwards keeps indices valid during removal, e.g. [A, null, B] becomes [A,
            // B].
            for (int i = dataFirst.Roles.Count - 1; i >= 0; i--)
            {
                if (dataFirst.Roles[i] == null)
                {
                    dataFirst.Roles.RemoveAt(i);
                }
            }
            for (int i = dataSecond.Roles.Count - 1; i >= 0; i--)
            {
                if (dataSecond.Roles[i] == null)
                {
                    dataSecond.Roles.RemoveAt(i);
                }
            }
            if (dataFirst.Roles.Count != dataSecond.Roles.Count)
            {
                Debug.Log("Self.Count!");
                return false;
            }
            // Roles are matched by position, so the same roles in a different order compare as
            // unequal.
            for (int i = 0; i < dataFirst.Roles.Count; i++)
            {
                if (!CardResultData.IsEqual(dataFirst.Roles[i], dataSecond.Roles[i]))
                {
                    Debug.Log("Self(" + i + ")");
                    return false;
                }
            }
            return true;
        }
    }
}
