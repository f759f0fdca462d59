/*
 * Lets the player buy vigour with diamonds, using the same prefab path as UiDiamondToCoin. Initimp
 * reads the VIP vigour limit once. Each show sets the title and a text giving the diamond price
 * from the VigourData row for BuyTimes + 1, along with the number of purchases so far. A tap sends
 * item/exchange with type 2, sets the main UI flag and hides the panel right away; the reply
 * handler does nothing.
 */
using Client.Data;
using DataMgr;
using Net;
using UnityEngine;
using System.Collections.Generic;

namespace UI
{
    public class UiDiamondToVigour : PanelBase
    {
        private const PanelID id = PanelID.ChangeToVigour;

        private UILabel mShowLbl;

        private UILabel TitleLabel;

        public int mTotalExchangeCount;

        private GameObject mItem;

        private int mCount;

        private bool isHadClick;

        public override string GetResPath()
        {
            // This is the same path UiDiamondToCoin loads, so the child lookups in Initimp run
            // against that prefab.
            return "UiDiamondToCoin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ChangeToVigour;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            mCount = Table<VipData>.me.GetAllData().Count;
            // The limit is worked out only once, in Initimp, so it reflects the player's VIP level
            // at that moment; if several rows match, the last one wins.
            for (var i = 0; i < Table<VipData>.me.GetAllData().Count; i++)
            {
                var vipData = Table<VipData>.me.GetAllData()[i] as VipData;
                if (vipData.Level == Singleton<Client.Data.UserData>.me.player.Vip)
                {
                    mTotalExchangeCount = Table<VipData>.me.datas[i].Vigour;
                }
            }

            m_clostBtn = PanelTools.Find(Root, "ButtonBack");
            mShowLbl = PanelTools.Find<UILabel>(Root, "ShowLbl");
            TitleLabel = PanelTools.Find<UILabel>(Root, "Bg/Label");
            UIEventListener.Get(PanelTools.Find(Root, "Button1")).onClick = OnCashHandle;

            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // Reset on each show, so only one tap per showing sends a request.
            isHadClick = false;
            UpdateUI();
        }

        private void UpdateUI()
        {
            TitleLabel.text = StringManager.me.GetById(StringIndex.Name477);
            // The bracketed hex value is an NGUI colour tag that colours the text after it.
            mShowLbl.text = StringManager.me.GetById(StringIndex.Name300) + "[FFF024]" +
                            Table<VigourData>.me.GetById(Singleton<Client.Data.UserData>.me.player.Vigour.BuyTimes + 1).Diamond +
                            StringManager.me.GetById(StringIndex.Name301) +
                            Singleton<Client.Data.UserData>.me.player.Vigour.BuyTimes +
                            StringManager.me.GetById(StringIndex.Name302);
        }

        private void OnCashHandle(GameObject go)
        {
            if (isHadClick)
                return;
            isHadClick = true;
            HttpMgr.me.SendMsg("item/exchange", AddCoinCallBack, false, UrlParam.GenParams("type", 2));
            DataManager.getUiMainData().IfVigourSure = true;
            // The panel hides right after sending, without waiting for the reply.
            SetVisible(false);
        }

        private void AddCoinCallBack(List<MsgData> allData)
        {
        }
    }
}
