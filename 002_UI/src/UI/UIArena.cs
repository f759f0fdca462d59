/*
 * Drives the arena main panel. It shows the player's defense lineup with its summed power, arena
 * points, rank digits, remaining challenge count, the three offered opponents and a failure
 * cooldown. Each button leads to a network request or a panel switch. Initimp caches widgets,
 * attaches an ArenaPlayerItem to each opponent slot and hides the panel; onShow rebuilds the
 * lineup and counters, and UpdateList redraws points, rank and opponents from the arena data.
 * Challenge counting takes GameData.m_ArenaTimes plus the Arena relation extra times as the total
 * and DailyTimes as the number used; update refreshes the cooldown display on each call.
 */
using System.Collections.Generic;
using EnumType;
using UnityEngine;
using Client.Data;

namespace UI
{
    public class UIArena : PanelBase
    {
        private const PanelID id = PanelID.ArenaPanel;

        //对战格子
        private GameObject mGridParent;
        private GameObject mGridItem;
        private GameObject mRivalParent;

        private UILabel mPowerLabel;
        //对手剩余次数
        private UILabel mRivalTimesLabel;
        private GameObject mAddTimes;

        private GameObject pPaiMingRedObj;


        public UILabel mCurrentPointLabel;
        private UILabel mCurrentGetPointLabel;
        private UISprite[] spPaiMingNums = new UISprite[5];

        private GameObject m_gChallgeGo;
        private GameObject m_gCDGo;
        private UILabel m_lCdTime;
        //格子列表s
        private List<GameObject> mGameObjectList;

        private ArenaPlayerItem[] playerItems = new ArenaPlayerItem[3];

        private GameObject m_godGo;

        public UIArena()
        {

        }

        public override string GetResPath()
        {
            return "UiArenaMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.ArenaPanel;
        }

        /// <summary>
        /// prefabs[1] is kept as the template that UpdateGridList clones for every filled defense
        /// slot.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            //缓存预制体
            mGridItem = prefabs[1];
            mGameObjectList = new List<GameObject>();

            mPowerLabel = PanelTools.Find<UILabel>(Root, "FangShouZhenRong/ZhanDouLiZhi");

            m_gChallgeGo = PanelTools.Find(Root, "DuiZhanXinXi/TiaoZhanCiShu");//挑战次数

            m_gCDGo = PanelTools.Find(Root, "DuiZhanXinXi/Cd");//冷却时间
            mRivalTimesLabel = PanelTools.FindChild<UILabel>(m_gChallgeGo, "CiShu");


            m_lCdTime = PanelTools.FindChild<UILabel>(m_gCDGo, "Cd");

            mAddTimes = PanelTools.FindChild(m_gChallgeGo, "ZengJiaButton");

            pPaiMingRedObj = PanelTools.Find(Root, "PaiMingTiao/PaiMingJiangLi/RedPoint");

            mGridParent = PanelTools.Find(Root, "FangShouZhenRong/FangShouZhenRongGrid");
            mRivalParent = PanelTools.Find(Root, "DuiZhanXinXi/WanJiaXinXi");

            m_godGo = PanelTools.Find(Root, "FangShouZhenRong/ShenShouIcon");
            mCurrentPointLabel = PanelTools.Find<UILabel>(Root, "JiFen/DangQianJiFen");
            mCurrentGetPointLabel = PanelTools.Find<UILabel>(Root, "JiFen/Jifen");

            // Five digit sprites, named Sprite0 to Sprite4, hold the rank one digit each;
            // UpdateList fills them from the left.
            for (int i = 0; i < 5; i++)
            {
                spPaiMingNums[i] = PanelTools.Find<UISprite>(Root, "PaiMingTiao/MingCi/Sprite" + i);
            }

            // Opponent slots are looked up by the names WanJiaXinXi1 to WanJiaXinXi3. Each gets
            // its own ArenaPlayerItem, whose buttons call back into OnClick and onClickTips here.
            for (int i = 0; i < 3; i++)
            {
                GameObject go = PanelTools.FindChild(mRivalParent, "WanJiaXinXi" + (i + 1));
                playerItems[i] = go.AddComponent<ArenaPlayerItem>();
                playerItems[i].Init(go, OnClick, onClickTips);
            }

            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");

