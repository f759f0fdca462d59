/*
 * Confirmation panel for buying one arena shop item. onShow fills the labels and sprites from the
 * UIArenaShopBuyData singleton and adds equipment type and attribute text when the item is
 * equipment. The confirm button compares arena points with the displayed price and passes through
 * the bag-overflow check. It then sends the purchase by slot position and deducts the price
 * locally. When the reply arrives, the panel hides and the shop panel's current shop is redrawn.
 */
using UnityEngine;

using Common;
using DataMgr;
using Deploy;
using Net;
using Net.Data;
using System.Collections.Generic;

using Client.Data;

namespace UI
{
	public class UIArenaShopBuy : PanelBase
    {
        const PanelID id = PanelID.ArenaShopBuyPanel;
        public UISprite icon;
        public UILabel valueLabel;
        public UISprite moneyIcon;
        public UILabel nameLabel;
        public UILabel desc;
        public UILabel buyCount;
        public UILabel haveCount;
        public UIButton sureBtn;
        public GameObject suiPian;
        public UILabel equipPos;
        public UILabel ItemNum;

        UILabel m_itemProperty;
        GameObject equipDis;

        public UISprite Kuang;//品质框
        UISprite Di;//品质底
        
        GameObject pClothObj;
        GameObject pFanHuiObj;

        string fix;
        string ench;
        string jishushuxing;

        public override string GetResPath()
        {
            return "UiShopBuy.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaShopBuyPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            ItemNum = PanelTools.Find<UILabel>(Root, "WuPinTu/TuPian/ItemNum");
            equipPos = PanelTools.Find<UILabel>(Root, "WuPinTu/EquipPos");
            mIsCanEase = true;
            icon = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Tu");
            valueLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/JiaGe/JiaGe");
            suiPian = PanelTools.Find(Root, "WuPinTu/TuPian/SuiPian");
            moneyIcon = PanelTools.Find<UISprite>(Root, "WuPinTu/JiaGe/JinQianBiao");
            nameLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/MingCheng");
            desc = PanelTools.Find<UILabel>(Root, "WuPinTu/JieShao/WenZi");
            buyCount = PanelTools.Find<UILabel>(Root, "WuPinTu/GouMaiShuLiang");
            haveCount = PanelTools.Find<UILabel>(Root, "WuPinTu/YongYou");
            sureBtn = PanelTools.FindChild(Root, "Button").GetComponent<UIButton>();

			// The close and return buttons both go to OnClose, which hides this panel through the
			// panel switcher.
			pClothObj = PanelTools.FindChild(Root, "ButtonClose");
			pFanHuiObj = PanelTools.FindChild(Root, "FanHui");
            m_itemProperty = PanelTools.Find<UILabel>(Root, "WuPinTu/JieShao/ShuXing");
            equipDis = PanelTools.Find(Root, "WuPinTu/JieShao/equip");
            Kuang = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Kuang");
            Di = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Di");
			UIEventListener.Get (pClothObj).onClick =OnClose;
			UIEventListener.Get (pFanHuiObj).onClick =OnClose;
            UIEventListener.Get(sureBtn.gameObject).onClick = SureBuyClick;
            SetVisible(false);
        }

