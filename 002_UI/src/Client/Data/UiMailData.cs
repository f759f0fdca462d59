/*
 * Keeps the client copy of the player's mail and turns server replies about mail into reward lists
 * for display. Each Send method posts a request, and its handler replaces or updates
 * UserData.me.player.Mail, rebuilds the sorted mMails list and refreshes the email panel. The
 * mail/go and mail/read requests first pass through the bag overflow check. Their replies are
 * collected into mItemList, and into mItemCountList for items and equipment, and the reward panel
 * opens when mItemList is non-empty. Init must run before any handler, since the handlers clear
 * these lists directly.
 */
using System;
using System.Collections.Generic;
using Net;
using UnityEngine;
using Net.Data;
using UI;

namespace Client.Data
{
	public class UiMailData
    {
        /// <summary>
        /// Reward entries collected from the latest mail/go or mail/read reply. The reward panel
        /// opens only when this list is non-empty.
        /// </summary>
        public List<Item> mItemList;
        /// <summary>
        /// Item and equipment entries, added with the true flag. In a mail/go reply, this list is
        /// searched when a card transform arrives.
        /// </summary>
        public List<Item> mItemCountList;
        /// <summary>
        /// The player's mails as a sorted list, each stamped with its dictionary key as Id.
        /// </summary>
        public List<Net.Data.MailData> mMails;
        /// <summary>
        /// Mail id held between SendReadMailMsg and the deferred request, because the overflow
        /// callback takes no arguments.
        /// </summary>
        private int m_curMailId = 0;
        public UiMailData()
        {
        }
        public void Init()
        {
            mItemCountList = new List<Item>();
            mItemList = new List<Item>();
            mMails = new List<Net.Data.MailData>();

        }

        //-------- get
        public void SendGetMailMsg()
        {
            // No parameters are sent; OnMailBackHandle receives the reply.
            HttpMgr.me.SendMsg("mail/get", OnMailBackHandle);
        }

        /// <summary>
        /// Cleared by OnMailCheckRedBackHandle.
        /// </summary>
        private bool isHaveSendMsg = false;

        /// <summary>
        /// Only ACK_MAILS messages are used; other message ids in the reply are ignored.
        /// </summary>
        private void OnMailBackHandle(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; ++i)
            {
                MsgData data = listData[i];
                int msgId = data.MsgId;
                if (msgId == System.Convert.ToInt32(MsgId.ACK_MAILS))
                {
                    Net.Data.Mail mail = Net.MsgJson.JsonDeserializeObject<Net.Data.Mail>(data.Data);
                    // The stored Mail object is replaced whole, so any local IsRead changes give
                    // way to the server's state.
                    UserData.me.player.Mail = mail;

                    mMails.Clear();

                    foreach (KeyValuePair<int, Net.Data.MailData> pair in UserData.me.player.Mail.Mails)
                    {
                        // Id and IsHaveAdd are written onto the mail objects themselves, so
                        // CheckRedPoint reads the same values that mMails holds.
                        pair.Value.Id = pair.Key;
                        pair.Value.IsHaveAdd = GetAttachment(pair.Value);
                        mMails.Add(pair.Value);
                    }
                    mMails.Sort(Utils.CompareByMails);
                }
            }
            // The panel is refreshed even when the reply held no ACK_MAILS message, and then shows
            // whatever mMails already held.
            UIEmail mailPanel = PanelManage.me.GetPanel<UIEmail>(PanelID.EmailPanel);
            (mailPanel as UIEmail).ResetScrollViewPos();
            mailPanel.ClearUI();
            mailPanel.UpdateUiList();
        }

        //-------- go
        public bool GetAttachment(Net.Data.MailData mailData)
        {
            // A read mail never counts as having attachments; otherwise any item or value entry
            // does. For example, IsRead 0 with one item gives true, IsRead 1 with items gives
            // false, and IsRead 0 with null or empty lists gives false.
            if (mailData.IsRead == 1)
                return(false);

            else if (null != mailData.Items && 0 < mailData.Items.Count)
                return true;

            else if (null != mailData.Values && 0 < mailData.Values.Count)
                return true;

            return false;
        }

        public void SendGoMailMsg()
        {
            // When OpenBagOverflow returns false the request is sent at once; otherwise sending is
            // left to the callback handed to it.
            if (!PanelManage.me.OpenBagOverflow(new System.Action(OnBagOverFlowHandle)))
            {
                OnBagOverFlowHandle();
            }
        }

