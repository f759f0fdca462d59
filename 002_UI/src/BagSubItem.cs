/*
 * Shows one required item as a BagItem child with an owned/required label, and passes the item id
 * to the caller's callback on click.
 */
using System;
using UnityEngine;
using Client.Data;
using UI;

public class BagSubItem : MonoBehaviour {
	
	public UILabel m_label;
	public Item m_itemData;
	private GameObject mItem;
	
	private Action<int> mClickHandle;
	void Awake()
	{
		
	}
	
	public void Init(Item itemData, Action<int> clickHandle)
	{
		mClickHandle = clickHandle;
		m_itemData = itemData;
		if (mItem == null) {
			mItem = PanelTools.FindChild(gameObject, "UiBagItem(Clone)");
		}
		if (mItem != null) {
			int count = 0;
			// Owned amount is 0 when the bag lacks the id; owning 3 of 5 shows "3/5" in red.
			if(Singleton<UserData>.me.player.Bag.Item.ContainsKey(itemData.item.Id))
			{
				count = Singleton<UserData>.me.player.Bag.Item[itemData.item.Id];
			}
			m_label.text = count + "/" + itemData.count;
			if (count < itemData.count) {
				m_label.color = Color.red;
			}else {
				m_label.color = Color.white;
			}
			// Zeroes count on the caller's Item so InitShow leaves the cell's count label empty.
			itemData.count = 0;
			mItem.GetComponent<BagItem>().InitShow(itemData);
			UIEventListener.Get(mItem).onClick = onItemClickHandle;
		}
	}
	
	private void onItemClickHandle(GameObject go)
	{
		mClickHandle(m_itemData.item.Id);
	}
}
