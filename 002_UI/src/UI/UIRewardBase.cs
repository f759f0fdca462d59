/*
 * Generic reward popup. A caller runs ClearUI and UpdateUIList, which read
 * DataManager.getRewardBaseData().mItemList and lay icons six per row. Scrolling is enabled only
 * past 18 items, and the background is sized to at most three rows and six columns. Tapping the
 * bgClick object closes it, runs a one-shot deleClick callback, and opens AccquireTalkPanel while
 * cards remain in the call reward data. onBackFun chains that talk panel until mCardList is empty.
 */
namespace UI
{
    using Client.Data;
    using DataMgr;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class UIRewardBase : PanelBase
    {
        private const PanelID id = PanelID.RewardBase;
        private List<GameObject> GoArr;
        private UnityEngine.GameObject grid;
        private UiHeadTips headtips;
        /// <summary>
        /// One-shot callback run on close and then cleared. Set it again before each show if
        /// needed.
        /// </summary>
        public DeleClick deleClick;
        private UnityEngine.GameObject mItemPrefab;
        private UISprite Bg;
        private UIPanel viewPanel;
        private UIScrollView view;
        private UnityEngine.GameObject tip;
        private UiItemTips tips;

        public override PanelID GetPanelID()
        {
            return PanelID.RewardBase;
        }

        public override string GetResPath()
        {
            return "UiMailReward.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            this.mItemPrefab = prefabs[1];
            this.GoArr = new List<GameObject>();
            this.Bg = PanelTools.Find<UISprite>(base.Root, "Bg");
            this.view = PanelTools.Find<UIScrollView>(base.Root, "gridPos/Scroll View");
            this.grid = PanelTools.Find(base.Root, "gridPos/Scroll View/Grid");
            UIEventListener.Get(PanelTools.FindChild(base.Root, "bgClick")).onClick = new UIEventListener.VoidDelegate(this.OnPressCloseHandle);
            this.viewPanel = this.view.GetComponent<UIPanel>();
            this.tip = PanelTools.Find(base.Root, "Bg/Label");
            base.SetVisible(false);
        }

        /// <summary>
        /// On press, a single card (IsCard with count 1) gets the head tip from the card table. Any
        /// other item gets the item tip with the bag count, 0 if absent. On release, both tips
        /// hide.
        /// </summary>
        private void onPressTips(GameObject go, bool b)
        {
            this.tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            this.headtips = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (b)
            {
                Client.Data.Item item = go.GetComponent<BagItem>().ItemData;
                if (item.IsCard && (item.count == 1))
                {
                    CardTableData data = Singleton<Table<CardTableData>>.me.GetById(item.item.Id);
                    this.headtips.Display(data, data.Level, go, 120);
                }
                else
                {
                    int count = Singleton<UserData>.me.player.Bag.Item.ContainsKey(item.item.Id) ? Singleton<UserData>.me.player.Bag.Item[item.item.Id] : 0;
                    string name = item.item.Name;
                    // Four item ids get a localized display name in place of the table name.
                    if (item.item.Id == 0x186a2)
                    {
                        name = Singleton<StringManager>.me.GetById(StringIndex.Name577);
                    }
                    else if (item.item.Id == 0x186a3)
                    {
                        name = Singleton<StringManager>.me.GetById(StringIndex.Name579);
                    }
                    else if (item.item.Id == 0x186aa)
                    {
                        name = Singleton<StringManager>.me.GetById(StringIndex.Name582);
                    }
                    else if (item.item.Id == 0x186a7)
                    {
                        name = Singleton<StringManager>.me.GetById(StringIndex.Name583);
                    }
                    // The chosen name is written back onto item.item, so the override stays on
                    // that object after the tip closes.
                    item.item.Name = name;
                    this.tips.Display(count, item.item, go, 0, 40);
                }
            }
            else
            {
                this.tips.Hide();
                this.headtips.Hide();
            }
        }

        /// <summary>
        /// Left empty, so the panel closes only through the bgClick handler.
        /// </summary>
        protected override void OnCloseBtnClick(GameObject go)
        {
        }

        private void OnPressCloseHandle(GameObject go)
        {
            // Resets the scroll so the next open starts at the top.
            this.view.ResetPosition();
            base.SetVisible(false);
            if (this.deleClick != null)
            {
                // Nulled after the call, so a later close does not run the same callback again.
                this.deleClick();
                this.deleClick = null;
            }
            if (DataManager.getCallRewardData().mCardList.Count > 0)
            {
                PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = new Action<ActionObject>(this.onBackFun);
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.AccquireTalkPanel, null, true);
            }
        }

