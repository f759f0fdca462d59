/*
 * Lets the player trade diamonds for coins. On show it finds the player's VIP row to get the daily
 * exchange limit (GoldHand), then displays how many exchanges are left and the coin and diamond
 * amounts from the Vigour2CoinData row for the next exchange. The use button sends item/exchange
 * with type 1. The reply updates the daily count from the server, shows fly-text effects, replaces
 * the single result row, plays a sound and refreshes the labels. Two half-second gates in update
 * limit how often taps can send.
 */
using System;
using System.Collections.Generic;
using BattleClient;
using Client.Data;
using DataMgr;
using Net;
using Net.Data;
using UnityEngine;

namespace UI
{
    public class UiDiamondToCoin : PanelBase
    {
        private const PanelID id = PanelID.ChangeToCoin;

        private UILabel mShowTimeLbl;

        private UILabel mShowDiamondLbl;

        private UILabel mShowCoinLbl;

        /// <summary>
        /// This is the daily exchange limit for the player's VIP level. It keeps its previous value
        /// if no VIP row matches the player's level.
        /// </summary>
        public int mTotalExchangeCount;

        private GameObject mItem;

        /// <summary>
        /// The one result row on screen; the callback destroys it before adding the next one.
        /// </summary>
        private GameObject mNewItem;
        //冷却时间
        private float m_coolTime = 0f;
        //是否冷却完毕
        private bool m_coolOver = false;
        //延时计时器
        private float fAddTime = 0f;
        //能否发消息
        private bool  isSendMsg = false;

        public override string GetResPath()
        {
            return "UiDiamondToCoin.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ChangeToCoin;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            // Requires at least two prefabs; the one at index 1 is the template for result rows.
            mItem = prefabs[1];
            m_clostBtn = PanelTools.Find(Root, "ButtonBack");
            mShowTimeLbl = PanelTools.Find<UILabel>(Root, "ShowTimes");
            mShowCoinLbl = PanelTools.Find<UILabel>(Root, "Body/CoinIcon/Label");
            mShowDiamondLbl = PanelTools.Find<UILabel>(Root, "Body/DiamondIcon/Label");
            // Assigning with = replaces any click handler already on UseBtn.
            UIEventListener.Get(PanelTools.Find(Root, "Body/UseBtn")).onClick = OnCashHandle;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateUI();
        }

        private void UpdateUI()
        {
            // Every row is checked, so if more than one row matches the player's VIP level, the
            // last one wins.
            for (var i = 0; i < Table<VipData>.me.GetAllData().Count; i++)
            {
                var vipData = Table<VipData>.me.GetAllData()[i] as VipData;
                if (vipData.Level == Singleton<Client.Data.UserData>.me.player.Vip)
                {
                    mTotalExchangeCount = Table<VipData>.me.datas[i].GoldHand;
                }
            }

            // Remaining exchanges are the limit minus today's count; for example, with GoldHand 10
            // and 3 used, this shows 7.
            mShowTimeLbl.text = StringManager.me.GetById(StringIndex.Name296) +
                                (mTotalExchangeCount - Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin) +
                                StringManager.me.GetById(StringIndex.Name297);
            // While under the limit, the labels show row count+1, the price of the next exchange;
            // with 3 used, row 4 is shown.
            if (Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin  < mTotalExchangeCount)
            {
                mShowCoinLbl.text =
                    Formula.GetDiamondToCoin(
                        Table<Vigour2CoinData>.me.GetById(
                            Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin + 1).Coin).ToString();
                mShowDiamondLbl.text =
                    Table<Vigour2CoinData>.me.GetById(Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin + 1).
                        Diamond.ToString();
            }
            else
            {
                // At or over the limit, the row for the current count is shown instead; with a
                // limit of 10 and 10 used, row 10 is shown.
                mShowCoinLbl.text =
                    Formula.GetDiamondToCoin(
                        Table<Vigour2CoinData>.me.GetById(
                            Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin).Coin).ToString();
                mShowDiamondLbl.text =
                    Table<Vigour2CoinData>.me.GetById(Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin).Diamond
                        .ToString();
            }

        }

