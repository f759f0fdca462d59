/*
 * Shows the detail and purchase dialog for one limited-time offer, always the LimitItemData held
 * in the activity data's buyData. LimitItem clicks in UiXianShiPanel set that field before this
 * panel opens. onShow copies the offer's item name, price, description, icon, quality frames and
 * counts into the labels. For equipment it adds the slot and attribute text. Confirming checks the
 * player's diamonds against the shown price and goes through the bag-overflow check. It then sends
 * the purchase request, or refreshes the list panel when the offer can no longer be bought.
 */
using System;
using System.Collections.Generic;
using Client.Data;
using Common;
using Facebook.Unity;
using UnityEngine;
using Net;
using Client;
using BM = DataMgr.DataManager;
using DataMgr;
using Net.Data;

namespace UI
{
    /// <summary>
    /// 限时出售
    /// </summary>
    public class UiXianShiBuyPanel : PanelBase
    {

        private const PanelID id = PanelID.XianShiBuyPanel;

        public UISprite icon;

        public UILabel valueLabel;

        public UISprite moneyIcon;

        public UILabel nameLabel;

        public UILabel desc;

        public UILabel buyCount;

        public UILabel haveCount;

        public UIButton sureBtn;

        public UISprite Kuang, Di;

        public GameObject suiPian;

        public UILabel equipPos;

        private UILabel m_itemProperty = null;

        private GameObject equipDis;

        public UILabel ItemNum;

        GameObject pClothObj;
        GameObject pFanHuiObj;
        string jishushuxing;
        string fix, ench;

        public UiXianShiBuyPanel()
            : base()
        {

        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        public override PanelID GetPanelID()
        {
            return PanelID.XianShiBuyPanel;
        }

        /// <summary>
        /// Every widget is found by a fixed path under Root. Both the close button and the FanHui
        /// object close the panel. The confirm button starts the purchase.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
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
            equipDis = PanelTools.Find(Root, "WuPinTu/JieShao/equip");

            UIEventListener.Get(pClothObj).onClick = OnClose;
            UIEventListener.Get(pFanHuiObj).onClick = OnClose;
            m_itemProperty = PanelTools.Find<UILabel>(Root, "WuPinTu/JieShao/ShuXing");
            Di = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Di");
            Kuang = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Kuang");

            UIEventListener.Get(sureBtn.gameObject).onClick = SureBuyClick;
            SetVisible(false);
        }


