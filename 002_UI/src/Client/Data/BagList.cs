/*
 * Keeps the player's bag as a list of Item entries, rebuilt from the server bag during UserData
 * initialization, and changes entries by item id.
 */
using System.Collections.Generic;
using UnityEngine;
using Net;
using Net.Data;


namespace Client.Data
{
	public class BagList : Singleton<BagList>
	{
		public List<Item> mBags = new List<Item>();

		/// <summary>
		/// Finds the first entry with this item id. A count of 0 removes that entry and returns
		/// null. An unknown id is looked up in the item table and appended with the given count,
		/// even when that count is 0.
		/// </summary>
		public Item UpdateCountOrAddOrDel(int id, int count)
		{
			for (int i = 0; i < mBags.Count; i++)
			{
				if (mBags[i].item.Id == id)
				{
					if (count == 0)
					{
						mBags.RemoveAt(i);
						return null;
					}
					mBags[i].count = count;
					return mBags[i];
				}
			}
			Item item = new Item();
			item.item = Singleton<Table<ItemData>>.me.GetById(id);

			item.count = count;
			mBags.Add(item);

			return item;
		}

		public bool isHaveVigour()
		{
			bool flag = false;
			for (int i = 0; i < mBags.Count; i++)
			{
				if (mBags[i].item.Id == 6003 || mBags[i].item.Id == 6001 || mBags[i].item.Id == 6002)
				{
					flag = true;
					break;
				}
			}

			return flag;
		}
	}

}
