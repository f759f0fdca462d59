/*
 * Picks battle targets from one camp's block of a roles array that both camps share. Camp k owns
 * slots k*9 to k*9+8: relative slots 0–2 are the front row, 3–5 the back row and 6 the pet. The
 * static SelectTargets first settles which side to target: the killer, the role itself, every
 * role, or the friendly or enemy camp. For a camp it calls the instance SelectTargets, which maps
 * a TargetSelect value to a row, column, random or stat-ranking picker. Most pickers keep only
 * roles that pass CanBeTarget, and depending on the picker an empty result is null or an empty
 * array.
 */
using System;
using System.Collections.Generic;
namespace BattleHost
{
    /// <summary>
    /// Stores no roles of its own: every lookup adds the base offset campIndex * 9 (written
    /// campIndex * 18 / 2) to a relative slot. The row tables have entries only for campIndex 0 and
    /// 1.
    /// </summary>
    class Camp
    {
        /// <summary>
        /// Holds the reference passed to the constructor, not a copy, so every Camp built on the
        /// same array sees the same roles.
        /// </summary>
        Role[] roles;    
        /// <summary>
        /// Absolute front-row slots, indexed by campIndex: entry 0 is camp 0's slots 0–2, entry 1
        /// is camp 1's slots 9–11.
        /// </summary>
        public int[][] frontRowIndex = new int[][] 
        {
            new int[]{0,1,2},
            new int[] {9,10,11},
        };

        /// <summary>
        /// Absolute back-row slots per camp, laid out the same way: 3–5 for camp 0, 12–14 for camp
        /// 1.
        /// </summary>
        public int[][] backRowIndex = new int[][]
        {
            new int[]{3,4,5},
            new int[]{12,13,14},
        };

        /// <summary>
        /// Slots per camp. GetColumnAllRoleIndex uses it to find the split between a camp's rows;
        /// the other methods write 9 directly.
        /// </summary>
        public int HelpCount = 9;
        byte n;
        public byte campIndex
        {
            get { return n; }
            set { n = value; }
        }   
        
        /// <summary>
        /// campIndex must match the block of the array this camp owns, or every lookup reads the
        /// other side's slots.
        /// </summary>
        public Camp(Role[] roles, byte campIndex)
        {
            this.roles = roles;
            this.campIndex = campIndex;
        }
        /// <summary>
        /// Searches only relative slots 0–5 (both rows, not the pet slot) by configuration Id.
        /// Unlike GetRoleById, it does not return null for camp 0.
        /// </summary>
        public Role GetById(int roleId)
        {
            for (int i = 0; i < 6; i++)
            {
                Role role = GetRoleByIndex(i);
                if (role != null && role.data.Id == roleId)
                    return role;
            }
            return null;
        }

        /// <summary>
        /// Returns the first role among all nine slots whose data has IsBoss. For camp 0 it returns
        /// null without scanning.
        /// </summary>
        public Role GetBoss()
        {
            if (campIndex == 0)
            { 
                return null;
            }
            for (int i = 0; i < 9; i++)
            {
                Role role = roles[campIndex * 18 / 2 + i];
                if (role != null && role.data.IsBoss)
                    return role;
            }
            return null;
        }

        /// <summary>
        /// idx is relative to the camp (0–2 front, 3–5 back, 6 pet). There is no range check, so an
        /// index past the end of the array throws.
        /// </summary>
        public Role GetRoleByIndex(int idx)
        {
            return roles[campIndex * 18 / 2 + idx];
        }

        /// <summary>
        /// 获取战斗中的通过卡牌配置数据表ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Role GetRoleById(int id)
        {
            if(campIndex == 0)
            { 
                return null;
            }
            //目标单位唯一
            for (int i = 0; i < 9; i++)
            {
                // Scans all nine slots, pet slot included, and returns the first role with that
                // Id.
                Role role = roles[campIndex * 18 / 2 + i];
                if (role != null && role.data.Id == id)
                    return role;
            }
            return null;
        }