            UIEventListener.Get(PanelTools.Find(Root, "FangShouZhenRong/TiaoZheng")).onClick = OnAdjustGridHandle;
            UIEventListener.Get(PanelTools.FindChild(m_gChallgeGo, "HuanYiPi")).onClick = OnChangeRiralHandle;
            UIEventListener.Get(PanelTools.Find(Root, "PaiMingTiao/PaiHangBang")).onClick = OnGetRankHandle;
            UIEventListener.Get(PanelTools.Find(Root, "PaiMingTiao/GuiZeShuoMing")).onClick = OnRuleHandle;
            UIEventListener.Get(PanelTools.Find(Root, "PaiMingTiao/DuiZhanJiLu")).onClick = OnRecordHandle;
            UIEventListener.Get(PanelTools.Find(Root, "PaiMingTiao/DuiHuanJiangLi")).onClick = OnRewardHandle;
            UIEventListener.Get(PanelTools.Find(Root, "PaiMingTiao/PaiMingJiangLi")).onClick = OnRankRewardHandle;
            UIEventListener.Get(mAddTimes).onClick = OnAddTimesHandle;
            UIEventListener.Get(PanelTools.FindChild(m_gCDGo,"ChongZhiButton")).onClick = OnCdResetHandle;

            // The panel stays hidden after setup until the panel system shows it.
            this.SetVisible(false);
        }

        void OnCdResetHandle(GameObject go)
        {
            DataMgr.DataManager.getArenaData().SendResetCDMsg();
        }

        void OnAddTimesHandle(GameObject go)
        {
            // The number placed between the two prompt strings is 50 while BuyTimes is below 3 and
            // 100 from then on. OnClick repeats the same rule.
            int need;
            if (Client.Data.UserData.me.player.Arena.BuyTimes < 3)
            {
                need = 50;
            }
            else
            {
                need = 100;
            }
            PanelManage.me.ShowCommonTips_2(Singleton<StringManager>.me.GetById(StringIndex.Name80) + need + Singleton<StringManager>.me.GetById(StringIndex.Name85), ErrorID.Def);
            // Nothing is bought here. The purchase request is sent only when PormoptCloseMsg
            // fires, and onAddTimesBack calls RemoveEvent for that event type before sending it.
            ObserverEvent.AddEventListener(SLG.eEventType.PormoptCloseMsg, onAddTimesBack);
        }

        //战斗记录
        private void OnRecordHandle(GameObject go)
        {
            DataMgr.DataManager.getArenaData().SendBattleLogMsg();
        }

