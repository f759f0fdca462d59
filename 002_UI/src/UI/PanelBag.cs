/*
 * Bag panel logic. UIBag wires five BagTabBtn tabs to UiBagData filters; choosing a tab highlights
 * it, sets the filter and calls UpdateUi. UpdateUi sorts some lists and feeds the filtered items
 * to an OptimizeScroll, which calls onItemBack for each cell; it also updates the empty hint and
 * the equipment limit. onItemBack fills the cell through BagItem.InitShow and auto-clicks index 0.
 * onClickHandle toggles the detail panel, moves the selection highlight and hands the selected
 * index to UiBagData. Showing the panel sets the depths of three scroll areas and opens the first
 * tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataMgr;
using Client.Data;
using Common;
namespace UI
{
	public class BagTabBtn : MonoBehaviour {
		GameObject mNormalState;
		GameObject mSelectState;
		
		void Awake()
		{
			// Both state children are looked up once; SetSate shows exactly one of them.
			mNormalState = PanelTools.Find(this.gameObject, "Animation/SlicedSprite");
			mSelectState = PanelTools.Find(this.gameObject, "Animation/Highlight");
		}
		
		/// <summary>
		/// Tab index set by UIBag; it indexes the filters array.
		/// </summary>
		public int id;
		
		public void SetSate(bool b)
		{
			mNormalState.SetActive(!b);
			mSelectState.SetActive(b);
		}
	}
	
	//用于控制显示case背包物品
	public class UIBag : PanelBase
	{
		const PanelID id = PanelID.BagPanel;

		public delegate void ShowPanelEvent(string ItemName, string ItemSale, string ItemOwnNum, Item dicData);
		
		/// <summary>
		/// Subscribed to OnShowClick in Initimp, so raising it opens the sell panel with the given
		/// values.
		/// </summary>
		public UIBag.ShowPanelEvent ShowClick;
		public UIScrollView ScrollView;
		public GameObject Grid;
		public GameObject ScrollGo;
		public GameObject ItemPrefab;
		public GameObject DetailsPanel;
		public UIBagDetails BagDetails;
		private GameObject XuanZhong;
		private GameObject ShuXingScrollGo;
		
		private UILabel noItemTiShi;
		
		private List<GameObject> BagItemArr;
		private UiBagData.ListArea.Filter[] filters;
		/// <summary>
		/// Five tabs, matched by index to the five filters.
		/// </summary>
		private BagTabBtn[] mBagTabBtnList = new BagTabBtn[5];	

		public override string GetResPath()
		{
			return "UIBag.prefab";
		}

		public override PanelID GetPanelID()
		{
			return PanelID.BagPanel;
		}
		
		OptimizeScroll mOptimizeScroll;
		UILabel m_lEquipLimit;
		protected override void Initimp(List<GameObject> prefabs)
		{				
			m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/Button_Back");
		
			noItemTiShi=PanelTools.Find<UILabel>(Root, "ScrollViewList/TiShi");
			ItemPrefab=prefabs[1];
			
			BagDetails = PanelTools.FindChild(Root, "DetailPanel").GetComponent<UIBagDetails>();
			DetailsPanel = PanelTools.FindChild(Root, "DetailPanel");
			ScrollView = PanelTools.FindChild(Root, "ScrollViewList").GetComponent<UIScrollView>();
			Grid = PanelTools.Find(Root, "ScrollViewList/grid");
			mOptimizeScroll = Grid.GetComponent<OptimizeScroll>();
			ScrollGo = PanelTools.FindChild(Root, "ScrollViewList");
			ShuXingScrollGo = PanelTools.Find(Root, "DetailPanel/ScrollViewBody/ScrollView");
			m_lEquipLimit = PanelTools.FindChild<UILabel>(Root, "ShangXian");
			
			BagDetails.gameObject.SetActive(false);
			BagItemArr = new List<GameObject>();
			
			ShowClick += OnShowClick;
			
			// Tab i selects filters[i]: Tab1 All, Tab2 Equip, Tab3 StarStone, Tab4 QualityStone,
			// Tab5 Other.
			filters = new UiBagData.ListArea.Filter[]{
				UiBagData.ListArea.Filter.All,
				UiBagData.ListArea.Filter.Equip,
				UiBagData.ListArea.Filter.StarStone,
				UiBagData.ListArea.Filter.QualityStone,
				UiBagData.ListArea.Filter.Other,
			};
			for (int i = 0; i < mBagTabBtnList.Length; i++) {
				// Adds a BagTabBtn to each Tab1 to Tab5 object at runtime and stores the index
				// that OnTabClick reads back.
				mBagTabBtnList[i] = PanelTools.FindChild(Root, "Tab" + (i+1)).AddComponent<BagTabBtn>();
				mBagTabBtnList[i].id = i;
				UIEventListener.Get(mBagTabBtnList[i].gameObject).onClick = OnTabClick;
			}
			
			SetVisible(false);

		}
		
		/// <summary>
		/// 界面展示的页签状态切换
		/// </summary>
		/// <param name="go">Go.</param>
		void OnTabClick(GameObject go)
		{
			// Details close on every tab change and reopen only through the automatic click on the
			// new list's first item, so an empty list leaves them closed.
			BagDetails.gameObject.SetActive(false);
			BagTabBtn BagTab = go.GetComponent<BagTabBtn>();
			InitClick(BagTab.id);
			isShowFirstItem = true;
		}
		
		/// <summary>
		/// 默认是 点击显示1页签 并设置tab标签样式 且更新列表的显示
		/// </summary>
		/// <param name="id">Identifier.</param>
		void InitClick(int id)
		{
			for (int i = 0; i < mBagTabBtnList.Length; i++) {
				if (id == mBagTabBtnList[i].id) {
					mBagTabBtnList[i].SetSate(true);
				} else {
					mBagTabBtnList[i].SetSate(false);
				}
			}
			// The filter is set before UpdateUi so the list read there already matches the new
			// tab.
			Singleton<UiBagData>.me.SetFilter(filters[id]);
			UpdateUi();
		}
		
		//装备滑动回调
		private void onCallBack()
		{
			UpdateUi();
		}
		
		private void OnShowClick(string ItemName, string ItemSale, string ItemOwnNum, Item dicData)
		{
			//打开出售面板
			Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BagSellPanel, null, true);			
			// The sell panel is switched to before it is fetched and filled with the name, sale
			// text, owned count and item.
			UIBagSell sellNode = PanelManage.me.GetPanel<UIBagSell>(PanelID.BagSellPanel);	
			sellNode.UpdateUi(ItemName, ItemSale, ItemOwnNum, dicData);			
		}
		
		void ClearListItems()
		{
			for (int i = 0; i < BagItemArr.Count; i++) {
				GameObject itemTemp = BagItemArr[i];
				GameObject.Destroy(itemTemp);
			}
			
			BagItemArr.Clear();
		}
		
		/// <summary>
		/// -1 means nothing is selected; otherwise it is the dataIndex of the cell whose details
		/// are open.
		/// </summary>
		int mPreClickItemIndex =  -1;
		
		//更新界面显示 //包括面板和列表
		public void UpdateUi()
		{
			string noItemStr=string.Empty;
			
			// Forgets the previous selection so the automatic click on index 0 opens the details
			// instead of toggling them closed.
			mPreClickItemIndex = -1;
			
			//将物品进行品阶排序
			if (Singleton<UiBagData>.me.listArea.filter == UiBagData.ListArea.Filter.All || Singleton<UiBagData>.me.listArea.filter == UiBagData.ListArea.Filter.Other || Singleton<UiBagData>.me.listArea.filter == UiBagData.ListArea.Filter.QualityStone)
			{
				// Only the All, Other and QualityStone lists are re-sorted with Utils.BagSort;
				// Equip and StarStone keep UiBagData's order.
				Singleton<UiBagData>.me.listArea.items.Sort(Utils.BagSort);
			}
			
			//无物品时候的提示
			if (Singleton<UiBagData>.me.listArea.filter == UiBagData.ListArea.Filter.All) 
			{
				noItemStr=Singleton<StringManager>.me.GetById(StringIndex.Name921);
				m_lEquipLimit.gameObject.SetActive(true);
			}else											   
			{
				noItemStr=Singleton<StringManager>.me.GetById(StringIndex.Name922);
				m_lEquipLimit.gameObject.SetActive(false);
			}
			
			// OptimizeScroll calls onItemBack for each cell with the cell object, its index and
			// the item.
			mOptimizeScroll.SetData(onItemBack, Singleton<UiBagData>.me.listArea.items, ItemPrefab);
			noItemTiShi.gameObject.SetActive(Singleton<UiBagData>.me.listArea.items.Count>0?false:true);		
			noItemTiShi.text=noItemStr;
			// Up to 16 items the scroll view is disabled; from 17 items on it can scroll.
			if(Singleton<UiBagData>.me.listArea.items.Count <= 16){
				ScrollView.enabled = false;
			}else{
				ScrollView.enabled = true;
			}
			// Limit is 200 plus 20 per VIP level: 45 entries in mBagEquip at VIP 3 show "45/260".
			m_lEquipLimit.text = Singleton<EquipList>.me.mBagEquip.Count + "/"+ (200 + Singleton<UserData>.me.player.Vip * 20);
		}
		
		/// <summary>
		/// Scratch fields reused by every onItemBack call; they hold only the last cell filled.
		/// </summary>
		BagItem item;
		Item itemData;
		/// <summary>
		/// 更新item列表的面板
		/// </summary>
		void onItemBack(GameObject go, int index, object obj)
		{
			// A BagItem is added on first use and reused afterwards.
			item = go.GetComponent<BagItem>();
			if (item == null) {
				item = go.AddComponent<BagItem>();
			}
			itemData = obj as Item;
	
			item.InitShow(itemData);
			// dataIndex is set after InitShow and before the automatic click, which reads it.
			item.dataIndex = index;
			UIEventListener.Get(go).onClick = onClickHandle;
			// Each time the list is filled, index 0 is clicked, selecting the first item and
			// opening its details.
			if (index == 0) {
				onClickHandle(go);
			}
		}
		
		public void RepositionList()
		{
			ScrollView.DisableSpring();
		}
		
		public void updateItem(bool IsOnlyUpdate = false)
		{			
			// Rebinds the current list without sorting, without touching the hint, limit label or
			// mPreClickItemIndex, then applies the same 16-item scroll rule.
			mOptimizeScroll.SetData(onItemBack, Singleton<UiBagData>.me.listArea.items, ItemPrefab);
			if(Singleton<UiBagData>.me.listArea.items.Count <= 16){
				ScrollView.enabled = false;
			}else{
				ScrollView.enabled = true;
			}
		}
		
		
		private void onClickHandle(GameObject go)
		{			
			// Clicking the already selected cell closes the details and clears the selection.
			if (mPreClickItemIndex == go.GetComponent<BagItem>().dataIndex) {
				BagDetails.gameObject.SetActive(false);
				mPreClickItemIndex = -1;
				return;
			} else {
				BagDetails.gameObject.SetActive(true);
			}
			//选中动画
			if (XuanZhong != null)
			{
				// XuanZhong holds the previously clicked cell; its "XuanZhong" child goes off
				// before the new cell's turns on, so every cell needs that child.
				XuanZhong.transform.FindChild("XuanZhong").gameObject.SetActive(false);
			}
			
			go.transform.FindChild("XuanZhong").gameObject.SetActive(true);
			XuanZhong = go;
			mPreClickItemIndex = go.GetComponent<BagItem>().dataIndex;
			// UiBagData is told the selected list index before the detail panel is refreshed.
			Singleton<UiBagData>.me.Select(mPreClickItemIndex);		
			// Cells whose BagItem set m_EquipItem get the equipment detail view; all others use
			// the general UpdateUi.
			if (go.GetComponent<BagItem>().m_EquipItem != null) {
				Debuger.Log("go.GetComponent<BagItem>().m_EquipItem = " + go.GetComponent<BagItem>().m_EquipItem.equip.Id);
				BagDetails.UpdateEquipUi(go.GetComponent<BagItem>().m_EquipItem);
			} else {				
				BagDetails.UpdateUi();
			}
		}
		public bool isShowFirstItem = false;
		protected override void onShow()
		{
			base.onShow();
				ScrollGo.SetActive(true);
				// Each of the three scroll areas gets its depth after mDepthCount is raised by
				// one.
				mDepthCount++;
				Singleton<GameUIManager>.me.SetUIPanelDepth(ScrollGo);
				mDepthCount++;
				Singleton<GameUIManager>.me.SetUIPanelDepth( PanelTools.FindChild(DetailsPanel,"DetailsScroll"));
				mDepthCount++;
				Singleton<GameUIManager>.me.SetUIPanelDepth(ShuXingScrollGo);
			// Every show opens on the All tab, which rebuilds the list and selects its first item.
			InitClick(0);
			isShowFirstItem = true;
		}
		
		protected override void onHide()
		{
			base.onHide();
			// DetailsPanel is the object behind BagDetails, so the next item click makes it
			// visible again.
			ScrollGo.SetActive(false);
			DetailsPanel.SetActive(false);
		}
	}
}
