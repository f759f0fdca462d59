/*
 * Shows a card's bonds in up to two group panels of three slots each. UpdateFriendShip is the
 * entry point: it clears the slots and the per-group totals, builds a FriendShipItemData for each
 * open bond through FriendShipInit, then fills the visible groups through FriendShipShow and
 * SetFriendShipItem. ItemNewResetPos then closes the gaps left by hidden panels. AddValue,
 * FriendShipIsActive and FriendShipItemList are indexed by group and rebuilt on each call, while
 * poslist keeps the panels' first positions. Awake must run first, because it creates the slot
 * wrappers that HideIitem and SetFriendShipItem use.
 */
using System.Collections.Generic;
using Client.Data;
using Common;
using DataMgr;
using Net.Data;
using UnityEngine;

public class ChouKaJiBan : MonoBehaviour
{
	/// <summary>
	/// One entry per open bond handled in the last UpdateFriendShip call, holding its type and
	/// current value; cleared at the start of each call.
	/// </summary>
	public List<MFriendShip> Flist = new List<MFriendShip>();

	/// <summary>
	/// Per group, the item data built by FriendShipInit and read back by FriendShipShow.
	/// </summary>
	private List<FriendShipItemData>[] FriendShipItemList = new List<FriendShipItemData>[2];

	/// <summary>
	/// Per group, running totals of bond values indexed by bond type, added to in GetTypeStr.
	/// </summary>
	private int[][] AddValue = new int[2][];

	public List<GameObject> itemNew = new List<GameObject>();

	/// <summary>
	/// Slot wrappers: one row per itemNew panel and one column per slot, 0 to 2.
	/// </summary>
	private FriendItem[,] mFriendItem = new FriendItem[2, 3];

	/// <summary>
	/// Original local positions of the itemNew panels, captured once so that ItemNewResetPos can
	/// move shown panels into earlier slots.
	/// </summary>
	private List<Vector3> poslist = new List<Vector3>();

	/// <summary>
	/// Per group, set to false once any open bond in it has no matching relation on the card.
	/// </summary>
	private bool[] FriendShipIsActive = new bool[2];

	// Use this for initialization
	void Awake()
	{
		// Builds wrappers from the children JiBanItem1 to JiBanItem3 of each panel; itemNew must
		// hold at most two panels to fit the first dimension of mFriendItem.
		for (int j = 0; j < itemNew.Count; j++)
		{
			for (int i = 0; i < 3; i++)
			{
				mFriendItem[j, i] = new FriendItem(UI.PanelTools.Find(itemNew[j], "JiBanItem" + (i + 1)), UI.PanelTools.Find<UISprite>(itemNew[j], "JiBanItem" + (i + 1) + "/TouXiang/Kuang"), UI.PanelTools.Find<UISprite>(itemNew[j], "JiBanItem" + (i + 1) + "/TouXiang/Icon"), UI.PanelTools.Find<UILabel>(itemNew[j], "JiBanItem" + (i + 1) + "/Name"), UI.PanelTools.Find<UILabel>(itemNew[j], "JiBanItem" + (i + 1) + "/ShuXing"), UI.PanelTools.Find(itemNew[j], "JiBanItem" + (i + 1) + "/JiaHao"), true);
			}
		}
	}

	void Start()
	{

	}

	void Update()
	{

	}

	public void UpdateFriendShip(CardTableData cardtabledata)
	{
		// Hides all six slots first, so slots that this call does not fill stay hidden.
		HideIitem();

		Flist.Clear();

		for (int i = 0; i < AddValue.Length; i++)
		{
			// Fourteen entries are indexed by bond type, since GetTypeStr writes at index id and
			// getValueType knows ids up to 13.
			AddValue[i] = new int[14];
			for (int j = 0; j < AddValue[i].Length; j++)
			{
				AddValue[i][j] = 0;
			}
		}

		FriendShipManager managerInstance = new FriendShipManager(cardtabledata.Id);

		// Panels start hidden with empty labels; the second loop below shows only the open groups.
		for (int i = 0; i < itemNew.Count; i++)
		{
			itemNew[i].SetActive(false);
			InitItemNew(i);
		}

		// Groups start active; FriendShipInit clears a group's flag when one of its bonds has no
		// relation.
		FriendShipIsActive[0] = true;
		FriendShipIsActive[1] = true;

		// Each group gets a fresh list, so a closed group is left with an empty one.
		for (int i = 0; i < managerInstance.friendList.Length; i++)
		{
			FriendShipItemList[i] = new List<FriendShipItemData>();
			FriendShipItemList[i].Clear();
			if (managerInstance.FriendShipIsOpenByGroup(i))
			{
				foreach (Friend friendShip in managerInstance.friendList[i])
				{
					FriendShipInit(i, friendShip, cardtabledata);
				}
			}
		}

		// Groups are shown only after every group is built, so each group's totals in AddValue and
		// its active flag are final when the slots print them.
		for (int i = 0; i < managerInstance.friendList.Length; i++)
		{
			if (managerInstance.FriendShipIsOpenByGroup(i))
			{
				itemNew[i].SetActive(true);
				FriendShipShow(i);

			}
			else
			{
				itemNew[i].SetActive(false);
			}
		}
		ItemNewResetPos();
	}

