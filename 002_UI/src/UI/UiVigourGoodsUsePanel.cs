/*
 * Lets the player pick how many of one owned item to use, sends that use request to the server and
 * reacts to the reply. UpdateUI must run before any button is pressed, because it stores the item
 * that the count buttons, the label and the request all read. The reply handler always hides the
 * panel. When the panel was not opened from a purchase, it also refreshes the bag and turns the
 * reply messages into reward lists in the shared mail data. Those lists are then shown in the mail
 * reward panel.
 */
using UnityEngine;
using Client.Data;
using Net.Data;
using Net;
using DataMgr;
using System.Collections.Generic;

namespace UI
{
    public class UiVigourGoodsUsePanel : PanelBase
    {
        private const PanelID id = PanelID.VigourGoodsUsePanel;

        private UISprite Icon;
        private UISprite kuang;
        private UILabel Name;
        private UILabel Num;
        private UILabel useNum;

        private UISprite Di;

        /// <summary>
        /// Set by UpdateUI; when true, MsgBack stops right after hiding the panel, so the bag
        /// refresh and reward display are skipped.
        /// </summary>
        private bool formbuy = false;
        private Client.Data.Item showItem;
        /// <summary>
        /// Count to use; the buttons keep it between 1 and the owned count, and it is reset to 1 on
        /// show and after a reply that was not from a purchase.
        /// </summary>
        private int num = 1;

        public UiVigourGoodsUsePanel()
        {
        }

        public override string GetResPath()
        {
            return "UiVigourGoodsUse.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.VigourGoodsUsePanel;
        }

        /// <summary>
        /// Looks up the child widgets by their paths under Root and binds the four buttons to their
        /// handlers; Root is deactivated at the end, so the panel starts hidden.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.Find(Root, "QuXiaoBtn");
            Icon = PanelTools.Find<UISprite>(Root, "TuBiao/Sprite");
            kuang = PanelTools.Find<UISprite>(Root, "TuBiao/Kuang");
            Name = PanelTools.Find<UILabel>(Root, "itemName");
            Num = PanelTools.Find<UILabel>(Root, "OwnNum");
            useNum = PanelTools.Find<UILabel>(Root, "percentLabel");
            Di = PanelTools.Find<UISprite>(Root, "TuBiao/Di");

            UIEventListener.Get(PanelTools.Find(Root, "IncreaseBtn")).onClick = OnNextClick;
            UIEventListener.Get(PanelTools.Find(Root, "DecreaseBtn")).onClick = OnPreClick;
            UIEventListener.Get(PanelTools.Find(Root, "MaxBtn")).onClick = MaxUse;
            UIEventListener.Get(PanelTools.Find(Root, "ShiYongBtn")).onClick = UseBtnClick;
            Root.SetActive(false);
        }

        protected override void onShow()
        {
            base.onShow();
            num = 1;
        }

        /// <summary>
        /// Fills the widgets from the item without resetting num, so the count set in onShow
        /// carries over. Quality is used both as a sprite-name suffix and as a 1-based index:
        /// quality 3 gives frame "itemquality/pinzhi_0003" and background m_BgQuality[2].
        /// </summary>
        public void UpdateUI(Client.Data.Item _item,bool isfromBuy)
        {
            formbuy = isfromBuy;
            showItem = _item;
            Icon.spriteName = _item.item.Icon;
            kuang.spriteName = "itemquality/pinzhi_000" + _item.item.Quality;
            Name.text = _item.item.Name;
            // Owned-count label is a localized prefix string followed by the item's count.
            Num.text = (Singleton<StringManager>.me.GetById(StringIndex.Name816) + _item.count.ToString()) ;
            Di.spriteName = GameData.m_BgQuality[_item.item.Quality - 1];

            ShowUseNum();

        }


        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        /// <summary>
        /// Raises the count by one, capped at the owned count: with 3 owned and num at 3, ++num
        /// gives 4, which is clamped back to 3.
        /// </summary>
        private void OnNextClick(GameObject go)
        {
            ++num;
            if (num >= showItem.count)
            {
                num = showItem.count;
                
            }
           ShowUseNum();

        }

