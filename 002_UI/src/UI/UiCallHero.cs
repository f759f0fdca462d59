/*
 * Drives the hero-summoning screen: coin and diamond draws, either single or ten at once, plus a
 * weekly soul-box hero section. Each draw button checks whether the player can afford the draw or
 * has a free one, writes display and selection data into the shared call-reward data, then calls
 * ProcessSendMsg. ProcessSendMsg may defer to a bag-overflow prompt before OnBagOverFlowHandle
 * sends card/roll. m_bIsStartCardRoll blocks a second request until OnRollCardBack stores the
 * reward and switches to the call-reward panel. update() recomputes both free-draw cooldowns each
 * frame from server time, and those values also gate the single-draw buttons.
 */
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using System.Collections.Generic;
using UnityEngine;
using EnumType;


namespace UI
{
    public class UiCallHero : PanelBase
    {
        private const PanelID id = PanelID.CallHeroPanel;
        public UILabel freeGold;               //金币下方免费文字
        public UILabel diamondfreetime;              //钻石下方的倒计时文字

        public UILabel diamondname;       //钻石召唤钻石消耗文字
        public UILabel goldLabel;             //金币召唤金币数量

        GameObject[] stars = new GameObject[6];

        private UILabel mDiamaondFirstLabel;  //钻石招魂下方文字
        /// <summary>
        /// Both strings are fetched when the panel object is constructed, not on each showing.
        /// </summary>
        private string FirstDiamond = Singleton<StringManager>.me.GetById(StringIndex.Name277);
        private string CommonDiamond = Singleton<StringManager>.me.GetById(StringIndex.Name278);
        /// <summary>
        /// Remaining coin cooldown computed by update(); zero or below marks the free coin draw as
        /// ready.
        /// </summary>
        private int mRollCardCD;                //招魂冷却时间
        /// <summary>
        /// Remaining diamond cooldown computed by update(); zero or below lets
        /// OnButtonZuanShiZhaoHuan proceed whatever the diamond count.
        /// </summary>
        private int mRollDiamondCD;             //钻石免费倒计时
        private UILabel mDiamondTimeLbl;        //钻石免费文字

        private GameObject CoinFree;            //金币免费状态
        private GameObject DiamondFree;         //钻石免费状态

        /// <summary>
        /// Fetched at construction; the draw buttons write m_type and m_times into it for the
        /// reward panel.
        /// </summary>
        private UiCallReward _callReward = PanelManage.me.GetPanel<UiCallReward>(PanelID.CallRewardPanel);

        public GameObject m_callCoinBtn;        //金币招魂Btn
        public GameObject m_calldiamondBtn;     //钻石招魂Btn
        public GameObject m_backBtn;            //返回Btn
        public GameObject m_heroMainBtn;        //英雄主面板Btn

        private GameObject m_vipCallBtn;
        private GameObject m_vipParentPanel;
        /// <summary>
        /// Blocks a duplicate card/roll request. It is set when the request is sent and cleared by
        /// OnRollCardBack and on each showing.
        /// </summary>
        private bool m_bIsStartCardRoll = false;

        #region 符咒领取招魂
        private UISprite m_ThisWeekHero;
        private UISprite m_TodayHero1;
        private UISprite m_TodayHero2;
        private UISprite m_TodayHero3;

        private string m_HeroIcon;
        private string m_HeroIcon1;
        private string m_HeroIcon2;
        private string m_HeroIcon3;

        private UILabel m_needDiamondTxt;
        /// <summary>
        /// Draw parameters kept between ProcessSendMsg and OnBagOverFlowHandle, which may run later
        /// as a callback.
        /// </summary>
        private int m_times;
        private int m_type;
        private GameObject m_vipNeedObj;
        private GameObject m_vipTiShi;

        #endregion

        private UILabel mLabel;

