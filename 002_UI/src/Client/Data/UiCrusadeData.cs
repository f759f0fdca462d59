/*
 * Holds client state for the expedition mode and turns server replies for chest rewards, resets
 * and shop opening into player data and UI updates. Requests go out through HttpMgr.SendMsg with a
 * route and a handler. Each handler walks the returned MsgData list, matches each MsgId,
 * deserializes the JSON payload and writes the result into UserData or into shared lists held by
 * DataManager (the mail data item list and the call reward card list). SendResetMsg stores a
 * callback that OnResetAllHandle invokes later. OpenCrusadeSHop uses CalcTime to choose between a
 * server round trip and a redraw from the cached shop.
 */
namespace Client.Data
{
    using Client;
    using DataMgr;
    using Net;
    using Net.Data;
    using System;
    using Convert = System.Convert;
    using System.Collections.Generic;
    using UI;

    public class UiCrusadeData
    {
        public ExpdEnemyCards mExpdEnemyCards;
        public Dictionary<int, ExpdCardsInfo> mExpdEnemyCardsHP;
        public int mFlag;
        public int mId;
        public List<Item> mItemList;
        private int m_boxRewardId;
        private int m_flag;
        /// <summary>
        /// Hour of day (0x15 = 21) at which a new shop refresh point begins; CalcTime compares
        /// whole hours against it.
        /// </summary>
        private int nTimeRefresh = 0x15;
        /// <summary>
        /// Set by SendResetMsg and invoked by OnResetAllHandle for each expedition info message in
        /// the reset reply; a later SendResetMsg replaces it.
        /// </summary>
        private Action ReSetSucceed;
        public const int SYSTEM_REF_ID = 0x10;
        public string RefreshTime;
        public int ShopRefJiFen;

        /// <summary>
        /// Builds a one-count reward entry from the item table row with the card's id, names it
        /// from the card table, and appends it to the mail data item list, with b copied to IsCard.
        /// Both lookups use newCard.Card.Id, so that id is expected in both the item and the card
        /// table.
        /// </summary>
        public void AddCarditem(NewCard newCard, bool b = false)
        {
            Item item = new Item();
            item.item = Singleton<Table<ItemData>>.me.GetById(newCard.Card.Id);
            CardTableData byId = Singleton<Table<CardTableData>>.me.GetById(newCard.Card.Id);
            item.item.Name = byId.CardName;
            item.count = 1;
            item.ShowName = true;
            item.IsCard = b;
            Utils.AddToArrayList<Item>(item, DataManager.getMailData().mItemList, true);
        }

        /// <summary>
        /// Returns true when a refresh point has passed since the last shop refresh. That holds
        /// when the two dates differ, or when both fall on the same date, the current hour is at or
        /// past nTimeRefresh and the last refresh hour is before it. Example: last refresh at 20:30
        /// and now 21:05 on the same day gives 21 &gt;= 21 and 20 &lt; 21, so true; now 20:59 gives
        /// false; any time on another date gives true.
        /// </summary>
        private bool CalcTime()
        {
            DateTime time = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
            // Only the hour field (strArray[0]) is used, and dates are compared as yyyy-MM-dd
            // strings.
            string[] strArray = string.Format("{0:HH:mm:ss}", time).Split(new char[] { ':' });
            string str = time.ToString("yyyy-MM-dd");
            int num = int.Parse(strArray[0]);
            DateTime time2 = Utils.GetTime(Singleton<UserData>.me.player.ExpdShop.LastRefTime.ToString());
            string[] strArray2 = string.Format("{0:HH:mm:ss}", time2).Split(new char[] { ':' });
            string str2 = time2.ToString("yyyy-MM-dd");
            int num2 = int.Parse(strArray2[0]);
            return (((str.Equals(str2) && (num >= this.nTimeRefresh)) && (num2 < this.nTimeRefresh)) || !str.Equals(str2));
        }

        public void Init()
        {
            this.mItemList = new List<Item>();
        }

