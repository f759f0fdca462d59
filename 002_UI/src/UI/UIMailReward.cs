/*
 * Shows the items of the current mail reward in a popup grid and shows a tip while an item is
 * pressed. Initimp finds the widgets in the panel prefab, wires the background click to
 * OnPressCloseHandle and hides the panel. UpdateUIList fills the grid from the mail data, six
 * items per row, sizes the background for up to three rows and turns on clipping and scrolling
 * only above eighteen items. Closing runs deleClick once. While call-reward cards remain, closing
 * also opens AccquireTalkPanel with onBackFun as its back handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Client.Data;
using DataMgr;

namespace UI
{
    public class UIMailReward : PanelBase
    {
        private const PanelID id = PanelID.MailRewardPanel;
        /// <summary>
        /// OnPressCloseHandle invokes this and then clears it, so each assignment fires at most
        /// once.
        /// </summary>
        public UIMailReward.DeleClick deleClick;
        ////预设
        private GameObject mItemPrefab;
        ///父物体
        private GameObject grid;
        private UISprite Bg;
        private List<GameObject> GoArr;
        private UIScrollView view;
        public GameObject m_objBgClick;

        private GameObject tip;
        private UIPanel viewPanel;
        private UiItemTips tips;
        private UiHeadTips headtips;

        public override string GetResPath()
        {
            return "UiMailReward.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.MailRewardPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // Index 1 of the loaded prefabs is the item prefab, so the list must hold at least two
            // entries.
            mItemPrefab = prefabs[1];
            GoArr = new List<GameObject>();

            Bg = PanelTools.Find<UISprite>(Root, "Bg");
            grid = PanelTools.Find(Root, "gridPos/Scroll View/Grid");
            view = PanelTools.Find<UIScrollView>(Root, "gridPos/Scroll View");
            m_objBgClick = PanelTools.FindChild(Root, "bgClick");
            UIEventListener.Get(m_objBgClick).onClick = OnPressCloseHandle;

            viewPanel = view.GetComponent<UIPanel>();
            tip = PanelTools.Find(Root, "Bg/Label");
            SetVisible(false);
        }

        /// <summary>
        /// Destroys the created items and empties GoArr. UpdateUIList only appends, so without this
        /// the previous items stay in the grid.
        /// </summary>
        public void ClearUI()
        {
            PanelTools.DestroyGameObject(GoArr);
            GoArr.Clear();
        }


        protected override void onShow()
        {
            base.onShow();
            Singleton<GameUIManager>.me.SetUIPanelDepth(view.gameObject);
        }
        public void UpdateUIList()
        {
            List<Item> list = DataMgr.DataManager.getMailData().mItemList;
            for (int i = 0; i < list.Count; i++)
            {
                GameObject gameObject = PanelTools.AddChild(grid, mItemPrefab);
                GoArr.Add(gameObject);
                UIEventListener.Get(gameObject).onPress = this.onPressTips;
                gameObject.GetComponent<BagItem>().InitShow(list[i], true);
                // A single item goes in column 0 (x = 0, y = 0). The loop still ends after it.
                if (list.Count == 1) i = 0;
                // Six columns 100 apart and rows 120 apart going down. Example: item 7 lands at x
                // 100, y -120.
                gameObject.transform.localPosition = new Vector3(i % 6 * 100, -(i / 6) * 120, 0);
            }

            // Above 18 items (three full rows), the tip label shows and clipping, scrolling and
            // the drag collider turn on. Up to 18 items, everything is shown unclipped and fixed.
            tip.SetActive(list.Count > 18);
            viewPanel.clipping = list.Count > 18 ? UIDrawCall.Clipping.SoftClip : UIDrawCall.Clipping.None;
            view.enabled = (list.Count <= 18 ? false : true);
            view.GetComponent<BoxCollider>().enabled = (list.Count <= 18 ? false : true);

            // wight is the row count, capped at 3. Example: 8 items give (8 - 1) / 6 + 1 = 2 rows,
            // a background 2 × 120 + 50 = 290 high and 6 × 100 + 20 = 620 wide.
            int wight = (list.Count - 1) / 6 + 1;
            wight = wight >= 3 ? 3 : wight;
            Bg.height = wight * 120 + 50;
            Bg.width = (list.Count > 6 ? 6 : list.Count) * 100 + 20;
            Debuger.Log((Bg.height - 50 - 120) / 2);
            Debuger.LogWarning(-(Bg.width - 20) / 2 + 50 + "///" + Bg.width);
            // Places the first column 50 in from the background's left side and centres the rows
            // vertically, using integer division. Example: for 8 items, x = -(620 - 20) / 2 + 50 =
            // -250 and y = (290 - 170) / 2 = 60. Two items set x to -50 directly.
            if (list.Count == 2)
            {
                grid.transform.localPosition = new Vector3(-50, (Bg.height - 50 - 120) / 2);
            }
            else
            {
                grid.transform.localPosition = new Vector3(-(Bg.width - 20) / 2 + 50, (Bg.height - 50 - 120) / 2);
            }

            Singleton<GuideManager>.me.StartGuide(GuideType.TaskConFirm);
        }

        /// <summary>
        /// tips and headtips stay null until the first press fetches them, and onHide checks for
        /// that.
        /// </summary>
        void onPressTips(GameObject go, bool b)
        {
            tips = PanelManage.me.GetPanel<UiItemTips>(PanelID.ItemTips);
            headtips = PanelManage.me.GetPanel<UiHeadTips>(PanelID.HeadTips);
            if (b)
            {
                //值是true的时候才显示
                Item data = go.GetComponent<BagItem>().ItemData;

                // A single card gets the card tip built from its table row. Anything else,
                // including several copies of a card, gets the item tip.
                if (data.IsCard && data.count == 1)
                {
                    CardTableData table = Singleton<Table<CardTableData>>.me.GetById(data.item.Id);
                    headtips.Display(table, table.Level, go, 120);
                }
                else
                {
                    int haveCount;
                    // haveCount is the quantity in the player's bag, or 0 when the bag has no
                    // entry for the item id.
                    if (Singleton<UserData>.me.player.Bag.Item.ContainsKey(data.item.Id))
                    {
                        haveCount = Singleton<UserData>.me.player.Bag.Item[data.item.Id];
                    }
                    else
                    {
                        haveCount = 0;
                    }

                    string itemDesc = data.item.Name;
                    if (data.item.Id == 100002)
                    {
                        itemDesc = Singleton<StringManager>.me.GetById(StringIndex.Name577);
                    }
                    else if (data.item.Id == 100003)
                    {
                        itemDesc = Singleton<StringManager>.me.GetById(StringIndex.Name579);
                    }
                    else if (data.item.Id == 100010)
                    {
                        itemDesc = Singleton<StringManager>.me.GetById(StringIndex.Name582);
                    }
                    else if (data.item.Id == 100007)
                    {
                        itemDesc = Singleton<StringManager>.me.GetById(StringIndex.Name583);
                    }
                    // The chosen name is written back into data.item, so the item keeps it after
                    // the tip closes.
                    data.item.Name = itemDesc;
                    tips.Display(haveCount, data.item, go, 0, (int)40);

                }
            }
            else
            {
                tips.Hide();
                headtips.Hide();
            }
        }
        public void OnPressCloseHandle(GameObject go)
        {
            view.ResetPosition();
            SetVisible(false);
            if (deleClick != null)
            {
                deleClick();
                deleClick = null;
            }

            // Cards waiting in the call-reward data open AccquireTalkPanel, with onBackFun as its
            // back callback, unless isShiKongShiLian is set.
            if (DataMgr.DataManager.getCallRewardData().mCardList.Count > 0 && !DataMgr.DataManager.getCallRewardData().isShiKongShiLian)
            {
                (PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel)).m_actionBackFun = onBackFun;
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.AccquireTalkPanel);
            }
            if (DataMgr.DataManager.getCallRewardData().isShiKongShiLian && DataMgr.DataManager.getCallRewardData().mCardList.Count == 0)
            {
                DataMgr.DataManager.getCallRewardData().isShiKongShiLian = false;
            }
            Singleton<GuideManager>.me.StartGuide(GuideType.TaskClose);
        }

        /// <summary>
        /// Reopens the talk panel while call-reward cards remain. Once the list is empty, it clears
        /// the back callback, which ends the chain.
        /// </summary>
        void onBackFun(ActionObject aobj)
        {
            if (DataMgr.DataManager.getCallRewardData().mCardList.Count > 0)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.AccquireTalkPanel);
            }
            else
            {
                (PanelManage.me.GetPanel<UiAccquireTalk>(PanelID.AccquireTalkPanel)).m_actionBackFun = null;
            }
        }
        /// <summary>
        /// Tip panels are hidden only if a press has already fetched them.
        /// </summary>
        protected override void onHide()
        {
            base.onHide();
            if (tips != null) tips.Hide();
            if (headtips != null) headtips.Hide();
        }

        public delegate void DeleClick();
    }
}
