/*
 * Runs a five-tab panel for a combat power competition, with seven sections found under Root. Each
 * tab click hides all seven sections, marks the clicked tab as selected, and shows the sections
 * that belong to that tab name. PMRewardItem draws one rank reward row, choosing a medal picture
 * or rank text from the row's StartPoint and EndPoint range. ZLRewardItem draws one combat power
 * reward row and sets a three-state claim button from the player's HistoryFp and FPRewards. A
 * claim calls myFpRewards.CallBackDo and then sends the gainfp request. Hiding the panel clears
 * the activity's nowShow field and refreshes the main panel's red points.
 */
using System.Collections.Generic;
using Client;
using Client.Data;
using Common;
using DataMgr;
using Facebook.Unity;
using Net;
using UnityEngine;

namespace UI
{
    public class ZhanLiBiPinPanel : PanelBase
    {
        private const PanelID id = PanelID.ZhanLiBiPin;

        /// <summary>
        /// One button per tab, in the order of tabBtnName.
        /// </summary>
        private GameObject[] tabBtn = new GameObject[5];

        /// <summary>
        /// These names are both the child paths under BiaoQian and the case labels in OnTabClick. A
        /// tab object whose name is not in this list shows no section.
        /// </summary>
        private string[] tabBtnName = new string[] { "HuoDongPaiMing", "PaiMingJiangLi", "ZhanLiJiangLi", "YingXiongJieShao", "HuoDongShuoMing" };

        /// <summary>
        /// All seven sections, hidden together on every tab switch. The countdown and my-ranking
        /// sections are shared by several tabs.
        /// </summary>
        private UiCommon[] commons = new UiCommon[7];

        private UiZhanLiPaiMing huoDongPaiHang;

        private UiZhanLiMyPaiMing myPaiMing;

        private UiZhanLiPaiMingReward fpRewards;

        public UiZhanLiReward myFpRewards;

        private UiZhanLiDaoJiShi activityTime;

        private UiZhanLiHeroJieShao heroShow;

        private UiZhanLiRule rule;

        private GameObject fpRewardItem;

        private GameObject paiMingRewardItem;

        private GameObject paiMingItem;

        private GameObject redPoint;

        public ZhanLiBiPinPanel() : base() { }

        public override PanelID GetPanelID()
        {
            return PanelID.ZhanLiBiPin;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // Reads prefabs[1] to prefabs[3], so the list needs at least four entries.
            paiMingItem = prefabs[1];
            paiMingRewardItem = prefabs[2];
            fpRewardItem = prefabs[3];
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            for (int i = 0; i < 5; i++)
            {
                tabBtn[i] = PanelTools.Find(Root, "BiaoQian/" + tabBtnName[i]);
                UIEventListener.Get(tabBtn[i]).onClick = OnTabClick;
            }
            huoDongPaiHang = PanelTools.Find<UiZhanLiPaiMing>(Root, "HuoDongPaiMing");
            myPaiMing = PanelTools.Find<UiZhanLiMyPaiMing>(Root, "WoDePaiMing");
            fpRewards = PanelTools.Find<UiZhanLiPaiMingReward>(Root, "PaiMingJiangLi");
            myFpRewards = PanelTools.Find<UiZhanLiReward>(Root, "ZhanLiJiangLi");
            // The red point sits under the ZhanLiJiangLi tab.
            redPoint = PanelTools.Find(Root, "BiaoQian/ZhanLiJiangLi/RedPoint");
            heroShow = PanelTools.Find<UiZhanLiHeroJieShao>(Root, "YingXiongJieShao");
            rule = PanelTools.Find<UiZhanLiRule>(Root, "HuoDongGuiZe");
            activityTime = PanelTools.Find<UiZhanLiDaoJiShi>(Root, "DaoJiShi");

            commons[0] = huoDongPaiHang;
            commons[1] = myPaiMing;
            commons[2] = fpRewards;
            commons[3] = heroShow;
            commons[4] = rule;
            commons[5] = activityTime;
            commons[6] = myFpRewards;

            SetVisible(false);
            // Both reward lists are built once here, after the sections are found.
            fpRewards.CreatList();
            myFpRewards.CreatList();
        }

        protected override void onShow()
        {
            base.onShow();
            // Every showing reopens the first tab, so the last selected tab is not remembered.
            OnTabClick(tabBtn[0]);
            UpdateRedPoint();
        }

        public void UpdateRedPoint()
        {
            // The dot is visible only while CheckRedPoint reports something for ForcsRewards.
            redPoint.SetActive(DataManager.getNewActivityData().CheckRedPoint((ActivityType.ForcsRewards)));
        }

