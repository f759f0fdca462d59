/*
 * Reward panel for the activity stored under id 3000. On its first show it builds one row per
 * ConsumGift tier in cfCoinUse.Reward; on each later show it re-sorts the tiers and refreshes the
 * rows. Each row compares the player's CnfUseCoin count with the tier threshold and shows either a
 * progress bar or a claim/claimed button. A claim sends "event/cfgusecoin" with the tier id after
 * registering UpdateList with the activity data through SetCallBack. A countdown label is hooked
 * to Game.Ins.UpdateCDTimeDo while the panel is visible. CoinCallRewardItem is a parallel row type
 * for UseCoinRewardData, with the UseCoin counters and the "event/usecoin" request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using Net.Data;
using DataMgr;
namespace UI
{
    public class UiCfCoinPanel :PanelBase
    {
        private const PanelID id = PanelID.CfCoinRewardPanel;
        private GameObject rewardItem;
        private UIGrid mGrid;
        private GameObject mScrollView;
        private UILabel cdTime;
        private UiItemTips tips;
        private UiHeadTips tipscard;
        /// <summary>
        /// Rows and tier data are filled together, so itemList[i] displays conData[i] after each
        /// sort.
        /// </summary>
        List<CfCoinRewardItem> itemList = new List<CfCoinRewardItem>();
        private List<ConsumGift> conData = new List<ConsumGift>();

        public override PanelID GetPanelID()
        {
            return PanelID.CfCoinRewardPanel;
        }

        public override string GetResPath()
        {
            return "UiDiamondCallReward.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
           
            // Requires the activity entry 3000 to be present when the panel is initialised, since
            // the title and description are read from it here.
            PanelTools.Find<UILabel>(Root, "Bg /Label").text = DataManager.getNewActivityData().activityIds[3000].mData.Name;
            PanelTools.Find<UILabel>(Root, "MiaoShu").text = DataManager.getNewActivityData().activityIds[3000].mData.Desc;
            cdTime = PanelTools.Find<UILabel>(Root, "Time");
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            rewardItem = prefabs[1];
            mGrid = PanelTools.Find<UIGrid>(Root, "ScrollViewBody/ScrollView/Grid");
            mScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView");
            SetVisible(false);
        }


        public void SetCallBack()
        {
            DataManager.getNewActivityData().SetCallBack(UpdateList);    
        }

        protected override void onShow()
        {
            base.onShow();
            // Removing the handler before adding it keeps repeated shows from subscribing it
            // twice; removing a handler that is not subscribed does nothing.
            Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            Game.Ins.UpdateCDTimeDo += UpdateActivityTime;
            Game.Ins.InvokeRepet();
            
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(mScrollView);
            // The rows are built only once; later shows only re-sort and refresh the existing
            // rows.
            if (itemList.Count == 0)
            {
                CreateList();
            }
            else UpdateList();
        }

        private void UpdateActivityTime()
        {
            // Remaining time is the activity's end time minus server time. Example: end 1000 and
            // now 940 gives 60, formatted by Utils.GetTimeActivity.
            long endTime = DataManager.getNewActivityData().activityIds[3000].endTime - Singleton<ServerTime>.me.serverTime;
            if (endTime > 0)
            {
                cdTime.text = Utils.GetTimeActivity(endTime);
            }
            else
            {
                // Once the time reaches zero, the handler unsubscribes, so the label keeps its
                // last value until the panel is shown again.
                cdTime.text =Utils.GetTimeActivity(endTime);
                Game.Ins.UpdateCDTimeDo -= UpdateActivityTime;
            }
          
        }

        /// <summary>
        /// Each reward entry gets a cloned row and its ConsumGift, appended in the same order;
        /// UpdateList then fills the rows before the grid is laid out.
        /// </summary>
        private void CreateList()
        {
            foreach (var item in (DataManager.getNewActivityData().cfCoinUse.Reward))
            {
                GameObject itemObj = PanelTools.AddChild(mGrid.gameObject, rewardItem);
                CfCoinRewardItem cItemobj = new CfCoinRewardItem();
                itemList.Add(cItemobj);
                cItemobj.Init(itemObj, OnItemPress);
                conData.Add(item.Value);
            }
           
            UpdateList();
            mScrollView.GetComponent<UIScrollView>().ResetPosition();
            mGrid.Reposition();
        }

        private void UpdateList()
        {
            // Sorts in place with Utils.CompareByCFUseCoin, so the row order follows that
            // comparison rather than the order of the source collection.
            conData.Sort(new System.Comparison<ConsumGift>(Utils.CompareByCFUseCoin));
            for (int i = 0; i < conData.Count; i++)
            {
                itemList[i].UpdateRewardData(conData[i]);
            }
            // Keeps the CfCoinUse tab's red point on the action panel in step with the claim
            // state.
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).UpdateSingleRedPoint(ActivityType.CfCoinUse );
        }

        /// <summary>
        /// Closing this panel also closes the activity menu behind it.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        public void ClosePanel()
        {
            Game.Ins.RestPanel();
            SetVisible(false);
            PanelManage.me.GetPanel<UiActionPanel>(PanelID.ActionPanel).Close();
        }

        /// <summary>
        /// Stops the countdown and hides any tips opened by OnItemPress; both tip fields stay null
        /// until the first press.
        /// </summary>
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
        /// Press down shows a tip for the reward slot and release hides both kinds of tip. Both tip
        /// panels are fetched on every press so that onHide can hide them later.
        /// </summary>
        void OnItemPress(GameObject go, bool boolen)
        {
            BagItem item = go.GetComponent<BagItem>();
            Client.Data.Item tmpData = item.ItemData;
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (boolen)
            {
                // A card with a count of exactly 1 gets the card tip, at the level taken from the
                // card table; anything else gets the item tip.
                if (tmpData.IsCard && tmpData.count == 1) 
                {
                    CardTableData mCardData = Singleton<Table<CardTableData>>.me.GetById(tmpData.item.Id);
                    tipscard.Display(mCardData, mCardData.Level, go, 120);
                    return;
                }
                
                // Shows how many of the item the player already holds, or 0 if the bag has no
                // entry for it.
                int count = Singleton<UserData>.me.player.Bag.Item.ContainsKey(tmpData.item.Id) ?
                              Singleton<UserData>.me.player.Bag.Item[tmpData.item.Id] : 0;
                tips.Display(count, tmpData.item, go, 0, 40);
            }
            else
            {
                tips.Hide();
                tipscard.Hide();
            }

        }
    }
   

    /// <summary>
    /// One tier row: up to five reward slots, a threshold label, and either a progress bar or a
    /// button, chosen by the claim state.
    /// </summary>
    public class CfCoinRewardItem
    {
        private UILabel TiaoJian;
        private UILabel program;
        private GameObject btn;
        private UIButton btnState;
        private BagItem[] items = new BagItem[5];
        private int state;
        private ConsumGift mData;
        private UILabel btnName;
        private UISlider programSlider;
    

        /// <summary>
        /// Binds the slots named Reward/UiBagItem1 to UiBagItem5 and sends their press events to c.
        /// </summary>
        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {

            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "Reward/UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = c;
            }
            TiaoJian = PanelTools.Find<UILabel>(obj, "MingCheng");
            program = PanelTools.Find<UILabel>(obj, "JinDu/Shu");
            btn = PanelTools.Find(obj, "Button");
            btnName = PanelTools.Find<UILabel>(btn, "Label");
            btnState = btn.GetComponent<UIButton>();
            programSlider = PanelTools.Find<UISlider>(obj,"JinDu");
            UIEventListener.Get(btn).onClick = OnBtnClick;
        }

        public void UpdateRewardData(ConsumGift data)
        {

            mData = data;
            // All five slots are hidden first so that slots left over from an earlier tier do not
            // stay visible.
            for (int b = 0; b < 5; b++)
            {
                items[b].gameObject.SetActive(false);
            }
            // Reward.Length must be at most 5; a sixth entry would index past the items array.
            for (int i = 0; i < data.Reward.Length ; i++)
            {
                UpdateShow(i, Utils.RewardItem(data.Reward[i]));
                if ((i) < data.Reward.Length)
                {
                    items[i].gameObject.SetActive(true);
                }
            }

            // The threshold label is the Name873 format string filled with the tier's Count.
            TiaoJian.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name873), data.Count);
            UpdateState();
        }

        private void UpdateShow(int i, Client.Data.Item itemData)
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
        /// state 1 means the threshold is reached and the reward can be claimed. state 2 means the
        /// tier's bit is set in CnfUseCoin.Bit, i.e. already claimed. state 3 means progress is
        /// still below the threshold.
        /// </summary>
        public void UpdateState()
        {
            program.text = Singleton<UserData>.me.player.Event.CnfUseCoin.Count + "/" + mData.Count;
            if (Singleton<UserData>.me.player.Event.CnfUseCoin.Count >= mData.Count)
            {
                state = 1;
                if (Utils.getBitValue(mData.Id, (int)Singleton<UserData>.me.player.Event.CnfUseCoin.Bit))
                {
                    state = 2;
                }
            }
            else
            {
                state = 3;
                
            }
            // Both controls are hidden first, and then only the one that matches the state is
            // shown.
            programSlider.gameObject.SetActive(false);
            btn.gameObject.SetActive(false);
            switch (state)
            {
                case 1:
                    btnName.text = Singleton<StringManager>.me.GetById(StringIndex.Name859);
                    btnState.normalSprite="Button14" ;
                    btn.gameObject.SetActive(true);
                    break;
                case 2:
                    btnName.text =Singleton<StringManager>.me.GetById(StringIndex.Name858);
                    btnState.normalSprite = "ButtonHui";
                    btn.gameObject.SetActive(true);
                    break;
                case 3:
                    programSlider.gameObject.SetActive(true);
                    // Example: progress 300 toward 500 shows "300/500" and a slider at 0.6. State
                    // 3 only arises when progress is below mData.Count.
                    programSlider.value = (float)Singleton<UserData>.me.player.Event.CnfUseCoin.Count / (float)mData.Count;
                    break;

            }
        }

        /// <summary>
        /// Acts on the state from the last UpdateState; it does not recheck the counts at click
        /// time.
        /// </summary>
        private void OnBtnClick(GameObject go)
        {
            switch (state)
            {
                case 1:
                    // Registers the panel's UpdateList through SetCallBack before sending, so the
                    // rows can be refreshed from the reply handler.
                    PanelManage.me.GetPanel<UiCfCoinPanel>(PanelID.CfCoinRewardPanel).SetCallBack();
                    SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("event/cfgusecoin", DataManager.getNewActivityData().MsgBack,false ,
                        new Net.UrlParam[] { Net.UrlParam.GenParams("seqid",mData.Id) });
                    break;
                case 2:
                    break;
                // Below the threshold, the button closes this panel and the activity menu and then
                // calls the main panel's OnShowCall.
                case 3:
                    PanelManage.me.GetPanel<UiCfCoinPanel>(PanelID.CfCoinRewardPanel).ClosePanel();
                    PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).OnShowCall(null);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Row for UseCoinRewardData. It has the same three states as CfCoinRewardItem but uses the
    /// UseCoin counters and NeedCoin, and reads its rewards from five fixed fields.
    /// </summary>
    public class CoinCallRewardItem
    {
        private UILabel TiaoJian;
        private UILabel program;
        private GameObject btn;
        private UIButton btnState;
        private BagItem[] items = new BagItem[5];
        private UseCoinRewardData mData;
        private int state;
        private UILabel btnName;
        private UISlider programSlider;
      
        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {

            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "Reward/UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = c;
            }
            TiaoJian = PanelTools.Find<UILabel>(obj, "MingCheng");
            program = PanelTools.Find<UILabel>(obj, "JinDu/Shu");
            programSlider = PanelTools.Find<UISlider>(obj, "JinDu");
            btn = PanelTools.Find(obj, "Button");
            btnName = PanelTools.Find<UILabel>(btn, "Label");
            btnState = btn.GetComponent<UIButton>();
            UIEventListener.Get(btn).onClick = OnBtnClick;
        }

        public void UpdateState()
        {
            program.text = Singleton<UserData>.me.player.Event.UseCoin.Count + "/" + mData.NeedCoin;
            if (Singleton<UserData>.me.player.Event.UseCoin.Count >= mData.NeedCoin)
            {
                state = 1;
                if (Utils.getBitValue(mData.Id, (int)Singleton<UserData>.me.player.Event.UseCoin.Bit))
                {
                    state = 2;
                }
            }
            else
            {
                state = 3;

            }
            programSlider.gameObject.SetActive(false);
            btn.gameObject.SetActive(false);
            switch (state)
            {
                case 1:
                    btnName.text = Singleton<StringManager>.me.GetById(StringIndex.Name859);
                    btnState.normalSprite = "Button14";
                    btn.gameObject.SetActive(true);
                    break;
                case 2:
                    btnName.text = Singleton<StringManager>.me.GetById(StringIndex.Name858);
                    btnState.normalSprite = "ButtonHui";
                    btn.gameObject.SetActive(true);
                    break;
                case 3:
                    programSlider.gameObject.SetActive(true);
                    programSlider.value = (float)Singleton<UserData>.me.player.Event.UseCoin.Count / (float)mData.NeedCoin;
                    break;

            }
        }

        public void UpdateRewardData(UseCoinRewardData data)
        {

            mData = data;
            // Each slot is shown or hidden by UpdateShow, depending on whether Utils.RewardItem
            // returns an item.
            UpdateShow(0, Utils.RewardItem(data.Reward1));
            UpdateShow(1, Utils.RewardItem(data.Reward2));
            UpdateShow(2, Utils.RewardItem(data.Reward3));
            UpdateShow(3, Utils.RewardItem(data.Reward4));
            UpdateShow(4, Utils.RewardItem(data.Reward5));
            TiaoJian.text = string.Format(Singleton<StringManager>.me.GetById(StringIndex.Name873), data.NeedCoin);
            UpdateState();
        }

        private void UpdateShow(int i,Client.Data.Item itemData)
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
        /// Only state 1 acts: it sends "event/usecoin" with the tier id after registering the
        /// callback on UiCoinCallReward. Claimed and in-progress clicks do nothing here.
        /// </summary>
        private void OnBtnClick(GameObject go)
        {
            switch (state)
            {
                case 1:
                    PanelManage.me.GetPanel<UiCoinCallReward>(PanelID.CoinCallReward).SetCallBack();
                    SingletonMonoBehaviourNoCreate<Net.HttpMgr>.me.SendMsg("event/usecoin", DataManager.getNewActivityData().MsgBack,false, new Net.UrlParam[] { Net.UrlParam.GenParams("seqid", mData.Id) });
                    break;
                case 2:
                    break;
                case 3:
                    break;     
            }
        }   
    }
}