        private void OnClose(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Each showing starts in buy mode, with the confirm button visible and FanHui hidden.
            // The equipment slot label starts hidden and is shown again only for equipment.
            ShowFanHui(false);
            equipPos.gameObject.SetActive(false);
            nameLabel.text = DataManager.getNewActivityData().buyData.item.item.Name;
            // This label text is also the price that SureBuyClick parses back with int.Parse, so
            // it must hold a plain integer.
            valueLabel.text = DataManager.getNewActivityData().buyData.nowSell.ToString();
            desc.text = DataManager.getNewActivityData().buyData.item.item.Desc;
            icon.spriteName = DataManager.getNewActivityData().buyData.item.item.Icon;
            moneyIcon.spriteName = "common20";
            buyCount.text = StringManager.me.GetById(StringIndex.Name42) + DataManager.getNewActivityData().buyData.item.count + StringManager.me.GetById(StringIndex.Name43);
            // When the bag holds the item, its count is shown between the Name44 and Name43
            // strings. Otherwise the Name90 text replaces the whole line.
            if (UiBagData.me.GetItemDataById(DataManager.getNewActivityData().buyData.item.item.Id) != null)
                haveCount.text = StringManager.me.GetById(StringIndex.Name44) + UiBagData.me.GetItemDataById(DataManager.getNewActivityData().buyData.item.item.Id).count + StringManager.me.GetById(StringIndex.Name43);
            else
                haveCount.text = StringManager.me.GetById(StringIndex.Name90);
            // The frame sprite name is the prefix with the quality number appended. The background
            // indexes m_BgQuality with Quality - 1, so quality 1 picks element 0, and quality must
            // be at least 1 and within that array.
            Kuang.spriteName = "itemquality/pinzhi_000" + DataManager.getNewActivityData().buyData.item.item.Quality;
            Di.spriteName = GameData.m_BgQuality[DataManager.getNewActivityData().buyData.item.item.Quality - 1];
            // The SuiPian marker shows only when ItemType is 9.
            suiPian.SetActive((DataManager.getNewActivityData().buyData.item.item.ItemType == 9) ? true : false);
            // The stack number shows only for bundles larger than one. A count of 3 shows "3", and
            // a count of 1 hides the label.
            if (DataManager.getNewActivityData().buyData.item.count > 1)
            {
                ItemNum.gameObject.SetActive(true);
                ItemNum.text = DataManager.getNewActivityData().buyData.item.count.ToString();
            }
            else
            {
                ItemNum.gameObject.SetActive(false);
            }
            // Items of type 101 are looked up in the EquipmentData table by the same id. The slot
            // type is shown in brackets. The base attribute is shown with its value, then a blank
            // line, then the two added attributes, each given a value of 0.
            if (DataManager.getNewActivityData().buyData.item.item.ItemType == 101)
            {
                equipDis.SetActive(true);
                equipPos.gameObject.SetActive(true);
                EquipmentData an = Table<EquipmentData>.me.GetById(DataManager.getNewActivityData().buyData.item.item.Id);
                equipPos.text = "【" + DataManager.getEquipStrengthData().GetEquipType(an.Type) + "】";
                string base1 = DataManager.getEquipStrengthData().ShowPropertyToChinese(an.BaseAttrProperty, an.BaseAttrValue, false, false, null, null, false);
                string add1 = DataManager.getEquipStrengthData().ShowPropertyToChinese(an.AddadAttr1, 0, false, false, null, null, false);
                string add2 = DataManager.getEquipStrengthData().ShowPropertyToChinese(an.AddadAttr2, 0, false, false, null, null, false);
                jishushuxing = base1 + "    \n\n" + add1 + "\n" + add2;
                m_itemProperty.text = jishushuxing;
            }
            else
            {
                // Other item types hide the equipment section and clear the property text, so text
                // from an earlier equipment offer does not remain.
                equipDis.SetActive(false);
                m_itemProperty.text = string.Empty;
            }

        }

        void SureBuyClick(GameObject go)
        {
            // The price compared here comes from the label set in onShow, so this handler relies
            // on onShow having run for the current offer.
            if (UserData.me.player.Diamond >= int.Parse(valueLabel.text))
            {
                // The overflow check receives the purchase handler. When the check returns false,
                // the handler runs at once instead.
                if (!PanelManage.me.OpenBagOverflow(OnBagOverFlowHandle))
                {
                    OnBagOverFlowHandle();
                }

            }
            else
            {
                // Too few diamonds only shows the Name165 tip and sends nothing.
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name165), 2);
            }
        }

        /// <summary>
        /// 背包不满情况下处理
        /// </summary>
        private void OnBagOverFlowHandle()
        {
            // If the activity data still allows buying, the request carries eventid 9, the offer's
            // Id as dayid, and the item id. BuyHandler runs on the reply.
            if (DataManager.getNewActivityData().IsCanBuy())
            {
                HttpMgr.me.SendMsg("event/limititem", BuyHandler, false, UrlParam.GenParams("eventid", 9),
                UrlParam.GenParams("dayid", DataManager.getNewActivityData().buyData.Id),
                    UrlParam.GenParams("itemid", DataManager.getNewActivityData().buyData.item.item.Id));
            }
            else
            {
                // When buying is no longer allowed, the dialog closes and the list panel rebuilds
                // its slots, so the remaining counts shown there are redrawn.
                OnClose(null);
                PanelManage.me.GetPanel<UiXianShiPanel>(PanelID.XianShiPanel).UpdateList();
            }
        }

        /// <summary>
        /// On a reply, the dialog closes and a sound plays. The list panel is not refreshed here.
        /// </summary>
        private void BuyHandler(List<MsgData> listData)
        {
            OnClose(null);
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0016", AudioManager.ChannelName.Sound, false, false);
        }

        private void ShowNewEquipPro(NewEquip equip)
        {
            ShowFanHui(true);
        }

        /// <summary>
        /// True shows FanHui in place of the confirm button, and false restores the confirm button.
        /// Exactly one of the two is active after each call.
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