        private void OnTabClick(GameObject go)
        {
            // Hiding everything first means only the sections listed for the clicked tab remain
            // visible.
            for (int j = 0; j < commons.Length; j++)
            {
                commons[j].Hide();
            }
            for (int i = 0; i < 5; i++)
            {
                if (tabBtn[i] == go)
                {
                    SetTabState(tabBtn[i], true);
                }
                else
                {
                    SetTabState(tabBtn[i], false);
                }
            }
            // The ranking and rank-reward tabs add the countdown and my-ranking sections. The
            // combat power reward tab adds only the countdown. The other two tabs show a single
            // section.
            switch (go.name)
            {
                case "HuoDongPaiMing":
                    huoDongPaiHang.Show();
                    activityTime.Show();
                    myPaiMing.Show();
                    break;
                case "PaiMingJiangLi":
                    fpRewards.Show();
                    activityTime.Show();
                    myPaiMing.Show();
                    break;
                case "ZhanLiJiangLi":
                    myFpRewards.Show();
                    activityTime.Show();
                    break;
                case "YingXiongJieShao":
                    heroShow.Show();
                    break;
                case "HuoDongShuoMing":
                    rule.Show();
                    break;
            }
        }

        private void SetTabState(GameObject _tab, bool state)
        {
            // XuanZhong and Hui are always set opposite to each other, so a tab never shows both
            // states.
            PanelTools.FindChild(_tab, "XuanZhong").SetActive(state);
            PanelTools.FindChild(_tab, "Hui").SetActive(!state);

        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);
            // The countdown section is hidden after the base close runs.
            activityTime.Hide();
        }

