/*
 * Shows one seaway-shop good in a buy dialog and buys it. onShow copies the name, description,
 * price, icon and count from the ShopItem in item, so item must be set before the panel is shown.
 * SureBuyClick reads the price back from valueLabel, sends the buy request and lowers the local
 * coin count at once. BuyHandler stores the returned shop, hides the dialog and has the shop
 * screen's current page redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using Net;
using Net.Data;

namespace UI
{
    /// <summary>
    /// 海路商店购买界面: the seaway shop's good that UiSeawayShop hands it, bought with the seaway coins
    /// (seaway/buyitem, as the arena, expedition and guild shops buy theirs); the reply's shop redraws the page.
    /// </summary>
    public class UIGreatShopBuy : PanelBase
    {
        const PanelID id = PanelID.GreatShopBuyPanel;
        /// <summary>
        /// Set by the caller before the panel is shown; onShow reads it without a null check.
        /// </summary>
        public ShopItem item;
        UISprite icon;
        UILabel valueLabel;
        UILabel nameLabel;
        UILabel desc;
        UILabel ItemNum;

        public override string GetResPath()
        {
            return "UiShopBuy.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GreatShopBuyPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            ItemNum = PanelTools.Find<UILabel>(Root, "WuPinTu/TuPian/ItemNum");
            icon = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Tu");
            valueLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/JiaGe/JiaGe");
            nameLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/MingCheng");
            desc = PanelTools.Find<UILabel>(Root, "WuPinTu/JieShao/WenZi");
            UIEventListener.Get(PanelTools.FindChild(Root, "ButtonClose")).onClick = OnClose;
            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = SureBuyClick;
            SetVisible(false);
        }

        void OnClose(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.GreatShopBuyPanel, null, true);
        }

        protected override void onShow()
        {
            base.onShow();
            nameLabel.text = item.mItemData.Name;
            // The price is copied as text from the shop row's label, and SureBuyClick parses this
            // same text, so the label must hold a plain integer.
            valueLabel.text = item.ValueLabel.text;
            desc.text = item.mItemData.Desc;
            icon.spriteName = item.ItemIcon.spriteName;
            ItemNum.text = item.numsLabel.text;
        }

        void SureBuyClick(GameObject go)
        {
            // Example: with 500 coins and a price label of "300", the request goes out and the
            // local count drops to 200 before any reply. With 200 coins, the Name46 tip shows and
            // nothing is sent.
            if (UserData.me.player.Seaway.Coin >= int.Parse(valueLabel.text))
            {
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("seaway/buyitem", BuyHandler, false, UrlParam.GenParams("addr", item.index));
                UserData.me.player.Seaway.Coin -= int.Parse(valueLabel.text);
            }
            else
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name46));
            }
        }

        void BuyHandler(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == System.Convert.ToInt32(MsgId.ACK_SEAWAY_SHOP))
                {
                    // Only ACK_SEAWAY_SHOP messages replace the cached shop. Other messages are
                    // skipped, and a reply without one keeps the old shop.
                    UserData.me.player.Seaway.Shop = MsgJson.JsonDeserializeObject<ShopMsg>(listData[i].Data).Shop;
                }
            }
            SetVisible(false);
            // mShowShop is whichever page the shop screen last showed; UpdateUiFromShop redraws it
            // from the shop data just stored.
            PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel).mShowShop.UpdateUiFromShop();
        }
    }
}