	private void FriendShipInit(int groupindex, Friend friendShip, CardTableData tabledata)
	{
		RelationProperty rp;
		CardTableData targetCard;
		string valueTypeNow = null, friendName = null, valueTypeNext = null;

		// Captured on the first call, before ItemNewResetPos has moved anything.
		if (poslist.Count == 0)
		{
			for (int i = 0; i < itemNew.Count; i++)
			{
				poslist.Add(itemNew[i].transform.localPosition);
			}
		}
		// Bonds that are not open produce no item and add nothing to the totals.
		if (friendShip.FriendShipIsOpen)
		{
			int quality = 1;
			bool max = false;
			float nextValue = 0;
			bool isJBRP = false;
			friendName = Singleton<StringManager>.me.GetById(StringIndex.Name93);
			if (Singleton<UserData>.me.player.Cards[tabledata.Id].Relations[groupindex].ContainsKey(friendShip.TargetId))
			{
				isJBRP = true;

				rp = Singleton<UserData>.me.player.Cards[tabledata.Id].Relations[groupindex][friendShip.TargetId];

				quality = Singleton<UserData>.me.player.Cards[friendShip.TargetId].Quality;
				// The target's quality indexes the next threshold. With five TargetValues, quality
				// 3 shows TargetValues[3] as the next value, and quality 5 counts as maximum.
				if (Singleton<UserData>.me.player.Cards[friendShip.TargetId].Quality == friendShip.TargetValues.Length)
				{
					valueTypeNext = Singleton<StringManager>.me.GetById(StringIndex.Name190);
					max = true;
				}
				else
				{
					nextValue = friendShip.TargetValues[Singleton<UserData>.me.player.Cards[friendShip.TargetId].Quality];
					valueTypeNext = Singleton<StringManager>.me.GetById(StringIndex.Name191);
				}
			}
			else
			{
				//初始化的时候
				rp = new RelationProperty();
				// Placeholder relation with value 0, so the totals gain nothing and the first
				// threshold is shown as the next one.
				rp.Type = -1;
				rp.Value = 0;

				nextValue = friendShip.TargetValues[0];

				valueTypeNext = Singleton<StringManager>.me.GetById(StringIndex.Name191);
				// The flag is read when each FriendShipItemData is built, so items added to this
				// group earlier were given true.
				FriendShipIsActive[groupindex] = false;
			}

			float percentValue = 0;

			// Adds rp.Value to this group's total for the bond type and returns the type's label.
			valueTypeNow = GetTypeStr(groupindex, friendShip.TargetType, rp.Value, percentValue, nextValue);

			string valueNow;
			MFriendShip temp = new MFriendShip();

			temp.mType = friendShip.TargetType;
			temp.mTypeValue = rp.Value;
			Flist.Add(temp);
			// Types 6 and 7 are stored in hundredths of a percent, so a value of 1250 prints as
			// 12.50%; at maximum no next value is appended.
			if (friendShip.TargetType == 6 || friendShip.TargetType == 7)
			{
				valueNow = ((float)rp.Value / 100f).ToString("0.00") + "%";
				if (!max)
					valueTypeNext = valueTypeNext + ((float)nextValue / 100f).ToString("0.00") + "%";
			}
			else
			{
				// Other types print as whole numbers, and the next value is appended after the
				// prefix text.
				valueNow = rp.Value.ToString();
				if (!max)
					valueTypeNext += nextValue;
			}

			targetCard = Singleton<Table<CardTableData>>.me.GetById(friendShip.TargetId);

			FriendShipItemList[groupindex].Add(new FriendShipItemData(quality, targetCard, friendShip.Name, targetCard.CardName, friendName, valueTypeNow, rp.Value, valueNow, valueTypeNext, FriendShipIsActive[groupindex], isJBRP, friendShip.TargetType));
		}
	}