        /// <summary>
        /// 获取可以受击的单位数量
        /// </summary>
        /// <returns></returns>
        public int AliveCount()
        {
            // Counts living, unremoved roles in all nine slots, a living pet included. It needs
            // neither data nor isInBattle, unlike InBattle.
            int count = 0;
            for (int i = 0; i < 9; i++)
            {
                Role role = roles[campIndex * 18 / 2 + i];
                if (role != null && role.isAlive && !role.isRemoved)
                    count++;
            }
            return count;
        }

        /// <summary>
        /// 获取战斗中的所有卡牌
        /// </summary>
        /// <returns></returns>
        public Role[] InBattle()
        {
            List<Role> inBattleRoles = new List<Role>();
            for (int i = 0; i < 9; i++)
            {
                Role role = roles[campIndex * 18 / 2 + i];
                // Stricter than AliveCount: a role also needs data and isInBattle. Order follows
                // slot order, front row first.
                if (role != null && role.data != null && role.isAlive && role.isInBattle && !role.isRemoved)
                {
                    inBattleRoles.Add(role);
                }
            }
            return inBattleRoles.ToArray();
        }

        /// <summary>
        /// 获取战斗中的宠物
        /// </summary>
        /// <returns></returns>
        public Role GetCampAnimal()
        {
			// The pet sits at relative slot 6. The length check returns null when the array is too
			// short to hold it; for example, camp 1 with a 15-slot array would need index 15.
			int index = campIndex * 9 + 6;
            if (roles.Length > index)
                return roles[index];
            return null;
        }

        /// <summary>
        /// 是否有宠物在战斗中
        /// </summary>
        /// <returns></returns>
        public bool HasAnimalInBattle()
        {
            Role animal = GetCampAnimal();
            if (animal == null)
                return false;
            // A pet that exists but is not in battle counts as no pet.
            return animal.isInBattle;
        }

        /// <summary>
        /// 获取一个目标
        /// </summary>
        /// <param name="alive"></param>
        /// <returns></returns>
        public Role[] Single(bool alive = true)
        {
            // Returns the first targetable role in slot order 0–5, so the front row left to right,
            // then the back row. It returns null, not an empty array, when none qualifies.
            int idxStart = campIndex * 18 / 2;
            for (int i = idxStart+6, j = idxStart; j < i; j++)
            {
                if (roles[j] != null && roles[j].data != null && roles[j].CanBeTarget())
                    return new[] { roles[j] };
            }
            return null;
        }

		
        /// <summary>
        /// 前排全体
        /// </summary>
        public Role[] FrontAll(bool alive = true)
        {
            // GetRolesByIndex yields null rather than an empty list, so this returns null when no
            // front slot is targetable. SelectTargets treats that null as its cue to fall back to
            // the back row.
            int[] FrontRowIndexes = frontRowIndex[campIndex];
            List<Role> cands = GetRolesByIndex(FrontRowIndexes);
            if (cands != null)
                return cands.ToArray();
            return null;
        }

        /// <summary>
        /// 后排全体
        /// </summary>
        public Role[] BackAll(bool alive = true)
        {
            // Mirrors FrontAll for the back-row slots of this camp.
            int[] BackRowIndexes = backRowIndex[campIndex];
            List<Role> cands = GetRolesByIndex(BackRowIndexes);
            if (cands != null)
                return cands.ToArray();
            return null;
        }

        /// <summary>
        /// 前排随机一个
        /// </summary>
        public Role[] FrontSingle(int optColumnIndex, bool alive = true)
        {
            // Only optColumnIndex % 3 matters. RowSingle sets the column order and, unlike the
            // SelectTargets branch, this never falls back to the back row.
            Role[] role = RowSingle(optColumnIndex, true);
            if (role != null)
                return role;
            return null;
        }

        /// <summary>
        /// 后排随机一个
        /// </summary>
        public Role[] BackSingle(int optColumnIndex, bool alive = true)
        {
            Role[] role = RowSingle(optColumnIndex, false);
            if (role != null)
                return role;
            return null;
        }

