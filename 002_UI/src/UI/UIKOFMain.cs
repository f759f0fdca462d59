/*
 * Drives the main KOF screen. Initimp caches widgets, binds each button, subscribes to
 * KofAdjustFinish, adds the top money bar and starts hidden. onShow asks the server for the
 * player's own info, and UpdateViewByData fills score, rank, grade, match statistics, the defense
 * lineup, today's rewards, challenge count and the series display from DataManager.getKofData().
 * SetDefendGrid and ShowReward destroy the objects they created earlier before rebuilding, so
 * repeated refreshes do not stack duplicates. The buttons either switch to another KOF panel or
 * send a request through the KOF data manager.
 */
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using Common;
using SLG;
using DataMgr;

namespace UI
{
    public class UIKOFMain : PanelBase
    {
        private const PanelID id = PanelID.KOFMainPanel;

        /// <summary>
        /// Container for the series display. It holds numbered children "1", "2" and so on, each
        /// with Kong, Sheng and Sprite markers, plus the m_gMatchUpGo and m_gMatchDownGo headers.
        /// </summary>
        private GameObject m_gMathcUp;
        private GameObject m_gMatchUpGo;
        private GameObject m_gMatchDownGo;

        /// <summary>
        /// The parents of m_lCurScore and m_lUpScore are hidden while a series is active, and the
        /// m_lUpScore parent is also hidden when DPos is 8.
        /// </summary>
        private UILabel m_lCurScore;
        private UILabel m_lUpScore;
        private UISprite m_sKOFLevelSp;
        private GameObject m_sKOFLevelMask;
        private UILabel m_lKOFLevelLb;
        private UILabel m_lKOFRank;

        private UILabel m_lKOFMatchTotalCount;
        private UILabel m_lKOFMatchSucCount;
        private UILabel m_lKOFmatchRate;

        private GameObject m_gGridGo;
        private GameObject m_gAdjustBtn;
        private GameObject m_gRewardGo;

        private UILabel m_lChallageTimes;
        private GameObject m_gChallageBugBtn;
        private GameObject m_gChallageMatchingBtn;
        private GameObject m_gLevelPreviewBtn;

        private GameObject m_gRankBtn;
        private GameObject m_gRewardBtn;
        private GameObject m_gRuleBtn;

        /// <summary>
        /// Hero card prefab used for the defense lineup, taken from the second loaded prefab.
        /// </summary>
        private GameObject m_gPrefabItem;

        /// <summary>
        /// Objects spawned by SetDefendGrid and ShowReward, kept so the next refresh can destroy
        /// them.
        /// </summary>
        private List<GameObject> m_Items;
        private List<GameObject> m_Rearditems;