        private void OnCashHandle(GameObject go)
        {
            if (isSendMsg)
                return;
            // The gate closes on every tap, including taps that only show the limit tip, and stays
            // closed until the next 0.5-second tick in update.
            isSendMsg = true;
            if (Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin < mTotalExchangeCount)
            {
                // A second gate: after a send, further sends are blocked until 0.5 seconds have
                // passed since m_coolTime.
                if (m_coolOver)
                {
                    return;
                }
                m_coolOver = true;
                m_coolTime = Time.time;
                HttpMgr.me.SendMsg("item/exchange", AddCoinCallBack, false, UrlParam.GenParams("type", 1));
                // This flag is set as soon as the request goes out, without waiting for the reply.
                DataManager.getUiMainData().IfCoinSure = true;
            }
            else
            {
                GameData.Ins.ShowTips(StringManager.me.GetById(StringIndex.Name298), 2);
            }
        }

        private void AddCoinCallBack(List<MsgData> allData)
        {
            // Each value stays 0 if its message is missing from the reply; a crit of 0 shows no
            // crit text in AddItem.
            var coinChangedNum = 0;
            var diaminNum = 0;
            var critNum = 0;

            foreach (var item in allData)
            {
                if (item.MsgId == Net.Convert.MsgId2Int(MsgId.ACK_COIN))
                {
                    var coinData = MsgJson.JsonDeserializeObject<Net.Data.Coin>(item.Data);
                    coinChangedNum = coinData.Changed;
                    var effectPanel = PanelManage.me.GetPanel<UIEffectCommon>(PanelID.EffectCommonPanel);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EffectCommonPanel, null, true);
                    effectPanel.ShowEffectFlyText(StringManager.me.GetById(StringIndex.Name123) + coinChangedNum + " ");
                }
                else if (item.MsgId == Net.Convert.MsgId2Int(MsgId.ACK_DIAMOND))
                {
                    var diamondData = MsgJson.JsonDeserializeObject<Net.Data.Diamond>(item.Data);
                    // AddItem displays the absolute value of this change, so a negative amount
                    // appears without its sign.
                    diaminNum = diamondData.Changed;
                }
                else if (item.MsgId == Net.Convert.MsgId2Int(MsgId.ACK_DIAMOND_COIN))
                {
                    var exchangeData = MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(item.Data);
                    critNum = exchangeData.Value;
                    // Crit text only appears for values above 1.
                    if (critNum > 1)
                    {
                        var effectPanel = PanelManage.me.GetPanel<UIEffectCommon>(PanelID.EffectCommonPanel);
                        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EffectCommonPanel, null, true);
                        effectPanel.ShowEffectCritFlyText(StringManager.me.GetById(StringIndex.Name299) + critNum + " ");
                    }
                    // The daily count is replaced with the server's Id value, so the UpdateUI call
                    // below reflects the server's count.
                    Singleton<Client.Data.UserData>.me.player.DailyTimes.Diamond2Coin = exchangeData.Id;
                }
            }

            // Destroying the old row first keeps at most one result row on screen.
            if (mNewItem != null)
            {
                UnityEngine.Object.Destroy(mNewItem);
            }
            AddItem(diaminNum, coinChangedNum, critNum);
            AudioManager.me.Play("Audios/ui/U_0012", AudioManager.ChannelName.Sound, false, false);
            UpdateUI();
        }

        private void AddItem(int diaminNum, int coin, int crit)
        {
            mNewItem = PanelTools.AddChild(Root, mItem);
            // The row is placed at Root's origin.
            mNewItem.transform.localPosition = new Vector3(0, 0, 0);
            var uiItem = mNewItem.GetComponent<UiDiamondToCoinItem>();
            uiItem.lbdiamondnum.text = Mathf.Abs(diaminNum).ToString();
            uiItem.lbcoinnum.text = coin.ToString();
            if (crit > 1)
            {
                uiItem.lbbaoji.text = StringManager.me.GetById(StringIndex.Name299) + crit;
            }
            else
            {
                uiItem.lbbaoji.text = string.Empty;
            }
        }

        public override void update()
        {
            base.update();
            fAddTime += Time.deltaTime;
            // Because the tick runs on a fixed cycle and not from the time of the tap, the tap
            // gate reopens anywhere from 0 to 0.5 seconds after a tap; for example, a tap when
            // fAddTime is 0.4 is unblocked about 0.1 seconds later.
            if (fAddTime > 0.5f)
            {
                isSendMsg = false;
                fAddTime = 0;
            }
            // Unlike the tap gate, this cooldown is measured from the moment the request was sent.
            if (m_coolOver && Time.time - m_coolTime > 0.5f)
            {
                m_coolOver = false;
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }
}
