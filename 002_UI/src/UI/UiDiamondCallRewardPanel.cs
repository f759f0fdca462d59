/*
 * Shows the diamond-spending activity as a scrolling list of CallRewardItem rows, one per
 * UseDiamondRewardData entry, built from the second loaded prefab. Rows are created once at init
 * and reused. On every show, and when the activity data invokes the callback set by SetCallBack,
 * UpdateList sorts the data and rebinds row i to entry i, so content follows the sort order. While
 * shown, a countdown to the activity end ticks through Game.Ins.UpdateCDTimeDo.
 */
using System;
using System.Collections.Generic;
using Common;
using Net;
using Client.Data;
using System.Collections;
using UnityEngine;
using DataMgr;


namespace UI
{
    public class UiDiamondCallRewardPanel : PanelBase
    {
        private const PanelID id = (PanelID)215;

        /// <summary>
        /// Row template taken from prefabs[1], so the loaded prefab list needs at least two
        /// entries.
        /// </summary>
        private GameObject rewardItem;

        private UIGrid mGrid;

        private GameObject mScrollView;

        private UILabel cdTime;
        private List<CallRewardItem> itemList = new List<CallRewardItem>();
        /// <summary>
        /// Filled in the same loop as itemList, so both lists have the same length and UpdateList
        /// can index both with i.
        /// </summary>
        public List<UseDiamondRewardData> listdata = new List<UseDiamondRewardData>();
        private UiItemTips tips;
        private UiHeadTips tipscard;

        public UiDiamondCallRewardPanel()
            : base()
        {
        }

        public override PanelID GetPanelID()
        {
            return PanelID.DiamondCallReward;
        }