        /// <summary>
        /// Both shared lists are cleared first, so they hold only the rewards from this reply.
        /// </summary>
        public void OnTreasureHandle(List<MsgData> listData)
        {
            DataManager.getMailData().mItemList.Clear();
            DataManager.getCallRewardData().mCardList.Clear();
            for (int i = 0; i < listData.Count; i++)
            {
                ItemData item;
                int msgId = listData[i].MsgId;
                // The chest reply only updates expedition progress and adds no reward entry.
                if (msgId == Convert.ToInt32(MsgId.ACK_EXPD_GETCHEST))
                {
                    LoveRoll roll = MsgJson.JsonDeserializeObject<LoveRoll>(listData[i].Data);
                    Singleton<UserData>.me.player.Expd.Progress = roll.State;
                    continue;
                }
                if (msgId == Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Net.Data.Item item2 = MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    Item item3 = new Item();
                    item3.count = item2.Changed;
                    item3.ShowName = true;
                    item3.item = Singleton<Table<ItemData>>.me.GetById(item2.Id);
                    Utils.AddToArrayList<Item>(item3, DataManager.getMailData().mItemList, false);
                    continue;
                }
                // A coin reward uses a client-built ItemData rather than a table row, carries the
                // changed amount as text in Name, and has count 0.
                if (msgId == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    BaseNetData data1 = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    Item item4 = new Item();
                    item4.ShowName = true;
                    item4.count = 0;
                    item = new ItemData();
                    item.Id = 0x186a2;
                    item.Quality = 1;
                    item.Name = data1.Changed.ToString();
                    item.Icon = "JinBi01";
                    item4.item = item;
                    Utils.AddToArrayList<Item>(item4, DataManager.getMailData().mItemList, false);
                    continue;
                }
                if (msgId == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    NewEquip equip1 = MsgJson.JsonDeserializeObject<NewEquip>(listData[i].Data);
                    Equip equip = new Equip();
                    equip.equip = equip1.Equip;
                    equip.item = Singleton<Table<ItemData>>.me.GetById(equip1.Equip.EquipId);
                    equip.count = 1;
                    equip.ShowName = true;
                    Utils.AddToArrayList<Item>(equip, DataManager.getMailData().mItemList, false);
                    continue;
                }
                // A new card goes both to the display list, through AddCarditem flagged as a card,
                // and to the call reward card list.
                if (msgId == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    NewCard item5 = MsgJson.JsonDeserializeObject<NewCard>(listData[i].Data);
                    this.AddCarditem(item5, true);
                    DataManager.getCallRewardData().mCardList.Add(item5);
                    continue;
                }
                // Same shape as the coin entry, with the expedition score change as its name.
                if (msgId == Convert.ToInt32(MsgId.ACK_EXPD_SCORE))
                {
                    BaseNetData data3 = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    Item item6 = new Item();
                    item6.count = 0;
                    item6.item = new ItemData();
                    item6.item.Id = 0x186a3;
                    item6.item.Icon = "ZhanZhengJiFen01";
                    item6.item.Quality = 1;
                    item6.item.Name = data3.Changed.ToString();
                    item6.ShowName = true;
                    Utils.AddToArrayList<Item>(item6, DataManager.getMailData().mItemList, false);
                    continue;
                }
                // Marks the first entry already in the list whose item id matches as a card, and
                // records a card reward with that entry's count. If no entry matches, nothing is
                // recorded, so this message only has an effect after the reward it converts.
                if (msgId == Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    BaseNetData data4 = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    for (int j = 0; j < DataManager.getMailData().mItemList.Count; j++)
                    {
                        if (DataManager.getMailData().mItemList[j].item.Id == data4.Id)
                        {
                            DataManager.getMailData().mItemList[j].IsCard = true;
                            NewCard card2 = new NewCard();
                            card2.Card = new Net.Data.Card();
                            card2.Card.Id = data4.Id;
                            card2.Card.Changed = DataManager.getMailData().mItemList[j].count;
                            DataManager.getCallRewardData().mCardList.Add(card2);
                            break;
                        }
                    }
                }
            }
            // The full reply is passed on after the lists are built, tagged to return to the
            // expedition scene.
            DataManager.getWinData().OnFinishInstance(listData, EnumType.SceneTypeEnum.Battle_Result_To_Crusade);
        }

        /// <summary>
        /// Replaces the whole expedition state with the one in the reply and runs the stored
        /// callback. StartExpedMain(false) is then called even if the reply held no info message.
        /// </summary>
        private void OnResetAllHandle(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                int msgId = listData[i].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_EXPD_INFO))
                {
                    ExpdResetmsg data = MsgJson.JsonDeserializeObject<ExpdResetmsg>(listData[i].Data);
                    Singleton<UserData>.me.player.Expd = data.Expd;
                    if (this.ReSetSucceed != null)
                    {
                        this.ReSetSucceed();
                    }
                }
            }
            Singleton<ExpedBeforeBattle>.me.StartExpedMain(false);
        }

        /// <summary>
        /// Requests the shop from the server when it was never refreshed (LastRefTime 0) or when
        /// CalcTime reports a passed refresh point. Otherwise it redraws the shop panel from the
        /// cached ExpdShop.
        /// </summary>
        public void OpenCrusadeSHop()
        {
            bool flag = this.CalcTime();
            if (Singleton<UserData>.me.player.ExpdShop.LastRefTime == 0L)
            {
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("expd/openshop", onShopOpenHandler, false, new UrlParam[0]);
            }
            else if (flag)
            {
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("expd/openshop", onShopOpenHandler, false, new UrlParam[0]);
            }
            else
            {
                UIShopManager panel = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
                panel.mShowShop.UpdateUiFromShop();
            }
        }

        /// <summary>
        /// Reads only the first message, which must be the shop message or nothing happens. It
        /// stores the new shop, then clears and refills the panel's items.
        /// </summary>
        private void onShopOpenHandler(List<MsgData> listData)
        {
            if (listData[0].MsgId == Convert.ToInt32(MsgId.ACK_EXPD_SHOP))
            {
                ShopMsg msg = MsgJson.JsonDeserializeObject<ShopMsg>(listData[0].Data);
                Singleton<UserData>.me.player.ExpdShop = msg.Shop;
                UIShopManager panel = PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel);
                if (msg != null)
                {
                    panel.mShowShop.ClearItems();
                    panel.mShowShop.UpdateUiFromShop();
                }
            }
        }

        /// <summary>
        /// The callback is stored before the request so that the handler can find it; isHard is
        /// sent as hard=1 or hard=0.
        /// </summary>
        public void SendResetMsg(Action ac, bool isHard)
        {
            this.ReSetSucceed = ac;
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("expd/reset", this.OnResetAllHandle, false, new UrlParam[] { UrlParam.GenParams("hard", isHard ? 1 : 0) });
        }
    }
}
