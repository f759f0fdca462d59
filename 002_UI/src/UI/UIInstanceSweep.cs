/*
 * Shows the results of sweeping the current instance several times. onShow sends an
 * "instance/sweepnth" request with the current instance id and sweep count. OnSweepNtmFinish turns
 * the batched reply into one SweepSingle per run in pSweepAlls, plus extra reward items and a
 * shop-tip flag. It then starts UpdateGridView on Game.Ins, which lays out one row per run with
 * short delays and ends by placing the extra rewards through ShowOtherReward. pSweepAlls is filled
 * before the coroutine starts, and it is read only after that point. OnBack destroys the spawned
 * objects and clears every list, so the next sweep starts empty.
 */
namespace UI
{
    using Client.Data;
    using Common;
    using DataMgr;
    using Net;
    using System;
    using Convert = System.Convert;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Panel that fills a scroll grid from the sweep reply, one row per run, and places extra
    /// rewards below it.
    /// </summary>
    public class UIInstanceSweep : PanelBase
    {
        private const PanelID id = PanelID.InstanceSweepPanel;
        /// <summary>
        /// Row objects spawned by UpdateGridView; OnBack destroys them.
        /// </summary>
        private List<GameObject> mItems = new List<GameObject>();
        private GameObject mItemPrefab;
        /// <summary>
        /// Extra reward icons parented directly to Root rather than to the grid; OnBack destroys
        /// them.
        /// </summary>
        private List<GameObject> mOtherGoItems = new List<GameObject>();
        /// <summary>
        /// Items from ACK_OTHER_ITEM messages, shown by ShowOtherReward after all rows are placed.
        /// </summary>
        private List<Client.Data.Item> mOtherItems = new List<Client.Data.Item>();
        /// <summary>
        /// Local y of the next row. onShow resets it to 0, and each row lowers it by its own
        /// height.
        /// </summary>
        private int mPrePosY;
        private GameObject mSweepItem;
        private GameObject mGridParent;
        private UIScrollView sweepScroll;
        private UILabel mExpLbl;
        private UILabel mCoinLbl;
        /// <summary>
        /// One entry per sweep run, filled by OnSweepNtmFinish and read by the coroutine.
        /// </summary>
        private List<SweepSingle> pSweepAlls = new List<SweepSingle>();

        public override PanelID GetPanelID()
        {
            return PanelID.InstanceSweepPanel;
        }

        public override string GetResPath()
        {
            return "UiInstanceSweep.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // The prefabs list must hold at least three entries: index 1 is the row template and
            // index 2 is the item icon.
            this.mSweepItem = prefabs[1];
            this.mItemPrefab = prefabs[2];
            UIEventListener.Get(PanelTools.FindChild(base.Root, "ButtonClose")).onClick = new UIEventListener.VoidDelegate(this.OnBack);
            this.mGridParent = PanelTools.Find(base.Root, "ScrollViewBody/ScrollView/Grid");
            this.sweepScroll = PanelTools.Find<UIScrollView>(base.Root, "ScrollViewBody/ScrollView");
            base.SetVisible(false);
        }

        /// <summary>
        /// Coroutine that builds one row per sweep run, waiting between steps so rows and icons
        /// appear one by one. It ends by calling ShowOtherReward.
        /// </summary>
        private IEnumerator UpdateGridView()
        {
            for (int i = 0; i < this.pSweepAlls.Count; i++)
            {
                GameObject sweepItem = PanelTools.AddChild(this.mGridParent, this.mSweepItem);
                this.mItems.Add(sweepItem);
                PanelTools.Find<UILabel>(sweepItem, "JinBiShu").text = this.pSweepAlls[i].coinCount.ToString();
                PanelTools.Find<UILabel>(sweepItem, "JinYanShu").text = this.pSweepAlls[i].expCount.ToString();
                // The title is two localized strings with the 1-based run number between them.
                PanelTools.Find<UILabel>(sweepItem, "ZhanDou").text = "" + Singleton<StringManager>.me.GetById(StringIndex.Name129) + (i + 1) + Singleton<StringManager>.me.GetById(StringIndex.Name334);
                GameObject itemParent = PanelTools.FindChild(sweepItem, "Grid");
                GameObject itemBg = PanelTools.Find(sweepItem, "Bg/Bg");
                // Counts icon lines at five icons per line. Seven drops give (6/5)+1 = 2 lines.
                // With no drops, C# truncates -1/5 to 0, so an empty row still reserves one line.
                int count = ((this.pSweepAlls[i].Dropitems.Count - 1) / 5) + 1;
                // For 2 lines the background is 70*2+50 = 190 high.
                itemBg.GetComponent<UISprite>().height = (70 * count) + 50;
                sweepItem.transform.localPosition = new Vector3(0f, (float)this.mPrePosY, 0f);
                // Rows step by 80 per line plus 50. Two lines move the next row down by 210.
                this.mPrePosY -= (80 * count) + 50;
                // val is 300 minus the row's step, for example 300-210 = 90. It is added to
                // mPrePosY as the scroll target.
                int val = 300 - ((80 * count) + 50);
                yield return new WaitForSeconds(0.1f);
                // UpScrollP ignores the first two rows. Example for three one-line rows: mPrePosY
                // is -390, val is 170, so the scroll springs to y 220.
                this.UpScrollP(i, this.mPrePosY + val);
                if (this.pSweepAlls[i].Dropitems.Count == 0)
                {
                    PanelTools.FindChild(sweepItem, "Nothing").SetActive(true);
                }
                else
                {
                    PanelTools.FindChild(sweepItem, "Nothing").SetActive(false);
                    for (int j = 0; j < this.pSweepAlls[i].Dropitems.Count; j++)
                    {
                        // Waits 0.2 s before each icon, so a five-icon row takes about a second to
                        // fill.
                        yield return new WaitForSeconds(0.2f);
                        // If the row's Grid child is gone or inactive, the loop stops adding icons
                        // to this row and moves on to the next run.
                        if (null == itemParent || !itemParent.activeSelf)
                        {
                            yield return 0;
                            break;
                        }
                        GameObject item = PanelTools.AddChild(itemParent, this.mItemPrefab);
                        // Icons sit five per line, 100 apart. j=6 gives x = -100+100 = 0 and y =
                        // 12-100 = -88.
                        item.transform.localPosition = new Vector3((float)(-100 + ((j % 5) * 100)), (float)(12 - ((j / 5) * 100)), 0f);
                        item.GetComponent<BagItem>().InitShow(this.pSweepAlls[i].Dropitems[j], true);
                        UIEventListener.Get(item).onPress = new UIEventListener.BoolDelegate(this.onRewardPressHandle);
                    }
                }
                yield return new WaitForSeconds(0.2f);
            }
            // Runs only after every row is done, unless the coroutine was stopped first in onHide.
            this.ShowOtherReward();
        }