        private void OnRewardHandle(GameObject go)
        {
            this.SetVisible(false);
            // The shop type is set before the switch so the shop panel reads it when it opens.
            UIShopManager.mType = ShopType.JingJiChang;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ShopPanel, null);
        }

        private void OnRankRewardHandle(GameObject go)
        {
            this.SetVisible(false);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaRankRewardPanel, null);
        }

        private void OnRuleHandle(GameObject go)
        {
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaRulePanel, null);
        }

        //请求换一批
        private void OnChangeRiralHandle(GameObject go)
        {
            DataMgr.DataManager.getArenaData().SendChangeRivalMsg();
        }

        private void OnAdjustGridHandle(GameObject go)
        {

            this.SetVisible(false);
            // Scene type and grid type are set before switching, so the lineup panel is opened for
            // the arena defense grid.
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Default;
            DataMgr.DataManager.getGridData().m_gridType = Client.Data.GridType.ArenaDefendGrid;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridArenaDefendPanel, null);
        }

        private void OnGetRankHandle(GameObject go)
        {
            DataMgr.DataManager.getArenaData().SendTopMsg();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void UpdateChallengeTimesBtn()
        {
            // Remaining equals total minus used. For example, 5 base plus 2 extra with 7 used
            // gives 0, and the add button is shown. Any other result hides it.
            if (GameData.m_ArenaTimes + Client.Data.UserData.me.GetRelationExtTimes((int)RelationType.Arena) - Client.Data.UserData.me.player.Arena.DailyTimes == 0)
            {
                mAddTimes.SetActive(true);
            }
            else
            {
                mAddTimes.SetActive(false);
            }
        }

        public void UpdateList()
        {
            mCurrentPointLabel.text = Singleton<UserData>.me.player.Arena.Value.ToString();
            mCurrentGetPointLabel.text = DataMgr.DataManager.getArenaData().GetPointReward().HourlyPoint + "/" + Singleton<StringManager>.me.GetById(StringIndex.Name86);
            // Rank digits: Position 41 becomes "42", so sprite 0 shows num_4, sprite 1 shows num_2
            // and sprites 2 to 4 are hidden. No more than five digits can be shown.
            string rankStr = (Singleton<UserData>.me.player.Arena.TopData.Position + 1).ToString();
            for (int i = 0; i < spPaiMingNums.Length; i++)
            {
                if (i < rankStr.Length)
                {
                    spPaiMingNums[i].gameObject.SetActive(true);
                    spPaiMingNums[i].spriteName = "num/num_" + rankStr[i];
                }
                else
                {
                    spPaiMingNums[i].gameObject.SetActive(false);
                }
            }
            UpdateRivalList();
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<GuideManager>.me.ActivityTextTips();

            //更新文本数据
            UpdateGridList();

            //刷新数组列表
            if (GameData.Ins.m_isRefreshArenaTimes)
            {
                GameData.Ins.m_isRefreshArenaTimes = false;
                DataMgr.DataManager.getArenaData().SendChangeRivalMsg();
            }

            if (DataMgr.DataManager.getArenaData().mIsTop)
            {
                DataMgr.DataManager.getArenaData().mIsTop = false;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ArenaRewardPanel, null);
            }
            RefreshRedPoint();
        }

        private void RefreshRedPoint()
        {

            // The ranking reward red dot is set from CheckPaiMingRewardRed each time the panel is
            // shown.
            UpdateRedPoint(pPaiMingRedObj, DataMgr.DataManager.getArenaData().CheckPaiMingRewardRed());
        }

        private void UpdateRedPoint(GameObject pRedObj, bool p)
        {
            pRedObj.SetActive(p);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.OnCloseBtnClick(go);

            // When the gain data still records a source panel type, closing also switches to the
            // gain panel in the main scene.
            if (DataMgr.DataManager.getGainData().m_panelType != PanelFromType.Null)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchSceneAndPanel, PanelID.GainPanel, GameData.MainSceneName);
            }
        }

        /// <summary>
        /// 获取对手列表
        /// </summary>
        public void UpdateRivalList()
        {
            // Reads Players[0] to Players[2] of mArenaRand, so the arena data must hold at least
            // three opponents here.
            for (int i = 0; i < 3; i++)
            {
                playerItems[i].UpdateItemUI(DataMgr.DataManager.getArenaData().mArenaRand.Players[i]);
            }
        }


        /// <summary>
        /// Holds the card fetched from defense slot 6 so the sprite step further down can use it.
        /// </summary>
        private Card _tmpCard;
        /// <summary>
        /// 获取格子列表
        /// </summary>
        private void UpdateGridList()
        {
            // Clones from the previous show are destroyed first, so repeated shows do not stack up
            // slots.
            PanelTools.DestroyGameObject(mGameObjectList);
            mGameObjectList.Clear();

            //临时计数器
            int mTempIndex = 0;
            int power = 0;

            // Slots 0 to 5 hold ordinary card ids, and zero means empty. Clones are placed by
            // mTempIndex rather than by slot number, so filled slots 0 and 3 land at x 20 and 105.
            for (int i = 0; i < 6; i++)
            {
                if (Client.Data.UserData.me.player.Arena.DefenseEmbattle[i] != 0)
                {
                    GameObject tmpGo = PanelTools.AddChild(mGridParent, mGridItem);
                    mGameObjectList.Add(tmpGo);
                    tmpGo.transform.localPosition = new Vector3(20 + mTempIndex * 85, -10);
                    tmpGo.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                    var item = tmpGo.AddComponent<GridCardItem>();

                    Card tmpCard = Singleton<CardList>.me.GetSingleCard(Client.Data.UserData.me.player.Arena.DefenseEmbattle[i]);

                    item.Card = tmpCard;
                    // Power is the sum of Fp over every placed card, plus the slot 6 card added
                    // below.
                    power += item.Card.card.Fp;
                    item.SetCLickBattle(false);
                    item.SetHead(tmpCard.GetCard2DFigurelName(), tmpCard.card.Quality, tmpCard.data.CardProf, tmpCard.card.Level, false);

                    item.SetStars(tmpCard.card.Star);
                    mTempIndex++;
                }
            }

            if (Client.Data.UserData.me.player.Arena.DefenseEmbattle[6] != 0)
            {
                _tmpCard = Singleton<CardList>.me.GetSingleGodCard(Client.Data.UserData.me.player.Arena.DefenseEmbattle[6]);
                power += _tmpCard.card.Fp;
            }

            // This tests the same condition as the block above with nothing changed in between, so
            // _tmpCard here is the card just fetched on this show.
            if (Client.Data.UserData.me.player.Arena.DefenseEmbattle[6] != 0)
            {
                m_godGo.GetComponent<UISprite>().spriteName = _tmpCard.GetCard2DFigurelName();
                m_godGo.SetActive(true);
            }
            else
            {
                m_godGo.SetActive(false);
            }
            mPowerLabel.text = power.ToString();
            updateTimes();

            UpdateChallengeTimesBtn();

        }
        public void updateTimes()
        {
            // The label reads remaining/total. The subtraction runs before the string is joined,
            // so 5 base, 2 extra and 3 used show "4/7".
            var times = GameData.m_ArenaTimes + Singleton<UserData>.me.GetRelationExtTimes((int)RelationType.Arena);
            mRivalTimesLabel.text = times - Singleton<UserData>.me.player.Arena.DailyTimes + "/" + times;
        }

        private void OnClick(int id, int rankPos)
        {
            DataMgr.DataManager.getArenaData().mId = id;
            DataMgr.DataManager.getArenaData().mRankPos = rankPos;
            GameData.Ins.SceneTypeEnum = EnumType.SceneTypeEnum.Battle_Result_To_Arena;
            DataMgr.DataManager.getGridData().m_gridType = Client.Data.GridType.ArenaChallengeGrid;
            // When every challenge is used, the click opens the buy prompt instead of a battle,
            // and that purchase passes true. Otherwise the failure cooldown is checked.
            if (Singleton<UserData>.me.player.Arena.DailyTimes == GameData.m_ArenaTimes + Singleton<UserData>.me.GetRelationExtTimes((int)RelationType.Arena))
            {
                int need;
                if (Client.Data.UserData.me.player.Arena.BuyTimes < 3)
                {
                    need = 50;
                }
                else
                {
                    need = 100;
                }
                PanelManage.me.ShowCommonTips_2(Singleton<StringManager>.me.GetById(StringIndex.Name80) + need + Singleton<StringManager>.me.GetById(StringIndex.Name85), ErrorID.Def);
                ObserverEvent.AddEventListener(SLG.eEventType.PormoptCloseMsg, onAddTimesToChallgeBack);
            }
            else
            {
                // FailCD minus the server time is the cooldown left. A positive value only shows a
                // wait message; zero or less hides this panel and opens the attack lineup panel.
                int tmpTime = (int)(Client.Data.UserData.me.player.Arena.FailCD - Singleton<ServerTime>.me.serverTime);
                if (tmpTime > 0)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name729) + Utils.GetTimeDiffFormatString(tmpTime) + Singleton<StringManager>.me.GetById(StringIndex.Name730), UI.ErrorID.Def);
                }
                else
                {
                    this.SetVisible(false);
                    Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GridArenaAttackPanel, null);
                }
            }
        }


        private void onAddTimesBack(ObserverEventArgs evt)
        {
            ObserverEvent.RemoveEvent(SLG.eEventType.PormoptCloseMsg);
            // A purchase started from the add button passes false. onAddTimesToChallgeBack passes
            // true for one started from a challenge click.
            DataMgr.DataManager.getArenaData().SendbuyTimesMsg(false);
        }

        private void onAddTimesToChallgeBack(ObserverEventArgs evt)
        {
            ObserverEvent.RemoveEvent(SLG.eEventType.PormoptCloseMsg);
            DataMgr.DataManager.getArenaData().SendbuyTimesMsg(true);
        }


        /// <summary>
        /// 查看他人信息
        /// </summary>
        private void onClickTips(int id, int rankPos)
        {
            Debuger.Log("click head");
            DataMgr.DataManager.getArenaData().LookPlayerInfo(id, rankPos);
        }

        public override void update()
        {
            // While the cooldown is over, the challenge count group is shown; otherwise the
            // cooldown group and its countdown text are shown. The activeSelf checks skip
            // SetActive when the state already matches.
            int time = (int)(Client.Data.UserData.me.player.Arena.FailCD - Singleton<ServerTime>.me.serverTime);
            if (time <= 0)
            {
                if (!m_gChallgeGo.activeSelf)
                {
                    m_gChallgeGo.SetActive(true);
                }
                if (m_gCDGo.activeSelf)
                {
                    m_gCDGo.SetActive(false);
                }
            }
            else
            {
                if (m_gChallgeGo.activeSelf)
                {
                    m_gChallgeGo.SetActive(false);
                }
                if (!m_gCDGo.activeSelf)
                {
                    m_gCDGo.SetActive(true);
                }

                m_lCdTime.text = Utils.GetTimeDiffFormatString(time);
            }
        }
    }
}
