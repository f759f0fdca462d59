/*
 * Shows the next recommended reward tier the player has not reached yet, in one of two layouts
 * depending on whether the tier has a description. The panel loads and sorts all
 * RecommendRewardData rows on first use. It picks the first row whose Diamond is above the
 * player's VipExp and hands it to one FuLiSinglePanel, which fills the current and missing amounts
 * and up to five reward slots. Both layouts share the panel's recharge, close and item-press
 * handlers. Pressing a reward opens a card or item tip, and recharge hides this panel, the main
 * panel and the main scene before switching to the VIP panel.
 */
using Client;
using UnityEngine;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
    /// <summary>
    /// 推荐奖励。
    /// </summary>
    public class UiFuLiRewardPanel : PanelBase 
    {
        private const PanelID id = PanelID.FuLiReward;
        /// <summary>
        /// Layout under "Ui1", the only one built with a description label; UpdateShow uses it for
        /// tiers whose Desc is not empty.
        /// </summary>
        public FuLiSinglePanel mSinglePanel1;
        public FuLiSinglePanel mSinglePanel2;
        /// <summary>
        /// Loaded by whichever of onShow or IsMax runs first, then reused as is for the panel's
        /// lifetime.
        /// </summary>
        List<RecommendRewardData> listdata;
        private UiItemTips tips;
        private UiHeadTips tipscard;
        public override PanelID GetPanelID()
        {
            return PanelID.FuLiReward;
        }
        public override string GetResPath()
        {
            return string.Empty;
        }
        protected override void Initimp(List<GameObject> prefabs)
        {
            // Both layouts get the same handlers; the fourth argument tells Init whether to look
            // up the ShuoMing description label, which only the Ui1 layout uses.
            mSinglePanel1 = new FuLiSinglePanel();
            mSinglePanel1.Init(PanelTools.Find(Root, "Ui1"), OnChongZhiClick, OnCloseBtnClick, true, OnItemPress);
            mSinglePanel2 = new FuLiSinglePanel();
            mSinglePanel2.Init(PanelTools.Find(Root, "Ui2"), OnChongZhiClick, OnCloseBtnClick, false, OnItemPress);
            SetVisible(false);
        }
        private void OnItemPress(GameObject go, bool boolen)
        {
            // Fires for both press-down and release, and also for the layout roots, which are
            // wired to the same handler, so a pressed object without a BagItem is ignored.
            BagItem bagItem = go.GetComponent<BagItem>();
            if (bagItem == null)
            {
                return;
            }
            Item itemData = bagItem.ItemData;
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            tipscard = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            // On press-down a single card opens the card head tip built from the card table, and
            // anything else opens the item tip with the count the player owns (0 when the bag has
            // no entry for the id); on release both tips are hidden, whichever was shown.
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
        protected override void onShow()
        {
            base.onShow();
            if (listdata == null)
            {
                listdata = Table<RecommendRewardData>.me.GetAllDataList();
                listdata.Sort(Utils.CompareByRecReward);
            }
            // Picks the first sorted entry whose Diamond is above VipExp, e.g. Diamond values 100,
            // 500, 1000 in list order and VipExp 320 show the 500 entry; if no entry qualifies, no
            // layout is updated and the panel keeps what it showed before.
            for (int i = 0; i < listdata.Count; i++)
            {
                if (listdata[i].Diamond > Singleton<UserData>.me.player.VipExp)
                {
                    UpdateShow(listdata[i]);
                    break;
                }
            }
        }

        public bool IsMax()
        {
            if (listdata == null)
            {
                listdata = Table<RecommendRewardData>.me.GetAllDataList();
                listdata.Sort(Utils.CompareByRecReward);

            }
            // Only the last entry of the sorted list is compared, e.g. a last Diamond of 1000 and
            // VipExp 1000 gives true.
            if(listdata[listdata.Count - 1].Diamond <= Singleton<UserData>.me.player.VipExp)
            {
                return true;
            }
            return false;
        }

        private void UpdateShow(RecommendRewardData data)
        {
            // A non-empty Desc selects Ui1, which has the description label; otherwise Ui2 is
            // shown, so exactly one layout is active afterwards.
            if (!string.IsNullOrEmpty(data.Desc))
            {
                mSinglePanel1.mObj.SetActive(true);
                mSinglePanel2.mObj.SetActive(false);
                mSinglePanel1.UpdateRewardData(data);
            }
            else
            {
                mSinglePanel1.mObj.SetActive(false);
                mSinglePanel2.mObj.SetActive(true);
                mSinglePanel2.UpdateRewardData(data);
            }
        }

        private void OnChongZhiClick(GameObject go)
        {
            SetVisible(false);
            PanelManage.me.getPanelById(PanelID.MainPanel).SetVisible(false);
            Game.Ins.SetMainSceneShow(false);
            // The VIP panel is put into details mode unless the clicked button's name contains
            // "Vip", and this is set before switching to it.
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(!go.name.Contains("Vip"));
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel, null, true);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }
    }

    /// <summary>
    /// Wraps one reward layout: labels for the current and missing amounts, an optional
    /// description, close and recharge buttons and five reward slots.
    /// </summary>
    public class FuLiSinglePanel
    {
        public GameObject mObj;
       
        UILabel desc;
        UILabel mDiam;
        UILabel needDiam;
        GameObject closeBtn;
        GameObject CZBtn;
        /// <summary>
        /// Five slots, matched to Reward1 to Reward5 in UpdateRewardData; Init expects children
        /// UiBagItem1 to UiBagItem5 under ScrollViewBody.
        /// </summary>
        BagItem[] items = new BagItem[5];

        public FuLiSinglePanel()
        {

        }

        public void Init(GameObject go, UIEventListener.VoidDelegate cz, UIEventListener.VoidDelegate close, bool b, UIEventListener.BoolDelegate click)
        {
            mObj = go;       
            // Only a layout built with b true gets a description label; otherwise desc stays null
            // and UpdateRewardData skips it.
            desc = b ? PanelTools.Find<UILabel>(go, "ShuoMing") : null;
            mDiam = PanelTools.Find<UILabel>(go, "WenZi1/Label");
            needDiam = PanelTools.Find<UILabel>(go, "WenZi2/Label");
            closeBtn = PanelTools.Find(go, "CloseButton");
            CZBtn = PanelTools.Find(go, "RechargeButton");
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = PanelTools.Find<BagItem>(go, "ScrollViewBody/UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = click;
            }
            UIEventListener.Get(CZBtn).onClick = cz;
            UIEventListener.Get(closeBtn).onClick = close;
            UIEventListener.Get(go).onPress = click;
        }

        public void UpdateRewardData(RecommendRewardData _data)
        {
            mDiam.text = "" + Singleton<UserData>.me.player.VipExp;
            // Shows how much is still missing, e.g. Diamond 500 and VipExp 320 gives 180; onShow
            // only passes entries with Diamond above VipExp, so the value is positive there.
            needDiam.text = "" + (_data.Diamond - Singleton<UserData>.me.player.VipExp);

            if (desc!=null)
            {
                desc.text = _data.Desc;
            }

            // Slot i takes reward i+1; a reward that converts to null hides its slot, so a tier
            // with three rewards shows three slots.
            UpdateShow(0, Utils.RewardItem(_data.Reward1));
            UpdateShow(1, Utils.RewardItem(_data.Reward2));
            UpdateShow(2, Utils.RewardItem(_data.Reward3));
            UpdateShow(3, Utils.RewardItem(_data.Reward4));
            UpdateShow(4, Utils.RewardItem(_data.Reward5));
        }

        void UpdateShow(int i, Item itemData)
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

    }  
}
