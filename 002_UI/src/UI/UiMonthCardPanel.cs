/*
 * Shows the normal and high month cards, each with a remaining-days label and buy, renew or claim
 * buttons. Each MonthCardItem keeps its card id (1 for normal, 2 for high) and the panel's
 * UpdateShow as its reply handler. UpdateShow passes any server reply to the activity data,
 * rebuilds both cards from player.Privilege.MonthCard and refreshes the month card red point on
 * the action panel. UpdateState clears and hides all three buttons every time, then shows and
 * wires only those that fit the card's end time, start time and claimed flag. A claim posts
 * event/monthcard with t set to the card id, and buy and renew both pay for the product whose id
 * equals the card id.
 */
using Net.Data;
using System.Collections.Generic;
using Client.Data;
using Client;
using Net;
using UnityEngine;

namespace UI
{
    //月卡
    public class UiMouthCardPanel : PanelBase
    {
        private const PanelID id = PanelID.MonthCardPanel;
        MonthCardItem monthCard;
        MonthCardItem gaoJiMonthCard;
        public override PanelID GetPanelID()
        {
            return PanelID.MonthCardPanel;
        }
        public override string GetResPath()
        {
            return string.Empty;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            SetVisible(false);
            monthCard = new MonthCardItem();
            // Card ids 1 and 2 are also the ProductData ids paid for and the t parameter of claim
            // requests.
            monthCard.Init(PanelTools.Find(Root, "YueKa1"), 1, UpdateShow);
            gaoJiMonthCard = new MonthCardItem();
            gaoJiMonthCard.Init(PanelTools.Find(Root, "YueKa2"), 2, UpdateShow);
        }

        protected override void onShow()
        {
            base.onShow();
           // A null reply skips MsgBack and only redraws from the current player data.
           UpdateShow(null);            
           Debuger.LogWarning(Singleton<UserData>.me.player.Privilege.MonthCard.HighEndTime);
        }
        //月卡信息回调刷新
        public void UpdateShow(List<MsgData> data)
        {     
            if (data != null)
            {               
                DataMgr.DataManager.getNewActivityData().MsgBack(data);
            }
            monthCard.UpdateState(false);
            gaoJiMonthCard.UpdateState(true);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.MonthCard);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Closing this panel also closes the action panel.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
    }
    public class MonthCardItem
    {
        GameObject lingQuBtn;
        GameObject xuFeiBtn;
        GameObject buyBtn;
        UILabel leftTime;
        int id;
        MsgCallBackHandler c;

        public MonthCardItem()
        {

        }

        /// <summary>
        /// Only finds the objects; UpdateState attaches the button handlers later.
        /// </summary>
        public void Init(GameObject obj, int id, MsgCallBackHandler c)
        {
            lingQuBtn = PanelTools.Find(obj, "Button/Button1");
            xuFeiBtn = PanelTools.Find(obj, "Button/Button2");
            buyBtn = PanelTools.Find(obj, "Button/Button3");
            leftTime = PanelTools.Find<UILabel>(obj, "ShengYuTianShu");
            this.id = id;
            this.c = c;
        }

        private void OnLingQuClick(GameObject go)
        {
            // A card whose claimed flag is already set sends nothing; && binds tighter than ||, so
            // each id is checked only against its own flag.
            if (id == 1 && Singleton<UserData>.me.player.Privilege.MonthCard.IsNormalGot || id == 2 && Singleton<UserData>.me.player.Privilege.MonthCard.IsHighGot)
            {
                return;
            }
            HttpMgr.me.SendMsg("event/monthcard", c, false, UrlParam.GenParams("t", id));
        }

        private void OnXuFeiClick(GameObject go)
        {
           DataMgr.DataManager.getVipData().PayForProduct(Table<ProductData>.me.GetById(id));
            //发送充值
        }

        private void OnGouMaiClick(GameObject go)
        {
            //发送充值
            DataMgr.DataManager.getVipData().PayForProduct(Table<ProductData>.me.GetById(id));
        }

