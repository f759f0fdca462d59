/*
 * Runs the panel for the player's own island. Initimp finds the buttons, labels and five defence
 * slots under Root and wires the click handlers. onShow attaches seven handlers to mIsland's
 * change events and refreshes mIsland from the island selected in the seaway data; each handler
 * then redraws one section of the panel. Most buttons only send a request through
 * DataManager.getSeawayData() and leave the redraw to those events. update keeps the
 * remaining-time and production countdowns current and closes the panel once LeaveTime has passed.
 * onHide detaches the same seven handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client.Data;
using DataMgr;

namespace UI
{
    public class UIMyIslandPanel : PanelBase
    {
        //UI
        //我的岛屿 物品， 战队时间， 巡逻队时间 按钮， 规则按钮， 查看记录按钮， 调整战荣
        //收岛宝物信息加UI显示和按钮

        private const PanelID id = PanelID.GreatMyIsland;
        [HideInInspector]
        public GameObject ruleBtn;
        [HideInInspector] public GameObject recordBtn;
        [HideInInspector] public GameObject tiaoZhengBtn;
        [HideInInspector] public GameObject QiangDuoBtn;
        [HideInInspector] public GameObject collectBtn1;
        [HideInInspector] public GameObject collectBtn2;
        [HideInInspector] public GameObject nextQualityBtn;
        [HideInInspector] public GameObject preQualityBtn;
        private GameObject bagItem;
        private GameObject itemParent;
        [HideInInspector] public GameObject RobCoinOjb;
        [HideInInspector] public GameObject RobDioOjb;
        private UILabel qualityLab;
        private UILabel produceCoinLab;
        private UILabel fpLab;
        public UILabel zhandaoTimelab;
        public UILabel proCDLab;
        public UILabel robBoatTimesLab;
        /// <summary>
        /// Five defence slots, found in Initimp under FangShouZhenRongGrid/1 to /5. PvpChanged
        /// fills them in order with type 1 cards and hides the rest.
        /// </summary>
        public GridItem[] cards = new GridItem[5];
        /// <summary>
        /// Step between loot entries in RobItemsChanged: entry n is moved by (n - 1) times this
        /// vector from the prefab's own position, so the second shown entry sits 52 units right of
        /// the first.
        /// </summary>
        private Vector3 pos = new Vector3(52, 0, 0);
        [HideInInspector] public GameObject noZhanlipin;
        [HideInInspector] public GameObject zuanshi;
        [HideInInspector] public GameObject jinbi;
        private UILabel chanliangLab;
        public UILabel productTypeLab;
        public UILabel productTypeLab1;

        private UISprite ShenShouSpr;
        public ClientIslandInfo mIsland;
        /// <summary>
        /// Current filter level. It is read from mIsland in onShow, and the arrow buttons keep it
        /// between 1 and 5.
        /// </summary>
        private int quality;
        private bool isHaveRobCoin = false;
        private bool isHaveRobDio = false;
        private bool isProductDio = false;
        /// <summary>
        /// Original colour of zhandaoTimelab, captured in Initimp so update can switch the label
        /// back from green.
        /// </summary>
        private Color _color;

        public override PanelID GetPanelID()
        {
            return PanelID.GreatMyIsland;
        }
        public override string GetResPath()
        {
            return "UiSeawayIsland.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {

            bagItem = prefabs[1];
            itemParent = PanelTools.Find(Root, "QiangDuo/WuPin");
            // The panel keeps its own ClientIslandInfo, and CheckIsland fills it with server data.
            // RobBoatTimes and ProduceCoin start at -1 before any data is applied.
            mIsland = new ClientIslandInfo();
            mIsland.island.RobBoatTimes = -1;
            mIsland.island.ProduceCoin = -1;
            //close
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            //面板上的游戏物体

            //规则
            ruleBtn = PanelTools.Find(Root, "GuiZeButton");
            UIEventListener.Get(ruleBtn).onClick = OnRuleBtnClick;

            //查看战报
            recordBtn = PanelTools.Find(Root, "ShouDaoJiLuButton");
            UIEventListener.Get(recordBtn).onClick = OnRecordBtnClick;
            //调整阵容
            tiaoZhengBtn = PanelTools.Find(Root, "ZhenRong/TiaoZhengButton");
            UIEventListener.Get(tiaoZhengBtn).onClick = OnTiaoZhengBtnClick;
            //抢夺记录
            QiangDuoBtn = PanelTools.Find(Root, "QiangDuo/JiLuButton");
            UIEventListener.Get(QiangDuoBtn).onClick = OnQiangDuoBtnClick;

            //收取抢夺物品
            collectBtn1 = PanelTools.Find(Root, "QiangDuo/ShouQuButton");
            UIEventListener.Get(collectBtn1).onClick = OnColletc1BtnClick;

            //收取产粮
            collectBtn2 = PanelTools.Find(Root, "ChanKuang/LingQuButton");
            UIEventListener.Get(collectBtn2).onClick = OnColletc2BtnClick;

            nextQualityBtn = PanelTools.Find(Root, "QiangDuo/YouButton");
            UIEventListener.Get(nextQualityBtn).onClick = OnNextQualityBtnClick;
            preQualityBtn = PanelTools.Find(Root, "QiangDuo/ZuoButton");
            UIEventListener.Get(preQualityBtn).onClick = OnPreQualityBtnClick;

            qualityLab = PanelTools.Find<UILabel>(Root, "QiangDuo/PinZhi");

            produceCoinLab = PanelTools.Find<UILabel>(Root, "ChanKuang/Bg");

            fpLab = PanelTools.Find<UILabel>(Root, "ZhenRong/ZhanLi");

            // Slot paths are numbered from 1 while the array starts at 0.
            for (int i = 1; i <= 5; i++)
            {
                cards[i - 1] = PanelTools.Find<GridItem>(Root, "FangShouZhenRongGrid/" + i.ToString() + "/UiGridItem1");

            }
            zuanshi = PanelTools.Find(Root, "ChanKuang/ZuanShi");
            jinbi = PanelTools.Find(Root, "ChanKuang/JinBi");


            ShenShouSpr = PanelTools.Find<UISprite>(Root, "ShenShouIcon");


            zhandaoTimelab = PanelTools.Find<UILabel>(Root, "ZhanDaoShiJian");
            proCDLab = PanelTools.Find<UILabel>(Root, "ChanKuang/ShiJian");
            robBoatTimesLab = PanelTools.Find<UILabel>(Root, "QiangDuo/JinRiCiShu/CiShu");
            RobCoinOjb = PanelTools.Find(Root, "QiangDuo/WuPin/JinBi");
            RobDioOjb = PanelTools.Find(Root, "QiangDuo/WuPin/ZuanShi");
            chanliangLab = PanelTools.Find<UILabel>(Root, "ChanKuang/ChanLiang");
            noZhanlipin = PanelTools.Find(Root, "QiangDuo/Label");
            // Read before update has ever recoloured the label, so it holds the prefab's colour.
            _color = zhandaoTimelab.color;
            productTypeLab = PanelTools.Find<UILabel>(Root, "ChanKuang/Bg/WenZi2");
            productTypeLab1 = PanelTools.Find<UILabel>(Root, "ChanKuang/Bg/Label1");
            Root.SetActive(false);
        }
        private long RobislandCD;
        private int productCoinCD;
        public override void update()
        {
            base.update();
            // Remaining time is LeaveTime minus the current server time. The display work below
            // runs only while it is positive; otherwise the panel closes itself.
            RobislandCD = Convert.ToInt64(mIsland.island.LeaveTime - Singleton<ServerTime>.me.serverTime);
            if (RobislandCD > 0)
            {
                // The colour changes only when the time crosses 600 in either direction. Above 600
                // the label turns green, below 600 it returns to _color, and at exactly 600 it
                // keeps its current colour. Checking the current colour first means each swap
                // happens once, not on every update.
                if (RobislandCD > 600 && zhandaoTimelab.color == _color)
                {
                    zhandaoTimelab.color = Color.green;
                }
                if (RobislandCD < 600 && zhandaoTimelab.color == Color.green)
                {
                    zhandaoTimelab.color = _color;
                }
                zhandaoTimelab.text = Utils.GetTimeDiffFormatString(RobislandCD);
                // The production countdown repeats every 600 counted from TakeTime. If 1450 has
                // passed, 1450 % 600 = 250 and the label shows 350. At an exact multiple it shows
                // 600, never 0.
                productCoinCD = Convert.ToInt32(Singleton<ServerTime>.me.serverTime - mIsland.island.TakeTime);
                productCoinCD = 600 - productCoinCD % 600;
                proCDLab.text = Utils.GetTimeDiffFormatStringChina(productCoinCD) + Singleton<StringManager>.me.GetById(StringIndex.Name536);
                // When the formatted text contains the Name745 string, SendMyIslandMsg asks for
                // fresh island data. isSendMessage blocks further requests until ResTime clears it
                // two seconds later, or until onHide clears it.
                if (proCDLab.text.Contains(Singleton<StringManager>.me.GetById(StringIndex.Name745)) && !isSendMessage)
                {
                    DataManager.getSeawayData().SendMyIslandMsg();
                    isSendMessage = true;
                    Game.Ins.StartCoroutine(ResTime());
                }
            }
            else
            {
                // Closes through the same path as the back button once LeaveTime is reached.
                OnCloseBtnClick(m_clostBtn);
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, GetPanelID(), "weidahanglu1", false);
            SetVisible(false);
        }
        bool isSendMessage = false;
        /// <summary>
        /// Runs as a coroutine on Game.Ins, not on this panel. It waits two seconds, then lets
        /// update send SendMyIslandMsg again.
        /// </summary>
        IEnumerator ResTime()
        {
            yield return new WaitForSeconds(2);
            isSendMessage = false;
        }
        //规则
        void OnRuleBtnClick(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatIslandRule, null, true);
        }
        //查看战报
        void OnRecordBtnClick(GameObject go)
        {
            DataManager.getSeawayData().SendIslandDefendLogMsg();
        }
        //调整阵容界面
        void OnTiaoZhengBtnClick(GameObject go)
        {
            // Detaches the mIsland handlers and resets the send flag before leaving. The grid type
            // and showPanelID are set before SwitchPanel runs.
            onHide();
            DataManager.getGridData().m_gridType = GridType.EscortLandDefend;
            DataManager.getSeawayData().showPanelID = PanelID.GreatZhenRongGrid;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel,PanelID.GreatZhenRongGrid,null,true);
            
        }
        //抢夺记录
        void OnQiangDuoBtnClick(GameObject go)
        {
            DataManager.getSeawayData().SendIslandRobLogMsg();
        }
        //领取抢夺战报
        void OnColletc1BtnClick(GameObject go)
        { 
            // ShowReward is attached to MsgBackDo before the collect request is sent.
            DataManager.getSeawayData().MsgBackDo+=ShowReward;
            DataManager.getSeawayData().SendGetIslandRobMsg();
        }
        //领取岛屿产出物品
        void OnColletc2BtnClick(GameObject go)
        {
            DataManager.getSeawayData().MsgBackDo+=ShowReward;
            DataManager.getSeawayData().SendGetIslandProductMsg();
        }
        /// <summary>
        /// Rewards are shown only if the mail data holds items. In that case the reward panel is
        /// cleared, refilled and shown, then mIsland is re-checked against the selected island so
        /// the change handlers can redraw. With no items, a tip with the Name504 string appears and
        /// nothing is re-checked.
        /// </summary>
        public void ShowReward()
        {
            if (DataManager.getMailData().mItemList.Count > 0)
            {
                UIMailReward uiReward = PanelManage.me.GetPanel<UIMailReward>(PanelID.MailRewardPanel);
                uiReward.ClearUI();
                uiReward.UpdateUIList();
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.MailRewardPanel, null, true);
                mIsland.CheckIslandData(DataManager.getSeawayData().Islands[DataManager.getSeawayData().mIslandIndex].island);
            }
            else
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name504), ErrorID.Def);
            }
        }
        void OnNextQualityBtnClick(GameObject go)
        {
            // Clamped to 1..5. The request is sent even when the value did not change; the label
            // and arrows update only through FilterChanged.
            if (quality < 5)
                quality++;
            SetQuality();
        }

        void OnPreQualityBtnClick(GameObject go)
        {
            if (quality > 1)
                quality--;
            SetQuality();
        }

        void SetQuality()
        {
            // Only sends the level. quality is overwritten from mIsland on the next onShow.
            DataManager.getSeawayData().SendSetIslandFilterMsg(quality);
        }

        protected override void onShow()
        {
            base.onShow();
            // Handlers are attached before CheckIsland so any change events raised during the
            // refresh reach this panel. quality is read after the refresh so it reflects the fresh
            // filter.
            mIsland.OnPvpChanged += PvpChanged;
            mIsland.OnFpChanged += FpChanged;
            mIsland.OnProduceCoinChanged += ProduceCoinChanged;
            mIsland.OnRobItemsChanged += RobItemsChanged;
            mIsland.OnRobBoatTimesChanged += RobBoatTimesChanged;
            mIsland.OnIslandInfoChanged += TeamLevelChanged;
            mIsland.OnFilterChanged += FilterChanged;
            CheckIsland();
            quality = mIsland.island.Filter;
            // True selects the diamond layout: the diamond icon plus a production figure from
            // ProductDiomand(0, 0). Otherwise the coin layout is shown and chanliangLab is left to
            // TeamLevelChanged.
            if (DataManager.getSeawayData().IslandCoinOrDio(DataManager.getSeawayData().mIslandIndex))
            {
                zuanshi.SetActive(true);
                jinbi.SetActive(false);
                chanliangLab.text = DataManager.getSeawayData().ProductDiomand(0, 0) + Singleton<StringManager>.me.GetById(StringIndex.Name746);
                productTypeLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name747);
                productTypeLab1.text = Singleton<StringManager>.me.GetById(StringIndex.Name748);
            }
            else
            {
                jinbi.SetActive(true);
                zuanshi.SetActive(false);
                productTypeLab.text = Singleton<StringManager>.me.GetById(StringIndex.Name749);
                productTypeLab1.text = Singleton<StringManager>.me.GetById(StringIndex.Name750);
            }
        }
        public void CheckIsland()
        {
            // mIslandIndex chooses which entry of Islands this panel mirrors.
            mIsland.CheckIslandData(DataManager.getSeawayData().Islands[DataManager.getSeawayData().mIslandIndex].island);
        }
        protected override void onHide()
        {
            base.onHide();
            // Removes exactly the seven handlers added in onShow, so repeated show and hide cycles
            // do not stack them.
            mIsland.OnPvpChanged -= PvpChanged;
            mIsland.OnFpChanged -= FpChanged;
            mIsland.OnProduceCoinChanged -= ProduceCoinChanged;
            mIsland.OnRobItemsChanged -= RobItemsChanged;
            mIsland.OnFilterChanged -= FilterChanged;
            mIsland.OnRobBoatTimesChanged -= RobBoatTimesChanged;
            mIsland.OnIslandInfoChanged -= TeamLevelChanged;
            isSendMessage = false;
        }
        void TeamLevelChanged(Net.Data.IslandInfo newisland)
        {
            // Applies to coin islands only; diamond islands keep the figure set in onShow. For
            // coin islands the figure comes from ProductDiomand(1, TeamLevel).
            if (DataManager.getSeawayData().IslandCoinOrDio(DataManager.getSeawayData().mIslandIndex))
            {
                return;
            }
            chanliangLab.text = DataManager.getSeawayData().ProductDiomand(1, newisland.TeamLevel) + Singleton<StringManager>.me.GetById(StringIndex.Name746);   
        }
        void PvpChanged(Net.Data.Island newisland)
        {
            // num counts type 1 cards and picks the next free slot, so slots fill in order
            // whatever gaps or type 2 entries the array holds.
            int num = 0;
            // Hides all five slots and the type 2 sprite first so nothing from an earlier line-up
            // stays visible.
            SetActiveFalse();
            // This local array shadows the field, so the slots are reached through this.cards.
            Net.Data.Card[] cards = newisland.PVP.Cards;
            for (int i = 0; i < cards.Length; i++)
            {
                Net.Data.Card card = cards[i];
                if (card != null)
                {
                    if (card.Type == 1)
                    {
                        Client.Data.Card card1 = new Card();
                        this.cards[num].gameObject.SetActive(true);
                        card1.card = card;
                        card1.data = Singleton<Table<CardTableData>>.me.GetById(card.Id);
                        this.cards[num].UpdateEnemyDis(card1);
                        num++;
                    }
                    // A type 2 card sets ShenShouSpr; if there are several, the last one wins.
                    // Cards of any other type are skipped.
                    if (card.Type == 2)
                    {
                        ShenShouSpr.gameObject.SetActive(true);
                        ShenShouSpr.spriteName = Utils.GetCard2DFigurelName(cards[i].Id, cards[i].Foster, false);
                    }
                }
            }
        }
        void SetActiveFalse()
        {
            for (int i = 0; i < 5; i++)
            {
                cards[i].gameObject.SetActive(false);
            }
            ShenShouSpr.gameObject.SetActive(false);
        }
        void RobBoatTimesChanged(Net.Data.Island newisland)
        {
            // Shown as the count over a fixed 10.
            robBoatTimesLab.text = newisland.RobBoatTimes + "/10";
        }
        void RobItemsChanged(Net.Data.Island newisland)
        {
            // Earlier loot entries are cleared through PanelTools.DestroyGameObject, but only when
            // itemParent has children.
            if (itemParent.transform.childCount > 0)
                PanelTools.DestroyGameObject(itemParent);

            int[] robCotent = newisland.RobContent;
            int num = 0;
            // Each of the first four RobContent slots maps to one currency item with its own id,
            // name and sprite. Zero values and slots past index 3 are skipped. Example: {0, 5, 0,
            // 2} places the index 1 item at offset 0 and the index 3 item at offset 52.
            for (int i = 0; i < robCotent.Length; i++)
            {
                Item item = null;
                if (i == 3 && robCotent[i] != 0)
                {
                    item = Utils.CreateClientItem(robCotent[i], 100001, Singleton<StringManager>.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);

                    num++;
                }
                if (i == 1 && robCotent[i] != 0)
                {
                    item = Utils.CreateClientItem(robCotent[i], 100002, Singleton<StringManager>.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);

                    num++;
                }
                if (i == 0 && robCotent[i] != 0)
                {
                    item = Utils.CreateClientItem(robCotent[i], 100005, Singleton<StringManager>.me.GetById(StringIndex.Name580), "100001", 10000, true);
                    num++;
                }
                if (i == 2 && robCotent[i] != 0)
                {
                    item = Utils.CreateClientItem(robCotent[i], 100007, Singleton<StringManager>.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, true);
                    num++;
                }

                if (item != null)
                {
                    GameObject go = PanelTools.AddChild(itemParent, bagItem);
                    go.transform.localScale = Vector3.one * 0.6f;
                    // Uses the running count, so skipped slots leave no gap.
                    go.transform.localPosition += (num - 1) * pos;
                    item.ShowName = false;
                    go.GetComponent<BagItem>().InitShow(item, true);
                }

            }
            // Exactly one of the collect button and the empty-loot label is visible.
            if (num > 0)
            {
                collectBtn1.SetActive(true);
                noZhanlipin.SetActive(false);
            }
            else
            {
                collectBtn1.SetActive(false);
                noZhanlipin.SetActive(true);
            }
        }
        void FilterChanged(Net.Data.Island newisland)
        {
            string filterName = String.Empty;
            // Arrow visibility changes only at levels 1, 2, 4 and 5, which is enough while the
            // arrows move one level at a time. Level 3 touches neither arrow, and a value outside
            // 1..5 leaves the label empty.
            switch (newisland.Filter)
            {
                case 1:
                    filterName = Singleton<StringManager>.me.GetById(StringIndex.Name537);
                    preQualityBtn.SetActive(false);
                    break;
                case 2:
                    filterName = Singleton<StringManager>.me.GetById(StringIndex.Name538);
                    preQualityBtn.SetActive(true);
                    break;
                case 3:
                    filterName = Singleton<StringManager>.me.GetById(StringIndex.Name539);
                    break;
                case 4:
                    filterName = Singleton<StringManager>.me.GetById(StringIndex.Name540);
                    nextQualityBtn.SetActive(true);
                    break;
                case 5:
                    filterName = Singleton<StringManager>.me.GetById(StringIndex.Name541);
                    nextQualityBtn.SetActive(false);
                    break;
            }
                qualityLab.text = filterName;
        }
        void ProduceCoinChanged(Net.Data.Island newisland)
        {
            // The collect button hides only when both the coin and diamond amounts are zero.
            if (newisland.ProduceCoin == 0 && newisland.ProduceDiamond == 0)
            {
                collectBtn2.SetActive(false);
            }
            else
            {
                collectBtn2.SetActive(true);
            }
            // Shows whichever currency the selected island produces, using the same test as
            // onShow.
            if (DataManager.getSeawayData().IslandCoinOrDio(DataManager.getSeawayData().mIslandIndex))
            {
                produceCoinLab.text = newisland.ProduceDiamond.ToString();
            }
            else
            {
                produceCoinLab.text = newisland.ProduceCoin.ToString();
            }
        }
        void FpChanged(Net.Data.Island newisland)
        {
            fpLab.text = newisland.FP.ToString();
        }
        void NextBoatIDChanged(Net.Data.Island newisland)
        {
        }
    }//end of class

}//end of UI