        /// <summary>
        /// 全部
        /// </summary>
        /// <param name="alive"></param>
        /// <returns></returns>
        public Role[] All(bool alive = true)
        {
            // Returns an empty array, never null, when nothing is targetable. The random branches
            // of SelectTargets copy this result into their candidate lists.
            List<Role> roleList = new List<Role>();
            int start = campIndex * 18 / 2;
            for (int i = campIndex * 18 / 2 + 6, j = start; j < i; j++)
            {
                Role role = roles[j];
                if (role != null && role.data != null && role.CanBeTarget())
                {
                    roleList.Add(roles[j]);
                }
            }
            return roleList.ToArray();
        }


        
        /// <summary>
        /// 所有男性角色
        /// </summary>
        /// <returns></returns>
        public Role[] SelectMan()
        {
            // Same six-slot scan as All with an added CardSex filter. An empty result is an empty
            // array.
            List<Role> roleList = new List<Role>();
            int start = campIndex * 18 / 2;
            for (int i = campIndex * 18 / 2 + 6, j = start; j < i; j++)
            {
                Role role = roles[j];
                if (role != null && role.data != null && role.CanBeTarget() && role.data.CardSex == BattleInterface.Sex.Male)
                {
                    roleList.Add(roles[j]);
                }
            }
            return roleList.ToArray();
        }
        
        /// <summary>
        /// 所有女性角色
        /// </summary>
        /// <returns></returns>
        public Role[] SelectWoMan()
        {
            // Same as SelectMan but keeps roles whose CardSex is Female.
            List<Role> roleList = new List<Role>();
            int start = campIndex * 18 / 2;
            for (int i = campIndex * 18 / 2 + 6, j = start; j < i; j++)
            {
                Role role = roles[j];
                if (role != null && role.data != null && role.CanBeTarget() && role.data.CardSex == BattleInterface.Sex.Female)
                {
                    roleList.Add(roles[j]);
                }
            }
            return roleList.ToArray();
        }
        
        /// <summary>
        /// 随机选择候补中合规的单位
        /// </summary>
        private List<Role> RandomSelectStartToEnd(ref List<Role> canditate, int start, int end)
        {
            List<Role> selector = new List<Role>();
            // The target count is start plus GetRandomNum over end-start+1 values. For
            // RandomTwoToFour that is GetRandomNum(3) + 2.
            int num = Singleton<RandomHelper>.me.GetRandomNum((ulong)(end-start+1)) + start;
            // When the count reaches or exceeds the number of candidates, the caller's list itself
            // is returned: all of it, in its original order, with nothing removed.
            if (num >= canditate.Count)
            {
                selector = canditate;
                return selector;
            }
            else
            {
                // Otherwise it draws num roles one at a time, removing each from the caller's list
                // (passed by ref), so no role is picked twice.
                while (num > 0)
                {
                    int randomIndex = Singleton<RandomHelper>.me.GetRandomNum((ulong)canditate.Count);
                    selector.Add(canditate[randomIndex]);
                    canditate.RemoveAt(randomIndex);
                    --num;
                }
                return selector;
            }
        }
        
        /// <summary>
        /// 主角
        /// </summary>
        public Role SelectBoss(bool alive = true)
        {
            int start = campIndex * 18 / 2;
            for (int i = campIndex * 18 / 2 + 6, j = start; j < i; j++)
            {
                Role role = roles[j];
                // First targetable IsBoss role among the six fighting slots. Unlike GetBoss, this
                // works for camp 0 and skips the pet slot.
                if (role != null && role.data != null && role.CanBeTarget() && role.data.IsBoss)
                {
                    return role;
                }
            }
            return null;
        }
        
