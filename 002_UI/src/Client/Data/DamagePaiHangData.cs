/*
 * Builds the damage ranking from a battle's stats. GetDamageData empties both lists and wraps each
 * non-null role's entry in a StatItemData. It splits the entries by role index and sorts each side
 * by damage, highest first.
 */
using System.Collections.Generic;
using BattleInterface;

namespace Client.Data
{
    /// <summary>
    /// One role's damage in a battle, for the damage ranking.
    /// </summary>
    public class StatItemData
    {
        public int roleIndex;
        public int cardId;
        public int damage;

        public StatItemData(int roleIndex, int cardId, int damage)
        {
            this.roleIndex = roleIndex;
            this.cardId = cardId;
            this.damage = damage;
        }
    }

    /// <summary>
    /// The damage ranking of the last battle: the player's roles (indexes below 7) and the other
    /// side's, each from the highest damage down.
    /// </summary>
    public class DamagePaiHangData
    {
        public List<StatItemData> selfDamageStats = new List<StatItemData>();
        public List<StatItemData> targetDamageStats = new List<StatItemData>();

        public void Init()
        {
            selfDamageStats.Clear();
            targetDamageStats.Clear();
        }

        public void GetDamageData(BattleStats stats)
        {
            Init();
            // Init has already run, so null stats leave both lists empty rather than keeping the
            // previous battle's entries.
            if (stats == null)
            {
                return;
            }
            for (int i = 0; i < stats.StatsHpList.Count; i++)
            {
                BattleRoleDamageStats role = stats.StatsHpList[i];
                if (role == null)
                {
                    continue;
                }
                StatItemData item = new StatItemData(role.RoleIndex, role.RoleId, (int)role.DamageHp);
                // For example, RoleIndex 3 goes to selfDamageStats, and RoleIndex 7 or higher goes
                // to targetDamageStats.
                if (role.RoleIndex < 7)
                {
                    selfDamageStats.Add(item);
                }
                else
                {
                    targetDamageStats.Add(item);
                }
            }
            selfDamageStats.Sort(ByDamage);
            targetDamageStats.Sort(ByDamage);
        }

        /// <summary>
        /// Comparing y with x reverses the order, so damage 500 sorts before 200. List.Sort is not
        /// stable, so equal damages may come out in any order.
        /// </summary>
        static int ByDamage(StatItemData x, StatItemData y)
        {
            return y.damage.CompareTo(x.damage);
        }
    }
}
