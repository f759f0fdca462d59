/*
 * Runs the star-breakthrough popup for the card held in the god data. It shows a breakthrough exp
 * bar that grows with server time, plus today's coin and diamond prices for the next breakthrough,
 * and sends a card/break request when either pay button is tapped. While shown, it registers
 * BackUpdate on the god panel so that panel can refresh it, and onHide removes it. The server
 * reply updates the card's star exp and its start time, then the god panel's star section redraws.
 */
namespace UI
{
    using DataMgr;
    using Client;
    using Client.Data;
    using Net;
    using Net.Data;
    using System.Collections.Generic;
    using UnityEngine;

    public class UiGodTuPoPanel : PanelBase
    {
        private const PanelID id = PanelID.GodTuPoPanel;
        public UISlider mSlider;
        public UILabel program;
        public UILabel diaLabel;
        public UILabel coinLabel;
        public UILabel coinTimes;
        public UILabel diaTimes;
        public UILabel timeTish;
        private float needTotalTime;
        private bool isCanClick = true;


        public UiGodTuPoPanel()
        {
        }

   
        public override PanelID GetPanelID() => 
            PanelID.GodTuPoPanel;

        public override string GetResPath() => 
           string.Empty;

        /// <summary>
        /// Looks up widgets by path under Root and wires both pay buttons; the panel starts hidden.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mSlider = PanelTools.Find<UISlider>(Root, "ShengJi/JinYan");
            program = PanelTools.Find<UILabel>(Root, "ShengJi/JinYan/Shu");
            timeTish = PanelTools.Find<UILabel>(Root, "ShengJi/JinYan/timetish");
            diaLabel = PanelTools.Find<UILabel>(Root, "Diamond/Label");
            coinLabel = PanelTools.Find<UILabel>(Root, "Coin/Label");
            UIEventListener.Get(PanelTools.Find(Root, "JinBiButton")).onClick = new UIEventListener.VoidDelegate(OnCoinBreakClick);
            UIEventListener.Get(PanelTools.Find(Root, "ZuanShiButton")).onClick = new UIEventListener.VoidDelegate(OnDiaBreakClick);
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            coinTimes = PanelTools.Find<UILabel>(Root, "JingYan1");
            diaTimes = PanelTools.Find<UILabel>(Root, "JingYan2");
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // BackUpdate is handed to the god panel here and cleared in onHide, so it is
            // registered only while this popup is visible.
            PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel).SetActionDo(BackUpdate);
            UpdateSlider();
            UpdateNeed();
            PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel).mUpStarLevelPanel.mGodLevel.gameObject.SetActive(true);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
           SetVisible(false);
        }




        private void OnDiaBreakClick(GameObject go)
        {
            // isCanClick is cleared before a request is sent and set again only in OnBreakBack, so
            // further taps on either button are ignored until the reply is handled.
            if (isCanClick == false)
            {
                return;
            }
            // A full slider means the breakthrough exp is already complete, so paying would add
            // nothing.
            if (mSlider.value >= 1)
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name910), 2);
                return;
            }
            // The price is read back from diaLabel, so UpdateNeed must have filled it before this
            // runs.
            if (UserData.me.player.Diamond < int.Parse(diaLabel.text))
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name17), 2);
                return;
            }
            isCanClick = false;
            // Type 2 marks a diamond breakthrough and type 1 a coin one; the id is the selected
            // card's.
            HttpMgr.me.SendMsg("card/break", new MsgCallBackHandler(OnBreakBack), false, new UrlParam[] { UrlParam.GenParams("id", DataManager.getGodData().mCardData.card.Id), UrlParam.GenParams("type", 2) });

        }

        private void OnCoinBreakClick(GameObject go)
        {
            if (isCanClick == false)
            {
                return;
            }
            if (mSlider.value >= 1)
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name910), 2);
                return;
            }
            if (UserData.me.player.Coin < int.Parse(coinLabel.text))
            {
                // Unlike the diamond path, a coin shortage offers a dialog whose confirm action
                // opens the coin exchange panel.
                PanelManage.me.ShowCommonTips_3(StringManager.me.GetById(StringIndex.Name368), ErrorID.Def, OpenGoldPanel, null, true);
                return;
            }
            isCanClick = false;
            HttpMgr.me.SendMsg("card/break", new MsgCallBackHandler(OnBreakBack), false, new UrlParam[] { UrlParam.GenParams("id", DataManager.getGodData().mCardData.card.Id), UrlParam.GenParams("type", 1) });
        }

        private void OpenGoldPanel()
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToCoin, null, true);
        }

        private void OnBreakBack(List<MsgData> alldata)
        {

            // Only message 209 carries breakthrough data; its Exp and BTime replace the card's
            // stored star exp and the time that star exp is counted from.
            for (int i = 0; i < alldata.Count; i++)
            {
                if (alldata[i].MsgId == 209)
                {
                    GodTuPoMsg msg = MsgJson.JsonDeserializeObject<GodTuPoMsg>(alldata[i].Data);
                    DataManager.getGodData().mCardData.card.ExpStar = msg.Exp;
                    DataManager.getGodData().mCardData.card.UpStarTime = msg.BTime;
                }
            }
            isCanClick = true;
            // Redraws the god panel's star section so it recomputes its bar from the new values.
            PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel).mUpStarLevelPanel.UpdateTuPo();
        }

        private void BackUpdate()
        {
            UpdateSlider();
            UpdateNeed();
        }

        public void UpdateSlider()
        {
            Client.Data.Card carddata = DataManager.getGodData().mCardData;
            int s = DataManager.getGodData().mCardData.card.Star;
            AnimationUpStarData tupo = Table<AnimationUpStarData>.me.GetById(DataManager.getGodData().mCardData.card.Id * 10 + s);
            if (carddata.card.ExpStar >= tupo.NeedExp)
            {
                mSlider.value = 1;
                program.text = carddata.card.ExpStar + "/" + tupo.NeedExp;
            }
            else
            {
                // Exp grows by 10 for every whole 60 of server time since UpStarTime. For example,
                // ExpStar 40, 185 elapsed and NeedExp 100 give time 3, exp 70, slider 0.7 and
                // timeTatal 3.
                long overTime = ServerTime.me.serverTime - DataManager.getGodData().mCardData.card.UpStarTime;
                int time = (int)(overTime / 60);
                int exp = DataManager.getGodData().mCardData.card.ExpStar + time * 10;
                float v = (float)exp / (float)tupo.NeedExp;
                // The slider takes the unclamped ratio; exp is clamped only afterwards, for the
                // label and the remaining count.
                mSlider.value = v;
                if (exp >= tupo.NeedExp)
                {
                    exp = tupo.NeedExp;
                }
                // timeTatal is the number of 10-exp steps still missing, stored on the shared god
                // data before GetUpNeedTime builds the hint text.
                DataManager.getGodData().timeTatal = (tupo.NeedExp - exp) / 10;
                program.text = exp + "/" + tupo.NeedExp;
                timeTish.text = DataManager.getGodData().GetUpNeedTime();
            }
        }

        private void UpdateTuPoTimes()
        {

        }

        private void UpdateNeed()
        {
            SystemRefreshCostData diaData = Table<SystemRefreshCostData>.me.GetById(20);
            Client.Data.Card carddata = DataManager.getGodData().mCardData;
            int num = 0;
            // The day's diamond breakthrough count indexes the price list, clamped to its last
            // entry: with 3 prices and a count of 5, the price at index 2 is used.
            if (UserData.me.player.DailyTimes.DiamondBreak >= diaData.NeedMoney.Length)
            {
                num = diaData.NeedMoney.Length - 1;
            }
            else
            {
                num = UserData.me.player.DailyTimes.DiamondBreak;
            }
            int need = diaData.NeedMoney[num];
            diaLabel.text = need.ToString();
            // Each times label is filled next to the other currency's price; coinTimes uses the
            // coin count and diaTimes the diamond count.
            coinTimes.text = string.Format(StringManager.me.GetById(StringIndex.Name912), UserData.me.player.DailyTimes.CoinBreak);
            num = 0;
            SystemRefreshCostData coinData = Table<SystemRefreshCostData>.me.GetById(19);
           
            if (UserData.me.player.DailyTimes.CoinBreak >= coinData.NeedMoney.Length)
            {
                num = coinData.NeedMoney.Length - 1;
            }
            else
            {
                num = UserData.me.player.DailyTimes.CoinBreak;
            }
            int coin = coinData.NeedMoney[num];
            coinLabel.text = coin.ToString();
            diaTimes.text = string.Format(StringManager.me.GetById(StringIndex.Name918), UserData.me.player.DailyTimes.DiamondBreak);
        }

        protected override void onHide()
        {
            base.onHide();
            PanelManage.me.GetPanel<UiNewGodPanel>(PanelID.GodPanel).SetActionDo(null);
        }
    }
}