        void OnClose(GameObject go)
		{
			Game.Ins.SwitchPanel (SwitchPanelType.SwitchHidePanel, PanelID.ArenaShopBuyPanel, null, true);
		}
        protected override void onShow()
        {
            // The equipment label is hidden first and shown again only in the equipment branch, so
            // other items never show an old value.
            equipPos.gameObject.SetActive(false);
            base.onShow();
			// Each new display starts with the buy button shown and the return button hidden.
			ShowFanHui(false);
            nameLabel.text = Singleton<UIArenaShopBuyData>.me.name;
            valueLabel.text = Singleton<UIArenaShopBuyData>.me.value.ToString();
            desc.text = Singleton<UIArenaShopBuyData>.me.desc;
            icon.spriteName = Singleton<UIArenaShopBuyData>.me.iconName;
            moneyIcon.spriteName = Singleton<UIArenaShopBuyData>.me.moneyIconName;
            buyCount.text = Singleton<UIArenaShopBuyData>.me.buyCount;
            haveCount.text = Singleton<UIArenaShopBuyData>.me.haveCount;
            Kuang.spriteName = Singleton<UIArenaShopBuyData>.me.KuangQuality;
            Di.spriteName = Singleton<UIArenaShopBuyData>.me.DiQuality;
            suiPian.SetActive(Singleton<UIArenaShopBuyData>.me.m_itemData.ItemType == (int)Deploy.ItemType.Debris ? true : false);
            // The count badge appears only for stacks above one: nums 5 shows "5", nums 1 shows
            // nothing.
            if (Singleton<UIArenaShopBuyData>.me.nums > 1)
            {
                ItemNum.gameObject.SetActive(true);
                ItemNum.text = Singleton<UIArenaShopBuyData>.me.nums.ToString();
            }
            else
            {
                ItemNum.gameObject.SetActive(false);
            }
            if (Singleton<UIArenaShopBuyData>.me.m_itemData.ItemType == (int)Deploy.ItemType.Equip)//装备
            {
                equipDis.SetActive(true);
                equipPos.gameObject.SetActive(true);
                // Equipment data is looked up with the item id, so the equipment table must use
                // the same ids as the item table.
                EquipmentData m_equipData = Singleton<Table<EquipmentData>>.me.GetById(Singleton<UIArenaShopBuyData>.me.mId);
                equipPos.text = "【" + DataManager.getEquipStrengthData().GetEquipType(m_equipData.Type) + "】";//装备类型拼接此属性
                string basicShuXing = DataManager.getEquipStrengthData().ShowPropertyToChinese(m_equipData.BaseAttrProperty, m_equipData.BaseAttrValue);
                string str1 = DataManager.getEquipStrengthData().ShowPropertyToChinese(m_equipData.AddadAttr1, 0);
                string str2 = DataManager.getEquipStrengthData().ShowPropertyToChinese(m_equipData.AddadAttr2, 0);
                // Base attribute, blank lines, then the two extra attributes; kept in jishushuxing
                // so ShowNewEquipPro can reuse it.
                jishushuxing = basicShuXing + "    \n\n" + str1 + "\n" + str2;
                m_itemProperty.text = jishushuxing;
            }
            else
            {
                equipDis.SetActive(false);
                m_itemProperty.text = string.Empty;
            }
        }

        void SureBuyClick(GameObject go)
        {
            // The price comes from the label, which holds the value copied from the shop tile; if
            // the player has too few points, a tip is shown and nothing is sent.
            if (Singleton<UserData>.me.player.Arena.Value >= int.Parse(valueLabel.text))
            {
                // OpenBagOverflow receives the purchase as a callback; when it returns false, the
                // purchase runs at once.
                if (!PanelManage.me.OpenBagOverflow(OnBagOverFlowHandle))
                {
                    OnBagOverFlowHandle();
                }
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name91),2);
            }
            
        }
        void OnBagOverFlowHandle()
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("arena/buyitem", BuyHandler, false, UrlParam.GenParams("addr", Singleton<UIArenaShopBuyData>.me.pos));
            // The request carries only the slot index as addr, and the price is deducted here, not
            // in BuyHandler.
            Singleton<UserData>.me.player.Arena.Value -= int.Parse(valueLabel.text);
        }
        void BuyHandler(List<MsgData> listData)
        {
            SetVisible(false);
            // listData is not read; the redraw uses whichever shop UIShopManager currently shows.
            PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel).mShowShop.UpdateUiFromShop();
        }
        void ShowNewEquipPro(Net.Data.NewEquip equip)
        {
            // Switches to the return button and shows the saved attribute text; fix and ench are
            // cleared, so only jishushuxing appears.
            ShowFanHui(true);
            fix = string.Empty;
            ench = string.Empty;
            m_itemProperty.text = jishushuxing + fix + ench;
        }

		void ShowFanHui(bool isRt)
		{
			if(isRt)
			{
				sureBtn.gameObject.SetActive(false);
				pFanHuiObj.SetActive(true);
			}else{
				sureBtn.gameObject.SetActive(true);
				pFanHuiObj.SetActive(false);
			}
		}
        
    }
}