        protected override void onHide()
        {
            base.onHide();
            // nowShow is reset to PanelID.Null before the main panel recomputes its red points.
            DataManager.getNewActivityData().nowShow = PanelID.Null;
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).RefreshRedPoint();
        }

    }
    /// <summary>
    /// 排名奖励item
    /// </summary>
    public class PMRewardItem
    {
        private GameObject firstNum;

        private GameObject secondNum;

        private GameObject thirdNum;

        private UILabel paiming;

        private UILabel TiaoJian;

        private UILabel program;

        private GameObject btn;

        private EventFpData m_Data;

        private BagItem[] items = new BagItem[5];

        private GameObject nowCanGet;

        /// <summary>
        /// Binds the five reward slots by numbered path. Each slot gets the same press handler c.
        /// </summary>
        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {
            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "ScrollViewBody/ScrollView/Grid/UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = c;
            }
            firstNum = PanelTools.Find(obj, "MingCiPic/Yi");
            secondNum = PanelTools.Find(obj, "MingCiPic/Er");
            thirdNum = PanelTools.Find(obj, "MingCiPic/San");
            paiming = PanelTools.Find<UILabel>(obj, "MingCi");
            nowCanGet = PanelTools.Find(obj, "DangQian");
        }

        public void UpdateTab()
        {
            // Marks the row when the player's rank lies in the inclusive StartPoint to EndPoint
            // range. A range of 4 to 10 marks rank 4, rank 7 and rank 10. UpdateRewardData must
            // have run first, because m_Data is set there.
            int mRank = DataManager.getNewActivityData().mPos;
            if (mRank >= m_Data.StartPoint && mRank <= m_Data.EndPoint)
                nowCanGet.SetActive(true);
            else
                nowCanGet.SetActive(false);
        }

        public void UpdateRewardData(EventFpData data)
        {
            m_Data = data;
            // Each reward field goes through Utils.RewardItem, and a null result hides that slot.
            UpdateShow(0, Utils.RewardItem(data.Reward1));
            UpdateShow(1, Utils.RewardItem(data.Reward2));
            UpdateShow(2, Utils.RewardItem(data.Reward3));
            UpdateShow(3, Utils.RewardItem(data.Reward4));
            UpdateShow(4, Utils.RewardItem(data.Reward5));

            // Rows are reused, so every rank marker is cleared before exactly one is turned on.
            firstNum.SetActive(false);
            secondNum.SetActive(false);
            thirdNum.SetActive(false);
            paiming.gameObject.SetActive(false);

            // Single ranks 1, 2 and 3 use the medal pictures.
            if (data.StartPoint == data.EndPoint && data.StartPoint == 1)
            {
                firstNum.SetActive(true);
            }
            else if (data.StartPoint == data.EndPoint && data.StartPoint == 2)
            {
                secondNum.SetActive(true);
            }
            else if (data.StartPoint == data.EndPoint && data.StartPoint == 3)
            {
                thirdNum.SetActive(true);
            }
            else if (data.StartPoint == data.EndPoint)
            {
                paiming.gameObject.SetActive(true);
                // Any other single rank, such as 5 to 5, shows the Name875 text with that rank.
                paiming.text = string.Format(StringManager.me.GetById(StringIndex.Name875), data.StartPoint);
            }
            else
            {
                paiming.gameObject.SetActive(true);
                // A real range, such as 4 to 10, shows the Name876 text with both ends.
                paiming.text = string.Format(StringManager.me.GetById(StringIndex.Name876), data.StartPoint, data.EndPoint);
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
    }
    /// <summary>
    /// 战力奖励item
    /// </summary>
    public class ZLRewardItem
    {
        private UILabel TiaoJian;

        private UILabel program;

        private GameObject btn;

        private UILabel btnName;

        private UIButton btnState;

        /// <summary>
        /// The state is set only by SetClickHandle and read by OnBtnClick.
        /// </summary>
        private int state;//1：可领取2：不可领取3：已领取

        private int id;

        private EventFpData m_Data;

        private BagItem[] items = new BagItem[5];

        /// <summary>
        /// Binds the five reward slots, the title label and the claim button. The click handler is
        /// attached once and then acts on whatever state the latest data produced.
        /// </summary>
        public void Init(GameObject obj, UIEventListener.BoolDelegate c)
        {
            for (int i = 0; i < 5; i++)
            {
                items[i] = PanelTools.Find<BagItem>(obj, "RewardScrollViewBody/ScrollView/Grid/UiBagItem" + (i + 1));
                UIEventListener.Get(items[i].gameObject).onPress = c;
            }
            TiaoJian = PanelTools.Find<UILabel>(obj, "MingCheng");
            btn = PanelTools.Find(obj, "Button");
            btnName = PanelTools.FindChild<UILabel>(btn, "Label");
            btnState = btn.GetComponent<UIButton>();

            UIEventListener.Get(btn).onClick = OnBtnClick;
        }

        public void UpdateRewardData(EventFpData data)
        {
            id = data.Id;
            m_Data = data;
            UpdateShow(0, Utils.RewardItem(data.Reward1));
            UpdateShow(1, Utils.RewardItem(data.Reward2));
            UpdateShow(2, Utils.RewardItem(data.Reward3));
            UpdateShow(3, Utils.RewardItem(data.Reward4));
            UpdateShow(4, Utils.RewardItem(data.Reward5));
            // StartPoint serves as the combat power threshold in the title.
            TiaoJian.text = string.Format(StringManager.me.GetById(StringIndex.Name874), data.StartPoint);
            Debuger.Log(UserData.me.player.HistoryFp + "/" + data.StartPoint);
            SetClickHandle();
        }

        private void SetClickHandle()
        {
            // Reaching the threshold makes the row claimable. For example, HistoryFp 12000 against
            // StartPoint 10000 gives state 1, and 9000 gives state 2 with the Button13 sprite.
            if (UserData.me.player.HistoryFp >= m_Data.StartPoint)
            {
                btnState.normalSprite = "Button12";
                btnName.text = StringManager.me.GetById(StringIndex.Name859);
                state = 1;
                if (UserData.me.player.Event.FPRewards != null)
                {
                    // A stored value of 1 for this row's Id marks it as already claimed, which
                    // gives state 3 and the ButtonHui sprite.
                    if (UserData.me.player.Event.FPRewards.ContainsKey(m_Data.Id) && UserData.me.player.Event.FPRewards[m_Data.Id] == 1)
                    {
                        state = 3;
                        btnState.normalSprite = "ButtonHui";
                        btnName.text = StringManager.me.GetById(StringIndex.Name858);
                    }
                }
                else
                {
                    // A missing FPRewards record only logs an error and leaves the row claimable
                    // in state 1.
                    Debuger.LogError("Client.Data.UserData.me.player.Event.FPRewards==null");
                }
            }
            else
            {
                btnState.normalSprite = "Button13";
                btnName.text = StringManager.me.GetById(StringIndex.Name866);
                state = 2;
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

        private void OnBtnClick(GameObject go)
        {
            // Only state 1 acts. States 2 and 3 leave the click without effect.
            switch (state)
            {
                case 1:
                    // myFpRewards.CallBackDo runs before the request is sent. The reply goes to
                    // the activity data's MsgBack with this row's id.
                    PanelManage.me.GetPanel<ZhanLiBiPinPanel>(PanelID.ZhanLiBiPin).myFpRewards.CallBackDo();
                    HttpMgr.me.SendMsg("event/gainfp", DataManager.getNewActivityData().MsgBack, false, UrlParam.GenParams("id", id));
                    break;
                case 2: //不可领取
                    break;
                case 3: //已领取
                    break;
            }
        }

    }

}
