/*
 * Sends a redeem code to the server and turns the reply into the reward list shown in the mail
 * reward panel. GetTeamEncode posts the code to "item/cdkey" through HttpMgr and names
 * ItemCdkeyHandler as the callback. The handler refills the shared mail item list from the reply,
 * hides the exchange panel, and opens the mail reward panel filled from that list.
 */
using Net;
using UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Net.Data;

namespace Client.Data
{
    public class UITeamData
    {

        public UITeamData()
        {

        }

        public void Init()
        {
        }

        public void GetTeamEncode(string _code)
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("item/cdkey", ItemCdkeyHandler, false, UrlParam.GenParams("id", _code));
        }
               
        /// <summary>
        /// The mail data's mItemList is cleared first, so rewards left from an earlier mail or code
        /// are dropped. Entries are then added in the same order as listData. Messages whose id is
        /// not equip, item, diamond or coin add nothing.
        /// </summary>
        private void ItemCdkeyHandler(List<MsgData> listData)
        {
            DataMgr.DataManager.getMailData().mItemList.Clear();
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    // An equip is always shown with count 1, and its ItemData comes from the item
                    // table by the equip's EquipId.
                    NewEquip newEquip = MsgJson.JsonDeserializeObject<Net.Data.NewEquip>(listData[i].Data);
                    Utils.AddToArrayList(new Equip()
                    {
                        equip = newEquip.Equip,
                        item = Singleton<Table<ItemData>>.me.GetById(newEquip.Equip.EquipId),
                        count = 1,
                        ShowName = true
                    }, DataMgr.DataManager.getMailData().mItemList);
                }
                else if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Net.Data.Item item = MsgJson.JsonDeserializeObject<Net.Data.Item>(listData[i].Data);
                    // Count is the Changed amount from the reply, so a reply with Changed 5 shows
                    // five of that table item.
                    ItemData _data = Singleton<Table<ItemData>>.me.GetById(item.Id);
                    Utils.AddToArrayList(new Client.Data.Item()
                    {
                        ShowName = true,
                        item = _data,
                        count = item.Changed
                    }, DataMgr.DataManager.getMailData().mItemList);
                }
                else if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    Net.Data.BaseNetData Diamond = MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(listData[i].Data);
                    // Diamonds and coins have no table row, so an ItemData is built here with a
                    // fixed id, quality 1 and a fixed icon. Its Name holds the changed amount as
                    // text, and count stays 0. For example, a Changed of 300 shows the name "300".
                    Client.Data.Item _data = new Client.Data.Item();
                    _data.ShowName = true;
                    _data.count = 0;
                    ItemData item = new ItemData();
                    item.Id = 100001;
                    item.Quality = 1;
                    item.Name = Diamond.Changed.ToString();
                    item.Icon = "ZuanShi01";
                    _data.item = item;
                    Utils.AddToArrayList(_data, DataMgr.DataManager.getMailData().mItemList);
                }
                else if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    Net.Data.BaseNetData Coin = MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(listData[i].Data);
                    Client.Data.Item _data = new Client.Data.Item();
                    _data.ShowName = true;
                    _data.count = 0;
                    ItemData item = new ItemData();
                    item.Id = 100002;
                    item.Quality = 1;
                    item.Name = Coin.Changed.ToString();
                    item.Icon = "JinBi01";
                    _data.item = item;
                    Utils.AddToArrayList(_data, DataMgr.DataManager.getMailData().mItemList);
                }
            }
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.TeamExchangePanel, null, true);
            // The reward panel is cleared and refilled after the loop has finished building
            // mItemList and before it is switched on. Calling UpdateUIList earlier would show the
            // old or a partial list.
            UI.UIMailReward pl = UI.PanelManage.me.GetPanel<UI.UIMailReward>(PanelID.MailRewardPanel);
            pl.ClearUI();
            pl.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel, null, true);
        }
    }
}
