/*
 * Init builds a list of the card table rows whose Type is 2, read through the table's GetAllData
 * list, and Select empties that list.
 */
namespace Client.Data
{
    using Client;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class UiGodData : Singleton<UiGodData>
    {
        private System.Collections.ArrayList mAllCardData;
        private List<CardTableData> mCardList;
        public CardTableData mCardData;

        public void Init()
        {
            this.mCardList = new List<CardTableData>();
            this.mAllCardData = Singleton<Table<CardTableData>>.me.GetAllData();
            for (int i = 0; i < this.mAllCardData.Count; i++)
            {
                CardTableData item = this.mAllCardData[i] as CardTableData;
                // Only Type 2 rows are kept, in table order.
                if (item.Type == 2)
                {
                    this.mCardList.Add(item);
                }
            }
        }

        public void Select(int index)
        {
            this.mCardList.Clear();
        }
    }
}
