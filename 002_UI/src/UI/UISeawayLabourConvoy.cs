/*
 * Shows a scrollable list of SeawayGuard entries. UpdateItem copies the array into laitems, sorts
 * it with Utils.SeawayLabour and hands it to OptimizeScroll, which calls ItemSet to fill each row
 * through UISeawayLabourConvoyItem. Closing returns to the GreatLuXian panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Client.Data;
using Net.Data;
using DataMgr;

namespace UI
{
    public class UISeawayLabourConvoy : PanelBase
    {
        private const PanelID id = PanelID.GreatLabourConvoy;
        OptimizeScroll myScoll;
        UIGrid grid;
        UIScrollView ScrollView;
        GameObject item;
        List<SeawayGuard> laitems;
        public override PanelID GetPanelID()
        {
            return PanelID.GreatLabourConvoy;
        }

        public override string GetResPath()
        {
            return "UiSeawayLabourConvoy.prefab";
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            myScoll = PanelTools.Find<OptimizeScroll>(Root, "ScrollViewBody/ScrollView/Grid");
            grid = PanelTools.Find<UIGrid>(Root, "ScrollViewBody/ScrollView/Grid");
            ScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            item = prefabs[1];
            Root.SetActive(false);
        }
        protected override void onShow()
        {
            base.onShow();
            Singleton<Common.GameUIManager>.me.SetTopPanelDepth(ScrollView.gameObject, 0);
        }
        public void UpdateItem(SeawayGuard[] items)
        {
            // Kept as a field because ItemSet later indexes it with the position the scroll passes
            // in.
            laitems = new List<SeawayGuard>(items);
            laitems.Sort(Utils.SeawayLabour);
            myScoll.SetData(ItemSet, laitems, item);
            grid.repositionNow = true;
            ScrollView.ResetPosition();
            // Adds 2 to the scroll panel's depth on every call, so the depth keeps growing with
            // each update.
            ScrollView.GetComponent<UIPanel>().depth +=2;
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
            // showPanelID is set before the switch to GreatLuXian.
            DataManager.getSeawayData().showPanelID = PanelID.GreatLuXian;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.GreatLuXian, null, true);
        }

        void ItemSet(GameObject arg1, int arg2, object arg3)
        {
            UISeawayLabourConvoyItem item = arg1.GetComponent<UISeawayLabourConvoyItem>();
            // Checked for every row against the whole list's length, so all rows of one list share
            // the same collider setting.
            if (laitems.Count <= 6)
            {
                PanelTools.Find<BoxCollider>(arg1, "Bg/Spritebg").enabled = false;
            }
            else
            {
                PanelTools.Find<BoxCollider>(arg1, "Bg/Spritebg").enabled = true;
            }
            item.InitShow(laitems[arg2]);
        }
    }
    //end of class
}//end of UI