        public override string GetResPath()
        {
            return "Uidrawcard.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CallHeroPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mLabel = PanelTools.Find<UILabel>(Root, "DiamondDraw/Label");
            freeGold = PanelTools.Find<UILabel>(Root, "GoldDraw/freeLabel");
            diamondfreetime = PanelTools.Find<UILabel>(Root, "DiamondDraw/dfreeLabel");
            mDiamondTimeLbl = PanelTools.Find<UILabel>(Root, "DiamondDraw/dfreeLabel");
            // The back button is also assigned to m_clostBtn.
            m_backBtn = m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            diamondname = PanelTools.Find<UILabel>(Root, "DiamondDraw/ZuanShiZhaoHuan/diamondName");
            goldLabel = PanelTools.Find<UILabel>(Root, "GoldDraw/JinBiZhaoHuan/goldLabel");

            CoinFree = PanelTools.Find(Root, "GoldDraw/JinBiZhaoHuan/RedPoint");
            DiamondFree = PanelTools.Find(Root, "DiamondDraw/ZuanShiZhaoHuan/RedPoint");

            m_callCoinBtn = PanelTools.Find(Root, "GoldDraw/JinBiZhaoHuan");
            UIEventListener.Get(m_callCoinBtn).onClick = OnButtonJinBiZhaoHuan;
            UIEventListener.Get(PanelTools.Find(Root, "GoldDraw/JinBiShiLianZhao")).onClick = OnButtonJinBiShiLianZhao;

            m_calldiamondBtn = PanelTools.Find(Root, "DiamondDraw/ZuanShiZhaoHuan");
            UIEventListener.Get(m_calldiamondBtn).onClick = OnButtonZuanShiZhaoHuan;
            UIEventListener.Get(PanelTools.Find(Root, "DiamondDraw/ZuanShiShiLianZhao")).onClick = OnButtonZuanShiShiLianZhao;
            mDiamaondFirstLabel = PanelTools.Find<UILabel>(Root, "DiamondDraw/Bg/WenZi 1");

            // Takes the top currency bar from ResourcesPoolMgr, parents it under Root and adds a
            // TopMoney component.
            GameObject topMoney = Singleton<ResourcesPoolMgr>.me.GetResource("UIPrefab/TopMoney/UiTopMoney");
            GameObject modal = PanelTools.AddChild(Root, topMoney);
            modal.AddComponent<TopMoney>();

            #region 英雄周免费皇招魂
            m_vipParentPanel = PanelTools.FindChild(Root, "VipDraw");
            // Stays hidden until ShowVipIcon runs with soul-box data.
            m_vipParentPanel.SetActive(false);

            m_vipCallBtn = PanelTools.FindChild(m_vipParentPanel, "Button");
            m_heroMainBtn = PanelTools.Find(m_vipParentPanel, "EnterButton");

            m_vipNeedObj = PanelTools.FindChild(m_vipParentPanel, "Diamond");
            m_vipTiShi = PanelTools.FindChild(m_vipParentPanel, "TiShi");


            // Six star slots, StarClone0 to StarClone5.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = PanelTools.Find(m_vipParentPanel, "BenZhou/TuBiao/Stars/StarClone" + i);
            }
            #endregion
            SetVisible(false);
        }

