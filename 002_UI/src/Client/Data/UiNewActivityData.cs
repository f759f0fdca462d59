/*
 * Holds the client-side state for activity screens and their red-point markers, built from two
 * sources: EventData table rows entered by UpdateData, and server-configured ConfEvent values
 * fetched by SendNetMsg and entered through CallInfoBack and UpdateNetActive. Both sources feed
 * activityIds, which is keyed by the int value of the activity type. CheckOpenData filters that
 * dictionary to the open entries in acIds, sorts them, and has AddPanels map each one to a PanelID
 * in activityPanels; the open-screen, first-tab and red-point methods all read that map. Init must
 * run before any of this, because it creates the dictionaries and lists the other methods use.
 * Opening some screens first fetches server data and resumes in a callback, and MsgBack turns a
 * server reply into reward items, shows the reward panel, then runs the one-shot action set by
 * SetCallBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UI;
using Net;
using Net.Data;
using DataMgr;

namespace Client.Data
{
    /// <summary>
    /// All fields are public and changed in place. items, systemUnlockData, nowSysData and acIds
    /// are reused lists that are cleared and refilled, so a caller holding one of them sees it
    /// change on the next refresh.
    /// </summary>
    public class UiNewActivityData
    {
        /// <summary>
        /// The limit items for the day stored in noshowDay, rebuilt by UpdateItemsData.
        /// </summary>
        public List<LimitItemData> items = new List<LimitItemData>();
        /// <summary>
        /// Day whose items are loaded. It starts at 0, so a first call with day 0 loads nothing.
        /// </summary>
        public int noshowDay;
        public LimitItemData buyData;
        /// <summary>
        /// One-based day since account creation, last recorded by CheckXianShiData or IsCanBuy. 0
        /// means no day has been recorded yet.
        /// </summary>
        public int xianShiDay;
        /// <summary>
        /// Filled once by getTuiSongData and then kept for later calls.
        /// </summary>
        public List<SystemUnlockData> systemUnlockData = new List<SystemUnlockData>();
        /// <summary>
        /// Position value copied from FPPos on every UpdateZhanLiData call.
        /// </summary>
        public int mPos;
        public List<EventFp> zhanLiData;
        /// <summary>
        /// Maps each open activity type to the panel that shows it. AddPanels rebuilds it, and
        /// getNetActivityData appends to it between rebuilds.
        /// </summary>
        public Dictionary<ActivityType, PanelID> activityPanels;
        /// <summary>
        /// Every known activity, open or not, keyed by (int)ActivityType. Table rows and server
        /// configs share this key space, and a server config replaces a table entry.
        /// </summary>
        public Dictionary<int, MEventData> activityIds;
        /// <summary>
        /// Open activities in Utils.CompareByActivity order, as of the last CheckOpenData.
        /// getFirstId picks the default tab from this order.
        /// </summary>
        public List<MEventData> acIds;
        /// <summary>
        /// PanelID of the last activity screen opened. OpenSingleActivityPanel1 hides it before
        /// opening another tab screen; 0 means none has been opened yet.
        /// </summary>
        public PanelID nowShow;
        /// <summary>
        /// (int)ActivityType of the last opened activity, compared by IsNowShow.
        /// </summary>
        public int showid;
        public Dictionary<int, int> LimitVIPCount;
        /// <summary>
        /// The cf fields are set by CallInfoBack and stay null until a reply carries them.
        /// getNetActivityData skips null ones, and most CF red-point checks return false for them.
        /// </summary>
        public ConfEvent cfXiMei;
        public ConfEvent cfRecharge;
        public ConfEvent cfCoinUse;
        public ConfEvent cfDiamondUse;
        public ConfEvent cfInfo;
        public ConfEvent cfDiamondCall;
        public ConfEvent cfDailyRecharge;
        public ConfEvent cfDail;
        /// <summary>
        /// Replaced on each CallInfoBack reply that contains the config message.
        /// </summary>
        public Dictionary<int, DropRate> dropRateConf;
        /// <summary>
        /// logs and firstIndex are refreshed from DialInfo replies in MsgBack.
        /// </summary>
        public string[] logs;
        public int firstIndex;
        /// <summary>
        /// One-shot action: MsgBack invokes it once after showing rewards, then clears it.
        /// </summary>
        public Action CallBackDo;
        /// <summary>
        /// Reward value from the last FineSister reply handled by MsgBack.
        /// </summary>
        public int getValue;
        /// <summary>
        /// Result list returned by getNowTuiSongData. It is reused, so each call overwrites what
        /// the previous call returned.
        /// </summary>
        public List<SystemUnlockData> nowSysData = new List<SystemUnlockData>();

        /// <summary>
        /// Reloads only when the day changes, so repeated calls for the same day keep the existing
        /// list. The LimitData row for the day has six slots, Item1 to Item6, and each one is
        /// passed to addItems after the list is cleared.
        /// </summary>
        public void UpdateItemsData(int day)
        {
            if (noshowDay != day)
            {
                noshowDay = day;
                items.Clear();
                LimitData data = Singleton<Table<LimitData>>.me.GetById(day);
                addItems(day, data.Item1);
                addItems(day, data.Item2);
                addItems(day, data.Item3);
                addItems(day, data.Item4);
                addItems(day, data.Item5);
                addItems(day, data.Item6);
            }
        }

        /// <summary>
        /// Each slot is an int array: [0] is an item id, or -1 for an empty slot; [1] is the count;
        /// [2] and [3] are each multiplied by the count; [4] is maxTimes. For example, {5, 2, 100,
        /// 80, 3} gives count 2, shouldSell 200, nowSell 160 and maxTimes 3.
        /// </summary>
        void addItems(int day, int[] data)
        {
            if (data[0] != -1)
            {
                LimitItemData item = new LimitItemData();
                Item ip = new Item();
                ip.item = Singleton<Table<ItemData>>.me.GetById(data[0]);
                ip.count = data[1];
                ip.ShowName = true;
                item.item = ip;
                item.Id = day;
                item.nowSell = data[3] * data[1];
                item.shouldSell = data[2] * data[1];
                item.maxTimes = data[4];
                items.Add(item);
            }
        }

        //根据ActivityType 获取活动的结束时间
        public long GetActiviyEndTime(ActivityType type)
        {
            // Indexes by the int value of the type, so a type never entered by UpdateData or
            // getNetActivityData makes the dictionary indexer throw KeyNotFoundException.
            return activityIds[(int)type].endTime;
        }

        /// <summary>
        /// True only when the type had a panel entry at the last AddPanels or getNetActivityData.
        /// It does not recheck the activity's time window.
        /// </summary>
        public bool CheckActivityAlive(ActivityType type)
        {
            if (activityPanels.ContainsKey(type))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Calling this again discards every loaded activity, panel mapping and VIP count.
        /// </summary>
        public void Init()
        {
            zhanLiData = new List<EventFp>();
            activityIds = new Dictionary<int, MEventData>();
            LimitVIPCount = new Dictionary<int, int>();
            activityPanels = new Dictionary<ActivityType, PanelID>();
            acIds = new List<MEventData>();
        }

        /// <summary>
        /// The reply is handled by CallInfoBack.
        /// </summary>
        public void SendNetMsg()
        {
            HttpMgr.me.SendMsg("event/cfgeventinfo", CallInfoBack, false);
        }

        /// <summary>
        /// Only messages with MsgId 219 are parsed. If several arrive, the last one wins; if none
        /// arrives, the stored configs stay as they were.
        /// </summary>
        public void CallInfoBack(List<Net.MsgData> data)
        {
            for (var i = 0; i < data.Count; i++)
            {
                if (data[i].MsgId == 219)
                {
                    var info = Net.MsgJson.JsonDeserializeObject<Net.Data.CFEventInfo>(data[i].Data);
                    cfRecharge = info.EChag;
                    cfCoinUse = info.ECoin;
                    cfDiamondUse = info.EDiam;
                    cfXiMei = info.ESister;
                    cfInfo = info.EWelfare;
                    cfDiamondCall = info.EDiamondRoll;
                    cfDailyRecharge = info.EDailyRecharge;
                    cfDail = info.ERoulette;
                    dropRateConf = info.EDropRate;
                }
            }


            // Runs even when no config message arrived, so previously stored configs are
            // re-entered into activityIds. The main panel is then refreshed from the new state.
            UpdateNetActive();
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).XiMeiBtnState();
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).UpdateDropRate();
        }

        /// <summary>
        /// Does a full table load when either map is empty; otherwise it only re-filters the
        /// activities already known.
        /// </summary>
        public void UpdateList()
        {
            if (activityIds.Count == 0 || activityPanels.Count == 0)
            {
                UpdateData();
            }
            else
            {
                CheckOpenData();
            }
        }

        /// <summary>
        /// A Type already present in activityIds keeps its entry, so repeat calls only add
        /// missing types.
        /// </summary>
        public void UpdateData()
        {
            // Row Id 17 is skipped. Rows are new MEventData objects whose end time is computed by
            // SetEndTime before they are stored.
            var list = Singleton<Table<EventData>>.me.GetAllData();
            for (int i = 0; i < list.Count; i++)
            {
                MEventData mdata = new MEventData();
                var data = list[i] as EventData;
                if (data.Id != 17 && !activityIds.ContainsKey(data.Type)) //月卡独立
                {
                    mdata.mData = data;
                    mdata.SetEndTime();
                    Debuger.LogWarning("Activity EndTime Id:" + mdata.mData.Id + "----------" + mdata.endTime + "////////" + mdata.mData.Type);
                    activityIds.Add(data.Type, mdata);
                }
            }
            // Re-filters every entry, including server-configured ones, so acIds and
            // activityPanels end up sorted and holding only open activities.
            CheckOpenData();
        }

        /// <summary>
        /// Each of the eight configured activities replaces any entry of the same type in
        /// activityIds, including one loaded from the table.
        /// </summary>
        public void UpdateNetActive()
        {
            getNetActivityData(ActivityType.Dial, cfDail);
            getNetActivityData(ActivityType.CfDiamondUse, cfDiamondUse);
            getNetActivityData(ActivityType.CfCoinUse, cfCoinUse);
            getNetActivityData(ActivityType.CfRecharge, cfRecharge);
            getNetActivityData(ActivityType.CfXiMei, cfXiMei);
            getNetActivityData(ActivityType.CfGwelfareInfo, cfInfo);
            getNetActivityData(ActivityType.CfDiamondCall, cfDiamondCall);
            getNetActivityData(ActivityType.CfDailyPay, cfDailyRecharge);
        }

        /// <summary>
        /// Unlike UpdateData, this overwrites an existing entry for the type. A null config leaves
        /// any earlier entry untouched.
        /// </summary>
        void getNetActivityData(ActivityType type, ConfEvent confevent)
        {
            Debuger.Log(type + "////" + confevent);
            if (confevent == null)
            {
                return;
            }
            MEventData mdata = new MEventData();
            mdata.SetData(type, confevent);
            if (activityIds.ContainsKey((int)type))
                activityIds[(int)type] = mdata;
            else
                activityIds.Add(mdata.mData.Type, mdata);
            // Only appends when the activity is open and not yet mapped. It neither removes closed
            // ones nor re-sorts acIds; the next CheckOpenData does both.
            if (mdata.CheckActivityOpen())
            {
                if (!activityPanels.ContainsKey(type))
                {
                    acIds.Add(mdata);
                    activityPanels.Add(type, getPanelId(type));
                }
            }
        }
        //检测data时间
        void CheckOpenData()
        {
            acIds.Clear();
            foreach (MEventData data in activityIds.Values)
            {
                if (data.CheckActivityOpen())
                {
                    acIds.Add(data);
                }
            }
            acIds.Sort(Utils.CompareByActivity);
            AddPanels(acIds);
        }

        /// <summary>
        /// Builds the cache only while it is empty. It keeps rows with a nonzero PushLevel whose
        /// NeedLevel was at least the team level at that moment, so later level changes do not
        /// re-read the table.
        /// </summary>
        void getTuiSongData()
        {
            if (systemUnlockData.Count == 0)
            {
                SystemUnlockData[] data = Singleton<Table<SystemUnlockData>>.me.datas;
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i].PushLevel != 0 && data[i].NeedLevel >= UserData.me.player.TeamLevel)
                    {
                        systemUnlockData.Add(data[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Filters the cache by the player's current TeamLevel: PushLevel &lt;= level &lt;
        /// NeedLevel. For example, PushLevel 10 and NeedLevel 15 are included at team level 12 and
        /// dropped at 15. The returned list is nowSysData, which the next call refills.
        /// </summary>
        public List<SystemUnlockData> getNowTuiSongData(int level)
        {
            getTuiSongData();
            nowSysData.Clear();
            for (int i = 0; i < systemUnlockData.Count; i++)
            {
                if (systemUnlockData[i].PushLevel <= UserData.me.player.TeamLevel && systemUnlockData[i].NeedLevel > UserData.me.player.TeamLevel)
                {
                    nowSysData.Add(systemUnlockData[i]);
                }
            }
            return nowSysData;
        }
        //追加panelId
        public void AddPanels(List<MEventData> activityIds)
        {
            activityPanels.Clear();
            for (int i = 0; i < activityIds.Count; i++)
            {
                activityPanels.Add((ActivityType)activityIds[i].mData.Type, getPanelId((ActivityType)activityIds[i].mData.Type));
            }
        }

        /// <summary>
        /// Whole days are counted from (serverTime - CreateTime) / 3600 / 24, treated as seconds.
        /// For example, 30 hours gives 1, stored as day 2. Days 0 to 6 return true as days 1 to 7.
        /// When the day has moved on from a recorded nonzero day, LimitItemCount is cleared.
        /// </summary>
        public bool CheckXianShiData()
        {
            var diffSecond = ServerTime.me.serverTime - UserData.me.player.User.CreateTime;
            var diffDay = (int)(diffSecond / 3600 / 24);
            if (diffDay >= 7)
            {
                return false;
            }
            else
            {
                diffDay++;
                if (diffDay != xianShiDay && xianShiDay != 0)
                {
                    UserData.me.player.Event.LimitItemCount = null;
                }
                xianShiDay = diffDay;
                return true;
            }
        }
        /// <summary>
        /// Uses the same day count as CheckXianShiData, but also writes xianShiDay. When the
        /// recorded day differs, including when it is still 0, it records the new day and returns
        /// false, so only a later call on that same day returns true.
        /// </summary>
        public bool IsCanBuy()
        {
            var diffSecond = ServerTime.me.serverTime - UserData.me.player.User.CreateTime;
            var diffDay = (int)(diffSecond / 3600 / 24);
            if (diffDay >= 7)
            {
                return false;
            }
            diffDay++;
            if (diffDay != xianShiDay)
            {
                xianShiDay = diffDay;
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// OnlineRewards, OpenDressCarnival and any type not listed fall through to PanelID.Null.
        /// Several types share one panel, for example DailyPay and CfDailyPay.
        /// </summary>
        public PanelID getPanelId(ActivityType id)
        {
            switch (id)
            {
                case ActivityType.DailyCheck:
                    return PanelID.SignPanel;
                case ActivityType.GrowthPlan:
                    return PanelID.GrowthPanel;
                case ActivityType.SevenBags:
                    return PanelID.Login7Day;
                case ActivityType.FirstGiftBag:
                    return PanelID.FirstRerchargePanel;
                case ActivityType.PayBack:
                    return PanelID.PayBack;
                case ActivityType.DiamondRewards:
                    return PanelID.DiamondCallReward;
                case ActivityType.CoinRewards:
                    return PanelID.CoinCallReward;
                case ActivityType.DailyPay:
                    return PanelID.DailyPayPanel;
                case ActivityType.DiamondCallRewards:
                    return PanelID.DiamondReward;
                case ActivityType.DiscountGift:
                    return PanelID.XianShiPanel;
                case ActivityType.MonthCard:
                    return PanelID.MonthCardPanel;
                case ActivityType.OnlineRewards:
                    break;
                case ActivityType.OpenDressCarnival:
                    break;
                case ActivityType.ForcsRewards:
                    return PanelID.ZhanLiBiPin;
                case ActivityType.XianShiZeKou:
                    return PanelID.LimitVipPanel;
                case ActivityType.RechargeTotal:
                    return PanelID.DiamondRechargeTotal;
                // The configured diamond-use, diamond-summon and daily-pay events have no screens of their own: they
                // show on the screens of the same rewards (PanelIDs CfDiamondRewardPanel, CfDiamondCall and
                // CfDailyPayPanel name no class).
                case ActivityType.CfDiamondUse:
                    return PanelID.DiamondCallReward;
                case ActivityType.CfCoinUse:
                    return PanelID.CfCoinRewardPanel;
                case ActivityType.CfRecharge:
                    return PanelID.CfRechargePanel;
                case ActivityType.CfXiMei:
                    return PanelID.XiMeiFuLi;
                case ActivityType.CfGwelfareInfo:
                    return PanelID.CfGwelfare;
                case ActivityType.CfDiamondCall:
                    return PanelID.DiamondReward;
                case ActivityType.CfDailyPay:
                    return PanelID.DailyPayPanel;
            }
            return PanelID.Null;
        }
        /// <summary>
        /// 打开指定活动界面
        /// </summary>
        /// <param name="id"></param>
        public void OpenSingleActivityPanel(ActivityType id)
        {
            if (id == ActivityType.ForcsRewards)
            {
                HttpMgr.me.SendMsg("event/fptop", CallBack, false);
                return;
            }
            else if (id == ActivityType.XianShiZeKou)
            {
                HttpMgr.me.SendMsg("event/limititemvipcounts", CallBack1, false);
                return;
            }
            else if (id == ActivityType.CfXiMei)
            {
                HttpMgr.me.SendMsg("event/cfgfinesisterinfo", CallBack2, false);
                return;
            }
            OpenSingleActivityPanel1(id);
        }

        /// <summary>
        /// The reply contents are not read here; this only opens the ForcsRewards screen.
        /// </summary>
        void CallBack(List<Net.MsgData> data)
        {
            OpenSingleActivityPanel1(ActivityType.ForcsRewards);
        }

        /// <summary>
        /// LimitVIPCount is replaced only when the reply carries the matching message; otherwise
        /// the previous counts are kept.
        /// </summary>
        void CallBack1(List<Net.MsgData> data)
        {
            for (var i = 0; i < data.Count; i++)
            {
                if (data[i].MsgId == Convert.ToInt32(MsgId.ACK_EVENT_LIMITVIPCOUNTS))
                {
                    LimitVIPCount = Net.MsgJson.JsonDeserializeObject<Net.Data.LimitVipCounts>(data[i].Data).Counts;
                }
            }
            OpenSingleActivityPanel1(ActivityType.XianShiZeKou);
        }

        /// <summary>
        /// Writes logs and firstIndex through DataManager.getNewActivityData() rather than through
        /// this instance's own fields, then opens the CfXiMei screen.
        /// </summary>
        void CallBack2(List<Net.MsgData> listData)
        {
            for (var i = 0; i < listData.Count; i++)
            {
                var id = listData[i].MsgId;
                if (id == Convert.ToInt32(MsgId.ACK_EVENT_FINESISTERINFO))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<Net.Data.DialInfo>(listData[i].Data);
                    DataMgr.DataManager.getNewActivityData().logs = data.Info;
                    DataMgr.DataManager.getNewActivityData().firstIndex = data.First;
                }
            }
            OpenSingleActivityPanel1(ActivityType.CfXiMei);
        }

        /// <summary>
        /// 打开指定活动界面
        /// </summary>
        /// <param name="id"></param>
        public void OpenSingleActivityPanel1(ActivityType id)
        {
            // With empty maps a full load runs. For id 0 the list is re-filtered so that
            // getFirstId sees current open states.
            if (activityIds.Count == 0 || activityPanels.Count == 0)
            {
                UpdateData();
            }
            else if (id == 0)
            {
                CheckOpenData();
            }
            id = id == 0 ? getFirstId() : id;
            Debug.Log(id);
            // Tab activities hide the previously shown screen. Main-panel activities open on top
            // of it.
            if (nowShow != 0 && !IsMainPanelActivity(id))
            {
                Game.Ins.RestPanel();
                PanelManage.me.getPanelById(nowShow).SetVisible(false);
            }
            // A type with no panel entry stops here. By then the previous screen may already be
            // hidden.
            if (activityPanels.ContainsKey(id))
            {
                nowShow = getPanelId(id);
                showid = (int)id;
                if (!IsMainPanelActivity(id))
                {
                    if (!PanelManage.me.IsVisiblePanelById(PanelID.ActionPanel))
                    {
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ActionPanel);
                    }
                    PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateTabState();
                }
                // Every activity except FirstGiftBag and CfXiMei also hides the main panel and
                // main scene.
                if (IsHideMainScene(id))
                {
                    if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel))
                    {
                        PanelManage.me.getPanelById(PanelID.MainPanel).SetVisible(false);
                    }
                    Game.Ins.SetMainSceneShow(false);
                }
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, activityPanels[id]);
            }
            Debuger.Log(nowShow);

        }


        /// <summary>
        /// False only for FirstGiftBag and CfXiMei.
        /// </summary>
        bool IsHideMainScene(ActivityType typeId)
        {
            if (typeId == ActivityType.FirstGiftBag || typeId == ActivityType.CfXiMei)
            {
                return false;

            }
            return true;
        }



        /// <summary>
        /// These six types are kept out of the ActionPanel tab flow. getFirstId and
        /// CheckRedPointForMainActivity skip them, and opening them does not hide the current
        /// screen.
        /// </summary>
        public bool IsMainPanelActivity(ActivityType activityId)
        {
            if (activityId == ActivityType.FirstGiftBag ||
                activityId == ActivityType.ForcsRewards ||
                activityId == ActivityType.OpenDressCarnival ||
                activityId == ActivityType.OnlineRewards ||
                activityId == ActivityType.Dial ||
                activityId == ActivityType.CfXiMei)
                return true;
            else
                return false;
        }

        public bool IsNowShow(int id)
        {
            return id == showid;
        }

        /// <summary>
        /// Returns the first open activity in sorted acIds that is not a main-panel activity, or
        /// ActivityType.Null if there is none.
        /// </summary>
        ActivityType getFirstId()
        {
            ActivityType type = ActivityType.Null;
            for (int i = 0; i < acIds.Count; i++)
            {
                if (!IsMainPanelActivity((ActivityType)acIds[i].mData.Type))
                {
                    type = (ActivityType)acIds[i].mData.Type;
                    break;
                }
            }
            return type;
        }

        /// <summary>
        /// mPos is updated even when FPList is null. A null list keeps the previous zhanLiData, and
        /// otherwise the list is copied into a new one.
        /// </summary>
        public void UpdateZhanLiData(EventFpListData data)
        {
            mPos = data.FPPos;
            if (data.FPList == null)
            {
                return;
            }
            zhanLiData = new List<EventFp>(data.FPList);
        }

        /// <summary>
        /// Replaces any pending action. Only the latest action runs on the next MsgBack.
        /// </summary>
        public void SetCallBack(Action act)
        {
            CallBackDo = null;
            CallBackDo = act;
        }

        /// <summary>
        /// Both reward lists are cleared first, so the panel shows only what this reply granted.
        /// </summary>
        public void MsgBack(List<Net.MsgData> listData)
        {
            //            得到客户端所有的数据进行统一打开展示
            DataManager.getMailData().mItemList.Clear();
            DataManager.getCallRewardData().mCardList.Clear();
            // Messages are handled in reply order. ACK_CARD_TRANSFORM looks for an item added
            // earlier in the same reply, so it only has an effect after the matching item message.
            for (var i = 0; i < listData.Count; i++)
            {
                var id = listData[i].MsgId;
                if (id == Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    Item item = new Item();
                    item.count = data.Changed;
                    item.ShowName = true;
                    item.item = Singleton<Table<ItemData>>.me.GetById(data.Id);
                    Utils.AddToArrayList(item, DataManager.getMailData().mItemList);
                }
                else if (id == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<NewEquip>(listData[i].Data);
                    Equip equip = new Equip();
                    equip.equip = data.Equip;
                    equip.item = Singleton<Table<ItemData>>.me.GetById(data.Equip.EquipId);
                    equip.count = 1;
                    equip.ShowName = true;
                    Utils.AddToArrayList(equip, DataManager.getMailData().mItemList);
                }
                else if (id == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<NewCard>(listData[i].Data);
                    DataManager.getCrusadeData().AddCarditem(data, true);
                    DataManager.getCallRewardData().mCardList.Add(data);
                }
                else if (id == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    // Coin changes are always listed, even zero or negative, while diamonds are
                    // listed only when Changed is positive.
                    var data = Net.MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    var item = Utils.CreateClientItem(data.Changed,
                                                      100002,
                                                      Singleton<StringManager>.me.GetById(StringIndex.Name577),
                                                      "JinBi01",
                                                      10000,
                                                      true);
                    Utils.AddToArrayList(item, DataManager.getMailData().mItemList);
                }
                else if (id == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    if (data.Changed > 0)
                    {
                        var item = Utils.CreateClientItem(data.Changed,
                                                          100001,
                                                          Singleton<StringManager>.me.GetById(StringIndex.Name578),
                                                          "ZuanShi01",
                                                          10001,
                                                          true);
                        Utils.AddToArrayList(item, DataManager.getMailData().mItemList);
                    }
                }
                else if (id == Convert.ToInt32(MsgId.ACK_EVENT_FINESISTERINFO))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<Net.Data.DialInfo>(listData[i].Data);
                    logs = data.Info;
                    firstIndex = data.First;
                }
                else if (id == Convert.ToInt32(MsgId.ACK_EVENT_FINESISTER))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<Net.Data.FineSister>(listData[i].Data);
                    getValue = data.Reward;
                    UserData.me.player.Event.CnfFineSister = data.Times;
                }
                else if (id == Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    var data = Net.MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    // Marks the first listed item with the same id as a card and records a NewCard
                    // carrying that item's count. If no item matches, nothing happens.
                    for (int j = 0; j < DataManager.getMailData().mItemList.Count; j++)
                    {
                        if (DataManager.getMailData().mItemList[j].item.Id == data.Id)
                        {
                            DataManager.getMailData().mItemList[j].IsCard = true;
                            NewCard cardData = new NewCard();
                            cardData.Card = new Net.Data.Card();
                            cardData.Card.Id = data.Id;
                            cardData.Card.Changed = DataManager.getMailData().mItemList[j].count;
                            DataManager.getCallRewardData().mCardList.Add(cardData);
                            break;
                        }
                    }
                }

            }

            // Only after every message is parsed does the reward panel rebuild its list and get
            // switched in.
            AudioManager.me.Play("Audios/ui/U_0011");
            var panel = PanelManage.me.GetPanel<UI.UIMailReward>(PanelID.MailRewardPanel);
            panel.ClearUI();
            panel.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
            // The action runs after the panel switch and is then cleared, so it must be set again
            // for the next reply.
            if (CallBackDo != null)
            {
                CallBackDo();
                CallBackDo = null;
            }
        }




        /// <summary>
        /// XianShiZeKou, Dial, OnlineRewards, OpenDressCarnival and any unlisted type reach the
        /// final false.
        /// </summary>
        public bool CheckRedPoint(ActivityType id)
        {
            switch (id)
            {
                case ActivityType.DailyCheck:
                    return CheckRedPointForSign();
                case ActivityType.GrowthPlan:
                    return CheckRedPointForGrowth();
                case ActivityType.SevenBags:
                    return CheckRedPointForSeven();
                case ActivityType.FirstGiftBag:
                    return CheckRedPointForFirstPay();
                case ActivityType.PayBack:
                    return false;//返利没有可领取奖励
                case ActivityType.DiamondRewards:
                    return CheckRedPointForUseDiamond();
                case ActivityType.CoinRewards:
                    return CheckRedPointForUseCoin();
                case ActivityType.DailyPay:
                    return CheckRedPointDailyPay();
                case ActivityType.DiamondCallRewards:
                    return CheckRedPointForDiamondRoll();
                case ActivityType.DiscountGift:
                    return false;//限时折扣没有可领取奖励
                case ActivityType.MonthCard:
                    return CheckRedPointMonthCard();
                case ActivityType.OnlineRewards:
                    break;
                case ActivityType.OpenDressCarnival:
                    break;
                case ActivityType.ForcsRewards:
                    return CheckRedPointFPBiPin();
                case ActivityType.RechargeTotal:
                    return CheckRedPointForRechargeDiam();
                case ActivityType.CfRecharge:
                    return CheckRedPointForCFRecharge();
                case ActivityType.CfDiamondUse:
                    return CheckRedPointForCFUseDiamond();
                case ActivityType.CfCoinUse:
                    return CheckRedPointForCFUseCoin();
                case ActivityType.CfXiMei:
                    return CheckRedPointCfXiMei();
                case ActivityType.CfDiamondCall:
                    return CheckRedPointForCFDiamondCall();
                case ActivityType.CfDailyPay:
                    return CheckRedPointCFDailyPay();

            }
            return false;
        }

        /// <summary>
        /// The counterpart of CheckRedPointForFirstPay. It requires at least one product and the
        /// first charge being done.
        /// </summary>
        public bool IsGetFirstPayReward()
        {
            if (UserData.me.player.Product.Count > 0 && UserData.me.player.OneTime.FirstChargeDone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// OpenTime is rounded down to a multiple of 86400, and then 9 days (777600 s) are added.
        /// For example, OpenTime 90000 rounds to 86400, so this turns true from 864000 on.
        /// </summary>
        public bool IsWorldBossOpenForAll()
        {
            if (ServerTime.me.serverTime >= (UserData.me.player.OpenTime - UserData.me.player.OpenTime % 86400 + 9 * 24 * 3600))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also requires the time to be within a window that starts 30 minutes (1800 s) before
        /// WorldBossOpenTime and ends just before WorldBossCloseTime.
        /// </summary>
        public bool IsWorldBossOpen()
        {
            if (IsWorldBossOpenForAll() == true && ServerTime.me.serverTime >= (UserData.me.player.Ext.WorldBossOpenTime - 30 * 60) && ServerTime.me.serverTime < UserData.me.player.Ext.WorldBossCloseTime)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans the currently mapped panels, skips main-panel activities, and stops at the first
        /// one with a red point.
        /// </summary>
        public bool CheckRedPointForMainActivity()
        {
            bool ret = false;
            foreach (var data in activityPanels)
            {
                if (!IsMainPanelActivity(data.Key))
                {
                    if (CheckRedPoint(data.Key))
                    {
                        ret = true;
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// This is separate from CheckRedPoint, whose switch has no Dial case.
        /// </summary>
        public bool CheckRedPointForDial()
        {
                if(DataManager.getDialData().GetDailyTime() > 0)
                        return true;
                else
                  return false;
        }

        /// <summary>
        /// True when bit 0 of MonthCheckIn is clear.
        /// </summary>
        public bool CheckRedPointForSign()
        {
            if ((UserData.me.player.Event.MonthCheckIn & 1) == 0)
            {
                return true;
            }
            return false;
        }

        public bool CheckRedPointForGrowth()
        {
            bool temp = false;
            int level = (int)UserData.me.player.Event.GrowthFund;
            int mainLevel = UserData.me.player.TeamLevel;
            // Bit 0 of GrowthFund must be set. The marker then needs a reward i unlocked (one per
            // 10 team levels) whose bit i + 1 is clear, as UiGrowth reads them.
            bool ret = Utils.getGuideCommonValue(0, level);
            if (ret == true)
            {
                if (mainLevel >= 10)
                {
                    // One reward is checked per full 10 levels. For example, team level 35 gives
                    // num 3, so bits 1 to 3 are checked. Any clear bit sets the result; the loop
                    // goes on, but the outcome is the same.
                    int num = (int)(mainLevel / 10);
                    for (int i = 0; i < num; i++)
                    {
                        if (Utils.getGuideCommonValue(i + 1, level) == false)
                        {
                            temp = true;
                        }
                    }
                }
            }
            else
            {
                temp = false;
            }
            return temp;
        }

        /// <summary>
        /// Checks days 1 to 7. If any day's bit is clear, the result is true only below team level
        /// 5; if all seven are set, it returns true.
        /// </summary>
        public bool CheckMainBtnShow()
        {
            for (int i = 1; i <= 7; i++)
            {
                if (getDaysForSeven(i) == 0)
                {
                    return UserData.me.player.TeamLevel < 5 ? true : false;
                }
            }
            return true;
        }

        /// <summary>
        /// Day i counts only once LoginDays has reached i. For example, LoginDays 3 with SevenLogin
        /// 6 (bits 1 and 2 set) finds day 3 clear and returns true.
        /// </summary>
        public bool CheckRedPointForSeven()
        {
            if (UserData.me.player.TeamLevel < 5)
            {
                return false;
            }
            for (int i = 0; i < 7; i++)
            {
                if (getDaysForSeven(i + 1) == 0 && UserData.me.player.Other.LoginDays >= i + 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the masked bit value, not 0 or 1: day 3 gives 8 when set. Callers only test it
        /// against 0, and bit 0 is never queried.
        /// </summary>
        public int getDaysForSeven(int days)
        {
            int temp = 1 << days;
            return temp & UserData.me.player.Event.SevenLogin;
        }

        /// <summary>
        /// True while products are listed and the first charge is not yet done.
        /// </summary>
        public bool CheckRedPointForFirstPay()
        {
            if (UserData.me.player.Product.Count > 0 && !UserData.me.player.OneTime.FirstChargeDone)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A reward is claimable when its NeedDiamond is reached and Utils.getBitValue reports its
        /// Id as unset in the UseDiam bit mask. The first such row ends the scan.
        /// </summary>
        public bool CheckRedPointForUseDiamond()
        {
            bool temp = false;
            List<UseDiamondRewardData> useDiamondReward = Singleton<Table<UseDiamondRewardData>>.me.GetAllDataList();
            for (int i = 0; i < useDiamondReward.Count; i++)
            {
                if (useDiamondReward[i].NeedDiamond <= UserData.me.player.Event.UseDiam.Count &&
                    Utils.getBitValue(useDiamondReward[i].Id, (int)UserData.me.player.Event.UseDiam.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Same pattern as CheckRedPointForUseDiamond, using the RechargeRewardData table against
        /// the AllCharge counter and bit mask.
        /// </summary>
        public bool CheckRedPointForRechargeDiam()
        {
            bool temp = false;
            List<RechargeRewardData> rechargeDiam = Singleton<Table<RechargeRewardData>>.me.GetAllDataList();
            for (int i = 0; i < rechargeDiam.Count; i++)
            {
                if (rechargeDiam[i].NeedDiamond <= UserData.me.player.Event.AllCharge.Count &&
                    Utils.getBitValue(rechargeDiam[i].Id, (int)UserData.me.player.Event.AllCharge.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Same pattern again, using UseCoinRewardData.NeedCoin against the UseCoin counter and bit
        /// mask.
        /// </summary>
        public bool CheckRedPointForUseCoin()
        {
            bool temp = false;
            List<UseCoinRewardData> useCoinReward = Singleton<Table<UseCoinRewardData>>.me.GetAllDataList();
            for (int i = 0; i < useCoinReward.Count; i++)
            {
                if (useCoinReward[i].NeedCoin <= UserData.me.player.Event.UseCoin.Count &&
                    Utils.getBitValue(useCoinReward[i].Id, (int)UserData.me.player.Event.UseCoin.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }
        /// <summary>
        /// 神秘豪礼红点判断
        /// </summary>
        /// <returns></returns>
        public bool CheckRedPointDailyPay()
        {
            if (UserData.me.player.Event.DailyReward.Count >= Singleton<Table<DailyPayRewardData>>.me.GetById(1).Value)
            {
                if ((UserData.me.player.Event.DailyReward.Bit & 1) == 0)
                {
                    return true;
                }
            }
            if (UserData.me.player.Event.DailyReward.Num >= Singleton<Table<DailyPayRewardData>>.me.GetById(2).Value)
            {
                if ((UserData.me.player.Event.DailyReward.Bit & 2) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 神秘豪礼红点判断
        /// </summary>
        /// <returns></returns>
        public bool CheckRedPointCFDailyPay()
        {
            if (UserData.me.player.Event.CnfDailyRecharge.Count >= DataMgr.DataManager.getNewActivityData().cfDailyRecharge.Reward[1].Count)
            {
                if ((UserData.me.player.Event.CnfDailyRecharge.Bit & 1) == 0)
                {
                    return true;
                }
            }
            if (UserData.me.player.Event.CnfDailyRecharge.Num >= DataMgr.DataManager.getNewActivityData().cfDailyRecharge.Reward[2].Count)
            {
                if ((UserData.me.player.Event.CnfDailyRecharge.Bit & 2) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same threshold-and-bit pattern, comparing each DiamondRollRewardData Count to the
        /// DiamRoll counter.
        /// </summary>
        public bool CheckRedPointForDiamondRoll()
        {
            bool temp = false;
            List<DiamondRollRewardData> diamRollReward = Singleton<Table<DiamondRollRewardData>>.me.GetAllDataList();
            for (int i = 0; i < diamRollReward.Count; i++)
            {
                if (diamRollReward[i].Count <= UserData.me.player.Event.DiamRoll.Count &&
                    Utils.getBitValue(diamRollReward[i].Id, (int)UserData.me.player.Event.DiamRoll.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Only Type 2 rows are kept. After sorting with Utils.CompareByZhanLi, only the first row
        /// is tested: its StartPoint must be reached by HistoryFp and its Id absent from FPRewards.
        /// </summary>
        public bool CheckRedPointFPBiPin()
        {
            List<EventFpData> allData = Singleton<Table<EventFpData>>.me.GetAllDataList();
            List<EventFpData> usefulData = new List<EventFpData>();
            for (int i = 0; i < allData.Count; i++)
            {
                if (allData[i].Type == 2)
                {
                    usefulData.Add(allData[i]);
                }
            }
            usefulData.Sort(Utils.CompareByZhanLi);

            if (usefulData[0].StartPoint <= UserData.me.player.HistoryFp)
            {
                if (!(UserData.me.player.Event.FPRewards.ContainsKey(usefulData[0].Id)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Normal and high cards are tested separately. Each window includes its start time and
        /// excludes its end time, and the red point shows when a card is active but not yet claimed
        /// today.
        /// </summary>
        public bool CheckRedPointMonthCard()
        {
            if (UserData.me.player.Privilege.MonthCard == null)
            {
                return false;
            }
            if (ServerTime.me.serverTime < UserData.me.player.Privilege.MonthCard.NormalEndTime && ServerTime.me.serverTime >= UserData.me.player.Privilege.MonthCard.NormalStartTime)
            {
                if (UserData.me.player.Privilege.MonthCard.IsNormalGot == false)
                {
                    return true;
                }
            }
            if (ServerTime.me.serverTime < UserData.me.player.Privilege.MonthCard.HighEndTime && ServerTime.me.serverTime >= UserData.me.player.Privilege.MonthCard.HighStartTime)
            {
                if (UserData.me.player.Privilege.MonthCard.IsHighGot == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the VIP-based allowance from times() exceeds the CnfFineSister count already
        /// used.
        /// </summary>
        public bool CheckRedPointCfXiMei()
        {
            if (cfXiMei != null)
            {
                if ((times() - UserData.me.player.Event.CnfFineSister) > 0)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
        /// <summary>
        /// VIP 10 or higher gives 8, VIP 7 to 9 gives 7, VIP 5 to 6 gives 6, and lower gives 5. For
        /// example, VIP 8 with 6 used leaves 1, so CheckRedPointCfXiMei is true.
        /// </summary>
        int times()
        {
            if (UserData.me.player.Vip >= 10)
            {
                return 8;
            }
            else if (UserData.me.player.Vip >= 7)
            {
                return 7;
            }
            else if (UserData.me.player.Vip >= 5)
            {
                return 6;
            }
            else
                return 5;
        }

        /// <summary>
        /// With no config or no player counter, the result is false. Otherwise each configured
        /// reward is claimable when its Count is reached and its Id bit is unset in CnfUseCoin.Bit.
        /// </summary>
        public bool CheckRedPointForCFUseCoin()
        {
            bool temp = false;
            if (cfCoinUse == null)
            {
                return temp;
            }
            if (UserData.me.player.Event.CnfUseCoin == null)
            {
                return temp;
            }
            foreach (var reward in cfCoinUse.Reward)
            {
                if (reward.Value.Count <= UserData.me.player.Event.CnfUseCoin.Count &&
                    Utils.getBitValue(reward.Value.Id, (int)UserData.me.player.Event.CnfUseCoin.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Same pattern as CheckRedPointForCFUseCoin, using cfDiamondCall rewards against the
        /// CnfDiamondRoll counter and bit mask.
        /// </summary>
        public bool CheckRedPointForCFDiamondCall()
        {
            bool temp = false;
            if (cfDiamondCall == null)
            {
                return temp;
            }
            if (UserData.me.player.Event.CnfDiamondRoll == null)
            {
                return temp;
            }
            foreach (var reward in cfDiamondCall.Reward)
            {
                if (reward.Value.Count <= UserData.me.player.Event.CnfDiamondRoll.Count &&
                    Utils.getBitValue(reward.Value.Id, (int)UserData.me.player.Event.CnfDiamondRoll.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Same pattern, using cfDiamondUse rewards against the CnfUseDiamond counter and bit mask.
        /// </summary>
        public bool CheckRedPointForCFUseDiamond()
        {
            bool temp = false;
            if (cfDiamondUse == null)
            {
                return temp;
            }
            if (UserData.me.player.Event.CnfUseDiamond == null)
            {
                return temp;
            }
            foreach (var reward in cfDiamondUse.Reward)
            {
                if (reward.Value.Count <= UserData.me.player.Event.CnfUseDiamond.Count &&
                    Utils.getBitValue(reward.Value.Id, (int)UserData.me.player.Event.CnfUseDiamond.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Same pattern, using cfRecharge rewards against the CnfRecharge counter and bit mask.
        /// </summary>
        public bool CheckRedPointForCFRecharge()
        {
            bool temp = false;
            if (cfRecharge == null)
            {
                return temp;
            }
            if (UserData.me.player.Event.CnfRecharge == null)
            {
                return temp;
            }
            foreach (var reward in cfRecharge.Reward)
            {
                if (reward.Value.Count <= UserData.me.player.Event.CnfRecharge.Count &&
                    Utils.getBitValue(reward.Value.Id, (int)UserData.me.player.Event.CnfRecharge.Bit) == false)
                {
                    temp = true;
                    break;
                }
            }
            return temp;
        }
    }

}