	private void InitItemNew(int index)
	{

		string miaoShu1 = string.Empty;
		string miaoShu2 = string.Empty;
		// Clears the group's Name label and both description labels of slots 1 to 3.
		for (int i = 1; i <= 3; i++)
		{
			miaoShu1 = "MiaoShu" + i + "_1";
			miaoShu2 = "MiaoShu" + i + "_2";

			itemNew[index].transform.Find("Name").GetComponent<UILabel>().text = string.Empty;
			itemNew[index].transform.Find(miaoShu1).GetComponent<UILabel>().text = string.Empty;
			itemNew[index].transform.Find(miaoShu2).GetComponent<UILabel>().text = string.Empty;
		}
	}

	private void ItemNewResetPos()
	{
		int tempNum = 0;

		// Shown panels are packed into the earliest stored positions. If panel 0 is hidden and
		// panel 1 is shown, tempNum is 1 at i = 1, so panel 1 moves to poslist[0]. Hidden panels
		// are not moved.
		for (int i = 0; i < itemNew.Count; i++)
		{
			if (!itemNew[i].activeSelf)
			{
				tempNum++;
			}
			else
			{
				itemNew[i].transform.localPosition = poslist[i - tempNum];
			}
		}
	}



	private void FriendShipShow(int groupIndex)
	{

		string miaoShu1 = string.Empty;
		string miaoShu2 = string.Empty;
		int friendIndex = 0;//遍历friendItem;
		foreach (var item in FriendShipItemList[groupIndex])
		{
			// friendIndex is 1-based for the label names and is passed 0-based as the slot column;
			// a fourth item is only logged, and processing continues.
			friendIndex++;
			if (friendIndex > 3)
			{
				Debug.LogError("不应该大于3");
			}

			miaoShu1 = "MiaoShu" + friendIndex + "_1";
			miaoShu2 = "MiaoShu" + friendIndex + "_2";

			SetFriendShipItem(groupIndex, item, miaoShu1, miaoShu2, friendIndex - 1);
		}
	}

	private void SetFriendShipItem(int index, FriendShipItemData item, string miaoShu1, string miaoShu2, int friendIndex)
	{
		string lockTip = string.Empty;
		// The lock text appears only for items whose isGroupActive is false.
		if (!item.isGroupActive)
		{
			lockTip = Singleton<StringManager>.me.GetById(StringIndex.Name192);
		}

		// The group's total of this bond's own type (AddValue sums each type apart).
		int tempValue = AddValue[index][item.type];
		string jiByValue = string.Empty;
		// Same hundredths-of-a-percent format as in FriendShipInit.
		if (item.type == 6 || item.type == 7)
		{
			jiByValue = ((float)tempValue / 100f).ToString("0.00") + "%";
		}
		else
		{
			jiByValue = tempValue.ToString();
		}
		// Each item rewrites the group's Name label, so the last item's name is what remains.
		itemNew[index].transform.Find("Name").GetComponent<UILabel>().text = item.name;
		itemNew[index].transform.Find(miaoShu1).GetComponent<UILabel>().text = item.valueType + jiByValue;
		itemNew[index].transform.Find(miaoShu2).GetComponent<UILabel>().text = lockTip;
		mFriendItem[index, friendIndex].ShowItem(item);
	}

	private void HideIitem()
	{
		// Covers both rows of three, so Awake must have created all six wrappers.
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				mFriendItem[i, j].Hide();
			}
		}

	}
	#region 计算加值 返回文本
	private string GetTypeStr(int groupindex, int id, int value, float rpValuePercent, float nextValue)
	{
		string str = string.Empty;
		rpValuePercent = 0;
		// Type ids of 0 or below are not summed.
		if (id > 0)
		{
			AddValue[groupindex][id] += value;
		}
		str = getValueType(id);
		return str;
	}

	private string getValueType(int id)
	{
		string str = string.Empty;
		// Ids 1 to 13 map to localized labels; any other id gives an empty string.
		switch (id)
		{
			case 1:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name109);
				break;
			case 2:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name195);
				break;
			case 3:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name196);
				break;
			case 4:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name197);
				break;
			case 5:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name113);
				break;
			case 6:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name114);
				break;
			case 7:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name115);
				break;
			case 8:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name116);
				break;
			case 9:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name117);
				break;
			case 10:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name118);
				break;
			case 11:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name119);
				break;
			case 12:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name120);
				break;
			case 13:
				str = Singleton<StringManager>.me.GetById(StringIndex.Name199);
				break;
			default:
				str = string.Empty;
				break;
		}
		return str;
	}
	#endregion
}