        /// <summary>
        /// Springs the scroll view so the newest row stays in view once at least three rows exist.
        /// The y target is the negated index.
        /// </summary>
        private void UpScrollP(int nCount, int index)
        {
            if (nCount < 2)
            {
                return;
            }
            SpringPanel.Begin(this.sweepScroll.gameObject, new Vector3(-74f, (float)(-index), 0f), 8f);
        }

        /// <summary>
        /// Back button handler: destroys spawned icons and rows, clears all data lists, then hides
        /// the panel.
        /// </summary>
        private void OnBack(GameObject go)
        {
            PanelTools.DestroyGameObject(this.mItems);
            this.mItems.Clear();
            PanelTools.DestroyGameObject(this.mOtherGoItems);
            this.mOtherGoItems.Clear();
            this.pSweepAlls.Clear();
            this.mOtherItems.Clear();
            base.SetVisible(false);
            // The flag is still set if the coroutine never reached ShowOtherReward. It is cleared
            // before opening the tip, so the tip opens only once per trigger.
            if (DataMgr.DataManager.getInstaceDescData().isShowHighShopTip)
            {
                DataMgr.DataManager.getInstaceDescData().isShowHighShopTip = false;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UIHighShopTip, null, true);
            }
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            base.SetVisible(false);
        }

