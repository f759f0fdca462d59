/*
 * Drives the monthly sign-in panel: it loads the month's per-day reward list from the server,
 * builds one slot per day, marks the days already claimed, and shows today's normal and VIP
 * rewards. onShow asks the server again only when no list is cached or the cached list's month
 * differs from the current month; otherwise it refreshes the existing slots. The server reply goes
 * through OnSignDetailsHandle, which rebuilds the slots (UpdateSignView) and then calls
 * RefreshSignItemUi. RefreshSignItemUi works out currentindex, the 1-based day the panel centres
 * on, and attaches the reward click and the pooled 3D effect to that day's slot. Clicking that
 * slot sends the claim, and OnRewardFinish turns the reply into a reward list for the mail-reward
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Common;
using DataMgr;
using Client.Data;
using Net;
using Net.Data;
using UI;

namespace UI
{
    public class UISign : PanelBase
    {
        //签到道具UI
        const PanelID id = PanelID.SignPanel;
        /// <summary>
        /// Slot template cloned once per day, taken from the second loaded prefab in Initimp.
        /// </summary>
        GameObject pSignChild;
        GameObject pGridParent;

        UISprite pKuang;//品质框
        UILabel pDescLabel;//道具名称

        UISprite pIcon;
        UISprite pIconBg;

        //vip有系宝箱
        UISprite pVipKuang;
        UILabel pVipDescLabel;//道具名称
        UISprite pVipIcon;
        UISprite pVipIconBg;
        GameObject pScrollView;//最上层的滚动列表
        GameObject pVRewardObj;
        GameObject m_gHaveSign; //已经领取
        GameObject m_gSignBtn;//签到按钮
        /// <summary>
        /// Per-day sign-in data from the server; entry i describes day i + 1, and an entry with Mon
        /// == 0 ends the usable days.
        /// </summary>
        public List<Net.Data.SignDayData> m_SignList;//网络签到数据
        /// <summary>
        /// Slot components created in UpdateSignView, in the same order as the leading entries of
        /// m_SignList, so slot i and m_SignList[i] refer to the same day.
        /// </summary>
        List<SignItem> pSignItemList = new List<SignItem>();
        private UILabel ciShu;
        private GameObject objClose;
        /// <summary>
        /// Pooled effect object that renders into texture; it exists only while today's reward is
        /// still unclaimed and must go back to the pool, not be destroyed.
        /// </summary>
        private GameObject texiao;
        /// <summary>
        /// Highlight texture that is reparented onto the current day's slot, so it has to be moved
        /// off a slot before that slot is destroyed.
        /// </summary>
        private UITexture texture;
        /// <summary>
        /// 1-based day the panel points at: the number of claimed days, plus one when today is
        /// still unclaimed.
        /// </summary>
        private int currentindex;

        public UISign()
            : base()
        {

        }

        public override string GetResPath() { return "UISign.prefab"; }
        /// <summary>
        /// 获取id
        /// </summary>
        /// <returns></returns>
        public override PanelID GetPanelID() { return PanelID.SignPanel; }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="prefabs">对应GetResPath 要加载的资源数组。</param>
        protected override void Initimp(List<GameObject> prefabs)
        {
            // Template for the day slots; later children are cloned from it under pGridParent.
            pSignChild = prefabs[1];
            objClose = PanelTools.FindChild(Root, "CloseButton");
            m_clostBtn = PanelTools.Find(Root, "CloseButton/CloseButton");
            
            pGridParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");

            pKuang = PanelTools.Find<UISprite>(Root, "Reward/Kuang");
            pDescLabel = PanelTools.Find<UILabel>(Root, "Reward/Label");
            pIcon = PanelTools.Find<UISprite>(Root, "Reward/Icon");
            pIconBg = PanelTools.Find<UISprite>(Root, "Reward/Di");

            pVipKuang = PanelTools.Find<UISprite>(Root, "VReward/Kuang");
            pVipDescLabel = PanelTools.Find<UILabel>(Root, "VReward/Label");
            pVipIcon = PanelTools.Find<UISprite>(Root, "VReward/Icon");
            pVipIconBg = PanelTools.Find<UISprite>(Root, "VReward/Di");

            pScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");

            pVRewardObj = PanelTools.FindChild(Root, "VReward");

            m_gHaveSign = PanelTools.FindChild(Root, "YiLingQu");
            m_gSignBtn = PanelTools.FindChild(Root, "Button");
            ciShu = PanelTools.Find<UILabel>(Root, "CiShu");
            texture = PanelTools.Find<UITexture>(Root, "Texture");
            
            SetVisible(false);
        }

        /// <summary>
        /// 关闭按钮回调
        /// </summary>
        /// <param name="go"></param>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // Closing this panel also closes the activity panel it was opened from.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }
        /// <summary>
        /// 显示面板
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            //更新层级
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(pScrollView);
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(objClose);
            // The current month is taken from server time less 10800, not from the device clock,
            // so the check below does not depend on the local time.
            DateTime currentdate = Utils.GetTime((Singleton<ServerTime>.me.serverTime - 10800L).ToString());
            int month = currentdate.Month;
            //开启签到
            if (m_SignList == null || m_SignList[0].Mon != month)
            {
                // No cached list, or the cached one belongs to another month, so the list is
                // fetched again; the reply is handled by OnSignDetailsHandle.
                HttpMgr.me.SendMsg("event/opencheckin", OnSignDetailsHandle, false);
            }
            else {
                if (pSignItemList == null)
                {
                    UpdateSignView();
                }
                else { RefreshSignItemUi(); }
            }
            UpdateUi();
           

        }
        /// <summary>
        /// 获取签到信息
        /// </summary>
        /// <param name="jsonList"></param>
        void OnSignDetailsHandle(List<MsgData> jsonList)
        {
            //解析签到数据
            for (int i = 0; i < jsonList.Count; i++)
            {
                // Only the sign-in info message is used; other messages in the same reply are
                // ignored.
                if (jsonList[i].MsgId == Convert.ToInt32(MsgId.ACK_EVENT_CHECKIN_INFO))
                {
                    SignDayMsg msg = MsgJson.JsonDeserializeObject<Net.Data.SignDayMsg>(jsonList[i].Data);
                    // A reply without CheckInfo leaves both the cached list and the slots
                    // unchanged.
                    if (msg.CheckInfo != null)
                    {
                        // The list is copied into a new List, so later changes to the message
                        // object do not reach the panel's data.
                        m_SignList = new List<Net.Data.SignDayData>(msg.CheckInfo);
                        UpdateSignView();
                    }
                }
            }
        }
        void UpdateUi()
        {

        }
        void UpdateSignView()
        {
            if (pSignItemList.Count > 0)
            {
                // The texture may be a child of an existing slot (see RefreshSignItemUi); it is
                // moved back to Root first so that destroying the slots does not destroy it as
                // well.
                texture.transform.parent = Root.transform;
                for (int i = 0; i < pSignItemList.Count; i++)
                {
                    NGUITools.Destroy(pSignItemList[i].gameObject);
                }
                pSignItemList.Clear();
            }
            for (int i = 0; i < m_SignList.Count; i++)
            {
                // Mon == 0 marks the end of the real days, so no slot is created for that entry or
                // for any entry after it.
                if (m_SignList[i].Mon == 0)
                {
                    break;
                }
                // Slots are rebuilt every time this runs; any earlier slots are removed first.
                GameObject go = PanelTools.AddChild(pGridParent, pSignChild);
                SignItem item = go.GetComponent<SignItem>();
                item.UpdateItemUi(m_SignList[i]);

                pSignItemList.Add(item);
                // Press-and-hold on any slot shows the reward tooltip through
                // OnSignItemPressHandle, whether or not that day is claimed.
                UIEventListener.Get(go).onPress = OnSignItemPressHandle;
            }
            //执行
            pGridParent.GetComponent<UIGrid>().repositionNow = true;
            RefreshSignItemUi();
        }

        protected override void onHide()
        {
            base.onHide();
            if (texiao != null)
            {
                // Returns the effect to the pool under the same path it was created from; clearing
                // the field lets the next refresh create a new one.
                Singleton<ResourcesPoolMgr>.me.SeawayProcessInstantiateObjectDead(texiao, "UIPrefab/UiEquip2/");
            }
            texiao = null;
        }
        /// <summary>
        /// 执行签到后刷新列表
        /// </summary>
        void RefreshSignItemUi()
        {
            // Bit 0 of MonthCheckIn clear means today's reward can still be claimed, and that adds
            // one to the index. For example, with 3 days claimed and bit 0 clear, currentindex
            // becomes 4 and the fourth slot becomes the clickable one; with bit 0 set it stays 3,
            // the last claimed slot.
            currentindex = 0;
            if ((Singleton<UserData>.me.player.Event.MonthCheckIn & 0x01) == 0)
            {
                currentindex++;
            }
            for (int i = 0; i < pSignItemList.Count; i++)
            {
                // getDaysForSign(day) is non-zero for a claimed day; each such slot is drawn as
                // claimed and adds one to currentindex.
                uint daysforsign = DataMgr.DataManager.getMainActivityData().getDaysForSign(i + 1);
                if (daysforsign != 0)
                {
                    currentindex++;
                    pSignItemList[i].RefreshUi(true);
                }
                else {
                    pSignItemList[i].RefreshUi(false);
                }
            }
            
            // Today not yet claimed: the effect and the click handler go on the next slot, and the
            // counter shows the claimed days only (currentindex - 1).
            if ((Singleton<UserData>.me.player.Event.MonthCheckIn & 0x01) == 0)
            {
                if (texiao == null) {
                    // The effect is created only once and reused while it still exists.
                    texiao = Singleton<ResourcesPoolMgr>.me.InstantiateSeaObjectFromPathName("UIPrefab/UiEquip2/", "3DModel");
                }
                texture.gameObject.SetActive(true);
                // The texture is parented under the target slot and offset slightly, so it moves
                // with that slot inside the scroll view.
                texture.transform.parent = pSignItemList[currentindex - 1].gameObject.transform;
                texture.transform.localPosition = new Vector3(-1.6f,10f,0);
                texiao.GetComponent<UiCapacityModel>().SetTexture(texture);
                // Only this slot gets a click handler, so clicking it claims day currentindex.
                UIEventListener.Get(pSignItemList[currentindex - 1].gameObject).onClick = OnRewardHandle;
                ciShu.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name901), currentindex - 1);
            }
            else
            {
                // Today already claimed: the effect goes back to the pool, the texture is hidden,
                // the last claimed slot's click is removed, and the counter shows currentindex in
                // full.
                if (texiao != null)
                {
                    Singleton<ResourcesPoolMgr>.me.SeawayProcessInstantiateObjectDead(texiao, "UIPrefab/UiEquip2/");
                }
                texiao = null;
                texture.gameObject.SetActive(false);

            
                // Both branches index pSignItemList and m_SignList with currentindex - 1, so at
                // least one day must be counted.
                UIEventListener.Get(pSignItemList[currentindex - 1].gameObject).onClick = null;
                
                ciShu.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name901), currentindex);
            }
            // The VIP reward panel appears only when the day has a non-zero DoubleLevel and the
            // player's VIP level is at least that level.
            bool canVipAwarad = (m_SignList[currentindex - 1].DoubleLevel != 0) ? true : false;
            PanelTools.Find<UILabel>(pVRewardObj, "LeiJiTianShu").text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name919), m_SignList[currentindex - 1].DoubleLevel);
            //如果本次vip等级小于 活动发起的等级  给产的vip奖励也被剥夺
            if (Singleton<UserData>.me.player.Vip < m_SignList[currentindex - 1].DoubleLevel)
            {
                canVipAwarad = false;
            }
            pVRewardObj.SetActive(canVipAwarad);
            //检验奖励类型
            switch (m_SignList[currentindex - 1].Type)
            {
                case 1:
                    pIcon.atlas = Game.Ins.atlasItems;
                    pKuang.spriteName = "itemquality/pinzhi_000" + Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality;
                    pDescLabel.text = Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Name + "X" + m_SignList[currentindex - 1].Count;
                    pIcon.spriteName = Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Icon;
                    // Quality starts at 1 while m_BgQuality starts at index 0, so quality 3
                    // selects m_BgQuality[2].
                    pIconBg.spriteName = GameData.m_BgQuality[Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality-1];
                    //如果可以领取vip奖励
                    if (canVipAwarad)
                    {
                        pVipKuang.spriteName = "itemquality/pinzhi_000" + Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality;
                        pVipDescLabel.text = Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Name + "X" + m_SignList[currentindex - 1].Count;
                        pVipIcon.spriteName = Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Icon;
                        pVipIconBg.spriteName = GameData.m_BgQuality[Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality - 1];
                    }
                    break;
                case 2:
                    pIcon.atlas = Game.Ins.atlasItems;
                    // Currency rewards always use the quality-1 frame and background, and their
                    // label is a localized name followed by the amount.
                    pKuang.spriteName = "itemquality/pinzhi_0001";
                    pDescLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name172) + m_SignList[currentindex - 1].Count;
                    pIcon.spriteName = "ZuanShi01";
                    pIconBg.spriteName = GameData.m_BgQuality[0];
                    //如果可以领取vip奖励
                    if (canVipAwarad)
                    {
                        pVipKuang.spriteName = "itemquality/pinzhi_0001";
                        pVipDescLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name172) + m_SignList[currentindex - 1].Count;
                        pVipIcon.spriteName = "ZuanShi01";
                        pVipIconBg.spriteName = GameData.m_BgQuality[0];
                    }
                    break;
                case 3:
                    // Card rewards take their icon and name from the card table and their quality
                    // from the item table, using the same ItemId in both.
                    pIcon.atlas = Game.Ins.atlasCardhead;
                    pIcon.spriteName = Table<CardTableData>.me.GetById(m_SignList[currentindex - 1].ItemId).Card2DFigure;
                    pKuang.spriteName = "itemquality/pinzhi_000" + Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality;
                    pDescLabel.text = Table<CardTableData>.me.GetById(m_SignList[currentindex - 1].ItemId).CardName;
                    pIconBg.spriteName = GameData.m_BgQuality[Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality-1];
                    //如果可以领取vip奖励
                    if (canVipAwarad)
                    {
                        pVipKuang.spriteName = "itemquality/pinzhi_000" + Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality;
                        pVipDescLabel.text = Table<CardTableData>.me.GetById(m_SignList[currentindex - 1].ItemId).CardName;
                        pVipIcon.spriteName = Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Icon;
                        pVipIconBg.spriteName = GameData.m_BgQuality[Table<ItemData>.me.GetById(m_SignList[currentindex - 1].ItemId).Quality - 1];
                    }
                    break;
                case 4:
                    pIcon.atlas = Game.Ins.atlasItems;
                    pKuang.spriteName = "itemquality/pinzhi_0001";
                    pDescLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name570) + m_SignList[currentindex - 1].Count;
                    pIcon.spriteName = "JinBi01";
                    pIconBg.spriteName = GameData.m_BgQuality[0];
                    //如果可以领取vip奖励
                    if (canVipAwarad)
                    {
                        pVipKuang.spriteName = "itemquality/pinzhi_0001";
                        pVipDescLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name570) + m_SignList[currentindex - 1].Count;
                        pVipIcon.spriteName = "JinBi01";
                        pVipIconBg.spriteName = GameData.m_BgQuality[0];
                    }
                    break;
            }
        }

        /// <summary>
        /// 签到道具
        /// </summary>
        /// <param name="go"></param>
        /// <param name="state"></param>
        void OnSignItemPressHandle(GameObject go, bool state)
        {
            UiItemTips tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            UiHeadTips headtips = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            // state is true on press and false on release; the tooltip stays up only while the
            // slot is held.
            if (state)
            {
                SignDayData sdd = go.GetComponent<SignItem>().m_data;//道具数据

                var sItem = Singleton<UiBagData>.me.GetItemDataById(sdd.ItemId);
                // For item rewards the tooltip shows how many the player already owns, or 0 if the
                // item is not in the bag.
                var count = sItem != null ? sItem.count : 0;
                switch (sdd.Type)
                {
                    case 1:
                        ItemData itemdata = Table<ItemData>.me.GetById(sdd.ItemId);
                        
                        tips.Display(count, itemdata, go);
                        break;
                    case 2:
                        // Diamond and gold rewards have no item-table row, so a temporary ItemData
                        // is built only for display, and the reward amount is shown as the count.
                        ItemData zuanshi = new ItemData();
                        zuanshi.Name = Singleton<StringManager>.me.GetById(StringIndex.Name173);
                        zuanshi.NeedLevel = 0;
                        zuanshi.Desc = string.Empty;
                        zuanshi.SellCoin = 0;
                        zuanshi.Icon = "ZuanShi01";
                        zuanshi.ItemType = (int)ProtoInt.ItemType.JINBI_TYPE;
                        zuanshi.Quality = 1;
                        tips.Display(sdd.Count, zuanshi, go);
                        break;
                    case 3:
                        CardTableData carddata = Table<CardTableData>.me.GetById(sdd.ItemId);
                        // Card rewards open the head tooltip instead, passing the card's table
                        // level.
                        headtips.Display(carddata, carddata.Level, go, 120);
                        break;
                    case 4:
                        ItemData coin = new ItemData();
                        coin.Name = Singleton<StringManager>.me.GetById(StringIndex.Name174);
                        coin.NeedLevel = 0;
                        coin.Desc = string.Empty;
                        coin.SellCoin = 0;
                        coin.Icon = "JinBi01";
                        coin.ItemType =(int)ProtoInt.ItemType.JINBI_TYPE;
                        coin.Quality = 1;
                        tips.Display(sdd.Count, coin, go);
                        break;
                }
            }
            else
            {
                // Both tooltips are hidden on release because either one may be the one showing.
                tips.Hide();
                headtips.Hide();
            }
        }
        /// <summary>
        /// 非按钮形式的领取 
        /// </summary>
        /// <param name="go"></param>
        void OnRewardHandle(GameObject go)
        {
            // currentindex is the day being claimed; the handler is attached only when today is
            // unclaimed, and then currentindex equals claimed days + 1.
            HttpMgr.me.SendMsg("event/checkin", OnRewardFinish, false, UrlParam.GenParams("day", currentindex));
        }

        /// <summary>
        /// 反馈消息
        /// </summary>
        /// <param name="allData"></param>
        void OnRewardFinish(List<MsgData> allData)
        {
            // The slots and the activity red point are refreshed before the reply messages are
            // processed.
            RefreshSignItemUi();
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.DailyCheck);

            // The shared mail reward list and card list are cleared, so the reward panel shows
            // only what this claim returned.
            DataMgr.DataManager.getMailData().mItemList.Clear();
            DataMgr.DataManager.getCallRewardData().mCardList.Clear();
            // Each reward message in the reply becomes a display entry in the mail item list;
            // carnival and star-prize messages update player state instead.
            for (int i = 0; i < allData.Count; i++)
            {
                int mid = allData[i].MsgId;
                if (mid == Convert.ToInt32(MsgId.ACK_CARNIVAL))
                {
                    CarnivalMsg msg = MsgJson.JsonDeserializeObject<Net.Data.CarnivalMsg>(allData[i].Data);
                    Singleton<UserData>.me.player.Event.Carnivals = msg.Carnivals;
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_ITEM))
                {//领取道具
                    Net.Data.Item msg = MsgJson.JsonDeserializeObject<Net.Data.Item>(allData[i].Data);
                    Client.Data.Item item1 = new Client.Data.Item() { count = msg.Changed, ShowName = true, item = Table<ItemData>.me.GetById(msg.Id) };
                    Utils.AddToArrayList(item1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_COIN))
                {//领取金币
                    Net.Data.BaseNetData msg = MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(allData[i].Data);
                    // Currencies have no item-table row, so fixed ids and sprites are used to
                    // build their display entries.
                    int id = 100002;
                    Client.Data.Item item1 = Utils.CreateClientItem(msg.Changed,
                                                                    id, 
                                                                    Singleton<StringManager>.me.GetById(StringIndex.Name577), 
                                                                    "JinBi01", 
                                                                    (int)ProtoInt.ItemType.JINBI_TYPE, 
                                                                    true);
                    Utils.AddToArrayList(item1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_DIAMOND))
                {//领取钻石
                    Net.Data.BaseNetData msg = MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(allData[i].Data);
                    // A diamond message is shown only when Changed is positive.
                    if (msg.Changed > 0)
                    {
                        int id = 100001;
                        Client.Data.Item item1 = Utils.CreateClientItem(msg.Changed,
                                                                    id,
                                                                    Singleton<StringManager>.me.GetById(StringIndex.Name578),
                                                                    "ZuanShi01",
                                                                    (int)ProtoInt.ItemType.ZUANSHI_TYPE,
                                                                    true);
                        Utils.AddToArrayList(item1, DataMgr.DataManager.getMailData().mItemList, false);
                    }
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_VIGOUR))
                {//领取体力
                    Net.Data.VigourChange msg = MsgJson.JsonDeserializeObject<Net.Data.VigourChange>(allData[i].Data);
                    Client.Data.Item item1 = Utils.CreateClientItem(msg.Changed,
                                                                    100010,
                                                                    Singleton<StringManager>.me.GetById(StringIndex.Name582),
                                                                    "TiLi01",
                                                                    (int)ProtoInt.ItemType.JINBI_TYPE,
                                                                    true);
                    Utils.AddToArrayList(item1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_LEVEL_AND_EXP))
                {//领取卡牌经验
                    Net.Data.CardLevelAndExp msg = MsgJson.JsonDeserializeObject<Net.Data.CardLevelAndExp>(allData[i].Data);
                    Client.Data.Item item1 = Utils.CreateClientItem(msg.Changed,
                                                                    100005,
                                                                    Singleton<StringManager>.me.GetById(StringIndex.Name581),
                                                                    "100001",
                                                                    (int)ProtoInt.ItemType.JINBI_TYPE,
                                                                    true);
                    Utils.AddToArrayList(item1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_TEAM_LEVEL))
                {//领取等级
                    Net.Data.CardLevelAndExp msg = MsgJson.JsonDeserializeObject<Net.Data.CardLevelAndExp>(allData[i].Data);
                    // Team-level messages are shown with the same id, sprite and name string as
                    // card experience.
                    Client.Data.Item item1 = Utils.CreateClientItem(msg.Changed,
                                                                    100005,
                                                                    Singleton<StringManager>.me.GetById(StringIndex.Name581),
                                                                    "100001",
                                                                    (int)ProtoInt.ItemType.JINBI_TYPE,
                                                                    true);
                    Utils.AddToArrayList(item1, DataMgr.DataManager.getMailData().mItemList, false);
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_NEW_CARD))
                {
                    Net.Data.NewCard msg = MsgJson.JsonDeserializeObject<Net.Data.NewCard>(allData[i].Data);
                    // New cards are added to the crusade card data and also listed in mCardList
                    // for the reward panel.
                    DataMgr.DataManager.getCrusadeData().AddCarditem(msg, true);
                    DataMgr.DataManager.getCallRewardData().mCardList.Add(msg);
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_STAR_PRIZE))
                {
                    Net.Data.InstanceStarMsg msg = MsgJson.JsonDeserializeObject<Net.Data.InstanceStarMsg>(allData[i].Data);
                    // Overwrites the stored star-prize value for this id.
                    Singleton<UserData>.me.player.Instance.StarPrize[msg.Id] = msg.Value;
                }
                else if (mid == Convert.ToInt32(MsgId.ACK_NEW_EQUIP))
                {
                    Net.Data.NewEquip msg = MsgJson.JsonDeserializeObject<Net.Data.NewEquip>(allData[i].Data);
                    Client.Data.Equip item = new Client.Data.Equip() { equip = msg.Equip, item = Table<ItemData>.me.GetById(msg.Equip.EquipId), count = 1, ShowName = true };
                    Utils.AddToArrayList(item, DataMgr.DataManager.getMailData().mItemList, false);
                }
            }
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0011",
                       AudioManager.ChannelName.Sound);
            UIMailReward mail = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
            // The reward panel is cleared and rebuilt from the freshly filled lists before it is
            // switched in.
            mail.ClearUI();
            mail.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.MailRewardPanel);
        }

        private void onBackFun(ActionObject aobj)
        {
            // Clears the talk panel's back callback.
            PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = null;
        }
    }
}