        /// <summary>
        /// Looked up again on every press rather than cached in Initimp.
        /// </summary>
        private UiItemTips tips;
        public override string GetResPath()
        {
            return "UiKOF/UiKOFMian.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_gPrefabItem = prefabs[1];
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            m_gMathcUp = PanelTools.FindChild(Root, "JinJiSai");
            m_gMatchUpGo = PanelTools.FindChild(m_gMathcUp, "JinJi");
            m_gMatchDownGo = PanelTools.FindChild(m_gMathcUp, "BaoJi");

            m_lCurScore = PanelTools.Find<UILabel>(Root, "DangQianJiFen/JiFen");
            m_lUpScore = PanelTools.Find<UILabel>(Root, "JinJiJiFen/JiFen");
            m_sKOFLevelMask = PanelTools.FindChild(Root, "UI_Effect_KOF_LiuGuang");
            m_sKOFLevelSp = PanelTools.FindChild<UISprite>(m_sKOFLevelMask, "DuanWeiTuBiao");
            m_lKOFLevelLb = PanelTools.FindChild<UILabel>(Root, "DuanWei");
            m_lKOFRank = PanelTools.FindChild<UILabel>(Root, "PaiMing");

            m_lKOFMatchTotalCount = PanelTools.Find<UILabel>(Root, "ChangShu/ChangShu");
            m_lKOFMatchSucCount = PanelTools.Find<UILabel>(Root, "ShengChangShu/ChangShu");
            m_lKOFmatchRate = PanelTools.Find<UILabel>(Root, "ShengLv/ChangShu");
            m_gGridGo = PanelTools.FindChild(Root, "ZhenRongGrid");
            m_gAdjustBtn = PanelTools.FindChild(Root, "TiaoZhengButton");
            m_gRewardGo = PanelTools.FindChild(Root, "JiangLiGrid");

            m_lChallageTimes = PanelTools.Find<UILabel>(Root, "TiaoZhanCiShu/CiShu");
            m_gChallageBugBtn = PanelTools.Find(Root, "TiaoZhanCiShu/BuyButton");
            m_gChallageMatchingBtn = PanelTools.FindChild(Root, "PiPeiButton");
            m_gLevelPreviewBtn = PanelTools.FindChild(Root, "DuanWeiChaKanButton");

            m_gRankBtn = PanelTools.FindChild(Root, "PaiHangButton");
            m_gRewardBtn = PanelTools.FindChild(Root, "JiangLiButton");
            m_gRuleBtn = PanelTools.FindChild(Root, "GuiZeButton");


            // Starts hidden; ShowChallageTimes decides later whether the buy button is shown.
            m_gChallageBugBtn.SetActive(false);

            UIEventListener.Get(m_gAdjustBtn).onClick = OnOpenAdjustGridViewHandle;
            UIEventListener.Get(m_gChallageMatchingBtn).onClick = OnStartMatchHandle;
            UIEventListener.Get(m_gRankBtn).onClick = OnOPenRankHandle;
            UIEventListener.Get(m_gChallageBugBtn).onClick = OnBuyTimesHandle;
            UIEventListener.Get(m_gRewardBtn).onClick = OnRewardHandle;
            UIEventListener.Get(m_gRuleBtn).onClick = OnRuleHandle;
            UIEventListener.Get(m_gLevelPreviewBtn).onClick = OnRewardPreviewHandle;

            // After the lineup adjust screen finishes, OnFinishAdjustCallback rebuilds the defense
            // cards.
            GlobalEventSet.SubscribeEvent(eEventType.KofAdjustFinish, OnFinishAdjustCallback, -1);


            GameObject topmoney = Singleton<ResourcesPoolMgr>.me.GetResource("UIPrefab/TopMoney/UiTopMoney");
            GameObject tab = PanelTools.AddChild(this.Root, topmoney);
            tab.AddComponent<TopMoney>();
            SetVisible(false);
        }

