using System.Collections.Generic;
using System.Linq;

namespace Client.Data
{
    public class UiShopSellData:Singleton<UiShopSellData>
    {
        private List<Item> pList = new List<Item>();

        /// <summary>
        /// Replaces pList with a fresh query of item type 3 from the bag; the list object
        /// previously returned to callers is left untouched.
        /// </summary>
        private List<Item> GetPList()
        {
            pList = Singleton<UiBagData>.me.GetAllItemsByItemType(3);
            return pList;
        }

        /// <summary>
        /// 返回全部可以出售的物品
        /// </summary>
        /// <returns></returns>
        public List<Item> GetAllCanSell()
        {
            return GetPList();
        }

        /// <summary>
        /// 是否可以出售
        /// </summary>
        /// <returns></returns>
        public bool CanSell()
        {
            return GetPList().Count > 0;
        }


        /// <summary>
        /// 返回可以出售物品的总金币
        /// </summary>
        /// <returns></returns>
        public int GetCoinSum()
        {
            return pList.Sum(i => i.item.SellCoin*i.count);
        }

        public void Clear()
        {
            pList.Clear();
        }
    }
}