        /// <summary>
        /// 血量最低的的1人
        /// </summary>
        public Role LowHp(bool alive = true)
        {
            int start = campIndex * 18 / 2;
            int end = start + 6;
            // -1 means no candidate seen yet; the first targetable role becomes the baseline, and
            // later roles replace it only when strictly better.
            int comparedIndex = -1;
            for (int i = start; i < end; i++)
            {
                Role role = roles[i];
                if (role != null && role.data != null && role.CanBeTarget())
                {
                    if (comparedIndex < 0)
                    {
                        comparedIndex = i;
                    }
                    else
                    {
                        Role compared = roles[comparedIndex];
                        // Compares remaining HP as a share of MaxHp scaled by 10000, in long
                        // arithmetic. For example, 300/1000 gives 3000 and 150/200 gives 7500, so
                        // the first role wins despite more raw HP; ties keep the earlier slot.
                        long comparedHpPercent = compared.data.Hp * 10000L / compared.data.MaxHp;
                        long hpPercent = role.data.Hp * 10000L / role.data.MaxHp;
                        if (hpPercent < comparedHpPercent)
                            comparedIndex = i;
                    }
                }
            }
            if (comparedIndex != -1)
            {
                return roles[comparedIndex];
            }
            return null;
        }

        /// <summary>
        /// 速度最高的的1人
        /// </summary>
        public Role Faster(bool alive = true)
        {
            int start = campIndex * 18 / 2;
            int end = campIndex * 18 / 2 + 6;
            int comparedIndex = -1;
            for (int i = start; i < end; i++)
            {
                Role role = roles[i];
                if (role != null && role.data != null && role.CanBeTarget())
                {
                    if (comparedIndex < 0)
                    {
                        comparedIndex = i;
                    }
                    else
                    {
                        Role compared = roles[comparedIndex];
                        // Strict comparison, so on equal Sp the earlier slot (front row, lower
                        // column) is kept.
                        if (compared.data.Sp < role.data.Sp)
                            comparedIndex = i;
                    }
                }
            }
            if (comparedIndex != -1)
            {
                return roles[comparedIndex];
            }
            return null;
        }

        /// <summary>
        /// 物防最低或最高的1人 
        /// </summary>
        public Role PhysicsDef(bool isLow, bool alive = true)
        {
            int start = campIndex * 18 / 2;
            int end = campIndex * 18 / 2 + 6;
            int comparedIndex = -1;
            for (int i = start; i < end; i++)
            {
                Role role = roles[i];
                if (role != null && role.data != null && role.CanBeTarget())
                {
                    if (comparedIndex < 0)
                    {
                        comparedIndex = i;
                    }
                    else
                    {
                        Role compared = roles[comparedIndex];
                        // isLow keeps the smallest Dpp, otherwise the largest. Either way a tie
                        // keeps the earlier slot.
                        if(isLow)
                        {
                            if (compared.data.Dpp > role.data.Dpp)
                                comparedIndex = i;
                        } else
                        {
                            if (compared.data.Dpp < role.data.Dpp)
                                comparedIndex = i;
                        }
                    }
                }
            }
            if (comparedIndex != -1)
            {
                return roles[comparedIndex];
            }
            return null;
        }
        
        /// <summary>
        /// 魔法最多的1人 
        /// </summary>
        public Role HighestMp(bool alive = true)
        {
            int start = campIndex * 18 / 2;
            int end = campIndex * 18 / 2 + 6;
            int comparedIndex = -1;
            for (int i = start; i < end; i++)
            {
                Role role = roles[i];
                if (role != null && role.data != null && role.CanBeTarget())
                {
                    if (comparedIndex < 0)
                    {
                        comparedIndex = i;
                    }
                    else
                    {
                        Role compared = roles[comparedIndex];
                        // Keeps the largest Mp; on equal Mp the earlier slot wins.
                        if (role.data.Mp > compared.data.Mp)
                            comparedIndex = i;
                    }
                }
            }
            if (comparedIndex != -1)
            {
                return roles[comparedIndex];
            }
            return null;
        }
        
        /// <summary>
        /// 暴击最高的1人 
        /// </summary>
        public Role HightestAp()
        {
            int start = campIndex * 18 / 2;
            int end = campIndex * 18 / 2 + 6;
            int comparedIndex = -1;
            for (int i = start; i < end; i++)
            {
                Role role = roles[i];
                if (role != null && role.data != null && role.CanBeTarget())
                {
                    if (comparedIndex < 0)
                    {
                        comparedIndex = i;
                    }
                    else
                    {
                        Role compared = roles[comparedIndex];
                        // Keeps the largest Ap; on equal Ap the earlier slot wins.
                        if (role.data.Ap > compared.data.Ap)
                            comparedIndex = i;
                    }
                }
            }
            if (comparedIndex != -1)
            {
                return roles[comparedIndex];
            }
            return null;
        }

