/*
 * Drives the roulette draw: it requests roulette info, item lists and draws through HttpMgr and
 * feeds the replies to the UIDial panel and to player data. onOpenDialPanel serves both the info
 * request and the item request, storing the draw logs and first index and refreshing the matching
 * part of the panel. OnReadMailBackHandle handles a draw: it updates the roulette index and
 * today's draw count, starts the panel's roll, and rebuilds the reward base data item list from
 * the reward messages. Remaining daily draws are normalMaxTime minus DailyTimes.LuckDraw, and that
 * number also drives the main-screen red point.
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

    public class UiDialData
    {
        public string[] logs;
        public int firstIndex;
        /// <summary>
        /// Number of draws allowed per day; GetDailyTime subtracts the draws already used from it.
        /// </summary>
        public int normalMaxTime = 1;

        /// <summary>
        /// Example: normalMaxTime 1 and LuckDraw 0 give 1 remaining, and after one draw LuckDraw 1
        /// gives 0. The result is negative if LuckDraw exceeds the maximum.
        /// </summary>
        public int GetDailyTime()
        {
            return (this.normalMaxTime - Singleton<UserData>.me.player.DailyTimes.LuckDraw);
        }

        public void Init()
        {
        }

        /// <summary>
        /// Shared handler for SendPanelOpen and SendRoulItemInfo; each message type refreshes only
        /// its own part of the panel.
        /// </summary>
        private void onOpenDialPanel(List<MsgData> jsonList)
        {
            for (int i = 0; i < jsonList.Count; i++)
            {
                int msgId = jsonList[i].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_EVENT_LUCKDRAWINFO))
                {
                    DialInfo info = MsgJson.JsonDeserializeObject<DialInfo>(jsonList[i].Data);
                    this.logs = info.Info;
                    this.firstIndex = info.First;
                    PanelManage.me.GetPanel<UIDial>(PanelID.DialMain).UpdateLogs();
                    continue;
                }
                if (msgId == Convert.ToInt32(MsgId.ACK_EVENT_LUCKDRAWITEM))
                {
                    RoulItemInfoNet net = MsgJson.JsonDeserializeObject<RoulItemInfoNet>(jsonList[i].Data);
                    PanelManage.me.GetPanel<UIDial>(PanelID.DialMain).UpdateIconInfo(net.Info);
                }
            }
        }

        /// <summary>
        /// Handles a draw reply. Only mItemList is cleared here, while equip rewards also append to
        /// mItemCountList.
        /// </summary>
        private void OnReadMailBackHandle(List<MsgData> listData)
        {
            DataManager.getRewardBaseData().mItemList.Clear();
            for (int i = 0; i < listData.Count; i++)
            {
                int msgId = listData[i].MsgId;
                // Stores the server's roulette index and updated draw count, then refreshes the
                // count display before starting the roll.
                if (msgId == Convert.ToInt32(MsgId.ACK_EVENT_LUCKDRAW))
                {
                    RouletteId id = MsgJson.JsonDeserializeObject<RouletteId>(listData[i].Data);
                    Singleton<UserData>.me.player.Event.Roulette.Index = id.Index;
                    Singleton<UserData>.me.player.DailyTimes.LuckDraw = id.Times;
                    PanelManage.me.GetPanel<UIDial>(PanelID.DialMain).UpdateDailyTime();
                    PanelManage.me.GetPanel<UIDial>(PanelID.DialMain).BeginRoll();
                    continue;
                }
                // Stores the same log data as onOpenDialPanel but does not redraw the logs.
                if (msgId == Convert.ToInt32(MsgId.ACK_EVENT_LUCKDRAWINFO))
                {
                    DialInfo info2 = MsgJson.JsonDeserializeObject<DialInfo>(listData[i].Data);
                    this.logs = info2.Info;
                    this.firstIndex = info2.First;
                    continue;
                }
                if (msgId == Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Net.Data.Item item = MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    Item item2 = new Item();
                    item2.ShowName = true;
                    item2.count = item.Changed;
                    item2.item = Singleton<Table<ItemData>>.me.GetById(item.Id);
                    Utils.AddToArrayList<Item>(item2, DataManager.getRewardBaseData().mItemList, false);
                    continue;
                }
                if (msgId == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    NewEquip equip = MsgJson.JsonDeserializeObject<NewEquip>(listData[i].Data);
                    Equip equip2 = new Equip();
                    equip2.equip = equip.Equip;
                    equip2.item = Singleton<Table<ItemData>>.me.GetById(equip.Equip.EquipId);
                    equip2.count = 1;
                    equip2.ShowName = true;
                    // Equip rewards go into both mItemList and mItemCountList.
                    Utils.AddToArrayList<Item>(equip2, DataManager.getRewardBaseData().mItemList, true);
                    Utils.AddToArrayList<Item>(equip2, DataManager.getRewardBaseData().mItemCountList, true);
                    continue;
                }
                if (msgId == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    BaseNetData data3 = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    // Diamond entries are added only for a positive change, while coin entries
                    // below are added whatever the amount.
                    if (data3.Changed > 0)
                    {
                        Item item3 = Utils.CreateClientItem(data3.Changed, 0x186a1, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 0x2711, true);
                        Utils.AddToArrayList<Item>(item3, DataManager.getRewardBaseData().mItemList, false);
                    }
                    continue;
                }
                if (msgId == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    Item item4 = Utils.CreateClientItem(MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data).Changed, 0x186a2, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 0x2710, true);
                    Utils.AddToArrayList<Item>(item4, DataManager.getRewardBaseData().mItemList, false);
                    continue;
                }
                // A new card is recorded in three places: the mail data list through the
                // expedition data's AddCarditem, the call reward card list, and this reward list
                // as a one-count card entry.
                if (msgId == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    NewCard card = MsgJson.JsonDeserializeObject<NewCard>(listData[i].Data);
                    DataManager.getCrusadeData().AddCarditem(card, true);
                    DataManager.getCallRewardData().mCardList.Add(card);
                    Item item5 = new Item();
                    item5.ShowName = true;
                    item5.count = 1;
                    item5.item = Singleton<Table<ItemData>>.me.GetById(card.Card.Id);
                    item5.IsCard = true;
                    Utils.AddToArrayList<Item>(item5, DataManager.getRewardBaseData().mItemList, false);
                    continue;
                }
                // Scans from the end, so the most recently added entry with that id is the one
                // converted. It is renamed from the item table, and its count becomes the recorded
                // card change; if nothing matches, no card is recorded.
                if (msgId == Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    BaseNetData data4 = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    for (int j = DataManager.getRewardBaseData().mItemList.Count - 1; j >= 0; j--)
                    {
                        if (DataManager.getRewardBaseData().mItemList[j].item.Id == data4.Id)
                        {
                            DataManager.getRewardBaseData().mItemList[j].IsCard = true;
                            DataManager.getRewardBaseData().mItemList[j].item.Name = Singleton<Table<ItemData>>.me.GetById(data4.Id).Name;
                            NewCard card2 = new NewCard();
                            card2.Card = new Net.Data.Card();
                            card2.Card.Id = data4.Id;
                            card2.Card.Changed = DataManager.getRewardBaseData().mItemList[j].count;
                            DataManager.getCallRewardData().mCardList.Add(card2);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// v is sent as gptype, and the reply goes to OnReadMailBackHandle.
        /// </summary>
        public void SendClickRoll(int v)
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("event/roulette", this.OnReadMailBackHandle, false, new UrlParam[] { UrlParam.GenParams("gptype", v) });
        }

        public void SendPanelOpen()
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("event/rouletteinfo", this.onOpenDialPanel, false, new UrlParam[0]);
        }

        public void SendRoulItemInfo()
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("event/rouletteitem", this.onOpenDialPanel, false, new UrlParam[0]);
        }

        /// <summary>
        /// True while at least one draw remains today.
        /// </summary>
        public bool CheckRedPointForMain()
        {
            return GetDailyTime() > 0;
        }
    }
}
