/*
 * Shows the quantity dialog for selling one bag item, or for decomposing it if it is an equipment
 * piece, and sends the request to the server. UpdateUi fills the dialog from the values the caller
 * passes, resets the chosen amount to 1 and rewires the four buttons. The minus button stops at 1,
 * the plus button stops at the owned count, and the max button jumps straight to it; each then
 * redraws the totals. OnClick sends "item/sell" or "item/use" with the item id and amount.
 * SellCallBack reads the coin and item acks, opens the decompose result panel when needed,
 * rebuilds the bag list under its current filter and hides the dialog.
 */
using System.Collections.Generic;
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using UI;
using UnityEngine;

namespace UI
{
    public class UIBagSell : PanelBase
    {
        public delegate void TabClickEvent(int id);

        private const PanelID id = PanelID.BagSellPanel;

        public TabClickEvent SellClick;
        public UILabel ItemName;
        public UILabel ItemOwnNum;
        public UILabel ItemSale;
        public UILabel TotalNum;
        public UILabel PercentNum;

        public UILabel wenzi;
        public UILabel btnLab;

        public BagItem ItemIcon;

        public GameObject SellBtn;
        public GameObject DescreaseBtn;
        public GameObject IncreaseBtn;
        public GameObject MaxBtn;
        public GameObject sellSingle;
        public GameObject getMoney;
        /// <summary>
        /// Amount the player has chosen; UpdateUi resets it to 1 each time.
        /// </summary>
        private int CurNum;
        private int TotalOwnNum;
        /// <summary>
        /// Single-unit price parsed from the caller's string; UpdateShow multiplies it by CurNum
        /// for the total.
        /// </summary>
        private int ItemSell;
        private int ItemId;
        private UILabel tagName; //出售总计

        /// <summary>
        /// Holds the equipment id when the item is an Equip and 0 otherwise; OnClick sends nothing
        /// while it is non-zero.
        /// </summary>
        private long IsEquip;
        /// <summary>
        /// True for equipment pieces; it switches both the dialog texts and the request that is
        /// sent.
        /// </summary>
        private bool isEquipPicec;

        public override string GetResPath()
        {
            return "UIBagSellPanel.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.BagSellPanel;
        }

        /// <summary>
        /// Looks up each widget once by its path under Root, then hides the panel until UpdateUi
        /// shows it.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
            ItemName = PanelTools.FindChild(Root, "itemName").GetComponent<UILabel>();
            ItemOwnNum = PanelTools.FindChild(Root, "OwnNum").GetComponent<UILabel>();
            ItemSale = PanelTools.Find<UILabel>(Root, "SellSingleMoney/saleLabel");
            TotalNum = PanelTools.Find<UILabel>(Root, "GetMoney/totalLabel");
            PercentNum = PanelTools.FindChild(Root, "percentLabel").GetComponent<UILabel>();
            ItemIcon = PanelTools.FindChild(Root, "UiBagItem").GetComponent<BagItem>();
            SellBtn = PanelTools.FindChild(Root, "SaleBtn");
            DescreaseBtn = PanelTools.FindChild(Root, "DecreaseBtn");
            IncreaseBtn = PanelTools.FindChild(Root, "IncreaseBtn");
            MaxBtn = PanelTools.FindChild(Root, "MaxBtn");
            sellSingle = PanelTools.Find(Root, "SellSingleMoney");
            getMoney = PanelTools.Find(Root, "GetMoney");
            wenzi = PanelTools.Find<UILabel>(Root, "Bg/WenZi");//” ” 使用分解
            tagName = PanelTools.Find<UILabel>(Root, "Bg/Label");
            btnLab = PanelTools.Find<UILabel>(Root, "SaleBtn/Animation/Label");
            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        /// <summary>
        /// ItemSale and ItemOwnNum must be integer strings, or int.Parse throws before any widget
        /// is updated. dicData.item is read first, so it must not be null.
        /// </summary>
        public void UpdateUi(string ItemName, string ItemSale, string ItemOwnNum, Client.Data.Item dicData)
        {
            ItemId = dicData.item.Id;
            Client.Data.Equip eq = dicData as Client.Data.Equip;
            if (eq != null)
            {
                IsEquip = eq.equip.Id;
            }
            else
            {
                IsEquip = 0;
            }
            this.ItemSell = int.Parse(ItemSale);
            CurNum = 1;
            TotalOwnNum = int.Parse(ItemOwnNum);
            this.ItemName.text = ItemName;
            // The owned label is a localized prefix followed by the raw count string.
            this.ItemOwnNum.text = StringManager.me.GetById(StringIndex.Name106) + ItemOwnNum;
            this.ItemSale.text = ItemSale;
            ItemIcon.InitShow(dicData);

            ItemType e = (ItemType)dicData.item.ItemType;
            //若物品是装备残片,wenzi.text 更改为： 分解获得： 并且： 不显示出售的价格 显示按钮：分解
            if (e == ItemType.EquipPicec)
            {
                // Equipment pieces are decomposed, not sold, so the price rows are hidden and the
                // button and heading get the decompose texts.
                wenzi.text = StringManager.me.GetById(StringIndex.Name673);
                getMoney.SetActive(false);
                sellSingle.SetActive(false);//金钱
                isEquipPicec = true;
                btnLab.text = StringManager.me.GetById(StringIndex.Name674);//确定分解
                tagName.text = StringManager.me.GetById(StringIndex.Name461);

            }
            else
            {
                wenzi.text = StringManager.me.GetById(StringIndex.Name675);
                getMoney.SetActive(true);
                sellSingle.SetActive(true);
                isEquipPicec = false;
                btnLab.text = StringManager.me.GetById(StringIndex.Name676);
                tagName.text = StringManager.me.GetById(StringIndex.Name949);
            }
            // Removing each handler before adding it keeps exactly one subscription per button,
            // however often UpdateUi runs.
            UIEventListener.Get(SellBtn).onClick -= OnClick;
            UIEventListener.Get(DescreaseBtn).onClick -= OnDesCreaseClick;
            UIEventListener.Get(IncreaseBtn).onClick -= OnInCreaseClick;
            UIEventListener.Get(MaxBtn).onClick -= OnMaxClick;

            UIEventListener.Get(SellBtn).onClick += OnClick;
            UIEventListener.Get(DescreaseBtn).onClick += OnDesCreaseClick;
            UIEventListener.Get(IncreaseBtn).onClick += OnInCreaseClick;
            UIEventListener.Get(MaxBtn).onClick += OnMaxClick;

            UpdateShow();
        }

