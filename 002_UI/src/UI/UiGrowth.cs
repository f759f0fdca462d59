/*
 * Growth fund panel. Initimp builds one GrowthItem per table row and sums their diamonds.
 * UpdateShow maps the player's GrowthFund flags and team level onto the buy buttons and item
 * states. Buying and claiming send HTTP requests, and their handlers store the returned GrowthFund
 * value, refresh the view and update the action panel's red point. A claim also lists received
 * diamonds and opens the mail reward panel.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UI;
using Common;
using Net;
using Client.Data;

namespace UI
{
    public class UiGrowth : PanelBase
    {
        private const PanelID id = PanelID.GrowthPanel;
        private GameObject ItemPrefab;
        private GameObject BuyButton;
        private GameObject ChongZhiButton;
        private GameObject Grid;
        private GameObject HasBuyButton;
        private UIScrollView scrollView;
        private UILabel DiamondShow;
        private List<GameObject> mItems;
        private List<GrowthItem> mGrowthItems;
        private ArrayList GrowthDataList;
        private bool hasBuy;

        public override PanelID GetPanelID()
        {
            return PanelID.GrowthPanel;
        }


        public override string GetResPath()
        {
            return "UiGrowthFund.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // The item template is the second prefab passed in.
            ItemPrefab = prefabs[1];
            mItems = new List<GameObject>();
            GrowthDataList = Singleton<Table<UiGrowthData>>.me.GetAllData();//静态表数据
            ItemPrefab = prefabs[1];
            Grid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            scrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton"); ;
            BuyButton = PanelTools.FindChild(Root, "BuyButton");
            HasBuyButton = PanelTools.FindChild(Root, "HasBuy");
            ChongZhiButton = PanelTools.FindChild(Root, "ChongZhiButton");
            DiamondShow = PanelTools.Find<UILabel>(Root, "Bg/Shu");
            UIEventListener.Get(BuyButton).onClick = OnBuyButtonClick;
            UIEventListener.Get(ChongZhiButton).onClick = OnChongZhiClick;
            mGrowthItems = new List<GrowthItem>();
            GrowthItemsInit();
            // The panel starts hidden once its items are built.
            this.SetVisible(false);


        }

        /// <summary>
        /// Switches to the VIP panel in details mode, then hides this panel and closes the action
        /// panel.
        /// </summary>
        private void OnChongZhiClick(GameObject go)
        {
            Game.Ins.RestPanel();
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
            this.SetVisible(false);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();

        }

        private void OnBuyButtonClick(GameObject go)
        {
            // A VIP level below 2 only shows a tip, and no request is sent.
            if (Singleton<UserData>.me.player.Vip < 2)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name159), 2);
                return;
            }
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("event/buyfund", OnBuyButtonHandler);

        }

        private void OnBuyButtonHandler(List<MsgData> ListData)
        {
            // Both reward lists are emptied before the response is read; only ACK_EVENT_GROWTHFUND
            // messages change state here.
            DataMgr.DataManager.getMailData().mItemList.Clear();
            DataMgr.DataManager.getCallRewardData().mCardList.Clear();
            for (int i = 0; i < ListData.Count; i++)
            {
                int MsgId = ListData[i].MsgId;
                if (MsgId == Convert.ToInt32(Net.MsgId.ACK_EVENT_GROWTHFUND))
                {
                    Net.Data.GrowthData pData = MsgJson.JsonDeserializeObject<Net.Data.GrowthData>(ListData[i].Data);
                    Singleton<UserData>.me.player.Event.GrowthFund = pData.Value;
                }
            }
            UpdateShow();
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.GrowthPlan);
        }

        protected override void onShow()
        {
            base.onShow();
            // The depth counter is raised before the scroll view's depth is assigned.
            mDepthCount += 1;
            Singleton<GameUIManager>.me.SetUIPanelDepth(scrollView.gameObject);
            // Buttons are reset to the not-bought state, so UpdateShow only has to switch them
            // when the fund is bought.
            BuyButton.SetActive(true);
            HasBuyButton.SetActive(false);
            UpdateShow();
            UpdateScrollViewFoces();
        }

        private void UpdateScrollViewFoces()
        {
            // Scrolls to the top when the first item is HasNotBuy, otherwise to the first
            // CanReceive item; mGrowthItems must not be empty.
            if (mGrowthItems[0].status == GrowthItemStatus.HasNotBuy)
            {
                scrollView.SetDragAmount(0, 0f, false);
                return;
            }
            for (int i = 0; i < mGrowthItems.Count; i++)
            {
                if (mGrowthItems[i].status == GrowthItemStatus.CanReceive)
                {
                    // With 8 items, index 1 scrolls to 0.125, while index 4 uses i + 1 and scrolls
                    // to 0.625.
                    if (i < 2)
                    {
                        scrollView.SetDragAmount(0, i * 1f / mGrowthItems.Count, false);
                        break;
                    }
                    else
                    {
                        scrollView.SetDragAmount(0, (i + 1) * 1f / mGrowthItems.Count, false);
                        break;
                    }
                }
            }
        }

        private void GrowthItemsInit()
        {
            int i = 0;
            mGrowthItems.Clear();
            int totalDiamond = 0;
            foreach (UiGrowthData GrowthData in GrowthDataList)
            {
                totalDiamond += GrowthData.Diamond;
                // Items are laid out 130 units apart from x = -195, e.g. the third at x = 65.
                mGrowthItems.Add(new GrowthItem(Grid, ItemPrefab, GrowthData, new Vector3(-195 + 130 * i, 21, 0), OnClickHandle));
                i++;
            }
            UpdateShow();
            UpdateScrollViewFoces();
            DiamondShow.text = totalDiamond.ToString();
        }

        private void OnClickHandle(UiGrowthData data)
        {
            Debuger.Log(data.NeedLevel + "   " + Singleton<UserData>.me.player.Event.GrowthFund);
            int Event_GrowthFund = (int)Singleton<UserData>.me.player.Event.GrowthFund;

            // Flag 0 of GrowthFund marks the fund as bought; claiming is refused without it.
            if (!Utils.getGuideCommonValue(0, Event_GrowthFund))
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name917), 2);
                return;
            }
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("event/fund", OnBuyButtonHandler1, false, UrlParam.GenParams("level", data.NeedLevel));


            // Runs right after the request is sent, before its response updates GrowthFund.
            UpdateShow();
        }
        private void OnBuyButtonHandler1(List<MsgData> ListData)
        {
            DataMgr.DataManager.getMailData().mItemList.Clear();
            DataMgr.DataManager.getCallRewardData().mCardList.Clear();
            for (int i = 0; i < ListData.Count; i++)
            {
                int MsgId = ListData[i].MsgId;
                if (MsgId == Convert.ToInt32(Net.MsgId.ACK_EVENT_GROWTHFUND))
                {
                    Net.Data.GrowthData pData = MsgJson.JsonDeserializeObject<Net.Data.GrowthData>(ListData[i].Data);
                    Singleton<UserData>.me.player.Event.GrowthFund = pData.Value;
                }
                // Diamond acks become client items queued in the mail item list that the reward
                // panel shows.
                if (MsgId == Convert.ToInt32(Net.MsgId.ACK_DIAMOND))
                {
                    Net.Data.BaseNetData pData = MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(ListData[i].Data);
					Client.Data.Item item = Utils.CreateClientItem(pData.Changed, 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001,true);
                    Utils.AddToArrayList(item, DataMgr.DataManager.getMailData().mItemList);
                }
            }
            UpdateShow();
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.GrowthPlan);
            UIMailReward MailReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            MailReward.ClearUI();
            MailReward.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel);
        }
        private void UpdateShow()
        {
            int Event_GrowthFund = (int)Singleton<UserData>.me.player.Event.GrowthFund;
            // When hasBuy is false the buttons stay as onShow set them.
            hasBuy = Utils.getGuideCommonValue(0, Event_GrowthFund);

            if (hasBuy)
            {
                BuyButton.SetActive(false);
                HasBuyButton.SetActive(true);
            }
            int i = Singleton<UserData>.me.player.TeamLevel;
            // One item unlocks per 10 team levels. Level 37 gives gear 3, so items 0-2 check flags
            // 1-3 for HasReceived or CanReceive, and items 3-7 become CannotReceive. mGrowthItems
            // needs at least max(gear, 8) entries.
            int gear = i / 10;

            for (int j = 0; j < gear; j++)
            {
                mGrowthItems[j].status = (Utils.getGuideCommonValue(j + 1, Event_GrowthFund)) ? GrowthItemStatus.HasReceived : GrowthItemStatus.CanReceive;
                mGrowthItems[j].UpdataShow();
            }
            if (gear < 8)
            {
                for (int m = gear; m < 8; m++)
                {
                    mGrowthItems[m].status = GrowthItemStatus.CannotReceive;
                    mGrowthItems[m].UpdataShow();
                }
            }
        }

        private void ClearItems()
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                GameObject.Destroy(mItems[i]);
            }

            mItems.Clear();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Closing this panel also closes the action panel.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
    }
}
