/*
 * Buy dialog for one expedition-shop good whose details sit in the shared UiCrusadeShopBuyData,
 * filled before the panel opens. onShow copies the name, price, icons, counts, frame and
 * background from that data. SureBuyClick compares the player's expedition score with the stored
 * price, sends expd/buyitem with the good's pos and lowers the score locally at once. BuyHandler
 * hides the dialog and has the shop screen's current page redraw.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using Net;
using Net.Data;

namespace UI
{
    /// <summary>
    /// 征掠商店购买界面: the expedition shop's goods that UiCrusadeShop put in UiCrusadeShopBuyData, bought with the
    /// expedition score (expd/buyitem, as the arena and guild shops buy theirs).
    /// </summary>
    public class UiCrusadeShopBuy : PanelBase
    {
        const PanelID id = PanelID.CrusadeShopBuyPanel;
        UISprite icon;
        UILabel valueLabel;
        UISprite moneyIcon;
        UILabel nameLabel;
        UILabel desc;
        UILabel buyCount;
        UILabel haveCount;
        UISprite Kuang;
        UISprite Di;
        UILabel ItemNum;

        public override string GetResPath()
        {
            // Shares the buy prefab with the seaway buy dialog; each opens under its own PanelID.
            return "UiShopBuy.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CrusadeShopBuyPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            ItemNum = PanelTools.Find<UILabel>(Root, "WuPinTu/TuPian/ItemNum");
            icon = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Tu");
            valueLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/JiaGe/JiaGe");
            // The currency sprite, frame and background are set per good in onShow from the shared
            // data.
            moneyIcon = PanelTools.Find<UISprite>(Root, "WuPinTu/JiaGe/JinQianBiao");
            nameLabel = PanelTools.Find<UILabel>(Root, "WuPinTu/MingCheng");
            desc = PanelTools.Find<UILabel>(Root, "WuPinTu/JieShao/WenZi");
            buyCount = PanelTools.Find<UILabel>(Root, "WuPinTu/GouMaiShuLiang");
            haveCount = PanelTools.Find<UILabel>(Root, "WuPinTu/YongYou");
            Kuang = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Kuang");
            Di = PanelTools.Find<UISprite>(Root, "WuPinTu/TuPian/Di");
            UIEventListener.Get(PanelTools.FindChild(Root, "ButtonClose")).onClick = OnClose;
            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = SureBuyClick;
            SetVisible(false);
        }

        void OnClose(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.CrusadeShopBuyPanel, null, true);
        }

        protected override void onShow()
        {
            base.onShow();
            // Reads only the shared data singleton, so it must hold this good before the switch to
            // this panel; if it still holds the previous good, that good is shown.
            nameLabel.text = UiCrusadeShopBuyData.me.name;
            valueLabel.text = UiCrusadeShopBuyData.me.value.ToString();
            desc.text = UiCrusadeShopBuyData.me.desc;
            icon.spriteName = UiCrusadeShopBuyData.me.iconName;
            moneyIcon.spriteName = UiCrusadeShopBuyData.me.moneyIconName;
            buyCount.text = UiCrusadeShopBuyData.me.buyCount;
            haveCount.text = UiCrusadeShopBuyData.me.haveCount;
            Kuang.spriteName = UiCrusadeShopBuyData.me.KuangQuality;
            Di.spriteName = UiCrusadeShopBuyData.me.Di;
            ItemNum.text = UiCrusadeShopBuyData.me.nums.ToString();
        }

        void SureBuyClick(GameObject go)
        {
            // The price compared here is the stored number, not the label text. Example: with
            // ExpdScore 800 and value 300, the request goes out and ExpdScore becomes 500 at once,
            // before the reply. With ExpdScore 200, only the Name46 tip shows.
            if (UserData.me.player.ExpdScore >= UiCrusadeShopBuyData.me.value)
            {
                // The good's pos is sent as the addr parameter.
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("expd/buyitem", BuyHandler, false, UrlParam.GenParams("addr", UiCrusadeShopBuyData.me.pos));
                UserData.me.player.ExpdScore -= UiCrusadeShopBuyData.me.value;
            }
            else
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name46));
            }
        }

        void BuyHandler(List<MsgData> listData)
        {
            // The reply's messages are not read here; the redraw uses the shop data as
            // UpdateUiFromShop finds it on the page the shop screen shows.
            SetVisible(false);
            PanelManage.me.GetPanel<UIShopManager>(PanelID.ShopPanel).mShowShop.UpdateUiFromShop();
        }
    }
}
