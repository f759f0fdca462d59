/*
 * Holds two reward item lists; both are null until Init creates them, and calling Init again
 * replaces them with empty lists.
 */
using Net.Data;
using System.Collections.Generic;

namespace Client.Data
{
    #region ui变量

    public class UiRewardBaseData
    {

        //奖励
        public List<Item> mItemList;
        public List<Item> mItemCountList;

        private int m_curMailId;


        #region
        public void Init()
        {
            mItemCountList = new List<Item>();
            mItemList = new List<Item>();
        }
        #endregion


    }

    #endregion

}