        /// <summary>
        /// 选排内的一个目标，先中间再目标选择方向最后边
        /// </summary>
        /// <param name="roleIndex"></param>
        /// <returns></returns>
        private Role[] RowSingle(int roleIndex, bool isFront = true)
        {
            // Sets the column search order. Column 0 goes 0,1,2; column 1 goes 1,0,2; column 2
            // goes 2,1,0: own column, then the neighbour toward the left or middle, then the
            // remaining one. Each camp's base is a multiple of 9, so roleIndex % 3 gives the
            // column even for an attacker from the other camp.
            int col = roleIndex % 3;
            int way = -1;
            if (col == 0)
                way = 1;

            int firstIndex = col;
            int nextIndex = (firstIndex + way + 3) % 3;
            int nextNextIndex = (nextIndex + way + 3) % 3;

            // Turns each relative column into an absolute slot: camp base plus column, plus 3 for
            // the back row. For example, camp 1, column 2, back row gives 9 + 2 + 3 = 14.
            firstIndex = (campIndex * 9 + firstIndex % 3) + (isFront ? 0 : 3);
            nextIndex = (campIndex * 9 + nextIndex % 3) + (isFront ? 0 : 3);
            nextNextIndex = (campIndex * 9 + nextNextIndex % 3) + (isFront ? 0 : 3);
            int[] index = { firstIndex, nextIndex, nextNextIndex };
            for (int i = 0; i < 3; ++i)
            {
                // Returns the first targetable role in that order, or null when the whole row is
                // empty of targets.
                Role role = roles[index[i]];
                if (role != null && role.CanBeTarget())
                {
                    return new[] { role };
                }
            }
            return null;
        }


        /// <summary>
        /// 选列内一个角色，先选前排
        /// </summary>
        /// <param name="roleIndex"></param>
        /// <returns></returns>
        private Role[] ColumnSingle(int roleIndex, bool optFront = true)
        {
            // Looks at a single column only: the front slot (base + column) and the back slot
            // (base + column + 3), in the order optFront gives. It returns null if neither can be
            // targeted.
            int column = roleIndex % 3;
            Role frontRole = roles[9 * campIndex + column];
            Role backRole = roles[9 * campIndex + column + 3];
            Role[] rowRoles =  optFront ? new Role[] { frontRole, backRole } : new Role[] { backRole, frontRole };
            foreach (Role role in rowRoles)
            {
                if (role != null && role.CanBeTarget())
                {
                    return new[] { role };
                }
            }
            return null;
        }

        /// <summary>
        ///整列全体
        /// </summary>
        public Role[] GetColumnAllTargets(Role role, bool isBuffSelect)
        {

            // The role's own column is tried first. For non-buff selection the left, middle and
            // right columns follow, and AddColumToSelect drops the repeat of the own column. Buff
            // selection never leaves the role's own column.
            Column opra = GetRoleColumn(role);
            List<Column> columns = new List<Column>();
            AddColumToSelect(ref columns, opra);

            if (!isBuffSelect)
            {
                AddColumToSelect(ref columns, Column.LeftColumn);
                AddColumToSelect(ref columns, Column.MiddleColumn);
                AddColumToSelect(ref columns, Column.RightColumn);
            }
            List<Role> candidates = null;
            for (int i = 0; i < columns.Count; i++)
            {
                int rolesIndex = (int)columns[i];
                // For camp 1, 9 is added to move the column value from camp 0's front-row slot to
                // camp 1's.
                if (campIndex != 0)
                    rolesIndex += 9;
                // Stops at the first column that has any targetable role and returns all such
                // roles in it, front and back.
                candidates = ColumnRoles(rolesIndex);
                if (candidates != null)
                    return candidates.ToArray();
            }
            return null;
        }

        /// <summary>
        /// 单体选择
        /// </summary>
        public Role[] GetSingleRole(Role attacker, bool isBuffSelect)
        {
            // Passing an int binds to the private Single(int, bool) overload, not Single(bool).
            return Single(attacker.roleIndex);
        }

