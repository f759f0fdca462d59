/*
 * Lists the sellable bag items and sells them all in one request. On show it clears the old tiles,
 * asks UiShopSellData for the item list and the coin total, and lays out one tile per item. The
 * confirm button plays a sound, sends the sell request, hides the panel and clears the data
 * singleton's list. The server reply is scanned for coin acknowledgments, and each one opens the
 * effect panel with a floating text of the coin change. In onShow, GetAllCanSell has to run before
 * GetCoinSum because the sum is taken over the list that GetAllCanSell refreshes.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
//出售功能
public class UiShopSell : PanelBase
{
	private const PanelID id = PanelID.ShopSellPanel;
	/// <summary>
	/// This lookup happens once, when this panel object is constructed.
	/// </summary>
	private UIShopManager shopMain = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
	UIScrollView ScrollView;
	List<Item> plist;
	UILabel SellCoinLabel;
	int Coin = 0;
	public override string GetResPath()
	{
		return "UiShopSell.prefab";
	}

	public override PanelID GetPanelID()
	{
		return PanelID.ShopSellPanel;
	}
	List<GameObject> ShopSellItemArr;
    GameObject iconParent;
	GameObject ItemPrefab;
	GameObject go;
	protected override void Initimp(List<GameObject> prefabs)
	{
		// The tile prefab is read from index 1, so the prefab list must hold at least two entries.
		ItemPrefab = prefabs[1];
		ShopSellItemArr = new List<GameObject>();
		m_clostBtn = PanelTools.FindChild(Root, "ButtonBack");
		UIEventListener.Get(PanelTools.FindChild(Root, "ButtonQueDing")).onClick = OnButtonQueDingClick;
		iconParent = PanelTools.Find(Root, "ScrollViewDaoJu/ScrollView/Grid");
		ScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewDaoJu/ScrollView");
		SellCoinLabel = PanelTools.Find<UILabel>(Root, "XinXi/JinQian");
		SetVisible(false);
	}
	//关闭button消息
	protected override void OnCloseBtnClick(GameObject go)
    {
		SetVisible(false);
    }
	protected override void onHide() {
		base.onHide();
	}

	void OnButtonQueDingClick(GameObject go)
	{
		SellAllType3();
		SetVisible(false);
		// Clearing the data list also empties this panel's plist, because both refer to the list
		// object that GetAllCanSell returned.
		Singleton<UiShopSellData>.me.Clear();
	}

	//出售
	void SellAllType3()
	{
		SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0017");
		Net.HttpMgr.me.SendMsg("item/groceries", SellCallBack);
	}

	private void SellCallBack(List<Net.MsgData> jsonList)
	{
		// The flag is set before the reply messages are examined, whether or not a coin message is
		// present.
		DataMgr.DataManager.getUiMainData().IfCoinSure = true;
		foreach (var one in jsonList)
		{
			if (one.MsgId == Net.Convert.MsgId2Int(Net.MsgId.ACK_COIN))
			{
				Net.Data.Coin data = Net.MsgJson.JsonDeserializeObject<Net.Data.Coin>(one.Data);
				UIEffectCommon effectPanels = PanelManage.me.GetPanel<UIEffectCommon>(PanelID.EffectCommonPanel);
				// This runs once for each ACK_COIN message, so several coin messages would each
				// show their own fly text.
				Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EffectCommonPanel);
				effectPanels.ShowEffectFlyText((Singleton<StringManager>.me.GetById(StringIndex.Name123))+ data.Changed + " ");
			}
		}
		SetVisible(false);
	}

	/// <summary>
	/// Tiles are laid out in four columns 110 apart and rows 126 apart, using integer division for
	/// the row. Index 5 is column 1, row 1, at (-59, -84).
	/// </summary>
	void AddIrem(int index, int nums, string moneys, ItemData itemData)
    {
		go = PanelTools.AddChild(iconParent,ItemPrefab);
		go.transform.localScale = new Vector3(.6f,.6f,1);
		go.transform.localPosition = new Vector3(-169 + (index % 4) * 110, 42 - index / 4 * 126);
		ShopSellItemArr.Add(go);
		ShopItem shopitem = go.GetComponent<ShopItem>();
		shopitem.m_SellNum = nums;
		shopitem.index = index;
		shopitem.mItemData = itemData;
		// The name shows the absolute value of the count.
		shopitem.nameLabel.text = itemData.Name + "X" + (Mathf.Abs(nums));
		shopitem.ItemIcon.spriteName = "" + itemData.Icon;
		shopitem.numsLabel.text = string.Empty;
		shopitem.ValueLabel.text = moneys;
		shopitem.Di.spriteName = GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(itemData.Id).Quality - 1];
		// The fragment marker is shown only for ItemType 9.
		shopitem.suiPian.SetActive(itemData.ItemType == 9 ? true : false);
		PanelTools.Find<UISprite>(go, "WuPinTu/TuPian/Kuang").spriteName = "itemquality/pinzhi_000" + itemData.Quality;
	}

	//显示
	protected override void onShow()
    {
		ScrollView.ResetPosition();
		// The old tiles are destroyed before rebuilding, so showing the panel repeatedly does not
		// stack duplicates.
		ClearItems();
		base.onShow();
		mDepthCount++;
		Common.GameUIManager.me.SetUIPanelDepth(ScrollView.gameObject);
		plist = Singleton<UiShopSellData>.me.GetAllCanSell();
		Coin = Singleton<UiShopSellData>.me.GetCoinSum();
		SellCoinLabel.text = Coin.ToString();
		for (int i = 0; i < plist.Count; i++)
		{
			// Each tile shows the per-unit SellCoin, while the total label uses SellCoin times
			// count summed over all items.
			AddIrem(i, plist[i].count, plist[i].item.SellCoin.ToString(), plist[i].item);
		}
    }

	public void ClearItems()
	{
		for (int i = 0; i < ShopSellItemArr.Count; i++)
		{
			GameObject itemgo = ShopSellItemArr[i];
			MonoBehaviour.Destroy(itemgo);
		}
		ShopSellItemArr.Clear();
	}
}
}
