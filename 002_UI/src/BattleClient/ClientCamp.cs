/*
 * Wraps one camp's view of a shared role array where each camp owns nine consecutive slots
 * starting at campIndex * 9, so camp 0 uses slots 0 to 8 and camp 1 uses 9 to 17. Queries filter
 * those slots by null, alive, removed and in-battle flags, some over all nine slots and some over
 * only the first six. Slot 6 of each block holds the camp's animal. The static row tables list
 * absolute slot indices per camp.
 */
using System.Collections.Generic;
namespace BattleClient
{
    //所有阵营的站位顺序都从0-17排列。如果是怪物，则需要按规定的阵位进行转换。
    public class ClientCamp
    {
        /// <summary>
        /// 阵营编号
        /// </summary>
        public byte campIndex { set; get; }

        /// <summary>
        /// Not owned by the camp; the same array is indexed by absolute slot, which is why every
        /// lookup adds the campIndex * 9 offset.
        /// </summary>
        ClientRole[] roles;

        /// <summary>
        /// First index picks the camp, e.g. frontRowIndex[1] is slots 9, 10 and 11 in the shared
        /// array.
        /// </summary>
        public static int[][] frontRowIndex = new int[][] { new int[] { 0, 1, 2 }, new int[] { 9, 10, 11 } };
        public static int[][] backRowIndex = new int[][] { new int[] { 3, 4, 5 }, new int[] { 12, 13, 14 } };


        public static int HelpCount = 9;

        public ClientCamp(ClientRole[] roles, byte campIndex)
        {
            this.roles = roles;
            this.campIndex = campIndex;
        }

        /// <summary>
        /// Scans only the first six slots of this camp, so the animal in slot 6 and slots 7 and 8
        /// are never matched.
        /// </summary>
        public ClientRole GetById(int roleId)
        {
            for (int i = 0; i < 6; i++)
            {
                ClientRole c = GetRoleByIndex(i);
                if (c != null && c.data.Id == roleId)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Camp 0 never has a boss here; other camps scan all nine slots, e.g. camp 1 checks slots
        /// 9 to 17, and return the first flagged role.
        /// </summary>
        public ClientRole GetBoss()
        {
            if (campIndex == 0)
            {
                return null;
            }
            ClientRole c0;
            for (int i = 0; i < 9; i++)
            {
                c0 = roles[campIndex * 18 / 2 + i];
                if (c0 != null && c0.data.IsBoss)
                {
                    return c0;
                }
            }
            return null;
        }

        /// <summary>
        /// idx is relative to the camp, e.g. camp 1 with idx 2 reads slot 11.
        /// </summary>
        public ClientRole GetRoleByIndex(int idx)
        {
            return roles[campIndex * 18 / 2 + idx];
        }

        public int AliveCount()
        {
            ClientRole c;
            int alive = 0;
            for (int i = 0; i < 9; i++)
            {
                c = roles[campIndex * 18 / 2 + i];
                if (c != null && c.isAlive && !c.isRemoved)
                {
                    alive++;
                }
            }
            return alive;
        }

        public ClientRole[] InBattle()
        {
            ClientRole c;
            List<ClientRole> r = new List<ClientRole>();
            for (int i = 0; i < 9; i++)
            {
                c = roles[campIndex * 18 / 2 + i];
                if (c != null && c.data != null && c.isAlive && c.isInBattle && !c.isRemoved)
                {
                    r.Add(c);
                }
            }
            return r.ToArray();
        }

        /// <summary>
        /// The animal sits at offset 6, e.g. slot 15 for camp 1; the length check returns null when
        /// the array is too short to hold that slot.
        /// </summary>
        public ClientRole GetCampAnimal()
        {
            int pos = campIndex * 9 + 6;
            if (roles.Length > pos)
            {
                return roles[pos];
            }
            return null;
        }

        public bool HasAnimalInBattle()
        {
            ClientRole animal = GetCampAnimal();
            if (animal == null)
            {
                return false;
            }
            return animal.isInBattle;
        }

        public ClientRole[] All(bool alive = true)
        {
            ClientRole c;
            List<ClientRole> r = new List<ClientRole>();
            // Covers only offsets 0 to 5, so the animal and the last two slots never appear in the
            // result.
            int beg = campIndex * 18 / 2;
            int end = campIndex * 18 / 2 + 6;
            for (int i = beg; i < end; i++)
            {
                c = roles[i];
                if (c != null && c.data != null && c.isAlive && !c.isRemoved)
                {
                    r.Add(roles[i]);
                }
            }
            return r.ToArray();
        }

        /// <summary>
        /// Indices here are absolute slots, not camp-relative; when no listed role qualifies it
        /// returns null instead of an empty list.
        /// </summary>
        List<ClientRole> GetRolesByIndex(int[] index)
        {
            List<ClientRole> list = new List<ClientRole>();
            for (int i = 0; i < index.Length; i++)
            {
                int idx = index[i];
                if (roles[idx] != null && roles[idx].data != null && roles[idx].isAlive && !roles[idx].isRemoved)
                {
                    list.Add(roles[idx]);
                }
            }

            if (list.Count == 0)
            {
                return null;
            }

            return list;
        }

        public void RemoveAll()
        {
            ClientRole c;
            for (int i = 0; i < 9; i++)
            {
                c = roles[campIndex * 18 / 2 + i];
                if (c != null && c.isAlive && !c.isRemoved)
                {
                    // roleIndex is converted to a Stations value so the battle client can remove
                    // that role.
                    Singleton<BattleClient>.me.RemoveRole((BattleInterface.Stations)(c.roleIndex));
                }
            }
        }

        /// <summary>
        /// Built on All, so only alive, unremoved roles in the first six slots are checked and the
        /// first flagged one wins.
        /// </summary>
        public ClientRole GetSpecialBoss()
        {
            ClientRole[] roles = All(true);
            for (int i = 0; i < roles.Length; i++)
            {
                if (roles[i].isSpecialBoss)
                {
                    return roles[i];
                }
            }
            return null;
        }
    }
}