        public void UpdateState(bool IsGaoJi)
        {
            // Handlers and visibility are reset first, so a button left over from the previous
            // state neither shows nor fires.
            UIEventListener.Get(lingQuBtn).onClick = null;
            UIEventListener.Get(buyBtn).onClick = null;
            UIEventListener.Get(xuFeiBtn).onClick = null;


            MonthCard data = Singleton<UserData>.me.player.Privilege.MonthCard;
            lingQuBtn.SetActive(false);
            xuFeiBtn.SetActive(false);
            buyBtn.SetActive(false);
            leftTime.gameObject.SetActive(false);
            if (IsGaoJi)
            {
                Debuger.LogWarning(Singleton<ServerTime>.me.serverTime + "/" + data.HighEndTime + "/" + data.IsHighGot + "/");
                // Expired or never bought: only the buy button, labelled Name42, is shown.
                if (Singleton<ServerTime>.me.serverTime >= data.HighEndTime)
                {
                    buyBtn.SetActive(true);
                    UIEventListener.Get(buyBtn).onClick = OnGouMaiClick;
                    PanelTools.Find<UILabel>(buyBtn, "Label").text = Singleton<StringManager>.me.GetById(StringIndex.Name42);
                }
                else//可以领取
                {
                    leftTime.gameObject.SetActive(true);
                    long daoqiTime = data.HighEndTime - Singleton<ServerTime>.me.serverTime;
                    // Whole days left, rounded down, e.g. 200000 seconds left gives 2.
                    int _days = (int)(daoqiTime / 86400);//剩余时间
                    // The same UpdateLeftTime value fills the label and drives UpdateBtnState; the
                    // high card passes 300 as the format's first argument and the normal card 100.
                    leftTime.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name881), 300, UpdateLeftTime(_days, data.IsHighGot, data.HighStartTime));
                    UpdateBtnState(UpdateLeftTime(_days, data.IsHighGot, data.HighStartTime), data.IsHighGot, data.HighStartTime, data.HighEndTime);
                }
            }
            else
            {
                if (Singleton<ServerTime>.me.serverTime >= data.NormalEndTime)
                {
                    buyBtn.SetActive(true);
                    UIEventListener.Get(buyBtn).onClick = OnGouMaiClick;
                    PanelTools.Find<UILabel>(buyBtn, "Label").text = Singleton<StringManager>.me.GetById(StringIndex.Name42);
                }
                else
                {
                    leftTime.gameObject.SetActive(true);
                    long daoqiTime = data.NormalEndTime - Singleton<ServerTime>.me.serverTime;
                    int _days = (int)(daoqiTime / 86400);//剩余时间
                    leftTime.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name881), 100, UpdateLeftTime(_days, data.IsNormalGot, data.NormalStartTime));
                    Debuger.LogWarning(Singleton<ServerTime>.me.serverTime + "/" + data.NormalEndTime + "/" + data.IsNormalGot + "/" + (data.NormalEndTime - data.NormalStartTime) / 86400f);
                    Debuger.LogWarning(Singleton<ServerTime>.me.serverTime + "/" + data.NormalEndTime + "/" + data.IsNormalGot + "/" + (daoqiTime )/ 86400f+"/" +data.NormalStartTime);

                    UpdateBtnState(UpdateLeftTime(_days, data.IsNormalGot, data.NormalStartTime), data.IsNormalGot, data.NormalStartTime, data.NormalEndTime);
                }
            }
        }

        /// <summary>
        /// 更新按钮状态 true可领取
        /// </summary>
        void UpdateBtnState(int days, bool state, long times, long endtimes)
        {
            // At one day or less left, both renew and claim are offered, and the claim label shows
            // Name858 when already claimed and Name859 otherwise.
            if (endtimes - Singleton<ServerTime>.me.serverTime <= 86400 && endtimes - Singleton<ServerTime>.me.serverTime > 0)
            { //续费小于一天显示续费可领取
                xuFeiBtn.SetActive(true);
                UIEventListener.Get(xuFeiBtn).onClick = OnXuFeiClick;
                lingQuBtn.SetActive(true);
                UIEventListener.Get(lingQuBtn).onClick = OnLingQuClick;
                PanelTools.Find<UILabel>(lingQuBtn, "Label").text = state ? Singleton<StringManager>.me.GetById(StringIndex.Name858) : Singleton<StringManager>.me.GetById(StringIndex.Name859);
            }
            else
            {
                buyBtn.SetActive(true);
                // Otherwise only the buy button is shown; before the start time it gets a label
                // but no handler, because UpdateState cleared it, so clicking does nothing.
                if (Singleton<ServerTime>.me.serverTime < times)
                {
                    PanelTools.Find<UILabel>(buyBtn, "Label").text = Singleton<StringManager>.me.GetById(StringIndex.Name858);
                }
                else
                {
                    PanelTools.Find<UILabel>(buyBtn, "Label").text = state ? Singleton<StringManager>.me.GetById(StringIndex.Name858) : Singleton<StringManager>.me.GetById(StringIndex.Name859);
                    // From the start time on, the buy button works as the claim button.
                    UIEventListener.Get(buyBtn).onClick = OnLingQuClick;
                }
            }
        }

        /// <summary>
        /// Gives 31 before the start time, and from 31 days on 31 if claimed and 32 if not;
        /// otherwise it gives days, plus one when not yet claimed, e.g. 2 days left gives 3
        /// unclaimed and 2 claimed.
        /// </summary>
        private int UpdateLeftTime(int days, bool state, long times)
        {
            Debuger.Log(days + "/" + state + "/" + times);
            if (Singleton<ServerTime>.me.serverTime< times)
            {//如果还没到可以领取的日子
                 return 31;
            }
             
            if (days >= 31)
            {
                return state ? 31 : 32;
            }
            return state ? days : days + 1;
        }
    }
}