        /// <summary>
        /// 进入周免始皇界面
        /// </summary>
        /// <param name="go"></param>
        private void OnEnterHandle(GameObject go)
        {
            // Opens the VIP draw panel only when the player's VIP level row has a non-zero
            // SoulBox; otherwise shows tip Name963.
            if (Singleton<Table<VipData>>.me.GetByStrId(Singleton<UserData>.me.player.Vip, "Level").SoulBox != 0)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UIVipDrawPanel, null, true);
                SetVisible(false);
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name963), 2);
            }
        }

        protected override void onShow()
        {
            base.onShow();
            // Cleared on every showing, so a draw can send a new request.
            m_bIsStartCardRoll = false;
            // Guide checks and the soul-box request run after a 0.05 delay through onDelay, not
            // inside onShow.
            Game.Ins.InvokeFun(onDelay, 0.05f);

            // With at most 1 step left the label shows Name891; otherwise, e.g. with 4 left, it
            // shows Name892 formatted with 4.
            if (Singleton<UserData>.me.player.OneTime.RollDiamondOnceCardStepLeft <= 1)
            {
                mLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name891);
            }
            else
            {
                mLabel.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name892),
                    Singleton<UserData>.me.player.OneTime.RollDiamondOnceCardStepLeft);
            }
        }

        private void onDelay()
        {
            // Tries the coin guide, then the diamond guide. Only when neither starts does it call
            // callCardBack and run Guide16 if that guide's condition holds.
            if (!Singleton<GuideManager>.me.StartGuide(GuideType.CallCardCoin))
                if (!Singleton<GuideManager>.me.StartGuide(GuideType.CallCardDiamond))
                {
                    Singleton<GuideManager>.me.callCardBack();
                    GuideBase guide = Singleton<GuideManager>.me.GetGuideNotForced(GuideNotForced.Guide16);
                    if (guide.IsFitCondition())
                    {
                        guide.ProcessGuide();
                    }
                }
            // Both branches request card/getsoulbox; with cached data the VIP section is also
            // shown at once, and the reply refreshes it later.
            if (DataManager.getCallRewardData().m_souBoxData == null)
            {
                HttpMgr.me.SendMsg("card/getsoulbox", OnSoulBoxHandle, false);
            }
            else
            {
                HttpMgr.me.SendMsg("card/getsoulbox", OnSoulBoxHandle, false);
                ShowVipIcon();
            }
        }

        private void OnSoulBoxHandle(List<MsgData> listData)
        {
            // Stores the SoulBox from the first ACK_SOULBOX message in the shared data and stops;
            // other message ids are ignored.
            for (int i = 0; i < listData.Count; i++)
            {
                MsgData msgData = listData[i];
                if (msgData.MsgId == System.Convert.ToInt32(MsgId.ACK_SOULBOX))
                {
                    SoulBoxMsg soulBox = MsgJson.JsonDeserializeObject<SoulBoxMsg>(msgData.Data);
                    DataManager.getCallRewardData().m_souBoxData = soulBox.SoulBox;
                    break;
                }
            }
            // Shown only once soul-box data is cached, since the lookups below need it.
            if (DataManager.getCallRewardData().m_souBoxData != null)
            {
                ShowVipIcon();
            }
        }

        private void ShowVipIcon()
        {
            // Requires m_souBoxData. The CardID is looked up in the card table for icon and stars,
            // and the same id in the item table for the background quality.
            m_vipParentPanel.SetActive(true);
            CardTableData mCardTableData = Singleton<Table<CardTableData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.CardID);
            if (m_ThisWeekHero == null)
                m_ThisWeekHero = PanelTools.Find<UISprite>(m_vipParentPanel, "BenZhou/TuBiao/Icon");
            m_HeroIcon = mCardTableData.Card2DFigure;

            // Quality counts from 1, so quality 3 picks m_BgQuality[2].
            PanelTools.Find<UISprite>(m_vipParentPanel, "BenZhou/TuBiao/Di").spriteName =
                GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.CardID).Quality - 1];

            m_ThisWeekHero.atlas = Game.Ins.atlasCardhead;
            m_ThisWeekHero.spriteName = m_HeroIcon;
            // onClick is assigned, not added, so repeated calls replace the handler rather than
            // stack it.
            UIEventListener.Get(PanelTools.Find(m_vipParentPanel, "BenZhou/TuBiao")).onClick = OnEnterHandle;
            UIEventListener.Get(PanelTools.Find(m_vipParentPanel, "BenZhou/TuBiao/Bg")).onClick = OnEnterHandle;

            // A 4-star card shows StarClone0–3 with the Xing03 sprite and hides slots 4 and 5.
            for (int i = 0; i < stars.Length; ++i)
            {
                if (i < mCardTableData.Star)
                {
                    stars[i].SetActive(true);
                    stars[i].GetComponent<UISprite>().spriteName = "FuBen/Xing03";
                }
                else
                {
                    stars[i].SetActive(false);
                }
            }
        }

        public override void update()
        {
            #region 免费的倒计时
            if (Singleton<UserData>.me.player.DailyTimes.RollCard > 0)
            {
                // Remaining time is 300 minus the time since RollCardCD. For example, 120 elapsed
                // gives 180, shown as a countdown with the 10000 price. 300 or more elapsed gives
                // 0 or less, which shows the free count out of 5 and the red point.
                mRollCardCD = System.Convert.ToInt32(300L - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.DailyCDS.RollCardCD));
                if (mRollCardCD > 0)
                {
                    freeGold.text = Utils.GetTimeDiffFormatString(mRollCardCD) + Singleton<StringManager>.me.GetById(StringIndex.Name279);
                    goldLabel.text = "10000";
                    CoinFree.SetActive(false);
                }
                else
                {
                    freeGold.text = Singleton<StringManager>.me.GetById(StringIndex.Name280) + Singleton<UserData>.me.player.DailyTimes.RollCard
                        + "/5";
                    goldLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name281);
                    CoinFree.SetActive(true);
                }
            }
            else
            {
                // With no free coin draws left the price stays 10000 and mRollCardCD is not
                // recomputed.
                freeGold.text = Singleton<StringManager>.me.GetById(StringIndex.Name282);
                goldLabel.text = "10000";
                CoinFree.SetActive(false);
            }
            #endregion

            // Same scheme with 86400: for example, 86000 elapsed since RollCardByDiamondCD leaves
            // 400 until the free diamond draw.
            mRollDiamondCD = System.Convert.ToInt32(86400L - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.DailyCDS.RollCardByDiamondCD));
            if (mRollDiamondCD > 0)
            {
                mDiamondTimeLbl.text = Utils.GetTimeDiffFormatString(mRollDiamondCD) + Singleton<StringManager>.me.GetById(StringIndex.Name279);
                // Until the first paid roll is done, the label shows the first-diamond text while
                // the cooldown runs.
                if (!Singleton<UserData>.me.player.OneTime.FirstPayRollDone)
                {
                    mDiamaondFirstLabel.text = FirstDiamond;
                }
                else
                {
                    mDiamaondFirstLabel.text = CommonDiamond;
                }
                diamondname.text = "300";
                DiamondFree.SetActive(false);
            }
            else
            {
                mDiamaondFirstLabel.text = CommonDiamond;
                mDiamondTimeLbl.text = Singleton<StringManager>.me.GetById(StringIndex.Name281);
                diamondname.text = Singleton<StringManager>.me.GetById(StringIndex.Name281);
                DiamondFree.SetActive(true);
            }
        }

        public void OnButtonJinBiZhaoHuan(GameObject go)
        {
            // Every draw button clears isShiKongShiLian before its checks.
            DataManager.getCallRewardData().isShiKongShiLian = false;

            // A single coin draw is allowed with 10000 coins or a finished cooldown while free
            // draws remain, since mRollCardCD keeps its last value once no free draws remain.
            if (Singleton<UserData>.me.player.Coin >= 10000L
                || (Singleton<UserData>.me.player.DailyTimes.RollCard > 0 && mRollCardCD <= 0))
            {
                // Each draw records the button label, cost text, currency kind (true for coin) and
                // a select id from 0 to 3 in the shared reward data.
                DataManager.getCallRewardData().mButtonName = Singleton<StringManager>.me.GetById(StringIndex.Name283);
                DataManager.getCallRewardData().mShowCoin = " 10000";
                DataManager.getCallRewardData().callType = true;
                ProcessSendMsg(1, 1);
                _callReward.m_type = 1;
                _callReward.m_times = 1;
                DataManager.getCallRewardData().mSelectId = 0;
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name284), 2);
            }
        }

        private void OnButtonJinBiShiLianZhao(GameObject go)
        {
            DataManager.getCallRewardData().isShiKongShiLian = false;

            // Ten coin draws need 90000 coins; no free draw applies here.
            if (Singleton<UserData>.me.player.Coin >= 90000L)
            {
                DataManager.getCallRewardData().mSelectId = 1;
                DataManager.getCallRewardData().mButtonName = Singleton<StringManager>.me.GetById(StringIndex.Name285);
                DataManager.getCallRewardData().mShowCoin = " 90000";
                DataManager.getCallRewardData().callType = true;
                ProcessSendMsg(1, 10);
                _callReward.m_type = 1;
                _callReward.m_times = 10;
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name284), 2);
            }
        }

        public void OnButtonZuanShiZhaoHuan(GameObject go)
        {
            DataManager.getCallRewardData().isShiKongShiLian = false;

            // A finished diamond cooldown allows the draw even with fewer than 300 diamonds.
            if (Singleton<UserData>.me.player.Diamond >= 300 || mRollDiamondCD <= 0)
            {
                DataManager.getCallRewardData().mSelectId = 2;
                DataManager.getCallRewardData().mButtonName = Singleton<StringManager>.me.GetById(StringIndex.Name283);
                DataManager.getCallRewardData().mShowCoin = " 300";
                DataManager.getCallRewardData().callType = false;
                ProcessSendMsg(2, 1);
                _callReward.m_type = 2;
                _callReward.m_times = 1;
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
            }
        }

        private void OnButtonZuanShiShiLianZhao(GameObject go)
        {
            DataManager.getCallRewardData().isShiKongShiLian = false;

            // Ten diamond draws need 2700 diamonds; no free draw applies here.
            if (Singleton<UserData>.me.player.Diamond >= 2700)
            {
                DataManager.getCallRewardData().mSelectId = 3;
                DataManager.getCallRewardData().mButtonName = Singleton<StringManager>.me.GetById(StringIndex.Name285);
                DataManager.getCallRewardData().mShowCoin = " 2700";
                DataManager.getCallRewardData().callType = false;
                ProcessSendMsg(2, 10);
                _callReward.m_type = 2;
                _callReward.m_times = 10;
            }
            else
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
            }
        }

        private void ProcessSendMsg(int iType, int iTimes)
        {
            // Stores the type (1 coin, 2 diamond) and the count. The roll is sent at once when
            // OpenBagOverflow returns false; otherwise OnBagOverFlowHandle is left with
            // OpenBagOverflow as its callback.
            m_type = iType;
            m_times = iTimes;

            if (!PanelManage.me.OpenBagOverflow(OnBagOverFlowHandle)) { OnBagOverFlowHandle(); }
        }

        private void OnBagOverFlowHandle()
        {
            // Sends card/roll with the stored type and times only if no roll is pending.
            if (!m_bIsStartCardRoll)
            {
                HttpMgr.me.SendMsg("card/roll", OnRollCardBack, false,
                    UrlParam.GenParams("type", m_type),
                    UrlParam.GenParams("times", m_times));
                m_bIsStartCardRoll = true;
            }
        }

        private void OnRollCardBack(List<MsgData> jsonData)
        {
            // Clears the pending flag, hands the reply to OnGetReward, then hides this panel and
            // switches to the reward panel.
            m_bIsStartCardRoll = false;
            DataManager.getCallRewardData().OnGetReward(jsonData);

            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CallRewardPanel, null, true);
        }
        public void ShowEffect()
        {

            // Makes the same panel switch as OnRollCardBack, without sending a request.
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CallRewardPanel, null, true);
        }
        public void onCloseBack()
        {
            OnCloseBtnClick(null);
        }
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);

            // After the base close, switches to the gain panel in the main scene when the gain
            // data's m_panelType is not Null.
            if (DataManager.getGainData().m_panelType != PanelFromType.Null)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel, GameData.MainSceneName, true);
            }
        }
        /// <summary>
        /// 获得3D模型
        /// </summary>
        public void Set3DSceneObj()
        {
            // Finds the scene object by name and caches its CallCardAnimationEvent in
            // GameData.callCardAni.
            GameData.callCardAni = GameObject.Find("changjing_chouka").GetComponent<CallCardAnimationEvent>();
        }
        /// <summary>
        /// 展示召唤特效
        /// </summary>
        /// <param name="cardId"></param>
        public void showGetCardEffect(int cardId)
        {
            // Looks up the animation on first use, then resets it with the card id.
            if (GameData.callCardAni == null)
            {
                Set3DSceneObj();
            }
            GameData.callCardAni.reset(cardId);
        }
    }
}