        private void OnBagOverFlowHandle()
        {
            // The sound plays when the request is sent, not when the reply arrives.
            AudioManager.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound, false, false);
            HttpMgr.me.SendMsg("mail/go", OnGOMailBackHandle);
        }

        /// <summary>
        /// Each message id decides how its payload becomes a reward entry; unrecognised ids are
        /// skipped.
        /// </summary>
        private void OnGOMailBackHandle(List<MsgData> listData)
        {
            // Both reward lists start empty for each reply.
            mItemList.Clear();
            mItemCountList.Clear();

            for (int i = 0; i < listData.Count; ++i)
            {
                MsgData data = listData[i];
                int msgId = data.MsgId;
                if (msgId == System.Convert.ToInt32(MsgId.ACK_READ_MAILS))
                {
                    // Marking the stored mails as read here makes the rebuild below compute
                    // IsHaveAdd as false for them.
                    Net.Data.MailGo mailGo = Net.MsgJson.JsonDeserializeObject<Net.Data.MailGo>(data.Data);
                    for (int id = 0; id < mailGo.Ids.Length; ++id)
                    {
                        // Ids not in the stored mail are skipped; the next fetch brings them in.
                        Net.Data.MailData readMail;
                        if (UserData.me.player.Mail.Mails.TryGetValue(mailGo.Ids[id], out readMail))
                            readMail.IsRead = 1;
                    }
                    continue;
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    Item item = new Item();

                    // count is the Changed amount carried by the reply.
                    Net.Data.Item changedItem = Net.MsgJson.JsonDeserializeObject<Net.Data.Item>(data.Data);
                    item.ShowName = true;
                    item.count = changedItem.Changed;
                    item.item = Table<ItemData>.me.GetById(changedItem.Id);

                    // The entry is added to both lists, with the false flag for mItemList and the
                    // true flag for mItemCountList.
                    Utils.AddToArrayList(item, mItemList, false);
                    Utils.AddToArrayList(item, mItemCountList, true);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    Equip equip = new Equip();

                    // Equipment entries look up the item row by the equip's EquipId and always
                    // count 1.
                    Net.Data.NewEquip newEquip = Net.MsgJson.JsonDeserializeObject<Net.Data.NewEquip>(data.Data);
                    equip.equip = newEquip.Equip;
                    equip.item = Table<ItemData>.me.GetById(newEquip.Equip.EquipId);
                    equip.count = 1;
                    equip.ShowName = true;
                    Utils.AddToArrayList(equip, mItemList, true);
                    Utils.AddToArrayList(equip, mItemCountList, true);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_ARENA_SCORE))
                {
                    // Currency-type rewards are built by Utils.CreateClientItem from the Changed
                    // amount plus fixed ids, icon names and string entries, and go to mItemList
                    // only.
                    Net.Data.ArenaScore equip = Net.MsgJson.JsonDeserializeObject<Net.Data.ArenaScore>(data.Data);
                    Item item = Utils.CreateClientItem(equip.Changed, 100000, StringManager.me.GetById(StringIndex.Name586), "JingJiChangJiFen01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    Net.Data.BaseNetData equip = Net.MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(data.Data);
                    Item item = Utils.CreateClientItem(equip.Changed, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_COIN))
                {
                    Net.Data.BaseNetData equip = Net.MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(data.Data);
                    Item item = Utils.CreateClientItem(equip.Changed, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_VIGOUR))
                {
                    Net.Data.VigourChange equip = Net.MsgJson.JsonDeserializeObject<Net.Data.VigourChange>(data.Data);
                    Item item = Utils.CreateClientItem(equip.Changed, 100010, StringManager.me.GetById(StringIndex.Name582), "TiLi01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_LABOUR_COIN))
                {
                    Net.Data.Coin equip = Net.MsgJson.JsonDeserializeObject<Net.Data.Coin>(data.Data);
                    Item item = Utils.CreateClientItem(equip.Changed, 100004, StringManager.me.GetById(StringIndex.Name587), "GongHuiBi01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_TEAM_LEVEL))
                {
                    Net.Data.CardLevelAndExp equip = Net.MsgJson.JsonDeserializeObject<Net.Data.CardLevelAndExp>(data.Data);
                    Item item = Utils.CreateClientItem(equip.Changed, 100005, StringManager.me.GetById(StringIndex.Name581), "100001", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    Net.Data.NewCard card = Net.MsgJson.JsonDeserializeObject<Net.Data.NewCard>(data.Data);
                    // New cards are recorded through the crusade data's AddCarditem and appended
                    // to the call-reward card list.
                    DataMgr.DataManager.getCrusadeData().AddCarditem(card,true);
                    DataMgr.DataManager.getCallRewardData().mCardList.Add(card);
                }
                else if (msgId == System.Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    Net.Data.BaseNetData itemTrans = Net.MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(data.Data);
                    // Searches from the end, so the latest entry with the transformed id is marked
                    // as a card and renamed, and a NewCard carrying that entry's count is added to
                    // the call-reward list. This relies on the matching ACK_ITEM coming earlier in
                    // the same reply; if no entry matches, nothing happens.
                    for (int itemCount = mItemCountList.Count - 1; itemCount >= 0; --itemCount)
                    {
                        if (mItemCountList[itemCount].item.Id == itemTrans.Id)
                        {
                            mItemCountList[itemCount].IsCard = true;
                            mItemCountList[itemCount].item.Name = Table<ItemData>.me.GetById(itemTrans.Id).Name;
                            
                            Net.Data.NewCard card = new Net.Data.NewCard();
                            card.Card = new Net.Data.Card();
                            card.Card.Id = itemTrans.Id;
                            card.Card.Changed = mItemCountList[itemCount].count;
                            DataMgr.DataManager.getCallRewardData().mCardList.Add(card);
                            break;
                        }
                    }
                }


            }

            // Rebuilt from the player's Mail after the read marks above, so mails marked read lose
            // IsHaveAdd before the panel refreshes.
            mMails.Clear();
            foreach (KeyValuePair<int, Net.Data.MailData> pair in UserData.me.player.Mail.Mails)
            {
                pair.Value.Id = pair.Key;
                pair.Value.IsHaveAdd = GetAttachment(pair.Value);
                mMails.Add(pair.Value);
            }
            mMails.Sort(Utils.CompareByMails);

            UIEmail uiemail = PanelManage.me.GetPanel<UIEmail>(PanelID.EmailPanel);
            uiemail.ResetScrollViewPos();
            uiemail.ClearUI();
            uiemail.UpdateUiList();

            // With no collected rewards, the email panel refresh is the only visible result.
            if (0 == mItemList.Count)
                return;

            UIMailReward panel = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            panel.ClearUI();
            panel.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
        }

        //-------- del
        public void SendDelMailMsg()
        {
            // OnDelMailBackHandle ignores the reply content and refetches the whole mail list.
            HttpMgr.me.SendMsg("mail/del", OnDelMailBackHandle);
        }

        private void OnDelMailBackHandle(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; ++i)
            {
                MsgData data = listData[i];
                int msgId = data.MsgId;
                if (msgId == System.Convert.ToInt32(MsgId.ACK_DEL_MAILS))
                {
                }
            }
            // Refetches so that mMails and the panel follow the server's state after the deletion.
            SendGetMailMsg();
        }
        
        //-------- read
        public void SendReadMailMsg(int mailId)
        {
            // Stored for OnBagOverFlowSingleHandle, which may run later from the overflow
            // callback. A second call before then replaces the id.
            m_curMailId = mailId;

            if (!PanelManage.me.OpenBagOverflow(new System.Action(OnBagOverFlowSingleHandle)))
                 OnBagOverFlowSingleHandle();
        }

        private void OnBagOverFlowSingleHandle()
        {
            // Sends the stored id as the id parameter, and OnReadMailBackHandle receives the
            // reply.
            HttpMgr.me.SendMsg("mail/read", OnReadMailBackHandle, false, Net.UrlParam.GenParams("id", m_curMailId));
        }

        private void OnReadMailBackHandle(List<MsgData> listData)
        {
            // Here the sound plays on the reply rather than when the request is sent.
            AudioManager.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound, false, false);
            mItemList.Clear();

            for (int i = 0; i < listData.Count; ++i)
            {
                MsgData data = listData[i];
                int msgId = data.MsgId;

                // The read acknowledgement carries nothing to collect. The mail's read state is
                // not set locally here; it comes from the refetch below.
                if (msgId == Convert.ToInt32(MsgId.ACK_READ_MAIL))
                    continue;

                else if (msgId == Convert.ToInt32(MsgId.ACK_ITEM))
                {

                    Net.Data.Item newItem = Net.MsgJson.JsonDeserializeObject<Net.Data.Item>(data.Data);

                    Item item = new Item();
                    item.ShowName = true;
                    item.count = newItem.Changed;
                    item.item = Table<ItemData>.me.GetById(newItem.Id);
                    Utils.AddToArrayList(item, mItemList, false);

                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    Net.Data.NewEquip newEquip = Net.MsgJson.JsonDeserializeObject<Net.Data.NewEquip>(data.Data);
                    Equip equip = new Equip();
                    equip.equip = newEquip.Equip;
                    equip.item = Table<ItemData>.me.GetById(newEquip.Equip.EquipId);
                    equip.count = 1;
                    equip.ShowName = true;
                    Utils.AddToArrayList(equip, mItemList, true);
                    Utils.AddToArrayList(equip, mItemCountList, true);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_ARENA_SCORE))
                {
                    Net.Data.ArenaScore arenaScore = Net.MsgJson.JsonDeserializeObject<Net.Data.ArenaScore>(data.Data);
                    Item item = Utils.CreateClientItem(arenaScore.Changed, 100000, StringManager.me.GetById(StringIndex.Name586), "JingJiChangJiFen01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    Net.Data.BaseNetData arenaScore = Net.MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(data.Data);
                    Item item = Utils.CreateClientItem(arenaScore.Changed, 100001, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_COIN))
                {
                    Net.Data.BaseNetData arenaScore = Net.MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(data.Data);
                    Item item = Utils.CreateClientItem(arenaScore.Changed, 100002, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_VIGOUR))
                {
                    Net.Data.VigourChange arenaScore = Net.MsgJson.JsonDeserializeObject<Net.Data.VigourChange>(data.Data);
                    Item item = Utils.CreateClientItem(arenaScore.Changed, 100010, StringManager.me.GetById(StringIndex.Name582), "TiLi01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_LABOUR_COIN))
                {
                    Net.Data.Coin arenaScore = Net.MsgJson.JsonDeserializeObject<Net.Data.Coin>(data.Data);
                    Item item = Utils.CreateClientItem(arenaScore.Changed, 100004, StringManager.me.GetById(StringIndex.Name587), "GongHuiBi01", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    Net.Data.NewCard card = Net.MsgJson.JsonDeserializeObject<Net.Data.NewCard>(data.Data);
                    DataMgr.DataManager.getCrusadeData().AddCarditem(card,true);
                    DataMgr.DataManager.getCallRewardData().mCardList.Add(card);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_TEAM_LEVEL))
                {
                    Net.Data.CardLevelAndExp arenaScore = Net.MsgJson.JsonDeserializeObject<Net.Data.CardLevelAndExp>(data.Data);
                    Item item = Utils.CreateClientItem(arenaScore.Changed, 100005, StringManager.me.GetById(StringIndex.Name581), "100001", 10000);
                    Utils.AddToArrayList(item, mItemList, false);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    Net.Data.BaseNetData itemTrans = Net.MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(data.Data);
                    // Same transform handling as the mail/go reply, except that the search runs
                    // over mItemList.
                    for (int itemCount = mItemList.Count - 1; itemCount >= 0; --itemCount)
                    {
                        if (mItemList[itemCount].item.Id == itemTrans.Id)
                        {
                            mItemList[itemCount].IsCard = true;
                            mItemList[itemCount].item.Name = Table<ItemData>.me.GetById(itemTrans.Id).Name;
                            
                            Net.Data.NewCard card = new Net.Data.NewCard();
                            card.Card = new Net.Data.Card();
                            card.Card.Id = itemTrans.Id;
                            card.Card.Changed = mItemList[itemCount].count;
                            DataMgr.DataManager.getCallRewardData().mCardList.Add(card);
                            break;
                        }
                    }
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_DEL_MAILS))
                {
                    // A delete message has arrived, Reload the email
                    SendGetMailMsg();
                }
            }
            // Reload the email
            SendGetMailMsg();
            // Returns before opening the reward panel when this reply added nothing to mItemList.
            if (0 == mItemList.Count)
                return;


            UIMailReward panel = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            panel.ClearUI();
            panel.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
        }

        public void release()
        {
        }

        // 主界面邮件端检测
        public bool CheckRedPoint()
        {
            // A null Mail gives false. Otherwise the first mail that is unread or has IsHaveAdd
            // set ends the scan with true; IsHaveAdd is whatever the last rebuild stored.
            if (UserData.me.player.Mail != null)
            {
                foreach (KeyValuePair<int, Net.Data.MailData> pair in UserData.me.player.Mail.Mails)
                {
                    if (pair.Value.IsHaveAdd || pair.Value.IsRead == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same as OnMailBackHandle's ACK_MAILS handling, but it does not sort mMails or refresh
        /// the panel, and it also clears isHaveSendMsg.
        /// </summary>
        private void OnMailCheckRedBackHandle(List<MsgData> listData)
        {
            isHaveSendMsg = false;
            for (int i = 0; i < listData.Count; ++i)
            {
                MsgData data = listData[i];
                int msgId = data.MsgId;
                if (msgId == System.Convert.ToInt32(MsgId.ACK_MAILS))
                {
                    Net.Data.Mail mail = Net.MsgJson.JsonDeserializeObject<Net.Data.Mail>(data.Data);
                    UserData.me.player.Mail = mail;

                    mMails.Clear();

                    foreach (KeyValuePair<int, Net.Data.MailData> pair in UserData.me.player.Mail.Mails)
                    {
                        pair.Value.Id = pair.Key;
                        pair.Value.IsHaveAdd = GetAttachment(pair.Value);
                        mMails.Add(pair.Value);
                    }
                }
            }
        }

    }
}
