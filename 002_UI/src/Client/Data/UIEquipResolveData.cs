using System;
using System.Collections.Generic;

namespace Client.Data
{
    /// <summary>
    /// What one item comes back as when equipment is broken down: the amount spent on upgrading
    /// the pieces (bideNum, returned for sure) and the amount the breakdown may add (kenengNum).
    /// </summary>
    public class FenJieBack
    {
        public int bideNum;
        public int kenengNum;
    }

    /// <summary>
    /// The equipment picked for breakdown, by quality (green, blue, and the rest), and what the
    /// breakdown gives: the EquipmentSplit row of each piece's quality gives coin and the items it
    /// may yield, and the coin and items spent on upgrading a piece come back (all of them in an
    /// advanced breakdown, 60% of the coin in a normal one).
    /// </summary>
    public class UIEquipResolveData
    {
        public List<Equip> greenEquip = new List<Equip>();
        public List<Equip> blueEquip = new List<Equip>();
        public List<Equip> resolveEquipList = new List<Equip>();
        public ResolveFrom _from;

        /// <summary>
        /// Items the breakdown may give: item id to count.
        /// </summary>
        public Dictionary<int, int> Items = new Dictionary<int, int>();

        /// <summary>
        /// Items returned: item id to the amounts.
        /// </summary>
        public Dictionary<int, FenJieBack> FenJieFanHuan = new Dictionary<int, FenJieBack>();

        public void Init()
        {
            ClearAllItem();
        }

        public void AddItem(List<Equip> list, Equip equip)
        {
            if (!list.Contains(equip))
            {
                list.Add(equip);
            }
        }

        public void ClearAllItem()
        {
            greenEquip.Clear();
            blueEquip.Clear();
            resolveEquipList.Clear();
            Items.Clear();
            FenJieFanHuan.Clear();
        }

        List<Equip> All()
        {
            List<Equip> all = new List<Equip>(greenEquip);
            all.AddRange(blueEquip);
            all.AddRange(resolveEquipList);
            return all;
        }

        /// <summary>
        /// The ids of the picked pieces, joined by '|'.
        /// </summary>
        public string ResolveEquipId()
        {
            List<Equip> all = All();
            string[] ids = new string[all.Count];
            for (int i = 0; i < all.Count; i++)
            {
                ids[i] = all[i].equip.Id.ToString();
            }
            return string.Join("|", ids);
        }

        /// <summary>
        /// Fills Items and FenJieFanHuan for the picked pieces and returns the coin the breakdown
        /// gives; type 0 is the normal breakdown, 1 the advanced one.
        /// </summary>
        public long ResolveCoin(int type)
        {
            Items.Clear();
            FenJieFanHuan.Clear();
            long coin = 0;
            long spentCoin = 0;
            List<Equip> all = All();
            for (int i = 0; i < all.Count; i++)
            {
                Equip equip = all[i];
                EquipmentSplitData split = Singleton<Table<EquipmentSplitData>>.me.GetById(equip.EquipDatas.Quality);
                if (split != null)
                {
                    coin += split.Coin;
                    for (int j = 0; split.Items != null && j < split.Items.Length; j++)
                    {
                        int count = split.ItemNums != null && j < split.ItemNums.Length ? split.ItemNums[j] : 1;
                        int had;
                        Items.TryGetValue(split.Items[j], out had);
                        Items[split.Items[j]] = had + count;
                        Back(split.Items[j]).kenengNum += count;
                    }
                }
                spentCoin += equip.equip.Coin;
                if (equip.equip.Items != null)
                {
                    foreach (KeyValuePair<int, int> spent in equip.equip.Items)
                    {
                        Back(spent.Key).bideNum += spent.Value;
                    }
                }
            }
            return coin + (type == 1 ? spentCoin : (long)Math.Ceiling(spentCoin * 0.6));
        }

        FenJieBack Back(int itemId)
        {
            FenJieBack back;
            if (!FenJieFanHuan.TryGetValue(itemId, out back))
            {
                back = new FenJieBack();
                FenJieFanHuan[itemId] = back;
            }
            return back;
        }
    }
}