        private void OnDesCreaseClick(GameObject go)
        {
            Debuger.Log("click 11 ");
            if (CurNum > 1)
            {
                CurNum--;
            }
            UpdateShow();
        }

        private void OnInCreaseClick(GameObject go)
        {
            if (CurNum < TotalOwnNum)
            {
                CurNum++;
            }
            UpdateShow();
        }

        private void OnMaxClick(GameObject go)
        {
            // If the owned count is 0, CurNum becomes 0 and OnClick then sends nothing.
            CurNum = TotalOwnNum;
            UpdateShow();
        }

        /// <summary>
        /// Filled by SellCallBack from the server acks and handed to the decompose result panel.
        /// </summary>
        private List<Net.Data.Item> backItem = new List<Net.Data.Item>();
        private int backcoin = 0;


        private void UpdateShow()
        {
            // Example: with CurNum 3, TotalOwnNum 10 and ItemSell 50, this shows "3/10" and a
            // total of 150.
            PercentNum.text = CurNum + "/" + TotalOwnNum;
            TotalNum.text = (CurNum * ItemSell).ToString();
        }

        private void OnClick(GameObject go)
        {
            if (CurNum <= 0)
                return;

            if (IsEquip != 0)
            {
                return;
            }
            // Decompose requests skip the isCanSell check and the sound, and they do not start the
            // one-second lockout.
            if (isEquipPicec)//若物品是装备残片,往这是分解
            {
                HttpMgr.me.SendMsg("item/use", SellCallBack, false, UrlParam.GenParams("id", ItemId),
                   UrlParam.GenParams("count", CurNum));
                return; //若是分解类型，直接退出
            }
            // A sale tried within one second of the previous one is ignored without any message.
            if (!UiBagData.me.isCanSell)
                return;

            var AudioManage = SingletonMonoBehaviour<AudioManager>.me;
            AudioManage.Play("Audios/ui/U_0017", AudioManager.ChannelName.Sound, false);
            HttpMgr.me.SendMsg("item/sell", SellCallBack, false, UrlParam.GenParams("id", ItemId),
                    UrlParam.GenParams("count", CurNum));
            // The lockout starts right after sending, and ChangeSellClick lifts it one second
            // later whether or not the reply has arrived.
            UiBagData.me.isCanSell = false;
            UiBagData.me.ChangeSellClick();
        }

        public void SellCallBack(List<MsgData> allData)
        {
            // Reset so that results from an earlier reply don't carry over.
            backItem.Clear();
            backcoin = 0;
            DataManager.getUiMainData().IfCoinSure = true;
            // Only ACK_COIN and ACK_ITEM messages are read. If several coin acks arrive, each one
            // shows its own fly text, but backcoin keeps only the last Changed value.
            foreach (var one in allData)
            {
                if (one.MsgId == Net.Convert.MsgId2Int(MsgId.ACK_COIN))
                {
                    Coin option = MsgJson.JsonDeserializeObject<Coin>(one.Data);
                    UIEffectCommon effectCommonPanel =
                                     UI.PanelManage.me.GetPanel<UI.UIEffectCommon>(PanelID.EffectCommonPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EffectCommonPanel, null, true);
                    effectCommonPanel.ShowEffectFlyText(StringManager.me.GetById(StringIndex.Name123) + option.Changed + " ");
                    backcoin = option.Changed;
                }
                if (one.MsgId == Net.Convert.MsgId2Int(MsgId.ACK_ITEM))
                {
                    Net.Data.Item option = MsgJson.JsonDeserializeObject<Net.Data.Item>(one.Data);
                    // Items whose amount did not increase are left out of the result list.
                    if (option.Changed > 0)
                        backItem.Add(option);
                }
            }

            //装备残片；
            if (isEquipPicec)
            {
                // For a decompose, the result panel lists the coin and items gained.
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EquipResolveFinish, null, true);
                PanelManage.me.GetPanel<UIEquipResolveFinish>(PanelID.EquipResolveFinish).UpdataUi(backcoin,backItem);
            }

            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).updateItem(true);

            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).BagDetails.Hide();
            // Reapplies the current filter so the bag list is rebuilt from the updated stores; the
            // reposition and redraw calls come after it so they see the new list.
            UiBagData.me.SetFilter(UiBagData.me.listArea.filter);
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).RepositionList();
            PanelManage.me.GetPanel<UIBag>(PanelID.BagPanel).UpdateUi();
            // The dialog hides only after a reply has been handled.
            SetVisible(false);
        }
    }
}