        /// <summary>
        /// 单攻选择逻辑
        /// </summary>
        private Role[] Single(int roleIndex, bool optFront = true)
        {
            //目标单位唯一
            int col = roleIndex % 3;
            // Uses the same column order as RowSingle, but tries both rows of a column before
            // moving on. For column 1 the relative slots go 1, 4, 0, 3, 2, 5.
            int way = -1;
            if (col == 0)
                way = 1;
            int firstCol = col;
            int nextCol = (firstCol + way + 3) % 3;
            int nextNextCol = (nextCol + way + 3) % 3;
            Role[] candidate;
            candidate = ColumnSingle(firstCol, optFront);
            if (candidate != null)
                return candidate;

            candidate = ColumnSingle(nextCol, optFront);
            if (candidate != null)
                return candidate;

            candidate = ColumnSingle(nextNextCol, optFront);
            if (candidate != null)
                return candidate;
            return null;
        }
       

        /// <summary>
        /// 是否存活
        /// </summary>
        public bool HasAlived(bool includeAnimal = false)
        {
            // Scans all nine slots. With includeAnimal false, a living pet alone does not count:
            // the camp is alive only if some non-pet role is alive and not removed.
            int start = campIndex * 18 / 2;
            for (int i = start; i < (campIndex + 1) * 18 / 2; i++)
            {
                if (roles[i] != null && roles[i].data != null
                    && roles[i].isAlive && !roles[i].isRemoved)
                {
                    if (includeAnimal)
                        return true;
                    else
                    {
                        if (!roles[i].isAnimal)
                            return true;
                    }
                }
            }
            return false;
        }

        private int[] GetColumnAllRoleIndex(int roleIndex)
        {
            // boundary is 18 * campIndex + 5, twice the midpoint between the camp's rows. In camp
            // 0, slots 0–2 double to at most 4 and give (r, r+3), while slot 3 doubles to 6 and
            // gives (0, 3). In camp 1, slot 9 gives (9, 12) and slot 12 (24 > 23) gives (9, 12)
            // too, so either row yields the same front/back pair.
            int boundary = (campIndex * HelpCount + campIndex * HelpCount + 5);
            int compare = -1;
            int index1 = 0;
            int index2 = 0;
            //左
            if (roleIndex * 2 > boundary)
            {
                compare = roleIndex - 3;
                index1 = compare;
                index2 = roleIndex;
            }
            else //右
            {
                compare = roleIndex + 3;
                index1 = roleIndex;
                index2 = compare;
            }
            int[] index = { index1,index2 };
            return index;
        }

        private List<Role> GetRolesByIndex(int[] index)
        {
            // Keeps the targetable roles in the order of index. It returns null instead of an
            // empty list when none qualify.
            List<Role> candidates = new List<Role>();
            for (int i = 0; i < index.Length; i++)
            {
                int rolesIndex = index[i];
                if (roles[rolesIndex] != null && roles[rolesIndex].data != null)
                    if (roles[rolesIndex].CanBeTarget())
                        candidates.Add(roles[rolesIndex]);
            }
            if (candidates.Count != 0)
                return candidates;
            return null;
        }
        private List<Role> ColumnRoles(int roleIndex)
        {
            int[] index = GetColumnAllRoleIndex(roleIndex);
            List<Role> candidates = GetRolesByIndex(index); 
            return candidates;
        }
        
        private Column GetRoleColumn(Role role)
        {
            // roleIndex % 3 gives the column for either camp, because the camp base of 9 is a
            // multiple of 3.
            return (Column)(role.roleIndex % 3);
        }
        
        private Row GetRoleRow(Role role)
        {
            // Absolute slots 0–2 and 9–11 are front row. Every other index, pet slots included,
            // reports BackRow.
            if ((role.roleIndex >= 0 && role.roleIndex <= 2)
                || (role.roleIndex >= 9 && role.roleIndex <= 11))
                return Row.FrontRow;
            return Row.BackRow;
        }
        
