/*
 * Shows a seven-day limited VIP shop in which each day offers two items with original and sale
 * prices, remaining stock and a buy button. On show the panel works out how many days are unlocked
 * from the server time and the player's OpenTime, starts a countdown through
 * Game.Ins.UpdateCDTimeDo and selects day 1. A tab click loads that day's LimitVipData row into
 * both LimitVipItem slots, which read their own Item1 or Item2 array. A buy sends
 * event/limititemvip with the day and slot index; the reply goes to the activity data and then
 * UpdateUI refreshes both slots' counts. The countdown handler is removed again on hide or when
 * the activity time runs out.
 */
using System;
using System.Collections.Generic;
using Client;
using Client.Data;
using UnityEngine;

namespace UI
{
    public class UiLimitVipPanel : PanelBase
    {
        private const PanelID id = PanelID.LimitVipPanel;
        LimitVipItem m_Item1;
        LimitVipItem m_Item2;
        UILabel daojiShi;
        /// <summary>
        /// Number of day tabs currently unlocked, at least 1; set on each show and used by
        /// OnTabClick and UpdateTab.
        /// </summary>
        int showDay;
        /// <summary>
        /// Seven tabs found as TianShu/1 to TianShu/7, so each tab's object name is its day number,
        /// which OnTabClick parses back.
        /// </summary>
        tabItem[] btns=new tabItem[7];
        public override PanelID GetPanelID()
        {
            return PanelID.LimitVipPanel;
        }
        public override string GetResPath()
        {
            return string.Empty;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            // The first argument is the slot index: 0 reads Item1 of the day's row, and 1 reads
            // Item2 and also owns the NeedVip label.
            m_Item1 = new LimitVipItem(0, PanelTools.Find(Root, "DaoJu1"), UpdateUI);
            m_Item2 = new LimitVipItem(1, PanelTools.Find(Root, "DaoJu2"), UpdateUI);
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i] = new tabItem(i + 1, PanelTools.Find(Root, "TianShu/" + (i + 1)));
                UIEventListener.Get(btns[i].obj).onClick = OnTabClick;
            }
            SetVisible(false);
            daojiShi = PanelTools.Find<UILabel>(Root, "Time");
        }

        protected override void onShow()
        {
            base.onShow();
            EventData data=Table<EventData>.me.GetById(15);
            DateTime serverT = Utils.GetTime(Singleton<ServerTime>.me.serverTime.ToString());
            // Both server time and open time are cut to their dates before subtracting, so
            // todaySpan counts whole calendar days.
            DateTime nowTime = DateTime.Parse(serverT.ToShortDateString());
            TimeSpan todaySpan = nowTime - DateTime.Parse(Utils.GetTime(Singleton<UserData>.me.player.OpenTime.ToString()).ToShortDateString());
            Debuger.Log(todaySpan.Days + "//////" + nowTime + "/////" + Utils.GetTime(Singleton<UserData>.me.player.OpenTime.ToString()) + "////" + nowTime.Hour);
            // On the opening day showDay is 1; after that, a day only counts from 03:00 server
            // time, e.g. two calendar days after opening, showDay is 2 at 02:00 and 3 at 10:00.
            if (todaySpan.Days > 0)
            {
                if (serverT.Hour < 3)
                {
                    showDay = todaySpan.Days;
                }
                else
                {
                    showDay = todaySpan.Days + 1;
                }
            }
            else
            {
                showDay = 1;
            }
            // Removing before adding keeps a single subscription when the panel is shown
            // repeatedly.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            // A null sender selects day 1, which is always within showDay.
            OnTabClick(null);
        }

        private void UpdateActivityTime()
        {
            long time = DataMgr.DataManager.getNewActivityData().activityIds[114].endTime - Singleton<ServerTime>.me.serverTime;
            // Both branches write the same format; once the remaining time is no longer positive
            // the handler unsubscribes, so the label stops updating.
            if (time > 0)
            {
                daojiShi.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name898), Utils.GetTimeActivity((long)time));

            }
            else
            {
                daojiShi.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name898), Utils.GetTimeActivity((long)time));
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
        }

        void OnTabClick(GameObject go)
        {
            // Tab names parse to 1 to 7; a tab past showDay only shows a tip and leaves the
            // current selection as it was.
            int _day = go == null ? 1 : int.Parse(go.name);
            if (_day > showDay)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name899), 2);
                return;
            }
            else
            {
                UpdateItem(_day);
                UpdateTab(_day);
            }
        }

        private void UpdateTab(int day)
        {
            for (int i = 0; i < btns.Length; i++)
            {
                // State 0 marks the chosen tab, 1 other unlocked tabs and 2 tabs beyond showDay,
                // as handled by tabItem.SetState.
                if (btns[i].day <= showDay)
                {
                    if (day == btns[i].day)
                    {
                        btns[i].SetState(0);
                    }
                    else
                    {
                        btns[i].SetState(1);
                    }

                }
                else
                {
                    btns[i].SetState(2);
                }
            }
        }


        protected override void onHide()
        {
            base.onHide();
            // Drops the countdown handler so it no longer runs while hidden; onShow adds it again.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
        }

        //显示数据
        void UpdateItem(int id)
        {
            // The day number is used directly as the LimitVipData id.
            LimitVipData _data = Table<LimitVipData>.me.GetById(id);
            m_Item1.UpdateUi(_data);
            m_Item2.UpdateUi(_data);
        }

        void UpdateUI()
        {
            // Runs after a purchase reply and refreshes only prices and counts, not the icon,
            // since the day shown has not changed.
            m_Item1.ShowValue();
            m_Item2.ShowValue();
        }
        
    }

    /// <summary>
    /// One purchasable slot of a day, reading its itemData array by index: 2 multiplies both
    /// prices, 3 and 4 feed the original and sale price labels and the discount, 5 is the limit the
    /// player's bought count is checked against, 6 is compared with the player's Vip level, and 7
    /// is shown beside the server-side count.
    /// </summary>
    public class LimitVipItem
    {
        public Action backDo;
        public int id;
        UILabel Name;
        UILabel value;
        UILabel sValue;
        UILabel mLeft;//剩余购买次数
        UILabel zeKou;
        UILabel num;
        UILabel buyNum;
        UILabel needVip;
        GameObject[] stars=new GameObject[6];
        GameObject btn;
        UISprite icon;
        UISprite kuang;
        UISprite di;
        UIButton btnSpr;
        LimitVipData mData;
        Item m_Item;
        int[] itemData;
        UiItemTips tips;
        UiHeadTips tipscard;
        public LimitVipItem(int id, GameObject obj, Action callbackDo)
        {
            this.id = id;
            this.backDo = callbackDo;
            Name = PanelTools.Find<UILabel>(obj, "Name");
            value = PanelTools.Find<UILabel>(obj, "YuanJia");
            sValue = PanelTools.Find<UILabel>(obj, "XianJia");
            mLeft = PanelTools.Find<UILabel>(obj, "XianGou");
            zeKou = PanelTools.Find<UILabel>(obj, "ZheKou");
            num = PanelTools.Find<UILabel>(obj, "TuBiao/ShuLiang");
            icon = PanelTools.Find<UISprite>(obj, "TuBiao/Icon");
            kuang = PanelTools.Find<UISprite>(obj, "TuBiao/Kuang");
            di = PanelTools.Find<UISprite>(obj, "TuBiao/Di");
            buyNum = PanelTools.Find<UILabel>(obj, "BuyNum");
            btnSpr = PanelTools.Find<UIButton>(obj, "Button");
            // Only slot 1 has a NeedVip label; for slot 0 needVip stays null and UpdateUi never
            // touches it.
            if (id == 1)
            {
                needVip = PanelTools.Find<UILabel>(obj, "NeedVip");
            }
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = PanelTools.Find(obj, "Stars/StarClone" + i);//返回的是游戏物体
            }
            UIEventListener.Get(PanelTools.Find(obj, "Button")).onClick = OnBuyClick;
            UIEventListener.Get(PanelTools.Find(obj, "TuBiao")).onPress = OnItemPress;
        }

        public void UpdateUi(LimitVipData data)
        {
            mData = data;
            itemData = id == 0 ? data.Item1 : data.Item2;
            if (id == 1)
            {
                // Shows the same index 6 that OnBuyClick compares with the player's Vip level.
                needVip.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name907), data.Item2[6]);
            }
            SetIcon(Utils.RewardItem(itemData));
            ShowValue();
        }
        public void ShowValue()
        {
            value.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name872), itemData[3] * itemData[2]);
            sValue.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name895), itemData[4] * itemData[2]);
            // Purchase counts are keyed by day id * 100 + slot, e.g. day 3 slot 1 uses key 301, in
            // both the server-side LimitVIPCount and the player's LimitItemVIPCount.
            mLeft.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name896), itemData[7], DataMgr.DataManager.getNewActivityData().LimitVIPCount[mData.Id * 100 + id]);
            // Discount is sale price * 10 / original price to one decimal, e.g. 30 and 100 give
            // "3.0".
            zeKou.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name897), ((float)(itemData[4] * 10) / itemData[3]).ToString("0.0"));
            // Remaining purchases are the limit minus the number bought; with no count dictionary
            // or no entry for the key, limit/limit is shown, while limit 5 with 2 bought gives
            // "3/5".
            if (Singleton<UserData>.me.player.Event.LimitItemVIPCount != null)
            {
                if (Singleton<UserData>.me.player.Event.LimitItemVIPCount.ContainsKey(mData.Id * 100 + id))
                {//还有可以购买
                    buyNum.text = (itemData[5] - Singleton<UserData>.me.player.Event.LimitItemVIPCount[mData.Id * 100 + id]).ToString() + "/" + itemData[5];
                }
                else
                {
                    buyNum.text = itemData[5] + "/" + itemData[5];
                }
            }
            else
            {
                buyNum.text = itemData[5] + "/" + itemData[5];
            }

            // The button is greyed when the remaining count text starts with 0 or the server-side
            // count for this key is 0; only the sprite changes, and clicks still reach OnBuyClick.
            if (buyNum.text.Substring(0, 1) == "0" || DataMgr.DataManager.getNewActivityData().LimitVIPCount[mData.Id * 100 + id] == 0)
            {
                btnSpr.normalSprite = "ButtonHui";
            }
            else
            {
                btnSpr.normalSprite = "Button13";
            }
        }

        void SetIcon(Item item)
        {
            // Stored for OnItemPress, so the tips depend on UpdateUi having run for this slot.
            m_Item = item;
            // Cards use the card head atlas, a fixed quality frame and background, and one lit
            // star per point of Star, up to six, e.g. Star 4 lights stars 0 to 3.
            if (item.IsCard)
            {
                CardTableData data = Table<CardTableData>.me.GetById(item.item.Id);
                Name.text = data.CardName;
                Name.color = DataMgr.DataManager.getEquipStrengthData().NameColor(1);
                icon.atlas = Game.Ins.atlasCardhead;
                icon.spriteName = data.Card2DFigure;
                kuang.spriteName = "itemquality/pinzhi_0004";
                di.spriteName = GameData.m_BgQuality[3];
                num.text = string.Empty;
                for (int i = 0; i < stars.Length; i++)
                {
                    if (i < data.Star)
                    {
                        stars[i].SetActive(true);
                    }
                    else
                    {
                        stars[i].SetActive(false);
                    }
                }
            }
            else
            {
                Name.text = item.item.Name;
                Name.color = DataMgr.DataManager.getEquipStrengthData().NameColor(item.item.Quality);
                icon.atlas = Game.Ins.atlasItems;
                icon.spriteName = item.item.Icon;
                // Item quality starts at 1 here: it is appended to the frame sprite name and
                // reduced by one to index m_BgQuality.
                kuang.spriteName = "itemquality/pinzhi_000" + item.item.Quality;
                di.spriteName = GameData.m_BgQuality[item.item.Quality - 1];
                // A count of 0 or below shows no number.
                num.text = item.count <= 0 ? string.Empty : item.count.ToString();
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].SetActive(false);
                }
            }
        }

        //购买商品 num [dayid:unmber,addr:0] VIP等级
        void OnBuyClick(GameObject go)
        {
            // Ignores the click once the player's bought count reaches the limit at index 5; after
            // that, a Vip level below index 6 shows a tip instead of sending the request.
            if (Singleton<UserData>.me.player.Event.LimitItemVIPCount != null && Singleton<UserData>.me.player.Event.LimitItemVIPCount.ContainsKey(mData.Id * 100 + id) && Singleton<UserData>.me.player.Event.LimitItemVIPCount[mData.Id * 100 + id] >= itemData[5])
            {
                return;
            }
            if (itemData[6] > Singleton<UserData>.me.player.Vip)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name862), 2);
                return;
            }
            else
            {
                // Sends the day id as dayid and the slot index as addr, and CallBack runs on
                // reply.
                SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("event/limititemvip", CallBack, false, Net.UrlParam.GenParams("dayid", mData.Id), Net.UrlParam.GenParams("addr", id));
            }
        }


        void CallBack(List<Net.MsgData> datas)
        {
            // The reply is passed to the activity data before backDo, which is
            // UiLimitVipPanel.UpdateUI here, redraws the labels from that data.
            DataMgr.DataManager.getNewActivityData().MsgBack(datas);
            if (backDo != null)
            {
                backDo();
            }
        }

        private void OnItemPress(GameObject go, bool boolen)
        {
            // Same tip logic as UiFuLiRewardPanel.OnItemPress, applied to the item set by the last
            // SetIcon.
            Item itemData = m_Item;
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (boolen)
            {
                if (itemData.IsCard && itemData.count == 1)
                {
                    CardTableData data = Table<CardTableData>.me.GetById(itemData.item.Id);
                    tipscard.Display(data, data.Level, go, 120);
                }
                else
                {
                    int num = Singleton<UserData>.me.player.Bag.Item.ContainsKey(itemData.item.Id) ? Singleton<UserData>.me.player.Bag.Item[itemData.item.Id] : 0;
                    tips.Display(num, itemData.item, go, 0, 40);
                }
            }
            else
            {
                tips.Hide();
                tipscard.Hide();
            }
        }
    }
}