        private void OnRewardPreviewHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.KOFDposLookPanel, null, true);
        }

        private void OnRewardHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.KOFRewardPanel, null, true);
        }

        private void OnRuleHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.KOFRulePanel, null, true);
        }

        private void OnBuyTimesHandle(GameObject go)
        {
            DataManager.getKofData().BuyCountToServer();
        }

        private void OnOPenRankHandle(GameObject go)
        {
            DataManager.getKofData().GetTopToServer();
        }


        private void OnStartMatchHandle(GameObject go)
        {
            DataManager.getKofData().MatchStartToServer();
        }

        /// <summary>
        /// Rebuilds only while this panel is visible. When it is hidden, the next UpdateViewByData
        /// rebuilds the lineup anyway. The callback always returns true.
        /// </summary>
        private bool OnFinishAdjustCallback(EventArgs msg)
        {
            if (IsVisible())
            {
                SetDefendGrid();
            }
            return true;
        }

        private void OnOpenAdjustGridViewHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridKofGrid, null, true);
        }


        protected override void onShow()
        {
            base.onShow();
            // Sets the panel depth of the clipping panel that holds the grade icon.
            Singleton<GameUIManager>.me.SetUIPanelDepth(m_sKOFLevelMask);
            Singleton<GuideManager>.me.ActivityTextTips();
            // Only sends the request here; the labels are filled later by UpdateViewByData.
            DataManager.getKofData().GetSelfInfoToServer();
        }


        public void UpdateViewByData()
        {
            DataManager.getKofData().IsHaveClicked = false;
            m_lCurScore.text = DataManager.getKofData().GetKofData.Top.Score.ToString();
            // A Pos of 0 shows two fixed strings joined together. Otherwise a prefix string is
            // joined with the position, so Pos 12 shows that prefix followed by "12".
            if (DataManager.getKofData().GetKofData.Top.Pos == 0)
            {
                m_lKOFRank.text = Utils.StringAdd(new string[] { Singleton<StringManager>.me.GetById(StringIndex.Name783), Singleton<StringManager>.me.GetById(StringIndex.Name784) });
            }
            else
            {
                m_lKOFRank.text = Utils.StringAdd(new string[] { Singleton<StringManager>.me.GetById(StringIndex.Name785), DataManager.getKofData().GetKofData.Top.Pos.ToString() });
            }

            // A DPos of 0 falls back to KofRewardData row 1. Either way, the chosen row supplies
            // the clip texture loaded from Resources under "UiBigPic/Kof/" plus the GradeIcon, the
            // grade name, the PointTop value shown in m_lUpScore, and the sprite name.
            if (DataManager.getKofData().GetKofData.Top.DPos == 0)
            {
                m_sKOFLevelMask.GetComponent<UIPanel>().clipTexture = Resources.Load<Texture2D>("UiBigPic/Kof/" + Singleton< Table<KofRewardData>>.me.GetById(1).GradeIcon);
                m_lKOFLevelLb.text = Singleton<Table<KofRewardData>>.me.GetById(1).GradeName;
                m_lUpScore.text = Singleton<Table<KofRewardData>>.me.GetById(1).PointTop.ToString();
                m_sKOFLevelSp.spriteName = Singleton<Table<KofRewardData>>.me.GetById(1).GradeIcon;
            }
            else
            {
                m_sKOFLevelMask.GetComponent<UIPanel>().clipTexture = Resources.Load<Texture2D>("UiBigPic/Kof/" + Singleton< Table<KofRewardData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).GradeIcon);
                m_lKOFLevelLb.text = Singleton<Table<KofRewardData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).GradeName;
                m_lUpScore.text = Singleton<Table<KofRewardData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).PointTop.ToString();
                m_sKOFLevelSp.spriteName = Singleton<Table<KofRewardData>>.me.GetById(DataManager.getKofData().GetKofData.Top.DPos).GradeIcon;
            }
            m_lKOFMatchTotalCount.text = DataManager.getKofData().GetKofData.Top.PlayTimes.ToString();
            m_lKOFMatchSucCount.text = DataManager.getKofData().GetKofData.Top.WinTimes.ToString();
            // Guards against division by zero. For example, 3 wins in 4 plays gives 3/4*100 = 75,
            // shown as "75.0%".
            if (DataManager.getKofData().GetKofData.Top.PlayTimes != 0)
            {
                m_lKOFmatchRate.text = ((float)DataManager.getKofData().GetKofData.Top.WinTimes / (float)DataManager.getKofData().GetKofData.Top.PlayTimes * 100).ToString("0.0") + "%";
            }
            else
            {
                m_lKOFmatchRate.text = "0.0%";
            }
            // The defense lineup and the reward list are rebuilt on every data update.
            SetDefendGrid();
            ShowReward();
            ShowChallageTimes();
            // GetPromotionOrStayed is called before ShowPromotionOrStayedBeforeTip, in this order.
            DataManager.getKofData().GetPromotionOrStayed();
            DataManager.getKofData().ShowPromotionOrStayedBeforeTip();

            // Bon.Type 0 shows the score labels and hides the series block. Any other value hides
            // the score labels and shows the block. Type 1 shows m_gMatchUpGo, and every other
            // nonzero type shows m_gMatchDownGo.
            if (DataManager.getKofData().GetKofData.Top.Bon.Type == 0)
            {
                m_gMathcUp.SetActive(false);
                m_lCurScore.gameObject.transform.parent.gameObject.SetActive(true);
                m_lUpScore.gameObject.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                m_lCurScore.gameObject.transform.parent.gameObject.SetActive(false);
                m_lUpScore.gameObject.transform.parent.gameObject.SetActive(false);
                m_gMathcUp.SetActive(true);
                if (DataManager.getKofData().GetKofData.Top.Bon.Type == 1)
                {
                    m_gMatchUpGo.SetActive(true);
                    m_gMatchDownGo.SetActive(false);
                }
                else
                {
                    m_gMatchDownGo.SetActive(true);
                    m_gMatchUpGo.SetActive(false);
                }
                // Result slot i drives the child named i+1, so the prefab must contain a child for
                // every entry. All three markers are cleared, then one is enabled: 0 enables Kong,
                // 1 enables Sheng, and any other value enables Sprite. For example, Result {1, 0}
                // lights "1/Sheng" and "2/Kong".
                for (int i = 0; i < DataManager.getKofData().GetKofData.Top.Bon.Result.Length; i++)
                {
                    PanelTools.Find(m_gMathcUp, (i + 1) + "/Kong").SetActive(false);
                    PanelTools.Find(m_gMathcUp, (i + 1) + "/Sheng").SetActive(false);
                    PanelTools.Find(m_gMathcUp, (i + 1) + "/Sprite").SetActive(false);
                    if (DataManager.getKofData().GetKofData.Top.Bon.Result[i] == 0)
                    {
                        PanelTools.Find(m_gMathcUp, (i + 1) + "/Kong").SetActive(true);
                    }
                    else if (DataManager.getKofData().GetKofData.Top.Bon.Result[i] == 1)
                    {
                        PanelTools.Find(m_gMathcUp, (i + 1) + "/Sheng").SetActive(true);
                    }
                    else
                    {
                        PanelTools.Find(m_gMathcUp, (i + 1) + "/Sprite").SetActive(true);
                    }
                }
            }

            // This check runs after the series block, so for DPos 8 it hides the m_lUpScore parent
            // even if that block had just shown it.
            if (DataManager.getKofData().GetKofData.Top.DPos == 8)
            {
                m_lUpScore.gameObject.transform.parent.gameObject.SetActive(false);
            }
        }

        public void ShowChallageTimes()
        {
            m_lChallageTimes.text = DataManager.getKofData().GetKofData.TodayTimes.ToString();
            // The buy button appears only when VIP is 6 or more and no challenges are left today.
            // Every other case hides it.
            if (Singleton<UserData>.me.player.Vip >= 6 && DataManager.getKofData().GetKofData.TodayTimes <= 0)
            {
                m_gChallageBugBtn.SetActive(true);
            }
            else
            {
                m_gChallageBugBtn.SetActive(false);
            }
        }

        public void SetDefendGrid()
        {
            // Logs the ready cards held in the KOF data, but the loop below reads
            // Singleton<UserData>.me.player.Kof.ReadyCards.
            Debuger.Log(DataManager.getKofData().GetKofData.ReadyCards);
            // The list is created on the first call. On later calls the previous cards are
            // destroyed and the list is emptied.
            if (m_Items == null)
            {
                m_Items = new List<GameObject>();
            }
            else
            {
                PanelTools.DestroyGameObject(m_Items);
                m_Items.Clear();
            }
            for (int i = 0; i < 3; i++)
            {
                // A slot value of 0 means an empty slot. A nonzero value is a card id that is
                // resolved through CardList.
                if (Singleton<UserData>.me.player.Kof.ReadyCards[i] != 0)
                {
                    GameObject obj = PanelTools.AddChild(m_gGridGo, m_gPrefabItem);
                    obj.name = "herocard" + i;
                    obj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    // The cards are placed at x = 20, 105 and 190 at 0.7 scale. An empty slot
                    // leaves a gap rather than shifting the later cards.
                    obj.transform.localPosition = new Vector3(20 + 85 * i, -10, 0);
                    GridCardItem item = obj.AddComponent<GridCardItem>();
                    Card heroData = Singleton<CardList>.me.GetSingleCard(Singleton<UserData>.me.player.Kof.ReadyCards[i]);
                    item.SetHead(heroData.GetCard2DFigurelName(), heroData.card.Quality, heroData.data.CardProf, heroData.card.Level, false, false);
                    item.SetStars(heroData.card.Star);
                    item.SetCLickBattle(false);
                    m_Items.Add(obj);
                }
            }
        }

        private void ShowReward()
        {
            if (m_Rearditems == null)
            {
                m_Rearditems = new List<GameObject>();
            }
            else
            {
                PanelTools.DestroyGameObject(m_Rearditems);
                m_Rearditems.Clear();
            }
            // The positions repeat every three items: items 0 to 2 get x = -120, -30 and 60, all
            // at y = 0, and item 3 returns to x = -120.
            List<Item> rewardItem = DataManager.getKofData().GetTodayRewardData();
            for (int i = 0; i < rewardItem.Count; i++)
            {
                GameObject obj = PanelTools.AddChild(m_gRewardGo, Game.Ins.mBagItemPrefab);
                m_Rearditems.Add(obj);
                // Pressing an item shows the tooltip and releasing it hides the tooltip, as
                // handled in onPressTips.
                UIEventListener.Get(obj).onPress = onPressTips;
                obj.GetComponent<BagItem>().InitShow(rewardItem[i], true);
                obj.transform.localPosition = new Vector3(-120 + i % 3 * 90, 0, 0);
            }
        }
        private void onPressTips(GameObject go, bool b)
        {
            // b is true on press and false on release.
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                Item item = go.GetComponent<BagItem>().ItemData;
                // Shows how many of this item the player's bag holds, or 0 when the id is not in
                // the bag.
                int num = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.item.Id) ? Singleton<UserData>.me.player.Bag.Item[item.item.Id] : 0;
                string strTip = item.item.Name;
                if (item.item.Id == 100002)
                {
                    strTip = Singleton<StringManager>.me.GetById(StringIndex.Name577);
                }
                if (item.item.Id == 100003)
                {
                    strTip = Singleton<StringManager>.me.GetById(StringIndex.Name579);
                }
                tips.Display(num, item.item, go, 0, 40);
            }
            else
            {
                tips.Hide();
            }
        }
    }
}
