/*
 * Shows the confirmation panel for buying one labour shop item and sends the purchase. Initimp
 * finds the widgets and wires the close, back and confirm clicks. onShow copies everything from
 * the shared UiLabourShopBuyData instance into labels and sprites, and adds slot and attribute
 * text for equipment (item type 101). Confirm checks the labour coin balance against the shown
 * price, passes through the bag overflow check, posts labour/buyitem and deducts the price
 * locally. The reply sets the balance from the server, hides the panel and redraws the shop list.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using Net;
using Net.Data;
using DataMgr;

namespace UI
{
    public class UiLabourShopBuy : PanelBase
    {
        const PanelID id = PanelID.LabourShopBuyPanel;
        //obj
        public UISprite icon;
        public UILabel valueLabel;
        public UISprite moneyIcon;
        public UILabel nameLabel;
        public UILabel desc;
        public UILabel buyCount;
        public UILabel haveCount;
        public UIButton sureBtn;
        public GameObject suiPian;

        private UILabel m_itemProperty;
        private GameObject equipDis;
        public UISprite Kuang;
        public UISprite Di;
        public UILabel equipPos;
        public UILabel ItemNum;

        private GameObject pClothObj, pFanHuiObj;

        string jishushuxing, fix, ench;

        public UiLabourShopBuy()
            : base(UiType.DestroyWithOC)
        { }


        public override string GetResPath()
        {
            return "UiShopBuy.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.LabourShopBuyPanel;
        }


        protected override void Initimp(List<GameObject> prefabs)
        {//非配置属性的初始化位置
            ItemNum = PanelTools.Find<UILabel>(Root, "WuPinTu/TuPian/ItemNum");
            equipPos = PanelTools.Find<UILabel>(Root, "WuPinTu/EquipPos");
            suiPian = PanelTools.Find(Root, "WuPinTu/TuPian/SuiPian");

            mIsCanEase = true;
            icon = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Tu");
            valueLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/JiaGe/JiaGe");
            moneyIcon = PanelTools.Find<UISprite>(Root, "WuPinTu/JiaGe/JinQianBiao");
            nameLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/MingCheng");
            desc = PanelTools.Find<UILabel>(Root, "WuPinTu/JieShao/WenZi");
            buyCount = PanelTools.Find<UILabel>(Root, "WuPinTu/GouMaiShuLiang");
            haveCount = PanelTools.Find<UILabel>(Root, "WuPinTu/YongYou");
            sureBtn = PanelTools.FindChild(Root, "Button").GetComponent<UIButton>();
            pClothObj = PanelTools.FindChild(Root, "ButtonClose");
            pFanHuiObj = PanelTools.FindChild(Root, "FanHui");

            m_itemProperty = PanelTools.Find<UILabel>(Root, "WuPinTu/JieShao/ShuXing");
            equipDis = PanelTools.Find(Root, "WuPinTu/JieShao/equip");
            Kuang = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Kuang");
            Di = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Di");


            UIEventListener.Get(pClothObj).onClick = OnClose;
            UIEventListener.Get(pFanHuiObj).onClick = OnClose;
            UIEventListener.Get(sureBtn.gameObject).onClick = SureBuyClick;

            // Starts hidden; onShow fills it when it is switched in.
            SetVisible(false);
        }

        void OnClose(GameObject go)
        {
            // The close button and the back button both route here.
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.LabourShopBuyPanel, null, true);
        }

        protected override void onShow()
        {
            base.onShow();
            // Always opens in buy mode, with confirm shown and the back button hidden.
            ShowFanHui(false);
            // Hidden by default; only the equipment branch below turns it back on.
            equipPos.gameObject.SetActive(false);
            nameLabel.text = UiLabourShopBuyData.me.name;
            valueLabel.text = UiLabourShopBuyData.me.value.ToString();
            desc.text = UiLabourShopBuyData.me.desc;
            icon.spriteName = UiLabourShopBuyData.me.iconName;
            moneyIcon.spriteName = UiLabourShopBuyData.me.moneyIconName;
            buyCount.text = UiLabourShopBuyData.me.buyCount;
            haveCount.text = UiLabourShopBuyData.me.haveCount;
            Kuang.spriteName = UiLabourShopBuyData.me.KuangQuality;
            Di.spriteName = UiLabourShopBuyData.me.DiQuality;
            // Item type 9 turns on the SuiPian overlay; every other type hides it.
            suiPian.SetActive(UiLabourShopBuyData.me.m_itemData.ItemType == 9 ? true : false);

            // Bundles show their size, so nums 5 shows "5" and nums 1 hides the label.
            if (UiLabourShopBuyData.me.nums > 1)
            {
                ItemNum.gameObject.SetActive(true);
                ItemNum.text = UiLabourShopBuyData.me.nums.ToString();
            }
            else
                ItemNum.gameObject.SetActive(false);

            if (UiLabourShopBuyData.me.m_itemData.ItemType == 101)//类型为装备
            {
                equipDis.SetActive(true);
                equipPos.gameObject.SetActive(true);

                // The equipment row is looked up by mId, not taken from m_itemData.
                EquipmentData equipData = Table<EquipmentData>.me.GetById(UiLabourShopBuyData.me.mId);
                equipPos.text = "【" + DataManager.getEquipStrengthData().GetEquipType(equipData.Type) + "】";
                string str = DataManager.getEquipStrengthData().ShowPropertyToChinese(equipData.BaseAttrProperty, equipData.BaseAttrValue, false, false, null, null, false);
                string str0 = DataManager.getEquipStrengthData().ShowPropertyToChinese(equipData.AddadAttr1, 0, false, false, null, null, false);
                string str1 = DataManager.getEquipStrengthData().ShowPropertyToChinese(equipData.AddadAttr2, 0, false, false, null, null, false);
                // The base attribute, a blank line, then both added attributes with value 0. It is
                // kept in jishushuxing so that ShowNewEquipPro can reuse it.
                jishushuxing = str + "    \n\n" + str0 + "\n" + str1;
                m_itemProperty.text = jishushuxing;
            }
            else
            {
                equipDis.SetActive(false);
                // Clears any attribute text an earlier equipment item set.
                m_itemProperty.text = string.Empty;
            }

        }

        void SureBuyClick(GameObject go)
        {
            // The price is parsed back from the label that onShow filled, so it equals
            // UiLabourShopBuyData.me.value. For a price of 300, a balance of 500 proceeds and a
            // balance of 200 shows the not-enough tip.
            if (UserData.me.player.Labour.Coin >= int.Parse(valueLabel.text))
            {
                // OpenBagOverflow receives the purchase as its callback; when it returns false,
                // the purchase runs at once here.
                bool isHaveBagOverFlow = PanelManage.me.OpenBagOverflow(OnBagOverFlowHandle);

                if (!isHaveBagOverFlow)
                    OnBagOverFlowHandle();
            }
            else
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name46));
        }

        void OnBagOverFlowHandle()
        {
            // The coin deduction runs right after the send, before any reply. BuyHandler then
            // overwrites the balance with the server value if the reply carries ACK_LABOUR_COIN.
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("labour/buyitem", BuyHandler, false, UrlParam.GenParams("addr", UiLabourShopBuyData.me.pos));
            UserData.me.player.Labour.Coin -= int.Parse(valueLabel.text);
        }

        /// <summary>
        /// Plays a sound and takes the coin balance from any ACK_LABOUR_COIN message. It then hides
        /// this panel and asks the shop panel's current view to redraw.
        /// </summary>
        void BuyHandler(List<MsgData> listData)
        {
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0016");
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == (int)MsgId.ACK_LABOUR_COIN)
                {
                    Coin coin = MsgJson.JsonDeserializeObject<Coin>(listData[i].Data);
                    UserData.me.player.Labour.Coin = coin.Value;
                }

            }
            SetVisible(false);
            PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel).mShowShop.UpdateUiFromShop();
        }

        /// <summary>
        /// Switches to the back-button view. Because fix and ench are reset to empty, the text is
        /// just the saved base attributes.
        /// </summary>
        void ShowNewEquipPro(NewEquip equip)
        {
            ShowFanHui(true);
            fix = string.Empty;
            ench = string.Empty;
            m_itemProperty.text = jishushuxing + fix + ench;
        }

        /// <summary>
        /// True shows only the back button; false shows only confirm.
        /// </summary>
        void ShowFanHui(bool isRt)
        {
            if (isRt)
            {
                sureBtn.gameObject.SetActive(false);
                pFanHuiObj.SetActive(true);
            }
            else
            {
                sureBtn.gameObject.SetActive(true);
                pFanHuiObj.SetActive(false);
            }
        }
    }
}
