/*
 * Holds client-side state for two reward events: a timed online reward and a first-charge gift.
 * For the online reward, GetRemainTime counts down from the table entry for the player's current
 * step, and getData turns that entry into display items. GetReward claims the reward, and
 * onRewardHandle restarts the timer and opens the mail reward panel. For the first charge,
 * GetGiftsInfo stores a callback and requests the gift list, which onInfosHandle converts into
 * items before invoking the callback. GetGifts claims the gift, and onFirstChargeHandle fills the
 * mail item list and card list before showing the reward panel. Both flows reuse mItemList, and
 * getData also assigns it to the mail data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Data;
using Net;
using UnityEngine;
using DataMgr;
using UI;

namespace Client.Data
{
    /// <summary>
    /// Pairs an EventFpData record with a flag, isGet.
    /// </summary>
    public class MEventFpData
    {
        public EventFpData mData;
        public bool isGet;
    }

    public class UiOnlineData
    {
        /// <summary>
        /// Duration of the current online step in seconds, taken as the table's Online value times
        /// 60 (Online 5 gives 300). Zero means not computed yet, and GetRemainTime then fills it
        /// in.
        /// </summary>
        public int TotalTime;
        public long m_onlineTime;
        /// <summary>
        /// Set by GetRemainTime once the countdown reaches zero and cleared by onRewardHandle.
        /// While it is true, GetRemainTime returns 0 without recomputing.
        /// </summary>
        public bool mIsCanGetReward;
    
        public GiftsFirstCharge[] mRewardList;
    
        /// <summary>
        /// Created only by Init, so Init must run before getData or onInfosHandle, whose Clear
        /// calls would otherwise hit a null list.
        /// </summary>
        List<Item> mItemList;
    
        Item _item;
        ItemData _iData;

        OnlineData _data;
        /// <summary>
        /// Stored by GetGiftsInfo and invoked at the end of onInfosHandle; HidePanelBack is stored
        /// by GetGifts and invoked first in onFirstChargeHandle.
        /// </summary>
        Action<List<Item>> mBackUpdate;
        Action HidePanelBack;

        public void Init()
        {
            mItemList = new List<Item>();
        }

        // 发道具
        public void GetReward()
        {
            // Asks the server to grant the online reward; onRewardHandle runs with the reply.
            SingletonMonoBehaviourNoCreate< HttpMgr>.me.SendMsg("event/onlinereward", onRewardHandle, false);
        }

        public void onRewardHandle(List<MsgData> allData)
        {
            // Step -1 ends the online rewards, and GetRemainTime returns 0 for it. Any other step
            // loads the next entry's duration and clears the flag, so the countdown restarts.
            if (UserData.me.player.Event.OnlineReward.Step != -1)
            {
                TotalTime = GetIdByData(UserData.me.player.Event.OnlineReward.Step).Online*60;
                mIsCanGetReward = false;
            }

            // Hides the online panel, then clears and rebuilds the mail reward panel before
            // showing it as the only panel, so it lists the current mail items.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.OnlineRewardPanel);

            UIMailReward mailReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            mailReward.ClearUI();
            mailReward.UpdateUIList();

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
            PanelManage.me.GetPanel<UI.UiMain>(PanelID.MainPanel).RefreshRedPoint();
        }

        public long GetRemainTime()
        {
            if (UserData.me.player.Event.OnlineReward.Step == -1)
            {
                return 0;
            }
            if (!mIsCanGetReward)
            {
                if (TotalTime == 0)
                {
                    TotalTime = GetIdByData(UserData.me.player.Event.OnlineReward.Step).Online*60;
                }
                // Remaining seconds are TotalTime minus the time already counted plus the time
                // elapsed since BeginTime. For example, with TotalTime 300, OnlineTime 120 and
                // BeginTime 100 seconds before serverTime, this gives 300 - (120 + 100) = 80.
                long last = TotalTime - (UserData.me.player.Event.OnlineReward.OnlineTime + ServerTime.me.serverTime - UserData.me.player.Event.OnlineReward.BeginTime);
                if (last <= 0)
                {
                    mIsCanGetReward = true;
                    return 0;
                }
                return last;
            }
            return 0;
        }
    
        /// <summary>
        /// Linear search of the online table by GiftSeq, returning the first match or null. Callers
        /// in this class read fields of the result without checking for null.
        /// </summary>
        public OnlineData GetIdByData(int id)
        {
            OnlineData [] _data = Table<OnlineData>.me.datas;
            for (int i = 0; i < _data.Length; i++)
            {
                if (_data[i].GiftSeq == id)
                {
                    return _data[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the display list for the current step in a fixed order: coin, diamond, then item
        /// slots 1 to 3. Any entry whose amount or id is 0 is skipped.
        /// </summary>
        public List<Item> getData()
        {
            _data = GetIdByData (UserData.me.player.Event.OnlineReward.Step);
            mItemList.Clear ();
            if (_data.Coin != 0) {
                _item = Utils.CreateClientItem (_data.Coin, 100002, StringManager.me.GetById (StringIndex.Name577), "JinBi01", 10000, true);
                Utils.AddToArrayList (_item,mItemList);
            }
            if (_data.Diamond != 0) {
                _item = Utils.CreateClientItem (_data.Diamond, 100001, StringManager.me.GetById (StringIndex.Name578), "ZuanShi01", 10001, true);
                Utils.AddToArrayList (_item,mItemList);
            }
            if (_data.ItemId1 != 0) {
                _item = new Item ();
                _item.ShowName = true;
                _item.count = _data.ItemNum1;
                _item.item = Table<ItemData>.me.GetById(_data.ItemId1);
                Utils.AddToArrayList (_item,mItemList);
            }
            if (_data.ItemId2 != 0) {
                _item = new Item ();
                _item.ShowName = true;
                _item.count = _data.ItemNum2;
                _item.item = Table<ItemData>.me.GetById(_data.ItemId2);
                Utils.AddToArrayList (_item,mItemList);
            }
            if (_data.ItemId3 != 0) {
                _item = new Item ();
                _item.ShowName = true;
                _item.count = _data.ItemNum3;
                _item.item = Table<ItemData>.me.GetById(_data.ItemId3);
                Utils.AddToArrayList (_item,mItemList);
            }
            // Hands over the same List object, not a copy, so a later Clear of mItemList also
            // empties the mail data's list.
            DataManager.getMailData().mItemList = mItemList;
            return mItemList;
        }
        #region First_Charge

        //领取第一次r充值奖励
        public void GetGiftsInfo(Action<List<Item>> backFun)
        {
            // Only one callback is kept, so a second call before the reply replaces the first.
            mBackUpdate = backFun;
            // The gift list is requested on every call, because the shared item list may have been
            // reused by other rewards since it was loaded; backFun is called from the reply.
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("event/fcgiftsinfo", onInfosHandle);
        }

        /// <summary>
        /// Uses only the first ACK_EVENT_FIRSTCHARGE_GIFTS message and stops scanning after it.
        /// Gift type 1 is an item, 2 diamonds, 3 a card and 4 coins; other types are skipped. If no
        /// such message arrives, the list is not cleared, and the sound and callback still run with
        /// the previous contents.
        /// </summary>
        public void onInfosHandle(List<MsgData> allData)
        {
            for (int i = 0; i < allData.Count; i++)
            {
                int _msgId = allData[i].MsgId;
                if (_msgId == System.Convert.ToInt32(MsgId.ACK_EVENT_FIRSTCHARGE_GIFTS))
                {
                    FirstCharge _data = MsgJson.JsonDeserializeObject<FirstCharge>(allData[i].Data);
                    mRewardList = _data.Gifts;
                    mItemList.Clear();
                    for (int j = 0; j < mRewardList.Length; j++)
                    {
                        if (mRewardList[j].Type == 1)
                        {
                            _item = new Item();
                            _item.ShowName = true;
                            _item.count = mRewardList[j].Count;
                            _item.item = Table<ItemData>.me.GetById(mRewardList[j].ItemId);
                            _item.IsCard = false;
                            Utils.AddToArrayList(_item, mItemList);
                        }
                        else if (mRewardList[j].Type == 2)
                        {
                            _item = Utils.CreateClientItem(mRewardList[j].Count, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                            Utils.AddToArrayList(_item, mItemList);
                        }
                        else if (mRewardList[j].Type == 3)  //card
                        {
                            _item = new Item();
                            // The table row is cloned before its Name is replaced with the card
                            // name, so the shared ItemData entry keeps its own name. A card always
                            // counts as 1.
                            _item.item = Table<ItemData>.me.GetById(mRewardList[j].ItemId).Clone();
                            //卡牌信息表 名称
                            _item.item.Name = Table<CardTableData>.me.GetById(mRewardList[j].ItemId).CardName;
                            _item.IsCard = true;
                            _item.count = 1;
                            _item.ShowName = true;
                            Utils.AddToArrayList(_item, mItemList);
                        }
                        else if (mRewardList[j].Type == 4)
                        {
                            _item = Utils.CreateClientItem(mRewardList[j].Count, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                            Utils.AddToArrayList(_item, mItemList);
                        }
                    }
                    break;
                }
            }
            AudioManager.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound);
            mBackUpdate(mItemList);
        }
    
    
        /// <summary>
        /// Asks the server to grant the first-charge gifts; onFirstChargeHandle runs with the
        /// reply.
        /// </summary>
        public void GetGifts(Action backFun)
        {
            HidePanelBack = backFun;
            SingletonMonoBehaviourNoCreate< HttpMgr>.me.SendMsg("event/getfcgifts", onFirstChargeHandle);
        }

        //领取第一次充值内容之后隐藏PANEL的操作
        public void onFirstChargeHandle(List<MsgData> listData)
        {
            // Runs the hide callback before processing the reply, so GetGifts must have set it.
            HidePanelBack();
            // Both lists are emptied so that the reward panel and card list show only what this
            // claim returned.
            DataManager.getMailData().mItemList.Clear();
            DataManager.getCallRewardData().mCardList.Clear();
            for (int i = 0; i < listData.Count; i++)
            {
                int _msgid = listData[i].MsgId;
                if (_msgid == System.Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Net.Data.Item _data = MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    Utils.AddToArrayList(new Item() { count = _data.Changed, ShowName = true, item = Table<ItemData>.me.GetById(_data.Id) }, DataManager.getMailData().mItemList);
                }
                else if (_msgid == System.Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    NewEquip _data = MsgJson.JsonDeserializeObject<NewEquip>(listData[i].Data);
                    Utils.AddToArrayList(new Equip() { equip = _data.Equip, item = Table<ItemData>.me.GetById(_data.Equip.EquipId), count = 1, ShowName = true }, DataManager.getMailData().mItemList);
                }
                else if (_msgid == System.Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    NewCard _data = MsgJson.JsonDeserializeObject<NewCard>(listData[i].Data);
                    // New cards are added to the crusade data and are also recorded for the call
                    // reward display.
                    DataManager.getCrusadeData().AddCarditem(_data, true);
                    DataManager.getCallRewardData().mCardList.Add(_data);
                }
                else if (_msgid == System.Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    BaseNetData _data = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    Item _item = Utils.CreateClientItem(_data.Changed, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                    Utils.AddToArrayList(_item, DataManager.getMailData().mItemList);
                }
                else if (_msgid == System.Convert.ToInt32(MsgId.ACK_COIN))
                {
                    BaseNetData _data = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    Item _item = Utils.CreateClientItem(_data.Changed, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                    Utils.AddToArrayList(_item, DataManager.getMailData().mItemList);
                }
                else if (_msgid == System.Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    // Marks the first mail item already added with this id as a card, and records
                    // a NewCard carrying that item's count. This works only if the matching
                    // ACK_ITEM message came earlier in the same reply.
                    BaseNetData _data = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    for (int j = 0; j < DataManager.getMailData().mItemList.Count; j++)
                    {
                        if (DataManager.getMailData().mItemList[j].item.Id == _data.Id)
                        {
                            DataManager.getMailData().mItemList[j].IsCard = true;
                            NewCard _ncard = new NewCard();
                            _ncard.Card = new Net.Data.Card();
                            _ncard.Card.Id = _data.Id;
                            _ncard.Card.Changed = DataManager.getMailData().mItemList[j].count;
                            DataManager.getCallRewardData().mCardList.Add(_ncard);
                            break;
                        }
                    }

                }
            }
            //刷新一下数据
            PanelManage.me.GetPanel<UI.UiMain>(PanelID.MainPanel).UpdateActivityBtnShow();
            // Refreshes the main panel's activity button first, then rebuilds and shows the mail
            // reward panel, as onRewardHandle does.
            UIMailReward mailReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            mailReward.ClearUI();
            mailReward.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
        }
    
        //首次充值显示
        public bool GetShowFirstCharge()
        {
            // True only when the player's Product list exists and is non-empty; null or empty
            // gives false.
            if (UserData.me.player.Product != null && UserData.me.player.Product.Count > 0)
            {
                //显示按钮
                return true;
            }

            return false;
        }
    #endregion
    }
}