        private void AddColumToSelect(ref List<Column> columns, Column column)
        {
            // Keeps the order in which columns were first added and skips repeats.
            if (!columns.Contains(column))
                columns.Add(column);
        }
        
        /// <summary>
        /// 随机选择候补中合规的单位
        /// </summary>
        private void RandomSelectOne(ref List<Role> selector, ref List<Role> candidate)
        {
            // Moves one random candidate from candidate to selector, so repeated calls never pick
            // the same role twice. With no candidates left it does nothing, so RandomThree over
            // two targets yields two.
            if (candidate.Count != 0)
            {
                int randomIndex = Singleton<RandomHelper>.me.GetRandomNum((ulong)candidate.Count);
                selector.Add(candidate[randomIndex]);
                candidate.RemoveAt(randomIndex);
            }
        }
       
        /// <summary>
        ///  目标选择选取
        /// </summary>
        public Role[] SelectTargets(BattleInterface.TargetSelect targeSelectEnum, Role attacker, bool isBuffSelect = false)
        {
            // This local hides the roles field: within this method the name means the result,
            // while the pickers it calls still read the field.
            Role[] roles = null;
            if (targeSelectEnum == BattleInterface.TargetSelect.FrontSingle)
            {
                // For attacks, an empty front row falls through to the back row with the same
                // column order. Buff selection stays on the front row and may return null.
                roles = RowSingle(attacker.roleIndex);
                if (!isBuffSelect)
                {
                    if (roles == null || roles.Length < 1)
                        roles = RowSingle(attacker.roleIndex, false);
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.BackSingle)
            {
                // Mirror of FrontSingle: back row first, falling back to the front row only for
                // attacks.
                roles = RowSingle(attacker.roleIndex, false);
                if (!isBuffSelect)
                {
                    if (roles == null || roles.Length < 1)
                        roles = RowSingle(attacker.roleIndex, true);
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.Single)
            {
                roles = GetSingleRole(attacker, isBuffSelect);
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.FrontAll)
            {
                // The FrontAll and BackAll fallbacks work because both return null, not an empty
                // array, when their row has no targets.
                roles = FrontAll();
                if (!isBuffSelect)
                {
                    if (roles == null || roles.Length < 1)
                        roles = BackAll();
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.BackAll)
            {
                roles = BackAll();
                if (!isBuffSelect)
                {
                    if (roles == null || roles.Length < 1)
                        roles = FrontAll();
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.All)
            {
                roles = All();
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.ColumnAll)
            {
                roles = GetColumnAllTargets(attacker, isBuffSelect);
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.RandomOne)
            {
                roles = All(true);
                // The candidates are a copy of All's result, so the draws in RandomSelectOne
                // remove from the copy only.
                List<Role> candidate = new List<Role>(roles);
                List<Role> selector = new List<Role>();
                RandomSelectOne(ref selector, ref candidate);
                roles = selector.ToArray();
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.RandomOneExceptSelf)
            {
                roles = All(true);
                List<Role> candidate = new List<Role>(roles);
                // All holds only this camp's roles, so when the attacker is in the other camp this
                // removes nothing.
                candidate.Remove(attacker);
                List<Role> selector = new List<Role>();
                RandomSelectOne(ref selector, ref candidate);
                roles = selector.ToArray();
            }                
            else if (targeSelectEnum == BattleInterface.TargetSelect.RandomThree)
            {
                roles = All(true);
                List<Role> candidate = new List<Role>(roles);
                List<Role> selector = new List<Role>();
                RandomSelectOne(ref selector, ref candidate);
                RandomSelectOne(ref selector, ref candidate);
                RandomSelectOne(ref selector, ref candidate);
                roles = selector.ToArray();
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.RandomTwoToFour)
            {
                roles = All(true);
                List<Role> candidate = new List<Role>(roles);
                List<Role> selector = new List<Role>();
                // RandomSelectStartToEnd replaces the new selector. With two or fewer candidates
                // it returns them all; otherwise it draws 2 to 4, capped at the candidate count.
                selector = RandomSelectStartToEnd(ref candidate, 2, 4);
                roles = selector.ToArray();
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.RandomTwo)
            {
                roles = All(true);
                List<Role> candidate = new List<Role>(roles);
                List<Role> selector = new List<Role>();
                RandomSelectOne(ref selector, ref candidate);
                RandomSelectOne(ref selector, ref candidate);
                roles = selector.ToArray();
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.LowHp)
            {
                // The stat-ranked branches wrap a single winner, and leave roles null when no role
                // can be targeted.
                Role selector = LowHp();
                if (selector != null)
                {
                    roles = new Role[] { selector };
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.Faster)
            {
                Role selector = Faster();
                if (selector != null)
                {
                    roles = new Role[] { selector };
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.LowPhysicsDef)
            {
                Role selector = PhysicsDef(true);
                if (selector != null)
                {
                    roles = new Role[] { selector };
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.HighestMp)
            {
                Role selector = HighestMp();
                if (selector != null)
                {
                    roles = new Role[] { selector };
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.HighestAp)
            {
                Role selector = HightestAp();
                if (selector != null)
                {
                    roles = new Role[] { selector };
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.HighestPhysicsDef)
            {
                Role selector = PhysicsDef(false);
                if (selector != null)
                {
                    roles = new Role[] { selector };
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.SelfBoss)
            {
                // Picks this camp's targetable boss.
                Role selector = SelectBoss(false);
                if (selector != null)
                {
                    roles = new Role[] { selector };
                }
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.Man)
            {
                roles = SelectMan();
            }
            else if (targeSelectEnum == BattleInterface.TargetSelect.Woman)
            {
                roles = SelectWoMan();
            }
            else
            {
                // Unhandled selection values are logged and the method returns null.
                HostDebuger.LogError("No support TargetSelect type(" + targeSelectEnum +")");
            }
            return roles;
        }
           
        /// <summary>
        /// role is the acting role. Its killer, camp and foeCamp decide which side the targets come
        /// from.
        /// </summary>
        public static Role[] SelectTargets(Role role, BattleInterface.TargetCamp targetCamp
            , BattleInterface.TargetSelect targetSelect, bool isBuff = false)
        {
            Role[] targetRoles = null;
            if (targetCamp == BattleInterface.TargetCamp.Attacker || targetCamp == BattleInterface.TargetCamp.FollowSkill)
            {
                // Attacker and FollowSkill both target role.killer, wrapped in a one-element array
                // without a CanBeTarget filter.
                targetRoles = new Role[] { role.killer };
            }
            else if (targetCamp == BattleInterface.TargetCamp.Self)
            {
                targetRoles = new Role[] { role };
            }
            else if (targetCamp == BattleInterface.TargetCamp.AllRole)
            {
                List<Role> roleList = new List<Role>();
                // AllRole walks every slot of the Battle singleton's roles array, both camps and
                // pet slots included. It keeps those passing CanBeTarget and ignores targetSelect.
                for (int i = 0; i < Singleton<Battle>.me.roles.Length; i++)
                {
                    if (Singleton<Battle>.me.roles[i] != null && Singleton<Battle>.me.roles[i].CanBeTarget())
                    {
                        roleList.Add(Singleton<Battle>.me.roles[i]);
                    }
                }
                targetRoles = roleList.ToArray();
            }
            else if (targetCamp == BattleInterface.TargetCamp.Friend || targetCamp == BattleInterface.TargetCamp.Foe)
            {
                Camp camp = null;

                // Friend picks the acting role's own camp, Foe its opposing camp.
                camp = (targetCamp == BattleInterface.TargetCamp.Friend) ? role.camp : role.foeCamp;
                Role animal = camp.GetCampAnimal();
                // A pet that is in battle takes every Friend or Foe selection: it becomes the only
                // target whatever targetSelect and isBuff say.
                if (animal != null && animal.isInBattle)
                {
                    targetRoles = new Role[] { animal };
                }
                else
                {
                    // With no pet in battle, the chosen camp resolves targetSelect with role as
                    // the attacker.
                    targetRoles = camp.SelectTargets(targetSelect, role, isBuff);
                }
            }
            // Any other targetCamp leaves the result null.
            return targetRoles;
        }
    }
}
