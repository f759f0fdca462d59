/*
 * Shows the first-recharge gifts and a button whose action depends on whether they can be taken
 * now. The gift list is fetched through the online data on the first show and kept in mGifts.
 * ShowGifts rebuilds one BagItem copy per gift in the grid each time. The button's label and click
 * both go by CanGet: when it is true, the gifts are claimed and the panel hides in the callback;
 * otherwise the panel hides and opens the VIP screen in its details view.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.Data;
using DataMgr;

namespace UI
{
    /// <summary>
    /// The first recharge's gifts (event/fcgiftsinfo): once the player has recharged, the button takes them
    /// (event/getfcgifts); before that it leads to the recharge screen.
    /// </summary>
    public class UiFirstRechargePanel : PanelBase
    {
        private const PanelID id = PanelID.FirstRerchargePanel;

        private GameObject itemPrefab;
        private UIGrid mGrid;
        private UILabel btnName;
        private List<Item> mGifts;
        private List<GameObject> mItems = new List<GameObject>();

        public override string GetResPath()
        {
            return string.Empty;
        }

        public override PanelID GetPanelID()
        {
            return PanelID.FirstRerchargePanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            // prefabs[1] is the gift cell; ShowGifts reads a BagItem component from each copy, so
            // the cell must carry one.
            itemPrefab = prefabs[1];
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            mGrid = PanelTools.Find<UIGrid>(Root, "Grid");
            btnName = PanelTools.Find<UILabel>(Root, "Button/Label");
            UIEventListener.Get(PanelTools.Find(Root, "Button")).onClick = OnButtonClick;
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            // The gifts are asked for once; later shows draw the list kept from the answer.
            if (mGifts == null)
            {
                DataManager.getOnlineData().GetGiftsInfo(ShowGifts);
            }
            else
            {
                ShowGifts(mGifts);
            }
            // Name859 when CanGet is true, otherwise Name271. It is set on every show and does not
            // depend on the gift list.
            btnName.text = CanGet() ? Singleton<StringManager>.me.GetById(StringIndex.Name859) : Singleton<StringManager>.me.GetById(StringIndex.Name271);
        }

        private void ShowGifts(List<Item> gifts)
        {
            mGifts = gifts;
            // Cells from the last draw are destroyed first, so a repeat show draws each gift once.
            PanelTools.DestroyGameObject(mItems);
            mItems.Clear();
            for (int i = 0; i < gifts.Count; i++)
            {
                GameObject go = PanelTools.AddChild(mGrid.gameObject, itemPrefab);
                go.GetComponent<BagItem>().InitShow(gifts[i], true);
                mItems.Add(go);
            }
            mGrid.Reposition();
        }

        // Recharged, and the gifts not yet taken.
        private bool CanGet()
        {
            return DataManager.getNewActivityData().CheckRedPointForFirstPay();
        }

        private void OnButtonClick(GameObject go)
        {
            if (CanGet())
            {
                // The panel stays open until the claim's callback runs, then hides.
                DataManager.getOnlineData().GetGifts(delegate { SetVisible(false); });
                return;
            }
            SetVisible(false);
            // The VIP panel is put in its details state before the switch, so it opens there.
            PanelManage.me.GetPanel<UiVip>(PanelID.VipPanel).SetisInDetails(true);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel);
        }
    }
}