        /// <summary>
        /// Lowers the count by one with a floor of 1, so pressing at 1 leaves it at 1.
        /// </summary>
        private void OnPreClick(GameObject go)
        {
            --num;
            if (num <= 1)
            {
                num = 1;
                
            }
            ShowUseNum();
        }

        /// <summary>
        /// Jumps straight to the full owned count.
        /// </summary>
        private void MaxUse(GameObject go)
        {
            num = showItem.count;
           
            ShowUseNum();
        }

        /// <summary>
        /// Shows the chosen count over the owned count, for example "2/5".
        /// </summary>
        private void ShowUseNum()
        {
            useNum.text = (num + "/" + showItem.count).ToString();
        }


        /// <summary>
        /// Sends the item id and the chosen count as parameters of the "item/use" request, with
        /// MsgBack as the reply callback.
        /// </summary>
        private void UseBtnClick(GameObject go)
        {
            HttpMgr.me.SendMsg("item/use", new MsgCallBackHandler(MsgBack), false, UrlParam.GenParams("id", showItem.item.Id), UrlParam.GenParams("count", num));
        }

        /// <summary>
        /// Handles the server reply, which arrives as a list of typed messages; the panel is hidden
        /// before anything else happens.
        /// </summary>
        private void MsgBack(List<MsgData> allData)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.VigourGoodsUsePanel, null);


            if (formbuy)
            {
                return;
            }

            // Refreshes the bag: reloads items, hides the detail view, reapplies the current
            // filter, repositions the list and redraws it.
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).updateItem();
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).BagDetails.Hide();
            Singleton<UiBagData>.me.SetFilter(Singleton<UiBagData>.me.listArea.filter);
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).RepositionList();
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).UpdateUi();

            num = 1;

            // Empties both reward lists so they hold only the results of this reply.
            DataManager.getMailData().mItemList.Clear();
            DataManager.getMailData().mItemCountList.Clear();
            // Each message is dispatched on its MsgId; message types not listed here are ignored.
            for (int i = 0; i < allData.Count; i++)
            {
                int type = allData[i].MsgId;
                // Marks each listed mail as read by its id in the player's mail table.
                if (type == System.Convert.ToInt32(MsgId.ACK_READ_MAILS))
                {
                    var readMails = MsgJson.JsonDeserializeObject<MailGo>(allData[i].Data);
                    for (int j = 0; j < readMails.Ids.Length; ++j)
                        Singleton<UserData>.me.player.Mail.Mails[readMails.Ids[j]].IsRead = 1;
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_ITEM))
                {
                    var item = MsgJson.JsonDeserializeObject<Net.Data.Item>(allData[i].Data);//跳过使用的道具
                    // An item message for any other id becomes a reward whose count is the changed
                    // amount, added to both reward lists.
                    if (item.Id != showItem.item.Id)
                    {
                        var data = new Client.Data.Item { ShowName = true, count = item.Changed, item = Singleton<Table<ItemData>>.me.GetById(item.Id) };
                        Utils.AddToArrayList(data, DataManager.getMailData().mItemList, false);
                        Utils.AddToArrayList(data, DataManager.getMailData().mItemCountList, true);

                    }
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    var item = MsgJson.JsonDeserializeObject<NewEquip>(allData[i].Data);
                    // New equipment always counts as one piece and is added to both lists.
                    var data = new Client.Data.Equip { equip = item.Equip, item = Singleton<Table<ItemData>>.me.GetById(item.Equip.EquipId), count = 1, ShowName = true };
                    Utils.AddToArrayList(data, DataManager.getMailData().mItemList, true);
                    Utils.AddToArrayList(data, DataManager.getMailData().mItemCountList, true);
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_ARENA_SCORE))
                {
                    // Currency and score messages become synthetic client items built from the
                    // changed amount, a fixed id and a sprite name. They go only into mItemList,
                    // not into mItemCountList.
                    var score = MsgJson.JsonDeserializeObject<ArenaScore>(allData[i].Data);
                    var data = Utils.CreateClientItem(score.Changed, 100000, Singleton<StringManager>.me.GetById(StringIndex.Name586), "JingJiChangJiFen01", 10000);
                    Utils.AddToArrayList(data, DataManager.getMailData().mItemList, false);
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_DIAMOND))
                {
                    var diamond = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
                    var data = Utils.CreateClientItem(diamond.Changed, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001);
                    Utils.AddToArrayList(data, DataManager.getMailData().mItemList, false);
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_COIN))
                {
                    var coin = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
                    var data = Utils.CreateClientItem(coin.Changed, 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000);
                    Utils.AddToArrayList(data, DataManager.getMailData().mItemList, false);
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_LABOUR_COIN))
                {
                    var labourcoin = MsgJson.JsonDeserializeObject<Coin>(allData[i].Data);
                    var data = Utils.CreateClientItem(labourcoin.Changed, 100004, Singleton<StringManager>.me.GetById(StringIndex.Name587), "GongHuiBi01", 10000);
                    Utils.AddToArrayList(data, DataManager.getMailData().mItemList, false);
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_EXPD_SCORE))//zhan zheng ji fen
                {
                    var score = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
                    var data = Utils.CreateClientItem(score.Changed, 100005, Singleton<StringManager>.me.GetById(StringIndex.Name588), "ZhanZhengJiFen01", 10000);
                    Utils.AddToArrayList(data, DataManager.getMailData().mItemList, false);
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    // A new card is not shown as a reward item; it is recorded in the crusade data
                    // and in the call-reward card list.
                    var card = MsgJson.JsonDeserializeObject<NewCard>(allData[i].Data);
                    DataManager.getCrusadeData().AddCarditem(card);
                    DataManager.getCallRewardData().mCardList.Add(card);
                }
                else if (type == System.Convert.ToInt32(MsgId.ACK_CARD_TRANSFORM))
                {
                    var getCardChange = MsgJson.JsonDeserializeObject<BaseNetData>(allData[i].Data);
                    // Searches mItemCountList from the end for the entry with the transformed id.
                    // It marks that entry as a card, restores its table name and queues a card
                    // with the entry's count. Only the last match is changed, and nothing happens
                    // if the matching item message came later in the reply.
                    for (int k = DataManager.getMailData().mItemCountList.Count - 1; k >= 0; --k)
                    {
                        if (DataManager.getMailData().mItemCountList[k].item.Id == getCardChange.Id)
                        {
                            DataManager.getMailData().mItemCountList[k].IsCard = true;
                            DataManager.getMailData().mItemCountList[k].item.Name = Singleton<Table<ItemData>>.me.GetById(getCardChange.Id).Name;
                            var data = new NewCard { Card = new Net.Data.Card { Id = getCardChange.Id, Changed = DataManager.getMailData().mItemCountList[k].count } };
                            DataManager.getCallRewardData().mCardList.Add(data);
                            break;
                        }
                    }
                }
            }
            // The email panel is then reset and redrawn from the mail data.
            DataManager.getMailData().mMails.Clear();
            DataManager.getMailData().mMails.Sort(Utils.CompareByMails);
            var emailPanel = PanelManage.me.GetPanel<UIEmail>(PanelID.EmailPanel);
            emailPanel.ResetScrollViewPos();
            emailPanel.ClearUI();
            emailPanel.UpdateUiList();

            // A reply that only marked mails or added cards leaves mItemList empty, so no reward
            // panel is opened.
            if (DataManager.getMailData().mItemList.Count == 0) return;
            var rewardPanel = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            rewardPanel.ClearUI();
            rewardPanel.UpdateUIList();
            // Switches to the reward panel and plays the reward sound.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel, null);
            AudioManager.me.Play("Audios/ui/U_0011", AudioManager.ChannelName.Sound, false, false);
            return;
        }
    }
}
