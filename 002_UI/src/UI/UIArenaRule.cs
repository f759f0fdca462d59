/*
 * Panel showing the arena rules: the daily point reward's diamond, point and coin amounts, the
 * player's current rank, and the best rank ever reached drawn as a row of digit sprites. onShow
 * reads every value fresh from the arena and user data and rebuilds the digit sprites each time.
 * Closing only hides the panel.
 */
using UnityEngine;
using Common;
using DataMgr;
using System.Collections.Generic;
using Client.Data;

namespace UI
{
    public class UIArenaRule : PanelBase
    {
        private const PanelID id = PanelID.ArenaRulePanel;
        private List<GameObject> mNumberList;
        private GameObject mNumberParent;
        private GameObject mNumberItem;
        private UILabel mRankRewardDesc;
        private UILabel mDiamondLbl;
        private UILabel mpointLbl;
        private UILabel mCoinLbl;
        private UILabel mTxt;
        private UILabel mTxt1;

        public override string GetResPath()
        {
            return "UiArenaRule.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaRulePanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mIsCanEase = true;
            mNumberList = new List<GameObject>();
            // prefabs[1] is the single-digit template used to draw the best rank.
            mNumberItem = prefabs[1];
            m_clostBtn = PanelTools.FindChild(Root, "ButtonClose");
            mNumberParent = PanelTools.Find(Root, "ScrollViewBody/ScrollView/PaiMingXinXi");
            mRankRewardDesc = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/PaiMingJiangLi");
            mDiamondLbl = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/ZuanShiShu");
            mpointLbl = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/JiFenShu");
            mCoinLbl = PanelTools.Find<UILabel>(Root, "ScrollViewBody/ScrollView/coin");
            SetVisible(false);
        }

        /// <summary>
        /// Closing is a plain hide, with no panel switching.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            mDepthCount += 1;
            Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"));

            mDiamondLbl.text = "x" + DataManager.getArenaData().GetPointReward().DailyDiamond;
            mpointLbl.text = "x" + DataManager.getArenaData().GetPointReward().DailyPoint;
            mCoinLbl.text = "x" + DataManager.getArenaData().GetPointReward().DailyCoin;
            // Position is zero-based, so one is added for display: Position 0 shows as rank 1.
            // HistoryTop below is handled the same way.
            mRankRewardDesc.text = Singleton<StringManager>.me.GetById(StringIndex.Name87) + (Singleton<UserData>.me.player.Arena.TopData.Position + 1)
            + Singleton<StringManager>.me.GetById(StringIndex.Name88);
            string str = (Singleton<UserData>.me.player.Arena.TopData.HistoryTop + 1).ToString();
            // Each character of the decimal rank picks a sprite: HistoryTop 104 gives "105", drawn
            // as num_1, num_0, num_5.
            char[] c = str.ToCharArray();
            // Old digit objects are destroyed first, so a shorter rank leaves no stale digits
            // behind.
            PanelTools.DestroyGameObject(mNumberList);
            mNumberList.Clear();
            for (int i = 0; i < c.Length; i++)
            {
                GameObject go = PanelTools.AddChild(mNumberParent, mNumberItem);
                mNumberList.Add(go);
                // Digits are placed 31 units apart from x = -90, so a three-digit rank uses x =
                // -90, -59 and -28.
                go.transform.localPosition = new Vector3(-90 + 31 * i, -6, 0);
                PanelTools.Find<UISprite>(go, "ShuZi").spriteName = "num/num_" + c[i];
            }
        }
    }
}
