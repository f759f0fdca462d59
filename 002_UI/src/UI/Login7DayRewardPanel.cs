/*
 * Shows a seven-row daily login reward list built from the Login7DayData table, where each row is
 * an EventsItem with a day label, three reward icons and one of three claim markers. On show,
 * CreateList sorts the table rows, reuses or instantiates one row per slot, then updateList sets
 * each row's state from the claimed-day record and the player's login-day count and scrolls toward
 * the first claimable row. Clicking a row's claim marker sends the row's day to the server. The
 * response handler turns each acknowledged reward into an entry of the shared mail reward list,
 * rebuilds the rows and switches to the mail reward panel. EventsItemClick carries the day number
 * from a row back to the panel.
 */
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using Client;
using Common;
using Item = Client.Data.Item;
namespace UI
{
    public class Login7DayRewardPanel : PanelBase
    {
        private const PanelID id = PanelID.Login7Day;       // 界面ID 

        private GameObject mOriginItem;
        private GameObject mItem;
        private UIScrollView mScrollView;
        private GameObject mListParent;

        /// <summary>
        /// Seven fixed slots indexed by position in the sorted table. CreateList fills them and
        /// updateList dereferences every slot, so the table is expected to supply exactly seven
        /// non-null rows.
        /// </summary>
        private EventsItem[] mItemList;

        /// <summary>
        /// Slot index of the first claimable row, or -1 when no row is claimable; recomputed on
        /// each updateList and used only to choose the scroll position.
        /// </summary>
        private int nScrollIndex;

        public Login7DayRewardPanel()
        {
        }

        public override string GetResPath()
        {
            return "UiEvents.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.Login7Day;
        }

        /// <summary>
        /// prefabs[1] is the row template and prefabs[2] the reward icon template handed to every
        /// row. The panel starts hidden until shown.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mOriginItem = prefabs[1];
            mItem = prefabs[2];
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            mScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            mListParent = PanelTools.FindChild(mScrollView.gameObject, "Grid");

            mItemList = new EventsItem[7];
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView.gameObject);

