/*
 * Shows the current soul box's featured hero and offers two diamond-paid card rolls. onShow resets
 * the roll flag and defers onDelay, which runs any pending guides and requests card/getsoulbox.
 * The response goes to OnSoulBoxHandle, which stores the box in the shared call-reward data and
 * calls ShowVipIcon to draw the model, stars, name, profession sprite and four item slots. A roll
 * button first checks diamonds or the cooldown, then fills the shared reward data and the
 * UiCallReward panel, and calls ProcessSendMsg. After a bag-overflow check that leads to one
 * card/roll request, OnRollCardBack hands the result over and switches to CallRewardPanel.
 */
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UIVipDraw : PanelBase
    {
        private const PanelID id = PanelID.UIVipDrawPanel;
        GameObject m_vipCallBtn;
        GameObject m_vipMultCallBtn;
       
        public GameObject m_backBtn;
        /// <summary>
        /// Set when a card/roll request goes out and cleared by onShow or by the response; while it
        /// is set, OnBagOverFlowHandle sends nothing, so repeated clicks leave at most one request
        /// pending.
        /// </summary>
        private bool m_bIsStartCardRoll = false;
        /// <summary>
        /// Filled in Initimp from Title/Star/StarClone0 through StarClone5; ShowVipIcon shows the
        /// first N of these, where N is the card's Star value.
        /// </summary>
        GameObject[] stars = new GameObject[6];
        /// <summary>
        /// Looked up once, when this panel object is constructed; the click handlers write its
        /// title objects, label and m_type/m_times directly before the switch to the reward panel.
        /// </summary>
        UiCallReward _callReward = PanelManage.me.GetPanel<UiCallReward>(PanelID.CallRewardPanel);


        UISprite m_ThisWeekHero;
        UISprite m_TodayHero1;
        UISprite m_TodayHero2;
        UISprite m_TodayHero3;
        UISprite m_TodayHero4;
        string m_HeroIcon;
        string m_HeroIcon1;
        string m_HeroIcon2;
        string m_HeroIcon3;
        string m_HeroIcon4;
        UILabel m_needDiamondTxt;
        UILabel m_ShiLianNeedDimTxt;
        global::UiCardModel mModel;
        /// <summary>
        /// Parameters of the next card/roll request. ProcessSendMsg stores them so that
        /// OnBagOverFlowHandle can read them whenever it runs as a callback.
        /// </summary>
        int m_times;
        int m_type;
        /// <summary>
        /// Recomputed on every update; a value of zero or less lets either call button proceed even
        /// when the diamond check fails.
        /// </summary>
        private int mRollDiamondCD;

        public GameObject tiaoFu;
        public GameObject tishiLable;
        public GameObject bgTishi;

        UILabel mainHeroName;
        UISprite zhiyeSprite;
        string zhiyeName;
        public override string GetResPath()
        {
            return "UiVipDraw.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.UIVipDrawPanel;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            // Both call buttons get their click handlers here, and the back button is stored in
            // m_clostBtn as well as m_backBtn.
            m_vipCallBtn = PanelTools.Find(Root, "ZuanShiZhaoHuan");
            m_vipMultCallBtn = PanelTools.Find(Root, "ZuanShiShiLianZhao");
            UIEventListener.Get(m_vipCallBtn).onClick = OnVipCallHandle;
            m_backBtn = m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            mModel = PanelTools.Find<global::UiCardModel>(Root, "UiCardModel");
            UIEventListener.Get(m_vipMultCallBtn).onClick = OnVipShiLianZhaoHandle;

            // These three children of the multi-call button are toggled together by SetHide on
            // each update.
            tiaoFu = PanelTools.Find(m_vipMultCallBtn, "Tiao");
            tishiLable = PanelTools.Find(m_vipMultCallBtn, "WenZi 1");
            bgTishi = PanelTools.Find(m_vipMultCallBtn, "Bg (1)");


            mainHeroName = PanelTools.Find<UILabel>(Root, "Title/Label_Name");
            zhiyeSprite = PanelTools.Find<UISprite>(Root, "Title/ZhiYe");
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = PanelTools.Find(Root, "Title/Star/StarClone" + i);
            }
            // The panel starts hidden; onShow is what loads the soul box and fills the display.
            SetVisible(false);
        }

        void OnVipShiLianZhaoHandle(GameObject go)
        {
            // Both branches let the click through if Diamond is at least the fixed 3600 or the
            // cooldown has run out; the box's NeedDiamond is not consulted for this button.
            if (UserData.me.player.OneTime.FirstSoulBoxTenDone)
            {
                if (UserData.me.player.Diamond >= 3600 || mRollDiamondCD <= 0)
                {
                    _callReward.m_BiaoTiObj.SetActive(false);
                    DataManager.getCallRewardData().mSelectId = 4;
                    DataManager.getCallRewardData().mButtonName = StringManager.me.GetById(StringIndex.Name285);
                    _callReward.m_ShikongTimesXIanshi.text = string.Empty;
                    DataManager.getCallRewardData().mShowCoin = " " + 3600;
                    DataManager.getCallRewardData().callType = false;
                    ProcessSendMsg(2, 60);
                    _callReward.m_BiaoTIObj2.SetActive(true);
                    _callReward.m_ShikongTimesXIanshi.gameObject.SetActive(true);
                    // The label joins string Name965, the digit 1, a space and string Name966;
                    // with texts "A" and "B" it reads "A1 B".
                    _callReward.m_ShikongTimesXIanshi.text = StringManager.me.GetById(StringIndex.Name965) + 1 + " " + StringManager.me.GetById(StringIndex.Name966);
                    // These values match the type 2 and times 60 just passed to ProcessSendMsg, so
                    // the reward panel knows which roll produced its contents.
                    _callReward.m_type = 2;
                    _callReward.m_times = 60;
                    DataManager.getCallRewardData().isShiKongShiLian = false;
                }
                else
                {
                    // Reached when diamonds are below 3600 and mRollDiamondCD is still positive.
                    GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name17));
                }
            }
            else
            {
                if (UserData.me.player.Diamond >= 3600 || mRollDiamondCD <= 0)
                {
                    _callReward.m_BiaoTiObj.SetActive(false);
                    DataManager.getCallRewardData().mSelectId = 4;
                    DataManager.getCallRewardData().mButtonName = StringManager.me.GetById(StringIndex.Name285);
                    _callReward.m_BiaoTIObj2.SetActive(true);
                    _callReward.m_ShikongTimesXIanshi.text = StringManager.me.GetById(StringIndex.Name965) + 1 + " " + StringManager.me.GetById(StringIndex.Name966);
                    DataManager.getCallRewardData().mShowCoin = " " + DataManager.getCallRewardData().m_souBoxData.NeedDiamond;
                    DataManager.getCallRewardData().callType = false;
                    ProcessSendMsg(2, 60);
                    _callReward.m_times = 60;
                    _callReward.m_type = 2;
                    _callReward.m_ShikongTimesXIanshi.gameObject.SetActive(true);
                    DataManager.getCallRewardData().isShiKongShiLian = false;
                    DataManager.getCallRewardData().mShowCoin = " " + 3600;
                }
                else
                {
                    GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name17));
                }
            }

        }


        protected override void onShow()
        {
            base.onShow();
            // Clearing the flag on every show allows a new roll even if an earlier request never
            // got a response.
            m_bIsStartCardRoll = false;
            // onDelay runs through Game.Ins.InvokeFun after a delay of 0.05 rather than inline.
            Game.Ins.InvokeFun(onDelay, 0.05f);
        }

        public override void update()
        {
            base.update();
            // The remaining cooldown is 86400 minus the time elapsed since RollCardByDiamondCD. If
            // that difference is 86000 the result is 400; if it is 90000 the result is -3600,
            // which lets a button proceed regardless of diamonds. Convert.ToInt32 throws
            // OverflowException when the result does not fit in an int.
            mRollDiamondCD = System.Convert.ToInt32((86400L - (Singleton<ServerTime>.me.serverTime - Singleton<UserData>.me.player.DailyCDS.RollCardByDiamondCD)));
            // The three multi-button children are shown while FirstSoulBoxTenDone is false and
            // hidden once it is true.
            if (!Singleton<UserData>.me.player.OneTime.FirstSoulBoxTenDone)
            {
                SetHide(true);
            }
            else
            {
                SetHide(false);
            }

        }

       private void SetHide(bool isTrue)
        {
            tiaoFu.SetActive(isTrue);
            tishiLable.SetActive(isTrue);
            bgTishi.SetActive(isTrue);
        }

        void OnVipCallHandle(GameObject go)
        {
            // The single call compares diamonds against the box's NeedDiamond, so m_souBoxData
            // must already have been loaded through onDelay's request.
            if (UserData.me.player.Diamond >= DataManager.getCallRewardData().m_souBoxData.NeedDiamond || mRollDiamondCD <= 0)
            {
                DataManager.getCallRewardData().mSelectId = 4;
                DataManager.getCallRewardData().mButtonName = StringManager.me.GetById(StringIndex.Name283);
                DataManager.getCallRewardData().mShowCoin = " " + DataManager.getCallRewardData().m_souBoxData.NeedDiamond;
                DataManager.getCallRewardData().callType = false;
                // Requests type 2 with times 6; the reward panel receives the same pair below.
                ProcessSendMsg(2, 6);
                _callReward.m_type = 2;
                _callReward.m_times = 6;
            }
            else
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name17));
            }
        }

        private void ProcessSendMsg(int iType , int iTimes)
        {      
            m_type = iType;
            m_times = iTimes;
            // If OpenBagOverflow returns false, the request is sent at once. If it returns true,
            // this method sends nothing itself, and the send happens only if OnBagOverFlowHandle
            // is later invoked through the callback.
            if (PanelManage.me.OpenBagOverflow(OnBagOverFlowHandle) == false)
            {
                OnBagOverFlowHandle();
            }
        }
        private void OnBagOverFlowHandle()
        {
            if (m_bIsStartCardRoll == false)
            {
                // The flag is raised right after SendMsg, so any click before the response arrives
                // is ignored.
                HttpMgr.me.SendMsg("card/roll", OnRollCardBack, false, UrlParam.GenParams("type", m_type), UrlParam.GenParams("times", m_times));
                m_bIsStartCardRoll = true;
            }
        }
        private void OnRollCardBack(List<MsgData> jsonData)
        {
            // Order matters here: the flag is cleared and the reward data is updated from the
            // response before this panel hides and CallRewardPanel is shown.
            m_bIsStartCardRoll = false;
            DataManager.getCallRewardData().OnGetReward(jsonData);
            SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CallRewardPanel);

        }

        void onDelay()
        {
            // StartGuide is tried for CallCardCoin first and for CallCardDiamond only if that
            // returns false. Only when both return false do callCardBack and the non-forced
            // Guide16 check run.
            if (!GuideManager.me.StartGuide(GuideType.CallCardCoin) && !GuideManager.me.StartGuide(GuideType.CallCardDiamond))
            {
                GuideManager.me.callCardBack();

                GuideBase _guide1 = GuideManager.me.GetGuideNotForced(GuideNotForced.Guide16);
                if (_guide1.IsFitCondition())
                {
                    _guide1.ProcessGuide();
                }
            }
            // The soul box is requested on every show. When a cached box already exists, it is
            // drawn at once and then redrawn by OnSoulBoxHandle when the response arrives.
            if (DataManager.getCallRewardData().m_souBoxData == null)
            {
                HttpMgr.me.SendMsg("card/getsoulbox", OnSoulBoxHandle);
            }
            else
            {
                HttpMgr.me.SendMsg("card/getsoulbox", OnSoulBoxHandle);
                ShowVipIcon();
            }
            
        }
        /// <summary>
        /// 原来向服务器请求本周魂匣 现在改为只向服务器请求今日魂匣
        /// </summary>
        void OnSoulBoxHandle(List<MsgData> listData)
        {
            // Only the first ACK_SOULBOX message is used and other message ids are skipped; if
            // none is present, the previously stored box stays in place before ShowVipIcon runs.
            for (int i = 0; i < listData.Count; i++)
            {
                MsgData msgData = listData[i];
                if (msgData.MsgId == System.Convert.ToInt32(MsgId.ACK_SOULBOX))
                {
                    SoulBoxMsg fromUserMsg = MsgJson.JsonDeserializeObject<SoulBoxMsg>(msgData.Data);
                    DataManager.getCallRewardData().m_souBoxData = fromUserMsg.SoulBox;
                    break;
                }
            }
            ShowVipIcon();

        }

        public void ShowVipIcon()
        {
            // Requires m_souBoxData with a CardID that exists in the card table, and SoulsID with
            // at least four ids, indices 0 to 3.
            CardTableData heroTableData = Singleton<Table<CardTableData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.CardID);

            for (int i = 0; i < stars.Length; i++)
            {
                // With Star 3, stars 0 to 2 are shown with the Xing03 sprite and stars 3 to 5 are
                // hidden; a Star above 6 shows all six.
                if (i < heroTableData.Star)
                {
                    stars[i].SetActive(true);
                    stars[i].GetComponent<UISprite>().spriteName = "FuBen/Xing03";
                }
                else
                {
                    stars[i].SetActive(false);
                }
            }
            mModel.UpdateUi(heroTableData);
            mModel.gameObject.transform.localPosition = new Vector3(55, -145, 0);
            mModel.enterType = 1;
            // Each slot's icon sprite is found on first use and reused on later calls.
            if (m_TodayHero1 == null)
            {
                m_TodayHero1 = PanelTools.Find<UISprite>(Root, "UiHeadItemGird1/Icon");
            }

            m_HeroIcon1 = Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[0]).Icon;
            m_TodayHero1.spriteName = m_HeroIcon1;

            mainHeroName.text = heroTableData.CardName;
            zhiyeName = heroTableData.CardProf.ToString();
            zhiyeSprite.spriteName = "Occupation/" + zhiyeName;

            // Each SoulsID entry is looked up in both the item table, for icon and quality, and
            // the card table, for VipHeroBtn, so the id must exist in both. A new VipHeroBtn is
            // built for the slot on every call.
            new VipHeroBtn(PanelTools.Find(Root, "UiHeadItemGird1"), Singleton<Table<CardTableData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[0]));
            // Quality is 1-based here: Quality 1 selects m_BgQuality[0].
            PanelTools.Find<UISprite>(Root, "UiHeadItemGird1/Di").spriteName = GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[0]).Quality - 1];

            if (m_TodayHero2 == null)
            {
                m_TodayHero2 = PanelTools.Find<UISprite>(Root, "UiHeadItemGird2/Icon");
            }
            m_HeroIcon2 = Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[1]).Icon;
            m_TodayHero2.spriteName = m_HeroIcon2;

            new VipHeroBtn(PanelTools.Find(Root, "UiHeadItemGird2"), Singleton<Table<CardTableData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[1]));
            PanelTools.Find<UISprite>(Root, "UiHeadItemGird2/Di").spriteName = GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[1]).Quality - 1];

            if (m_TodayHero3 == null)
            {
                m_TodayHero3 = PanelTools.Find<UISprite>(Root, "UiHeadItemGird3/Icon");
            }
            m_HeroIcon3 = Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[2]).Icon;
            m_TodayHero3.spriteName = m_HeroIcon3;

            new VipHeroBtn(PanelTools.Find(Root, "UiHeadItemGird3"), Singleton<Table<CardTableData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[2]));
            PanelTools.Find<UISprite>(Root, "UiHeadItemGird3/Di").spriteName = GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[2]).Quality - 1];

            if (m_TodayHero4 == null)
            {
                m_TodayHero4 = PanelTools.Find<UISprite>(Root, "UiHeadItemGird4/Icon");
            }
            m_HeroIcon4 = Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[3]).Icon;
            m_TodayHero4.spriteName = m_HeroIcon4;

            new VipHeroBtn(PanelTools.Find(Root, "UiHeadItemGird4"), Singleton<Table<CardTableData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[3]));
            PanelTools.Find<UISprite>(Root, "UiHeadItemGird4/Di").spriteName = GameData.m_BgQuality[Singleton<Table<ItemData>>.me.GetById(DataManager.getCallRewardData().m_souBoxData.SoulsID[3]).Quality - 1];

            if (m_needDiamondTxt == null)
            {
                m_needDiamondTxt = PanelTools.Find<UILabel>(Root, "ZuanShiZhaoHuan/diamondName");
            }
            // Shows the box's NeedDiamond on the single-call button, the same value
            // OnVipCallHandle checks against.
            m_needDiamondTxt.text = DataManager.getCallRewardData().m_souBoxData.NeedDiamond.ToString();
            if (m_ShiLianNeedDimTxt == null)
            {
                m_ShiLianNeedDimTxt = PanelTools.Find<UILabel>(Root, "ZuanShiShiLianZhao/Label");
            }
        }



    }
}
