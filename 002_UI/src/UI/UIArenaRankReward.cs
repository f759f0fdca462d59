/*
 * Shows the arena rank reward list, total coin and diamond income, and the best historical rank.
 * Initimp builds one item for each ArenaPosRewardData row, and these items are reused on every
 * show. Each show raises the list panel depth, re-sorts the items by reward type and resets the
 * scroll. The left and right buttons spring the scroll view two item steps at a time.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace UI
{
    public class UIArenaRankReward : PanelBase
    {
        private const PanelID id = PanelID.ArenaRankRewardPanel;

        private GameObject prefab1;
        /// <summary>
        /// Distance of one item step along the scroll view's x axis. It is used both to find the
        /// current item and to compute the target position.
        /// </summary>
        const int scrollIndex = 280;

        GameObject m_listPanelObj;
        UIScrollView scrollview;
        GameObject listParent;

        UILabel labelCoin;
        UILabel labelDiamond;
        UILabel labelTopRank;

        private List<RankRewardItem> pItemList;

        //计数器
        int countIndex;

        public UIArenaRankReward()
        {

        }

        public override string GetResPath()
        {
            return "UiArenaRankAward.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaRankRewardPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            prefab1 = prefabs[1];
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");

            listParent = PanelTools.Find(Root, "ScrollViewList/Grid");
            m_listPanelObj = PanelTools.FindChild(Root, "ScrollViewList");
            scrollview = m_listPanelObj.GetComponent<UIScrollView>();

            labelCoin = PanelTools.Find<UILabel>(Root, "ZongShouYi/Coin/Label");
            labelDiamond = PanelTools.Find<UILabel>(Root, "ZongShouYi/Diamond/Label");
            labelTopRank = PanelTools.FindChild<UILabel>(Root, "ZuiGaoPaiMing");

            pItemList = new List<RankRewardItem>();

            UIEventListener.Get(PanelTools.Find(Root, "AnchorRight/ButtonYou")).onClick = OnRightCick;
            UIEventListener.Get(PanelTools.Find(Root, "AnchorLeft/ButtonZuo")).onClick = OnLeftCick;

            // Largest start index the arrows may scroll to: the table row count minus three. For
            // example, 10 rows allow indexes 0 to 7.
            countIndex = Singleton<Table<ArenaPosRewardData>>.me.count - 3;
            InitTaskItems();
            SetVisible(false);
        }

        private void OnRightCick(GameObject go)
        {
            MoveScroll(RIGHT);
        }

        private void OnLeftCick(GameObject go)
        {
            MoveScroll(-RIGHT);
        }

        private void InitTaskItems()
        {
            var list = Singleton<Table<ArenaPosRewardData>>.me.GetAllDataList();

            pItemList.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                GameObject item = PanelTools.AddChild(listParent, prefab1);
                var scriptItem = item.AddComponent<RankRewardItem>();
                scriptItem._data = list[i];
                scriptItem.InitItemUI();
                pItemList.Add(scriptItem);
            }

        }


        protected override void onShow()
        {
            base.onShow();

            mDepthCount++;
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(m_listPanelObj);

            UpdateUI();
            scrollview.ResetPosition();
        }
        /// <summary>
        /// Each arrow moves two steps. MoveScroll rounds the current offset to the nearest item and
        /// then moves. Worked case: x at -540 gives 560; (560+140)/280 is 2 by integer division; a
        /// right press adds 2 to reach 4, which is clamped to 0..countIndex; the spring target x is
        /// then 20 - 4*280 = -1100.
        /// </summary>
        const int RIGHT = 2;
        //左右移动
        private void MoveScroll(int moveIndex)
        {
            //偏移值
            float parms = scrollview.transform.localPosition.x * -1 + 20;
            //计算位置
            int startIndex = ((int)parms + (scrollIndex / 2)) / scrollIndex + moveIndex;
            //钳制
            int tempIndx = Mathf.Clamp(startIndex, 0, countIndex);
            //设置位置
            SpringPanel.Begin(scrollview.gameObject, new Vector3(20 - tempIndx * scrollIndex, scrollview.transform.localPosition.y, 0), 8);


        }
        private void UpdateUI()
        {
            // HistoryTop is zero-based and is shown plus one.
            labelTopRank.text = (Client.Data.UserData.me.player.Arena.TopData.HistoryTop + 1).ToString();
            UpdatePos();
        }


        public void UpdatePos()
        {

            labelCoin.text = Client.Data.UserData.me.player.Arena.Reward.CoinCount.ToString();
            labelDiamond.text = Client.Data.UserData.me.player.Arena.Reward.DiamondCount.ToString();
            // Items are ordered by GetArenaPosRewardType ascending, then by Id descending. Each
            // item then receives its new index through SetZhuangTaiAndPos.
            pItemList.Sort(CompareForRankReward);
            for (int i = 0; i < pItemList.Count; i++)
            {
                pItemList[i].SetZhuangTaiAndPos(i);
            }
        }

        public static int CompareForRankReward(RankRewardItem x, RankRewardItem y)
        {
            int t = DataMgr.DataManager.getArenaData().GetArenaPosRewardType(x._data).CompareTo(DataMgr.DataManager.getArenaData().GetArenaPosRewardType(y._data));
            if (t != 0)
            {
                return t;
            }
            t = y._data.Id.CompareTo(x._data.Id);
            return t;
        }
    }
}