        /// <summary>
        /// Back callback of the talk panel. It reopens the panel while cards remain in mCardList,
        /// and detaches itself once the list is empty.
        /// </summary>
        private void onBackFun(ActionObject aobj)
        {
            if (DataManager.getCallRewardData().mCardList.Count > 0)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.AccquireTalkPanel, null, true);
            }
            else
            {
                PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel).m_actionBackFun = null;
            }
        }

        protected override void onHide()
        {
            base.onHide();
            if (this.tips != null)
            {
                this.tips.Hide();
            }
            if (this.headtips != null)
            {
                this.headtips.Hide();
            }
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<Common.GameUIManager>.me.SetUIPanelDepth(this.view.gameObject);
        }

        /// <summary>
        /// Destroys the icons from the previous fill. Call it before UpdateUIList, which only adds
        /// icons.
        /// </summary>
        public void ClearUI()
        {
            PanelTools.DestroyGameObject(this.GoArr);
            this.GoArr.Clear();
        }

        /// <summary>
        /// Adds one icon per reward in a grid six wide, 100 by 120 apart. It then sizes and centres
        /// the background and grid from the item count.
        /// </summary>
        public void UpdateUIList()
        {
            List<Client.Data.Item> mItemList = DataManager.getRewardBaseData().mItemList;
            for (int i = 0; i < mItemList.Count; i++)
            {
                GameObject go = PanelTools.AddChild(this.grid, this.mItemPrefab);
                this.GoArr.Add(go);
                UIEventListener.Get(go).onPress = new UIEventListener.BoolDelegate(this.onPressTips);
                go.GetComponent<BagItem>().InitShow(mItemList[i], true);
                // A lone item is placed in column 1 (x 100). Setting i to 1 also ends the loop
                // after this pass.
                if (mItemList.Count == 1)
                {
                    i = 1;
                }
                // Item 7 (i=7) lands at x = 100, y = -120.
                go.transform.localPosition = new Vector3((float) ((i % 6) * 100), (float) (-(i / 6) * 120), 0f);
            }
            // Clipping, dragging, the collider and the hint label turn on together only above 18
            // items, that is past three full rows.
            this.viewPanel.clipping = (mItemList.Count > 18) ? UIDrawCall.Clipping.SoftClip : UIDrawCall.Clipping.None;
            this.view.enabled = mItemList.Count > 18;
            this.view.GetComponent<BoxCollider>().enabled = mItemList.Count > 18;
            this.tip.SetActive(mItemList.Count > 18);
            // Rows are capped at 3. Eight items give (7/6)+1 = 2 rows, so height = 290 and width =
            // 6*100+20 = 620.
            int num2 = ((mItemList.Count - 1) / 6) + 1;
            num2 = (num2 >= 3) ? 3 : num2;
            this.Bg.height = (num2 * 120) + 50;
            this.Bg.width = (((mItemList.Count > 6) ? 6 : mItemList.Count) * 100) + 20;
            Debuger.Log((this.Bg.height - 50 - 120) / 2);
            // For eight items the grid goes to x = -600/2+50 = -250 and y = (290-170)/2 = 60. For
            // one item, height is 170 and width 120, giving (0, 0).
            this.grid.transform.localPosition = new Vector3((float) ((-(this.Bg.width - 20) / 2) + 50), (float) ((this.Bg.height - 50 - 120) / 2), 0f);
        }

        /// <summary>
        /// Parameterless callback type for deleClick.
        /// </summary>
        public delegate void DeleClick();
    }
}