        /// <summary>
        /// StopAllCoroutines on Game.Ins halts every coroutine started on it, not only
        /// UpdateGridView. It then lets the instance description panel re-enable its buttons if
        /// that panel is visible.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
            Game.Ins.StopAllCoroutines();
            if (PanelManage.me.IsVisiblePanelById(PanelID.InstanceDescPanel))
            {
                PanelManage.me.GetPanel<UiInstanceDesc>(PanelID.InstanceDescPanel).DelayEnableButton();
            }
        }

        /// <summary>
        /// Each show bumps mDepthCount, sets the scroll view's panel depth, resets the row cursor
        /// and sends a new sweep request.
        /// </summary>
        protected override void onShow()
        {
            base.onShow();
            this.mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(base.Root, "ScrollViewBody/ScrollView"));
            this.mPrePosY = 0;
            this.ShowSweepView();
        }

        /// <summary>
        /// On press, shows the item tip with how many of that item the bag holds (0 when the bag
        /// has none). On release, hides the tip.
        /// </summary>
        private void onRewardPressHandle(GameObject go, bool b)
        {
            UiItemTips tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            if (b)
            {
                BagItem component = go.GetComponent<BagItem>();
                Client.Data.Item item = Singleton<UiBagData>.me.GetItemDataById(component.ItemData.item.Id);
                int quality = component.ItemData.item.Quality;
                int _count = (item != null) ? item.count : 0;
                tips.Display(_count, component.ItemData.item, go, 0, 40);
            }
            else
            {
                tips.Hide();
            }
        }

        /// <summary>
        /// Handles the sweep reply, a list of messages told apart by MsgId. After the loop it
        /// resets the scroll and starts the row coroutine.
        /// </summary>
        private void OnSweepNtmFinish(List<MsgData> jsonList)
        {
            SLG.GlobalEventSet.FireEvent(SLG.eEventType.UpdateXiuXingZhiDiEvent, null);
            int num = 0;
            while (num < jsonList.Count)
            {
                int msgId = jsonList[num].MsgId;
                if (msgId == Convert.ToInt32(MsgId.ACK_SWEEP_RESULT))
                {
                    Net.Data.SweepResult result = MsgJson.JsonDeserializeObject<Net.Data.SweepResult>(jsonList[num].Data);
                    // Builds currentInstanceSweepCount entries, so result.Result must hold at
                    // least that many runs or the index throws.
                    for (int i = 0; i < GameData.Ins.currentInstanceSweepCount; i++)
                    {
                        SweepSingle item = new SweepSingle();
                        item.Dropitems = new List<Client.Data.Item>();
                        item.Dropitems.Clear();
                        Net.Data.SweepResultSingle single2 = result.Result[i];
                        item.coinCount = single2.coin;
                        item.expCount = single2.exp;
                        // single2.item maps item id to count. Each pair becomes a plain Item.
                        foreach (KeyValuePair<int, int> pair in single2.item)
                        {
                            Client.Data.Item item2 = new Client.Data.Item();
                            item2.item = Singleton<Table<ItemData>>.me.GetById(pair.Key);
                            item2.count = pair.Value;
                            item.Dropitems.Add(item2);
                        }
                        // Equipment is appended after the plain items with count 0 and ShowName
                        // off, so in a row it appears after them.
                        for (int j = 0; j < single2.equip.Length; j++)
                        {
                            Client.Data.Equip item3 = new Client.Data.Equip();
                            item3.item = Singleton<Table<ItemData>>.me.GetById(single2.equip[j].EquipId);
                            item3.equip = single2.equip[j];
                            item3.ShowName = false;
                            item3.count = 0;
                            item.Dropitems.Add(item3);
                        }
                        this.pSweepAlls.Add(item);
                    }
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_VIP_SHOP_TRIGGER))
                {
                    // Sets the flag that ShowOtherReward or OnBack checks to open the high shop
                    // tip, and stores the message Id as the VIP shop trigger cooldown.
                    DataMgr.DataManager.getInstaceDescData().isShowHighShopTip = true;
                    Net.Data.HighShopMsg msg2 = MsgJson.JsonDeserializeObject<Net.Data.HighShopMsg>(jsonList[num].Data);
                    Singleton<UserData>.me.player.DailyCDS.VIPShopTriggerCD = msg2.Id;
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_OTHER_ITEM))
                {
                    Net.Data.Item item4 = MsgJson.JsonDeserializeObject<Net.Data.Item>(jsonList[num].Data);
                    Client.Data.Item newValue = new Client.Data.Item();
                    newValue.item = Singleton<Table<ItemData>>.me.GetById(item4.Id);
                    // The shown count is the message's Changed value.
                    newValue.count = item4.Changed;
                    Utils.AddToArrayList<Client.Data.Item>(newValue, this.mOtherItems, false);
                }
                else if (msgId == Convert.ToInt32(MsgId.ACK_REFTIME_CHANGE))
                {
                }
                num++;
            }
            // Springs the scroll view back to the top position (-74, 134) before rows are added.
            SpringPanel.Begin(this.sweepScroll.gameObject, new Vector3(-74f, 134f, 0f), 100f);
            Game.Ins.StartCoroutine(this.UpdateGridView());
            // With more than two runs the view keeps the user's drag. With two or fewer, every
            // finished drag snaps back to the top through SetScrollViewDragHandle.
            if (this.pSweepAlls.Count > 2)
            {
                this.sweepScroll.onDragFinished = null;
            }
            else
            {
                this.sweepScroll.onDragFinished = new UIScrollView.OnDragNotification(this.SetScrollViewDragHandle);
            }
        }

        private void SetScrollViewDragHandle()
        {
            SpringPanel.Begin(this.sweepScroll.gameObject, new Vector3(-74f, 134f, 0f), 100f);
        }

        /// <summary>
        /// Places extra rewards as icons under Root on the fixed line y = -215. For example, i=2
        /// gives x = -257+200 = -57.
        /// </summary>
        private void ShowOtherReward()
        {
            for (int i = 0; i < this.mOtherItems.Count; i++)
            {
                GameObject child = PanelTools.AddChild(base.Root, this.mItemPrefab);
                child.transform.localPosition = new Vector3((float)(-257 + ((i % 5) * 100)), -215f, 0f);
                child.GetComponent<BagItem>().InitShow(this.mOtherItems[i], true);
                UIEventListener.Get(child).onPress = new UIEventListener.BoolDelegate(this.onRewardPressHandle);
                this.mOtherGoItems.Add(child);
            }
            if (DataMgr.DataManager.getInstaceDescData().isShowHighShopTip)
            {
                DataMgr.DataManager.getInstaceDescData().isShowHighShopTip = false;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UIHighShopTip, null, true);
            }
        }

        /// <summary>
        /// Posts the sweep request. The reply list is delivered to OnSweepNtmFinish.
        /// </summary>
        private void ShowSweepView()
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("instance/sweepnth", new MsgCallBackHandler(this.OnSweepNtmFinish), false, new UrlParam[] { UrlParam.GenParams("id", GameData.Ins.currentInsanceId), UrlParam.GenParams("n", GameData.Ins.currentInstanceSweepCount) });
        }
    }
}
