/*
 * Shows the results of a card-draw request and plays their reveal animation one item at a time. A
 * draw button checks the cost for the selected mode, stores the request type and count, and sends
 * a "card/roll" request; the reply is handed to the shared call-reward data, and the panel is
 * shown again. Showing the panel lays the dropped items out, then walks them with m_indexLoop.
 * Each step's move tween calls OnAnimationBack, which adds quality effects and either hands a card
 * to the hero panel or calls DelayExec to start the next item. A 60-draw of type 2 is revealed in
 * batches of six, with a running log and a skip button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
using Common;
using Net;

namespace UI
{
    public class UiCallReward : PanelBase
    {
        private const PanelID id = PanelID.CallRewardPanel;
        public GameObject m_okBtn;

        private GameObject m_callBtn;
        private GameObject m_passBtn;
        private GameObject mItem;
        private GameObject mItemParent;
        private GameObject m_effectBlue;
        private GameObject m_effectPurple;
        private GameObject m_effectOrange;
        private GameObject m_effectBlueStartAnimation;
        public GameObject m_BiaoTiObj;
        public GameObject m_BiaoTIObj2;
        public UILabel m_ShikongTimesXIanshi;

        private List<GameObject> items = new List<GameObject>();
        private UILabel mBtnLbl;
        public UILabel mCoinLbl;

        public GameObject XiaoXiGo;
        private UILabel xiaoxiDes;

        /// <summary>
        /// Six fixed slots used when mSelectId is 4; item i goes to slot i % 6, so later items
        /// reuse the same slots.
        /// </summary>
        private Vector3[] m_vipCallPos = new Vector3[] { new Vector3(-7, 334, 0), new Vector3(122, 273, 0), new Vector3(128, 121, 0), new Vector3(9, 43, 0), new Vector3(-121, 106, 0), new Vector3(-128, 257, 0) };

        /// <summary>
        /// Target position per revealed item, in the same order as items and the drop list; it is
        /// rebuilt by ShowReward and read by the animation steps.
        /// </summary>
        private List<Vector3> TargetPos = new List<Vector3>();

        /// <summary>
        /// Effect objects spawned for quality 3 to 5 items; they are hidden between batches and
        /// destroyed on the next reset in onShow.
        /// </summary>
        private List<GameObject> m_effectes = new List<GameObject>();
        private GameObject m_glowGo;
        private UISprite m_Icontype;

        /// <summary>
        /// Index of the item currently animating. It serves as the cursor into items and TargetPos.
        /// </summary>
        private int m_indexLoop;

        /// <summary>
        /// m_times and m_type hold the count and type of the last request sent. They select the
        /// 60-draw batching, the pass button, the title and which panel OK returns to.
        /// </summary>
        public int m_times;
        public int m_type;
        private UIScrollView scroll;
        /// <summary>
        /// Running totals for the log, keyed by item Id. It is cleared only by ShowReward and
        /// OnPassHandle, so it sums counts across batches.
        /// </summary>
        private Dictionary<int, Item> diDropItems = new Dictionary<int, Item>();

        private GameObject m_vipCallPanel;

        public UiCallReward()
        {
        }

        public override string GetResPath()
        {
            return "UiCallReward.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.CallRewardPanel;
        }

        /// <summary>
        /// prefabs[1] is the item template and prefabs[2] to prefabs[5] are effect templates. The
        /// buttons get their click handlers here, and the panel starts hidden.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            mItem = prefabs[1];
            m_effectBlue = prefabs[2];
            m_effectPurple = prefabs[3];
            m_effectOrange = prefabs[4];
            m_effectBlueStartAnimation = prefabs[5];

            m_vipCallPanel = PanelTools.FindChild(Root, "DiTu");

            XiaoXiGo = PanelTools.Find(Root, "AnchorRight/XiaoXi");
            xiaoxiDes = PanelTools.Find<UILabel>(XiaoXiGo, "ScrollViewBody/ScrollView/Log");
            scroll = PanelTools.Find<UIScrollView>(XiaoXiGo, "ScrollViewBody/ScrollView");
            m_ShikongTimesXIanshi = PanelTools.Find<UILabel>(Root, "BiaoTi2/Label");
            XiaoXiGo.SetActive(false);
            m_vipCallPanel.SetActive(false);

            // The pool lists are emptied here so their contents stay in step with the freshly
            // found item parent.
            items.Clear();
            TargetPos.Clear();
            m_effectes.Clear();
            mItemParent = PanelTools.FindChild(Root, "Items");

            m_Icontype = PanelTools.Find<UISprite>(Root, "Label/IconTepy");
            mBtnLbl = PanelTools.Find(Root, "Acbuttons/ZhaoHuan/Label").GetComponent<UILabel>();
            mCoinLbl = PanelTools.Find(Root, "Label").GetComponent<UILabel>();

            m_okBtn = PanelTools.Find(Root, "Acbuttons/QueDing");
            m_callBtn = PanelTools.Find(Root, "Acbuttons/ZhaoHuan");
            m_passBtn = PanelTools.Find(Root, "Acbuttons/PassButton");
            m_BiaoTiObj = PanelTools.FindChild(Root, "BiaoTi");
            m_BiaoTIObj2 = PanelTools.FindChild(Root, "BiaoTi2");
            UIEventListener.Get(m_okBtn).onClick = OnButtonQueDing;
            UIEventListener.Get(m_callBtn).onClick = OnButtonZhaoHuan;
            UIEventListener.Get(m_passBtn).onClick = OnPassHandle;

            //Hide
            SetVisible(false);
        }

        /// <summary>
        /// When isClose is false, the buttons, pooled items and effects are reset, and ShowReward
        /// rebuilds and restarts the reveal. When isClose is true, that reset is skipped, so the
        /// current items and m_indexLoop stay as they were.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(scroll.gameObject);
            // Clears the pending-request guard so a new draw can be sent after the panel
            // reappears.
            m_bIsStartCardRoll = false;

            if (isClose == false)
            {
                m_BiaoTiObj.SetActive(false);
                mCoinLbl.gameObject.SetActive(false);
                m_okBtn.SetActive(false);
                m_callBtn.SetActive(false);

                for (int i = 0; i < items.Count; i++)
                {
                    items[i].SetActive(false);
                }

                PanelTools.DestroyGameObject(m_effectes);
                m_effectes.Clear();

                // The pass button is offered only for the 60-draw of type 2; DelayExec and
                // OnPassHandle hide it again.
                if (m_times == 60 && m_type == 2)
                {
                    m_passBtn.SetActive(true);
                }
                onAimationFinish();
            }

            // The glow object is created once, on first show, and reused by every reveal.
            if (m_glowGo == null)
            {
                m_glowGo = PanelTools.AddChild(mItemParent, m_effectBlueStartAnimation);
            }

            m_glowGo.SetActive(false);
        }

        /// <summary>
        /// isClose decides whether the next onShow rebuilds the reveal (false) or keeps it as it is
        /// (true).
        /// </summary>
        public void setState(bool b)
        {
            isClose = b;
        }

        private void onAimationFinish()
        {
            initReward();
            if (m_type == 2 && m_times == 6)
            {
                m_BiaoTiObj.SetActive(true);
            }
            else
            {
                m_BiaoTiObj.SetActive(false);
            }
        }

        /// <summary>
        /// Picks the price check from mSelectId and sends (type, times) pairs: 0 sends (1,1), 1
        /// sends (1,10), 2 sends (2,1), 3 sends (2,10), and 4 sends (2,6) or (2,60). Other ids do
        /// nothing. When funds are short, a tip is shown and the panel stays visible.
        /// </summary>
        private void OnButtonZhaoHuan(GameObject go)
        {
            // Set before the checks so that the onShow after the reply runs a full rebuild.
            setState(false);
            switch (DataMgr.DataManager.getCallRewardData().mSelectId)
            {
                case 0:
                    // Ids 0 and 1 compare the player's Coin against a fixed amount; ids 2 to 4
                    // compare Diamond.
                    if (Singleton<UserData>.me.player.Coin >= 10000L)
                    {
                        SetVisible(false);
                        ProcessSendMsg(1, 1);
                    }
                    else
                    {
                        GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name284), 2);
                    }
                    break;

                case 1:
                    if (Singleton<UserData>.me.player.Coin >= 90000L)
                    {
                        SetVisible(false);
                        ProcessSendMsg(1, 10);
                    }
                    else
                    {
                        GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name284), 2);
                    }
                    break;
                case 2:
                    if (Singleton<UserData>.me.player.Diamond >= 300)
                    {
                        SetVisible(false);
                        ProcessSendMsg(2, 1);
                    }
                    else
                    {
                        GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
                    }
                    break;

                case 3:
                    if (Singleton<UserData>.me.player.Diamond >= 2700)
                    {
                        SetVisible(false);
                        ProcessSendMsg(2, 10);
                    }
                    else
                    {
                        GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
                    }
                    break;

                case 4:
                    // m_times here still holds the previous request's count: a prior 6-draw
                    // repeats as a 6-draw priced by m_souBoxData, and anything else becomes a
                    // 60-draw.
                    if (m_times == 6)
                    {
                        if (Singleton<UserData>.me.player.Diamond >= DataMgr.DataManager.getCallRewardData().m_souBoxData.NeedDiamond)
                        {
                            SetVisible(false);
                            ProcessSendMsg(2, 6);
                        }
                        else
                        {
                            GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
                        }
                    }
                    else
                    {
                        if (Singleton<UserData>.me.player.Diamond >= 3600)
                        {
                            SetVisible(false);
                            m_BiaoTIObj2.SetActive(true);
                            XiaoXiGo.SetActive(false);
                            // Starts the batch header at 1 for the first of the 60-draw batches;
                            // DelayExec later writes 2 and higher.
                            string s = Singleton<StringManager>.me.GetById(StringIndex.Name965) + 1 + " " + Singleton<StringManager>.me.GetById(StringIndex.Name966);
                            m_ShikongTimesXIanshi.text = s;
                            m_ShikongTimesXIanshi.text = s;
                            ProcessSendMsg(2, 60);
                            DataMgr.DataManager.getCallRewardData().isShiKongShiLian = false;
                        }
                        else
                        {
                            GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name17), 2);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores type and times first, because the request and the later reveal both read these
        /// fields. When OpenBagOverflow returns false, the request is sent at once; when it returns
        /// true, sending is left to the handler passed to it.
        /// </summary>
        private void ProcessSendMsg(int iType, int iTimes)
        {
            m_type = iType;
            m_times = iTimes;
            if (!PanelManage.me.OpenBagOverflow(OnBagOverFlowHandle))
            {
                OnBagOverFlowHandle();
            }
        }
        private bool m_bIsStartCardRoll = false;

        /// <summary>
        /// The flag blocks a second "card/roll" request while one is pending. OnRollCardBack and
        /// onShow clear it.
        /// </summary>
        private void OnBagOverFlowHandle()
        {
            if (!m_bIsStartCardRoll)
            {
                SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("card/roll", OnRollCardBack, false, UrlParam.GenParams("type", m_type), UrlParam.GenParams("times", m_times));
                m_bIsStartCardRoll = true;
            }
        }

        private bool isClose;

        /// <summary>
        /// A 60-draw or 6-draw of type 2 returns to UIVipDrawPanel after clearing the log text;
        /// every other draw returns to CallHeroPanel.
        /// </summary>
        public void OnButtonQueDing(GameObject go)
        {
            setState(false);
            SetVisible(false);
            if (m_times == 60 && m_type == 2)
            {
                DataMgr.DataManager.getCallRewardData().isShiKongShiLian = false;
            }
            if ((m_times == 60 && m_type == 2) || (m_times == 6 && m_type == 2))
            {
                XiaoXiGo.SetActive(false);
                m_ShikongTimesXIanshi.text = string.Empty;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UIVipDrawPanel, null, true);
            }
            else
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.CallHeroPanel, null, true);
            }
        }

        /// <summary>
        /// The reply is stored in the shared call-reward data before the panel is shown, because
        /// the rebuild reads mDropItem, mButtonName and mShowCoin from there.
        /// </summary>
        private void OnRollCardBack(List<MsgData> jsonData)
        {
            m_bIsStartCardRoll = false;
            DataMgr.DataManager.getCallRewardData().OnGetReward(jsonData);
            SetVisible(true);
        }

        private void initReward()
        {
            // Ids 2 to 4 are the Diamond-priced modes in OnButtonZhaoHuan, so they share one icon
            // sprite and ids 0 and 1 share the other.
            if (DataMgr.DataManager.getCallRewardData().mSelectId > 1)
            {
                m_Icontype.spriteName = "common20";
            }
            else
            {
                m_Icontype.spriteName = "common22";
            }

            mBtnLbl.text = DataMgr.DataManager.getCallRewardData().mButtonName;
            mCoinLbl.text = DataMgr.DataManager.getCallRewardData().mShowCoin;

            ShowReward();

        }
        /// <summary>
        /// Every item starts at defultPos and then moves to its TargetPos. The start point is
        /// offset against the parent's position. For mSelectId 4, (0,190) inside a parent at
        /// (0,-190) starts each item at the panel origin. For several items in other modes,
        /// (250,-261) inside (-250,100) starts them at (0,-161).
        /// </summary>
        public void ShowReward()
        {
            TargetPos.Clear();
            diDropItems.Clear();

            Vector3 defultPos;
            if (DataMgr.DataManager.getCallRewardData().mSelectId == 4)
            {
                m_vipCallPanel.SetActive(true);
                defultPos = new Vector3(0,190,0);
                mItemParent.transform.localPosition = new Vector3(0, -190, 0);
            }
            else
            {
                {
                    m_vipCallPanel.SetActive(false);
                    if (DataMgr.DataManager.getCallRewardData().mDropItem.Count == 1)
                    {
                        defultPos = new Vector3(0, -153, 0);
                        mItemParent.transform.localPosition = new Vector3(0, 0, 0);
                    }
                    else
                    {
                        defultPos = new Vector3(250, -261, 0);
                        mItemParent.transform.localPosition = new Vector3(-250, 100, 0);
                    }

                }
            }
            // Pooled item objects are reused by index; new ones are added only when the drop list
            // is longer than the pool, so the pool never shrinks.
            for (int i = 0; i < DataMgr.DataManager.getCallRewardData().mDropItem.Count; i++)
            {
                GameObject bag = GetPoolObject(i);
                if (bag == null)
                {
                    bag = PanelTools.AddChild(mItemParent, mItem);
                    items.Add(bag);
                }
                bag.SetActive(false);
                if (DataMgr.DataManager.getCallRewardData().mSelectId == 4)
                {
                   TargetPos.Add(m_vipCallPos[i % 6]);
                }
                else 
                {
                    // Grid of five columns spaced 120 apart; each row of five steps down 120 from
                    // y=30. For example, i=7 lands at (240,-90).
                    TargetPos.Add(new Vector3((i % 5) * 120, 30 - (i / 5) * 120, 0));
                }
                bag.transform.localPosition = defultPos;
                BagItem item = bag.GetComponent<BagItem>();
                item.InitShow(DataMgr.DataManager.getCallRewardData().mDropItem[i], true);
                // Press handlers are assigned per item so holding an item shows a tip and
                // releasing hides it.
                UIEventListener.Get(bag).onPress = onRewardPressHandle;
            }

            // The reveal always starts from the first item; each later step is reached through
            // OnAnimationBack and DelayExec.
            m_indexLoop = 0;
            ExecAnimation();
        }

        //显示掉落的卡牌
        private void ExecAnimation()
        {
            // Scale starts at zero so the scale tween grows the item to full size. The move,
            // rotate and scale tweens are added fresh for each reveal, and onHide removes any left
            // over.
            items[m_indexLoop].transform.localScale = Vector3.zero;
            items[m_indexLoop].GetComponent<BagItem>().WhiteMask.SetActive(true);
            EffectMoveTween move = items[m_indexLoop].AddComponent<EffectMoveTween>();
            EffectRotateTween rote = items[m_indexLoop].AddComponent<EffectRotateTween>();
            EffectScaleTween scal = items[m_indexLoop].AddComponent<EffectScaleTween>();
            move.gameObject.SetActive(true);
            move.Onback = OnAnimationBack;
            move.Init(TargetPos[m_indexLoop]);
            SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0027", AudioManager.ChannelName.TiShi, false, false);
        }

        /// <summary>
        /// Called when an item's move tween finishes. Quality 3, 4 and 5 each spawn their own
        /// effect at the item's target. The glow is switched off and on so it restarts at the new
        /// position.
        /// </summary>
        private void OnAnimationBack(GameObject go)
        {
            BagItem bag = go.GetComponent<BagItem>();
            if (bag.ItemData.item.Quality == 3)
            {
                m_glowGo.SetActive(false);
                m_glowGo.SetActive(true);
                m_glowGo.transform.localPosition = TargetPos[m_indexLoop];
                GameObject eff = PanelTools.AddChild(mItemParent, m_effectBlue);
                eff.transform.localPosition = TargetPos[m_indexLoop];
                eff.SetActive(true);
                eff.GetComponent<UIWidget>().depth = 1;
                m_effectes.Add(eff);
            }

            if (bag.ItemData.item.Quality == 4)
            {

                m_glowGo.SetActive(false);
                m_glowGo.SetActive(true);
                m_glowGo.transform.localPosition = TargetPos[m_indexLoop];
                GameObject eff = PanelTools.AddChild(mItemParent, m_effectPurple);
                eff.transform.localPosition = TargetPos[m_indexLoop];
                eff.SetActive(true);
                eff.GetComponent<UIWidget>().depth = 1;
                m_effectes.Add(eff);
            }
            if (bag.ItemData.item.Quality == 5)
            {

                m_glowGo.SetActive(false);
                m_glowGo.SetActive(true);
                m_glowGo.transform.localPosition = TargetPos[m_indexLoop];
                GameObject eff = PanelTools.AddChild(mItemParent, m_effectOrange);
                eff.transform.localPosition = TargetPos[m_indexLoop];
                eff.SetActive(true);
                eff.GetComponent<UIWidget>().depth = 1;
                m_effectes.Add(eff);
            }

            // A card stops the chain here: isClose is set, the panel hides, and the card goes to
            // the hero panel's effect. Because of isClose, the next onShow keeps m_indexLoop and
            // the items instead of rebuilding. Other items continue straight to DelayExec.
            if (bag.ItemData.IsCard)
            {
                Debuger.Log(bag.ItemData.item.Id);
                setState(true);
                SetVisible(false);
                PanelManage.me.GetPanel<UiCallHero>(PanelID.CallHeroPanel).showGetCardEffect(bag.ItemData.item.Id);
            }
            else
            {
                DelayExec();
            }

        }

        /// <summary>
        /// Number of finished six-item batches in the current 60-draw. It picks which pooled items
        /// to hide and the batch number shown, and it resets when the reveal ends.
        /// </summary>
        private int shiCount = 0;
        /// <summary>
        /// Advances to the next item. For the 60-draw of type 2, each time the index reaches a
        /// multiple of six, the previous batch is hidden and logged. Once the index passes the last
        /// item, the end-of-reveal buttons are shown and the guide steps are told the draw
        /// finished.
        /// </summary>
        public void DelayExec()
        {
            m_indexLoop++;
            if (m_indexLoop < TargetPos.Count)
            {
                ExecAnimation();
                if (m_times == 60 && m_type == 2)
                {
                    // n is the number of completed batches. At index 6, n is 1, so UpdateLogs(1)
                    // adds drop entries 0 to 5.
                    int n = m_indexLoop / 6;

                    if (m_indexLoop % 6 == 0)
                    {
                        for (int i = 0; i < 6; i++)
                        {
                            // The new item at m_indexLoop was already started above; the loop only
                            // touches indices below it, so that item stays visible.
                            items[shiCount * 6 + i].SetActive(false);
                        }
                        m_BiaoTiObj.SetActive(false);
                        XiaoXiGo.SetActive(true);
                        SetEffectsHide();
                        // The header shows the number of the batch just starting. At index 6,
                        // shiCount is 0, so it writes 2.
                        m_ShikongTimesXIanshi.text = Singleton<StringManager>.me.GetById(StringIndex.Name965) + (shiCount + 2) + Singleton<StringManager>.me.GetById(StringIndex.Name966);
                        shiCount++;
                        // After nine batches (index 54), only the last batch is left, so skipping
                        // no longer applies.
                        if (shiCount >= 9)
                        {
                            m_passBtn.SetActive(false);
                        }
                        UpdateLogs(n);
                    }
                }
            }
            else
            {
                mCoinLbl.gameObject.SetActive(true);
                m_okBtn.SetActive(true);
                m_callBtn.SetActive(true);
                m_passBtn.SetActive(false);
                if (Singleton<GuideManager>.me.m_curStep == 2)
                    Singleton<GuideManager>.me.callCardFinish();
                if (Singleton<GuideManager>.me.m_curStep == 3)
                    Singleton<GuideManager>.me.callCardFinish2();
                shiCount = 0;
            }
        }

        /// <summary>
        /// Jumps the 60-draw to its last batch. m_indexLoop is set to 53 so DelayExec advances it
        /// to 54 and animates from there. With 60 pooled items, the loop hides entries 0 to 54, and
        /// DelayExec turns entry 54 back on. The log is then rebuilt from scratch over all ten
        /// batches.
        /// </summary>
        private void OnPassHandle(GameObject go)
        {
            DataMgr.DataManager.getCallRewardData().isShiKongShiLian = true;
            m_indexLoop = 53;
            for (int i = 0; i < items.Count - 5; i++)
            {
                {
                    items[i].SetActive(false);
                }
            }

            DelayExec();
            m_ShikongTimesXIanshi.text = Singleton<StringManager>.me.GetById(StringIndex.Name965) + 10 + " " + Singleton<StringManager>.me.GetById(StringIndex.Name966);
            diDropItems.Clear();
            // UpdateLogs(1) to UpdateLogs(10) cover drop entries 0 to 59, so the log shows totals
            // for the whole draw.
            for (int i = 1; i < 11; i++)
            {
                UpdateLogs(i);
            }
            XiaoXiGo.SetActive(true);
            m_passBtn.SetActive(false);
        }

        /// <summary>
        /// Adds drop entries 6*count-6 to 6*count-1 into the running totals, then rewrites the
        /// whole log from those totals. For example, an item with count 2 in batch 1 and count 1 in
        /// batch 2 appears once with 3. The first entry for an Id is stored as a Clone() result,
        /// and later entries add their count to it.
        /// </summary>
        private void UpdateLogs(int count)
        {
            for (int i = 6 * count - 6; i < 6 * count; i++)
            {
                if (diDropItems.ContainsKey(DataMgr.DataManager.getCallRewardData().mDropItem[i].item.Id))
                {
                    diDropItems[DataMgr.DataManager.getCallRewardData().mDropItem[i].item.Id].count += DataMgr.DataManager.getCallRewardData().mDropItem[i].count;
                }
                else
                {
                    diDropItems[DataMgr.DataManager.getCallRewardData().mDropItem[i].item.Id] = DataMgr.DataManager.getCallRewardData().mDropItem[i].Clone();
                }
            }

            string txt = string.Empty;
            List<Item> items = new List<Item>(diDropItems.Values);
            items.Sort(CompareDropItem);
            for (int i = 0; i < items.Count; i++)
            {
                // Each line is an NGUI colour tag from GetColorStr, the item name, "[-]" to end
                // the colour, and the total count. Only the first line goes without a leading
                // newline.
                txt += (i == 0 ? Singleton<StringManager>.me.GetById(StringIndex.Name964) : "\n" + Singleton<StringManager>.me.GetById(StringIndex.Name964)) + GetColorStr(items[i].item.Quality) + "  " + items[i].item.Name + "[-]  *  " + items[i].count;
            }
            xiaoxiDes.text = txt;
            // Sends the scroll view back to its start after the text changes, so the newest full
            // log is shown from the top.
            scroll.ResetPosition();
            scroll.SetDragAmount(0, 0, false);
        }

        /// <summary>
        /// Maps quality 0 to 5 to an NGUI colour tag for the log line; any other quality falls
        /// through to the last return.
        /// </summary>
        private string GetColorStr(int quality)
        {
            if (quality == 0)
            {
                return "[000fff]";
            }
            if (quality == 1)
            {
                return "[ffffff]";
            }
            if (quality == 2)
            {
                return "[20ff00]";
            }
            if (quality == 3)
            {
                return "[2020ff]";
            }
            if (quality == 4)
            {
                return "[6000a0]";
            }
            if (quality == 5)
            {
                return "[ff8000]";
            }
            return "bbbaaa";
        }

        /// <summary>
        /// Comparer for the log order: IsCard entries first, then entries whose ItemType is Card.
        /// All other pairs compare equal, and since List.Sort is not stable, their relative order
        /// may vary.
        /// </summary>
        private int CompareDropItem(Item x, Item y)
        {
            if (x.IsCard && !y.IsCard)
            {
                return -1;
            }
            else if (
                !x.IsCard && y.IsCard)
            {
                return 1;
            }
            else
            {
                if (x.item.ItemType == (int)Net.Data.ItemType.Card && y.item.ItemType != (int)Net.Data.ItemType.Card)
                {
                    return -1;
                }
                if (x.item.ItemType != (int)Net.Data.ItemType.Card && y.item.ItemType == (int)Net.Data.ItemType.Card)
                {
                    return 1;
                }
            }

           return 0;
        }

        private void RefreshDes()
        {
        }

        private void SetEffectsHide()
        {
            foreach (var v in m_effectes)
            {
                v.SetActive(false);
            }
        }


        /// <summary>
        /// b is true on press and false on release. A single card shows the card tip built from the
        /// card table. Anything else shows the item tip.
        /// </summary>
        private void onRewardPressHandle(GameObject go, bool b)
        {
            BagItem bagitem = go.GetComponent<BagItem>();
            if (bagitem.ItemData.IsCard && bagitem.ItemData.count == 1)
            {
                UiHeadTips tips = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
                if (b)
                {
                    CardTableData card = Singleton<Table<CardTableData>>.me.GetById(bagitem.ItemData.item.Id);
                    tips.Display(card, card.Level, go, 120);
                }
                else
                {
                    tips.Hide();
                }
            }
            else
            {
                UiItemTips tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
                if (b)
                {
                    int quality = bagitem.ItemData.item.Quality;
                    // The number passed is the player's bag count for this Id minus the count just
                    // dropped, or 0 when the bag has no entry for it.
                    int productNums = Singleton<UserData>.me.player.Bag.Item.ContainsKey(bagitem.ItemData.item.Id) ? Singleton<UserData>.me.player.Bag.Item[bagitem.ItemData.item.Id] - bagitem.ItemData.count : 0;
                    tips.Display(productNums, bagitem.ItemData.item, go, 0, 40);
                }
                else
                {
                    tips.Hide();
                }

            }
        }

        /// <summary>
        /// Returns null past the end of the pool, which tells ShowReward to create a new item.
        /// </summary>
        public GameObject GetPoolObject(int index)
        {
            if (index < items.Count)
            {
                return items[index];
            }
            return null;
        }


        /// <summary>
        /// Removes any tween components still on the items, so the fresh ones ExecAnimation adds
        /// next time are not stacked with old ones.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
            PanelManage.me.getPanelById(PanelID.ItemTips).SetVisible(false);
            for (int i = 0; i < items.Count; i++)
            {
                EffectMoveTween bag = items[i].GetComponent<EffectMoveTween>();
                if (bag != null)
                    bag.DestroySelf();

                EffectRotateTween rote = items[i].GetComponent<EffectRotateTween>();
                if (rote != null)
                    rote.DestroySelf();

                EffectScaleTween scal = items[i].GetComponent<EffectScaleTween>();
                if (scal != null)
                    scal.DestroySelf();
            }
        }
    }

    /// <summary>
    /// Spins the item on z for 0.3 seconds once the component starts; iTween's RotateBy takes full
    /// turns, so 3 means three turns. On completion it resets the rotation to identity and removes
    /// itself.
    /// </summary>
    class EffectRotateTween : MonoBehaviour
    {
        private void Start()
        {
            Hashtable ht = new Hashtable();
            ht.Add("time", 0.3f);
            ht.Add("z", 3);
            ht.Add("islocal", true);
            ht.Add("oncomplete", (System.Action<object>)this.AnimationEnd);
            ht.Add("oncompleteparams", "end");
            ht.Add("oncompletetarget", this.gameObject);
            iTween.RotateBy(gameObject, ht);
        }

        private void AnimationEnd(object o)
        {
            gameObject.transform.localRotation = Quaternion.identity;
            DestroySelf();
        }

        public void DestroySelf()
        {
            GameObject.Destroy(this);
        }
    }

    /// <summary>
    /// Grows the item from the zero scale set in ExecAnimation to full size over 0.35 seconds. On
    /// completion it snaps the scale to one and removes itself.
    /// </summary>
    class EffectScaleTween : MonoBehaviour
    {
        private void Start()
        {
            Hashtable ht = new Hashtable();
            ht.Add("time", 0.35f);
            ht.Add("x", 1);
            ht.Add("y", 1);
            ht.Add("z", 1);
            ht.Add("islocal", true);
            ht.Add("oncomplete", (System.Action<object>)this.AnimationEnd);
            ht.Add("oncompleteparams", "end");
            ht.Add("oncompletetarget", this.gameObject);
            iTween.ScaleTo(gameObject, ht);
        }

        private void AnimationEnd(object o)
        {
            gameObject.transform.localScale = Vector3.one;
            DestroySelf();
        }

        public void DestroySelf()
        {
            GameObject.Destroy(this);
        }
    }
}
