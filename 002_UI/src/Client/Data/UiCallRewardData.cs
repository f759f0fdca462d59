/*
 * Collects what a draw or reward response grants into display entries and new cards, and keeps the
 * player's free-draw cooldowns up to date. Init must run first to create both lists. OnGetReward
 * then clears them and walks the server messages in order, handing each one by message id to
 * Additem, AddCarditem or AddEquipitem, which all append to mDropItem. A card-transform message
 * only relabels an entry that is already in the list, so it has an effect only when the matching
 * item message came earlier in the same batch. CheckRedPoint reads the cooldowns that OnGetReward
 * writes.
 */
using System;
using System.Collections.Generic;
using Net;
using Net.Data;

namespace Client.Data
{
    public class UiCallRewardData
    {
        /// <summary>
        /// Every rewarded entry in arrival order: plain items, cards and equipment. AddEquipitem
        /// stores Client.Data.Equip objects here too, so Equip must be an Item subtype.
        /// </summary>
        public List<Item> mDropItem; 
        public string mShowCoin; //获取到货币的提示文字
        public string mButtonName; //按钮的文字

        public int mSelectId = 0; //选中挑选出什么卡牌显示时使用的id
        public SoulBox m_souBoxData = null; //挑选掉落时用的soulbox数据
        public List<NewCard> mCardList; //获得的新卡牌
        /// <summary>
        /// When true, a card-transform message renames the matching entry but leaves IsCard false
        /// and adds nothing to mCardList.
        /// </summary>
        public bool isShiKongShiLian = false;
        
        public bool callType = false; //适应taptap评论入口， 为了取消10连抽特殊显示 taptap入口一定为 false 
        
        /// <summary>
        /// Must run before OnGetReward or any Add method, because they use both lists without null
        /// checks. Calling it again replaces the lists with new empty ones.
        /// </summary>
        public void Init()
        {
            mDropItem = new List<Item>();
            mCardList = new List<NewCard>();
        }

        public void OnGetReward(List<MsgData> jsonData)
        {
			// Each reward batch starts from empty lists, so entries from an earlier batch do not
			// carry over.
			mCardList.Clear();
			mDropItem.Clear();
	         for (int i = 0; i < jsonData.Count; i++)
	         {
	             var msgData = jsonData[i];
	             // Message ids that match no branch are skipped.
	             if (msgData.MsgId == Convert.ToInt32(MsgId.ACK_ROLL_CARD_STATE)) //金币抽卡
	             {
	                 FreeGoldRoll goldroll = MsgJson.JsonDeserializeObject<FreeGoldRoll>(msgData.Data);
	                 // Stores the gold-draw cooldown start and the remaining free times that
	                 // CheckRedPoint compares against server time.
	                 Singleton<UserData>.me.player.DailyCDS.RollCardCD = goldroll.CDTime;
	                 Singleton<UserData>.me.player.DailyTimes.RollCard = goldroll.Times;
	             }
	             else if (msgData.MsgId == Convert.ToInt32(MsgId.ACK_ROLL_CARD_CD)) //钻石抽卡
	             {
	                 FreeDiamondRoll diaroll = MsgJson.JsonDeserializeObject<FreeDiamondRoll>(msgData.Data);
	                 Singleton<UserData>.me.player.DailyCDS.RollCardByDiamondCD = diaroll.CDTime;
	             }
	             else if (msgData.MsgId == Convert.ToInt32(MsgId.ACK_ITEM)) //货币类ACK
	             {
	                 Net.Data.Item item = MsgJson.JsonDeserializeObject<Net.Data.Item>(msgData.Data);
	                 Client.Data.Item curItem = Additem(item);
	                 if (curItem != null)
	                 {
	                 }
	             }
	             else if (msgData.MsgId == Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM)) //psm抽卡转化为卡牌ack
	             {
	                 BaseNetData bdata = MsgJson.JsonDeserializeObject<BaseNetData>(msgData.Data);
	                 // Searches from the newest entry backwards and converts only the first match.
	                 // For entries [A, B, A], a transform for A changes only the entry at index 2.
	                 // If no entry has the id, the message changes nothing.
	                 for (int z = mDropItem.Count - 1; z >= 0; z--)
	                 {
	                     if (mDropItem[z].item.Id == bdata.Id)
	                     {
	                         mDropItem[z].IsCard = isShiKongShiLian ? false : true;
	                         mDropItem[z].item.Name = Singleton<Table<ItemData>>.me.GetById(bdata.Id).Name;

	                         NewCard newCard = new NewCard();
	                         newCard.Card = new Net.Data.Card();
	                         newCard.Card.Id = bdata.Id;
	                         // The card's Changed takes the entry's count, so an entry with count
	                         // 3 yields a card with Changed 3.
	                         newCard.Card.Changed = mDropItem[z].count;

	                         if (!isShiKongShiLian)
	                         {
	                             mCardList.Add(newCard);
	                         }
	                         break;
	                     }
	                 }
	             }
	             else if (msgData.MsgId == Convert.ToInt32(MsgId.ACK_NEW_CARD)) //新卡牌ack
	             {
	                 NewCard card = MsgJson.JsonDeserializeObject<Net.Data.NewCard>(msgData.Data);
	                 // The card goes into both lists: mCardList for the card display, and
	                 // mDropItem as a named entry flagged as a card.
	                 mCardList.Add(card);
	                 AddCarditem(card, true);
	             }
	             else if (msgData.MsgId == Convert.ToInt32(MsgId.ACK_NEW_EQUIP)) //新装备ack
	             {
	                 Net.Data.NewEquip equip = MsgJson.JsonDeserializeObject<NewEquip>(msgData.Data);
	                 AddEquipitem(equip.Equip);
	             }
	         }
        }