            // The rows are built before the scroll position is reset, so the reset measures the
            // full content.
            CreateList();
            mScrollView.GetComponent<UIScrollView>().ResetPosition();
        }

        /// <summary>
        /// On the first show each slot gets a new row instantiated from the template. Later calls,
        /// including the one after a claim, keep the existing GameObjects and only refresh their
        /// data and icons through UpdateUi. Every row is first set to state 0, and updateList then
        /// overwrites that with the real state.
        /// </summary>
        private void CreateList()
        {
            List<Login7DayData> mEventInfoSortedDic = Singleton<Table<Login7DayData>>.me.GetAllDataList();
            // Slot i is position i after this sort, which decides the row's vertical placement,
            // its array slot and the scroll target.
            mEventInfoSortedDic.Sort(Utils.CompareByLogin7Data);
            for (int i = 0; i < mEventInfoSortedDic.Count; i++)
            {
                Login7DayData info = mEventInfoSortedDic[i];
                // A null table row leaves its slot untouched, so a row created earlier keeps its
                // old data.
                if (info != null)
                {
                    if (mItemList[i] != null)
                    {
                        mItemList[i].UpdateUi(info);
                        mItemList[i].UpdateState(0);
                    }
                    else
                    {
                        GameObject go = PanelTools.AddChild(mListParent, mOriginItem);
                        mItemList[i] = new EventsItem(go, info, mItem, onClickHandle);
                        mItemList[i].UpdateState(0);
                        // Rows are spaced 120 units apart going down: slot 0 sits at y=40, slot 1
                        // at y=-80 and slot 6 at y=-680.
                        go.transform.localPosition = new Vector3(-16, -i * 120 + 40, 0);
                    }
                }
            }
            updateList();
        }

        private void onClickHandle(EventsItemClick evt)
        {
            // The "day" parameter is the clicked row's Days value, which is the id set by
            // EventsItem.onClickHandler.
            HttpMgr.me.SendMsg("event/seven", onHttpBackHandle, false, UrlParam.GenParams("day", evt.id));
        }

        /// <summary>
        /// Clears the shared mail reward list first, so the reward panel shows only what this claim
        /// returned. It then dispatches each message by its id, rebuilds the rows so their states
        /// reflect the claim, refills and opens the mail reward panel, and refreshes the action
        /// panel's red point for the seven-day activity.
        /// </summary>
        private void onHttpBackHandle(List<MsgData> listData)
        {
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0011");
            DataManager.getMailData().mItemList.Clear();
            for (int i = 0; i < listData.Count; i++)
            {
                int msgid = listData[i].MsgId;
                if (msgid == Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Net.Data.Item tmpItem = MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    // Changed is the amount the player gained, shown as the item's count.
                    Client.Data.Item res2 = new Client.Data.Item() { ShowName = true, count = tmpItem.Changed, item = Singleton<Table<ItemData>>.me.GetById(tmpItem.Id) };
                    Utils.AddToArrayList(res2, DataManager.getMailData().mItemList);

                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    BaseNetData res = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    // Diamonds and coins are built as display items from the changed amount plus
                    // fixed id, name, icon and type arguments. The same arguments are used by
                    // EventsItem when it previews these rewards.
                    Item mTempItem = Utils.CreateClientItem(res.Changed, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001);
                    Utils.AddToArrayList(mTempItem, DataManager.getMailData().mItemList);
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    BaseNetData res = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    Item mTempItem = Utils.CreateClientItem(res.Changed, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000);
                    Utils.AddToArrayList(mTempItem, DataManager.getMailData().mItemList);
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    // A new card goes into two lists: the call-reward card list and, as a display
                    // item, the mail reward list.
                    NewCard res = MsgJson.JsonDeserializeObject<NewCard>(listData[i].Data);
                    // 添加领取的卡牌
                    DataManager.getCallRewardData().mCardList.Add(res);
                    // 内存中添加
                    Client.Data.Item tmpNewCard = new Client.Data.Item();
                    tmpNewCard.item = Singleton<Table<ItemData>>.me.GetById(res.Card.Id).Clone();
                    tmpNewCard.item.Name = Singleton<Table<CardTableData>>.me.GetById(res.Card.Id).CardName;
                    // A count of 1 together with IsCard is the combination that makes
                    // onTipsPressHandle show a card tip instead of an item tip.
                    tmpNewCard.count = 1;
                    tmpNewCard.ShowName = true;
                    tmpNewCard.IsCard = true;
                    // 显示到奖励界面
                    DataManager.getMailData().mItemList.Add(tmpNewCard);
                }
                else if (msgid == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    // The equipment entry keeps the server's equip record next to its item table
                    // row. It is appended with Add directly rather than through
                    // Utils.AddToArrayList.
                    NewEquip res = MsgJson.JsonDeserializeObject<NewEquip>(listData[i].Data);

                    Client.Data.Equip tmpEquip = new Client.Data.Equip();
                    tmpEquip.equip = res.Equip;
                    tmpEquip.item = Singleton<Table<ItemData>>.me.GetById(res.Equip.EquipId);
                    tmpEquip.count = 1;
                    tmpEquip.ShowName = true;
                    DataManager.getMailData().mItemList.Add(tmpEquip);
                }
            }
            // Rows are rebuilt only after all messages have been processed, so updateList sees
            // whatever the response changed.
            CreateList();
            UIMailReward uiMailReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            uiMailReward.ClearUI();
            uiMailReward.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel, null, true);

            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.SevenBags);
        }

        /// <summary>
        /// Each row gets state 2 when getDaysForSeven reports a non-zero value for its day. It gets
        /// state 1 when the player's login days reach the row's Days, and state 0 otherwise. The
        /// first state-1 slot becomes the scroll target.
        /// </summary>
        private void updateList()
        {
            nScrollIndex = -1;
            for (int i = 0; i < mItemList.Length; i++)
            {
                if (DataManager.getMainActivityData().getDaysForSeven(mItemList[i].mData.Days) != 0)
                {
                    mItemList[i].UpdateState(2);
                }
                else if (Singleton<UserData>.me.player.Other.LoginDays >= mItemList[i].mData.Days)
                {
                    mItemList[i].UpdateState(1);
                    if (nScrollIndex < 0)
                    {
                        nScrollIndex = i;
                    }
                }
                else
                {
                    mItemList[i].UpdateState(0);
                }
            }

            // Slots -1, 0 and 1 scroll to the top, and slots 5 and 6 to the bottom. Slots 2 to 4
            // scroll to i/7; for example, slot 3 gives 3/7, about 0.43.
            if (nScrollIndex == -1 || nScrollIndex == 0 || nScrollIndex == 1)
            {
                mScrollView.SetDragAmount(0, 0, false);
            }
            else if (nScrollIndex == 5 || nScrollIndex == 6)
            {
                mScrollView.SetDragAmount(0, 1, false);
            }
            else
            {
                mScrollView.SetDragAmount(0, nScrollIndex / 7f, false);
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Closing this panel also closes the action panel.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
    }

    /// <summary>
    /// View for one reward row. It holds the row's GameObject and table data, three reward icons
    /// that are created on the first UpdateShow and only refreshed afterwards, and the markers that
    /// UpdateState switches between.
    /// </summary>
    class EventsItem
    {
        public GameObject Root;
        public Login7DayData mData;
        private Action<EventsItemClick> mClickHandler;

        /// <summary>
        /// Seven localized day labels, indexed by Days - 1, so a row's Days must be in 1..7.
        /// </summary>
        private string[] days = new string[] { StringManager.me.GetById(StringIndex.Name434), StringManager.me.GetById(StringIndex.Name435), StringManager.me.GetById(StringIndex.Name436),
            StringManager.me.GetById(StringIndex.Name437), StringManager.me.GetById(StringIndex.Name438), StringManager.me.GetById(StringIndex.Name439),StringManager.me.GetById(StringIndex.Name440) };

        private UILabel mDaysLable;
        private GameObject mUnHaveGet;
        private GameObject mCanGetAward;
        private GameObject mHanveGetAward;
        private GameObject mUnHanveGetAward;


        /// <summary>
        /// Icon showing the diamond reward, placed at x=90.
        /// </summary>
        private GameObject item1;
        /// <summary>
        /// Icon showing the coin reward, or the table item when Coin is 0, placed at x=180.
        /// </summary>
        private GameObject item2;
        /// <summary>
        /// Icon showing the card, or the table item when Card is 0, placed at x=0.
        /// </summary>
        private GameObject item3;


        private GameObject _listParent;
        private GameObject itemPre;

        public EventsItem(GameObject go, Login7DayData data, GameObject item, Action<EventsItemClick> backClick)
        {
            Root = go;
            this.mData = data;
            mClickHandler = backClick;
            mUnHaveGet = PanelTools.Find(Root, "BiaoQian/1");
            mCanGetAward = PanelTools.FindChild(Root, "KeLingQu");
            mHanveGetAward = PanelTools.FindChild(Root, "YiLingQu");
            mUnHanveGetAward = PanelTools.FindChild(Root, "LingQuHui");
            mDaysLable = PanelTools.Find<UILabel>(Root, "BiaoQian/TianShu");
            _listParent = PanelTools.FindChild(Root, "ScrollView");
            itemPre = item;

            // The icons are built before the click binding. The handler sits on the claim marker,
            // which UpdateState shows only for state 1.
            UpdateShow();
            UIEventListener.Get(mCanGetAward).onClick = onClickHandler;
        }

        /// <summary>
        /// Called from the constructor and from UpdateUi. The three create methods each either
        /// build their icon or refresh the existing one from the current mData.
        /// </summary>
        public void UpdateShow()
        {
            mDaysLable.text = days[mData.Days - 1];
            createItem(_listParent, itemPre);
            createDiamondItem(_listParent, itemPre);
            createCoinItem(_listParent, itemPre);
        }
        public void UpdateUi(Login7DayData data)
        {
            this.mData = data;
            UpdateShow();
        }

        /// <summary>
        /// The first call instantiates the icon, keeps it inactive while it is positioned and
        /// initialised, binds the tip press handler and then activates it. Later calls only re-run
        /// InitShow with the current diamond amount.
        /// </summary>
        private void createDiamondItem(GameObject _listParent, GameObject item)
        {
            if (item1 != null)
            {
                BagItem BagItem1 = item1.GetComponent<BagItem>();
                Item mTempItem = Utils.CreateClientItem(mData.Diamond, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, false);
                BagItem1.InitShow(mTempItem, true);
            }
            else
            {

                GameObject go = PanelTools.AddChild(_listParent, item);
                item1 = go;
                go.SetActive(false);
                go.transform.localPosition = new Vector3(90, 0, 0);
                BagItem BagItem1 = go.GetComponent<BagItem>();
                Item mTempItem = Utils.CreateClientItem(mData.Diamond, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001,false);
                BagItem1.InitShow(mTempItem, true);
                UIEventListener.Get(go).onPress = onTipsPressHandle;
                go.SetActive(true);
            }

        }
        /// <summary>
        /// Same create-or-refresh pattern as createDiamondItem. When Coin is 0 this slot shows
        /// mData.Item with ItemCount instead of coins, so if Card is also 0, both this slot and the
        /// x=0 slot display mData.Item.
        /// </summary>
        private void createCoinItem(GameObject _listParent, GameObject item)
        {
            if (item2 != null)
            {
                BagItem BagItem1 = item2.GetComponent<BagItem>();
                Item mTempItem = new Item();
                if (mData.Coin == 0)
                {
                    mTempItem.item = Singleton<Table<ItemData>>.me.GetById(mData.Item);
                    mTempItem.count = mData.ItemCount;
                }
                else {
                    mTempItem = Utils.CreateClientItem(mData.Coin, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, false);
                   
                }
                BagItem1.InitShow(mTempItem, true);
            }
            else
            {
                GameObject go = PanelTools.AddChild(_listParent, item);
                item2 = go;
                go.SetActive(false);
                go.transform.localPosition = new Vector3(180, 0, 0);
                BagItem BagItem1 = go.GetComponent<BagItem>();
                Item mTempItem = new Item();
                if (mData.Coin == 0)
                {
                    mTempItem.item = Singleton<Table<ItemData>>.me.GetById(mData.Item);
                    mTempItem.count = mData.ItemCount;
                } else 
                    {
                        mTempItem = Utils.CreateClientItem(mData.Coin, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, false)
                   ;
                }
                BagItem1.InitShow(mTempItem, true);
                UIEventListener.Get(go).onPress = onTipsPressHandle;
                go.SetActive(true);
            }
        }

        /// <summary>
        /// A non-zero Card shows that card as a single IsCard item, which routes presses to the
        /// card tip. Otherwise the slot shows mData.Item with its ItemCount.
        /// </summary>
        private void createItem(GameObject _listParent, GameObject item)
        {
	          if (item3 != null)
	          {
	              BagItem BagItem1 = item3.GetComponent<BagItem>();
	              Item mTempItem= new Item();
	              if (mData.Card!=0)
	              {
	                   mTempItem.item = Singleton<Table<ItemData>>.me.GetById(mData.Card).Clone();
                       mTempItem.count = 1;
                       mTempItem.IsCard = true;
	              }else
	              {
                       mTempItem.item = Singleton<Table<ItemData>>.me.GetById(mData.Item).Clone();
                       mTempItem.count = mData.ItemCount;
	              }
	              BagItem1.InitShow(mTempItem, true);
	          }
	          else
	          {
	              GameObject go = PanelTools.AddChild(_listParent, item);
	              item3 = go;
	              go.SetActive(false);
	              go.transform.localPosition = new Vector3(0, 0, 0);
	              BagItem BagItem1 = go.GetComponent<BagItem>();
	              Item mTempItem= new Item();
	              if (mData.Card!=0)
	              {
	                  mTempItem.item = Singleton<Table<ItemData>>.me.GetById(mData.Card).Clone();
	                  mTempItem.count = 1;
	                  mTempItem.IsCard = true;
	              }else
	              {
	                  mTempItem.item = Singleton<Table<ItemData>>.me.GetById(mData.Item).Clone();
	                  mTempItem.count = mData.ItemCount;
	              }
	               BagItem1.InitShow(mTempItem, true);
	              UIEventListener.Get(go).onPress = onTipsPressHandle;
	              go.SetActive(true);
	          }
        }

        private void onClickHandler(GameObject go)
        {
            // With no handler a click does nothing. Otherwise the panel receives the row's Days as
            // the event id.
            if (mClickHandler != null)
            {
                EventsItemClick evt = new EventsItemClick();
                evt.id = mData.Days;
                mClickHandler(evt);
            }
        }

        /// <summary>
        /// All three markers are hidden before one is shown. State 0 shows the not-yet-claimable
        /// marker, 1 the claimable one (the only one with a click handler), and any other value the
        /// claimed marker.
        /// </summary>
        public void UpdateState(int state)
        {
            mCanGetAward.SetActive(false);
            mHanveGetAward.SetActive(false);
            mUnHanveGetAward.SetActive(false);
            if (state == 0)
            {
                mUnHanveGetAward.SetActive(true);
            }
            else if (state == 1)
            {
                mCanGetAward.SetActive(true);
            }
            else
            {
                mHanveGetAward.SetActive(true);
            }
        }

        /// <summary>
        /// b is true on press and false on release. A press shows a tip and a release hides the
        /// same tip. Card icons with count 1 use the card tip at level 1; every other icon uses the
        /// item tip.
        /// </summary>
        private void onTipsPressHandle(GameObject go, bool b)
        {
            BagItem sourceItem = go.GetComponent<BagItem>();
            if (sourceItem.ItemData.IsCard&&sourceItem.ItemData.count==1)
            {
                UiHeadTips uiHeadTips = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
                if (b)
                {
                    CardTableData itemData = Singleton<Table<CardTableData>>.me.GetById(sourceItem.ItemData.item.Id);
                    itemData.Level = 1;
                    uiHeadTips.Display(itemData, itemData.Level, go , 120);
                }
                else
                {
                    uiHeadTips.Hide();
                }
            }
            else
            {
                UiItemTips uiItemTips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
                if (b)
                {
                    // Owned count of this item in the player's bag, or 0 when the bag has no entry
                    // for its id.
                    int num = Singleton<UserData>.me.player.Bag.Item.ContainsKey(sourceItem.ItemData.item.Id) ? Singleton<UserData>.me.player.Bag.Item[sourceItem.ItemData.item.Id] : 0;
                    uiItemTips.Display(num,  sourceItem.ItemData.item.Name, sourceItem.ItemData.item.NeedLevel, sourceItem.ItemData.item.Desc, sourceItem.ItemData.item.SellCoin, sourceItem.ItemData.item.Icon, sourceItem.ItemData.item.ItemType, go, sourceItem.ItemData.item.Quality, 0 , 40);
                    uiItemTips.Display(num , sourceItem.ItemData.item, go, 0, 40);
                }
                else
                {
                    uiItemTips.Hide();
                }
            }
        }
    }

    class EventsItemClick
    {
        /// <summary>
        /// The day number of the clicked row.
        /// </summary>
        public int id;
    }
}