        public override string GetResPath()
        {
            return ("UiDiamondCallReward.prefab");
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            PanelTools.Find<UILabel>(Root, ("Bg /Label")).text = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DiamondRewards].mData.Name;
            PanelTools.Find<UILabel>(Root, ("MiaoShu")).text = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DiamondRewards].mData.Desc;
            cdTime = PanelTools.Find<UILabel>(Root, ("Time"));
            m_clostBtn = PanelTools.Find(Root, ("CloseButton"));
            rewardItem = prefabs[1];
            Debuger.Log(rewardItem.name + "~~~~~~");
            mGrid = PanelTools.Find<UIGrid>(Root, ("ScrollViewBody/ScrollView/Grid"));
            mScrollView = PanelTools.Find(Root, ("ScrollViewBody/ScrollView"));
            SetVisible(false);
            // Rows exist from init onward, but they hold no data until the first UpdateList on
            // show.
            CreateList();
        }

        public void SetCallBack()
        {
            // Called by a row just before it sends its claim request, so the list refresh is the
            // registered callback for that request's reply handling.
            DataManager.getNewActivityData().SetCallBack(UpdateList);
        }

        protected override void onShow()
        {
            base.onShow();
            // Removing before adding keeps a single subscription across repeated shows.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            Singleton<GameUIManager>.me.SetUIPanelDepth(mScrollView);
            // Refreshes from local player data on every show, without a server request.
            UpdateList();
        }

        /// <summary>
        /// Remaining time is end time minus server time. At zero or below, the text is written once
        /// more and the handler unsubscribes itself until the next onShow.
        /// </summary>
        private void UpdateActivityTime()
        {
            long lastTime = DataManager.getNewActivityData().activityIds[(int)Client.Data.ActivityType.DiamondRewards].endTime - ServerTime.me.serverTime;
            if (lastTime > 0)
            {
                cdTime.text = Utils.GetTimeActivity(lastTime);
            }
            else
            {
                cdTime.text = Utils.GetTimeActivity(lastTime);
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
        }

        /// <summary>
        /// One row per table entry, instantiated under the grid and wired to OnItemPress; entries
        /// are stored in table order and bound only later. Scroll reset and grid reposition run
        /// once, after every row exists.
        /// </summary>
        private void CreateList()
        {
            ArrayList dataList = Singleton<Table<UseDiamondRewardData>>.me.GetAllData();
            for (int i = 0; i < dataList.Count; i++)//礼包类型
            {
                GameObject tempObj = PanelTools.AddChild(mGrid.gameObject, rewardItem);
                CallRewardItem newItem = new CallRewardItem();
                newItem.Init(tempObj, OnItemPress);
                listdata.Add(dataList[i] as UseDiamondRewardData);
                itemList.Add(newItem);
            }
            mScrollView.GetComponent<UIScrollView>().ResetPosition();
            mGrid.Reposition();
        }

        private void UpdateList()
        {
            Debuger.Log(Singleton<Client.Data.UserData>.me.player.Event.UseDiam.Bit + "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~____________________");
            // Sorts listdata in place; since rows are rebound by index, the first row always shows
            // the first sorted entry.
            listdata.Sort(Utils.CompareByUseDiam);
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].UpdateRewardData(listdata[i]);
            }
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.DiamondRewards);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        protected override void onHide()
        {
            base.onHide();
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            if (tips != null)
            {
                tips.Hide();
            }
            if (tipscard != null)
            {
                tipscard.Hide();
            }
        }

        /// <summary>
        /// A press shows a tip for the slot: the card tip for a single card, otherwise the item tip
        /// with the owned count (0 if absent). A release hides both tip panels.
        /// </summary>
        private void OnItemPress(GameObject go, bool boolen)
        {
            Item data = go.GetComponent<BagItem>().ItemData;
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (boolen)
            {
                if (data.IsCard && data.count == 1)
                {
                    CardTableData cData = Singleton<Table<CardTableData>>.me.GetById(data.item.Id);
                    tipscard.Display(cData, cData.Level, go, 120);
                }
                else
                {
                    int a = Singleton<UserData>.me.player.Bag.Item.ContainsKey(data.item.Id) ? Singleton<UserData>.me.player.Bag.Item[data.item.Id] : 0;
                    tips.Display(a, data.item, go, 0, 40);
                }
            }
            else
            {
                tips.Hide();
                tipscard.Hide();
            }
        }

    }

    /// <summary>
    /// One row of the diamond list, holding five reward slots, condition text, a progress label
    /// with slider, and a button. UpdateRewardData binds an entry and recomputes the row's state
    /// immediately.
    /// </summary>
    public class CallRewardItem
    {
        private UILabel TiaoJian;
        private UILabel program;
        private GameObject btn;
        private UIButton btnShow;
        private UILabel btnName;
        public UseDiamondRewardData mData;

        private int state;//1.领取 2.已领取 3.未达成
        private UISlider programSlider;

        private BagItem[] items = new BagItem[5];
        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {
            for (int i = 0; i < 5; i++)
            {
                // Slots are looked up under "Reward/", named UiBagItem1 to UiBagItem5.
                items[i] = PanelTools.Find<BagItem>(obj, "Reward/" + "UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = c;
            }
            TiaoJian = PanelTools.Find<UILabel>(obj, ("MingCheng"));
            program = PanelTools.Find<UILabel>(obj, ("JinDu/Shu"));
            programSlider = PanelTools.Find<UISlider>(obj, ("JinDu"));
            btn = PanelTools.Find(obj, ("Button"));
            btnName = PanelTools.Find<UILabel>(btn, ("Label"));
            btnShow = btn.GetComponent<UIButton>();
            UIEventListener.Get(btn).onClick = OnBtnClick;
        }
        public void UpdateRewardData(UseDiamondRewardData data)
        {
            mData = data;
            UpdateShow(0, Utils.RewardItem(data.Reward1));
            UpdateShow(1, Utils.RewardItem(data.Reward2));
            UpdateShow(2, Utils.RewardItem(data.Reward3));
            UpdateShow(3, Utils.RewardItem(data.Reward4));
            UpdateShow(4, Utils.RewardItem(data.Reward5));
            // The condition text formats the entry's NeedDiamond.
            TiaoJian.text = String.Format(Singleton<StringManager>.me.GetById((int)(StringIndex.Name865)), data.NeedDiamond);
            UpdateState();
        }

        /// <summary>
        /// Progress is UseDiam.Count over NeedDiamond. Reaching it gives state 1, or state 2 when
        /// Utils.getBitValue reports this entry's Id as set in UseDiam.Bit; otherwise the state is
        /// 3.
        /// </summary>
        public void UpdateState()
        {
            program.text = Singleton<UserData>.me.player.Event.UseDiam.Count+"/"+ mData.NeedDiamond;
            if (Singleton<UserData>.me.player.Event.UseDiam.Count >= mData.NeedDiamond)
            {
                state = 1;
                if ( Utils.getBitValue(mData.Id,(int)Singleton<UserData>.me.player.Event.UseDiam.Bit))
                {
                    state = 2;
                }
            }
            else
            {
                state = 3;
            }
            // Slider and button are hidden first, so after the switch only one shows: the button
            // for states 1 and 2, the slider for state 3.
            programSlider.gameObject .SetActive(false);
            btn.gameObject.SetActive(false);
            switch (state)
            {
                case 1:
                    btnName.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name859);//领取
                    btnShow.normalSprite = "Button14";
                    btn.gameObject.SetActive(true);
                    break;
                case 2:
                    btnName.text = Singleton<StringManager>.me.GetById((int)StringIndex.Name858);//已领取
                    btnShow.normalSprite = "ButtonHui";
                    btn.gameObject.SetActive(true);
                    break;
                case 3:
                    programSlider.gameObject.SetActive(true);
                    // Float division gives the fill fraction: 250 used of 1000 needed gives 0.25.
                    programSlider.value = (float)Singleton<UserData>.me.player.Event.UseDiam.Count / (float)mData.NeedDiamond;
                    break;
            }
        }

        private void UpdateShow(int i, Item itemData)
        {
            if (itemData != null)
            {
                items[i].gameObject.SetActive(true);
                items[i].InitShow(itemData, true);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only state 1 acts: it registers the panel's list refresh and sends "event/usediamond"
        /// with seqid set to this entry's Id. In state 3 the button is hidden.
        /// </summary>
        private void OnBtnClick(GameObject go)
        {
            switch (state)
            {
                case 1:
                    PanelManage.me.GetPanel<UiDiamondCallRewardPanel>(PanelID.DiamondCallReward).SetCallBack();
                    HttpMgr.me.SendMsg("event/usediamond", DataManager.getNewActivityData().MsgBack, false, UrlParam.GenParams("seqid", mData.Id));
                    break;
                case 2:
                    break;
                case 3:
                    break;
            }
        }
    }


}