        /// <summary>
        /// Builds a count-1 entry from Clone() of the item-table row for the card id. When b is
        /// true, the name is replaced with the card table's CardName and the entry is flagged
        /// IsCard.
        /// </summary>
        public void AddCarditem(NewCard newCard, bool b = false)
        {
            var item = new Item();
            item.item = Singleton<Table<ItemData>>.me.GetById(newCard.Card.Id).Clone();
            if (b)
            {
                item.item.Name = Singleton<Table<CardTableData>>.me.GetById(newCard.Card.Id).CardName;
            }
            item.count = 1;
            item.ShowName = true;
            item.IsCard = b;
            Utils.AddToArrayList(item, mDropItem, true);
        }

        /// <summary>
        /// Wraps a network item as an entry whose count is the changed amount, then appends and
        /// returns it. The entry holds the row from the item table as returned, without Clone().
        /// </summary>
        public Client.Data.Item Additem(Net.Data.Item item)
        {
            var newitem = new Client.Data.Item();
            newitem.item = Singleton<Table<ItemData>>.me.GetById(item.Id);
            newitem.count = item.Changed;
            newitem.ShowName = true;
            Utils.AddToArrayList(newitem, mDropItem, true);

            return newitem;
        }

        /// <summary>
        /// Keeps the network equip on the entry, looks up the item row by EquipId, and counts each
        /// equip as 1.
        /// </summary>
        public void AddEquipitem(Net.Data.Equip item)
        {
            Client.Data.Equip newitem = new Equip();
            newitem.equip = item;
            newitem.item = Singleton<Table<ItemData>>.me.GetById(item.EquipId);
            newitem.count = 1;
            newitem.ShowName = true;
            Utils.AddToArrayList(newitem, mDropItem, true);
        }

        /// <summary>
        /// True when a free gold draw has times left and 300 seconds have passed since RollCardCD,
        /// or when 86400 seconds (one day, as UiCallHero counts it) have passed since the diamond draw CD. Example: CD at
        /// 1000 and server time 1400 gives 300 - 400 = -100, so the dot shows.
        /// </summary>
        public bool CheckRedPoint()
        {
            int timeceil = 0; //计时

            // The gold check applies only while free draws remain. Otherwise only the diamond
            // cooldown decides.
            if (Singleton<UserData>.me.player.DailyTimes.RollCard > 0)
            {
                timeceil = Convert.ToInt32(300 - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.DailyCDS.RollCardCD));
                if (timeceil <= 0)
                {
                    return true;
                }
            }
            
            // Diamond example: a cooldown start of 0 and a server time of 90000 give 86400 - 90000
            // = -3600, so this returns true.
            timeceil = Convert.ToInt32(86400 - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.DailyCDS.RollCardByDiamondCD));
            if (timeceil <= 0)
            {
                return true;
            }

            return false;
        }
    }
}
