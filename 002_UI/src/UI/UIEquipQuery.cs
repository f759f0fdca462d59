/*
 * Lists every row of the EquipmentData table, one equipment type at a time, in a recycled scroll
 * grid switched by four tabs. Initimp copies and sorts the rows once. Each show or tab click runs
 * UpdataUI, which filters by showType through ShowEquip, refills the grid through InitItem and
 * relights the tabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using Client.Data;

namespace UI
{
    public class UIEquipQuery : PanelBase
    {
        private const PanelID id = PanelID.EquipQuery;

        ArrayList allEquip = new ArrayList();
        List<EquipmentData> AllList = new List<EquipmentData>();
        int showType = 1;
        GameObject WuQiBtn;
        GameObject YiFuBtn;
        GameObject ShiPinBtn;
        GameObject XieZIBtn;
        GameObject[] selectBtn;


        private OptimizeScroll mScoll;
        private UIScrollView mScrollView;
        private GameObject prefabItem;
        private GameObject closeBtn;
        #region PanelBase
        public override string GetResPath()
        {
            return "UiEquipQuery.prefab";
        }
        public override PanelID GetPanelID()
        {
            return PanelID.EquipQuery;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            m_clostBtn = PanelTools.Find(Root, "CloseButton");
            // prefabs[1] is the list cell, so at least two prefabs are expected.
            prefabItem = prefabs[1];
            // Each tab's name starts with the digit of the equipment Type it shows;
            // OnSelectTabClick and UpdataBtn parse that digit.
            WuQiBtn = PanelTools.Find(Root, "BiaoQian/1WuQi");
            YiFuBtn = PanelTools.Find(Root, "BiaoQian/2YiFu");
            ShiPinBtn = PanelTools.Find(Root, "BiaoQian/3ShiPin");
            XieZIBtn = PanelTools.Find(Root, "BiaoQian/4XieZi");
            selectBtn = new GameObject[] { WuQiBtn, YiFuBtn, ShiPinBtn, XieZIBtn };
            mScoll = PanelTools.Find<OptimizeScroll>(Root, "ScrollViewBody/ScrollView/Grid");
            mScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            allEquip = Table<EquipmentData>.me.GetAllData();

            showType = 1;
            for (int i = 0; i < allEquip.Count; i++)
            {
                AllList.Add(allEquip[i] as EquipmentData);
            }
            // Sorted once here; ShowEquip's filter keeps this order.
            AllList.Sort(Utils.EquipChaXun);
            for (int i = 0; i < selectBtn.Length; i++)
            {
                UIEventListener.Get(selectBtn[i]).onClick = OnSelectTabClick;
            }
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            UpdataUI();
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        #endregion

        public void UpdataUI()
        {
            mDepthCount++;
            Singleton<GameUIManager>.me.SetUIPanelDepth(PanelTools.Find(Root, "ScrollViewBody/ScrollView"));
            // SetData receives the filtered list and calls InitItem for a cell with its index in
            // that list.
            mScoll.SetData(InitItem, ShowEquip(showType), prefabItem);
            mScoll.GetComponent<UIGrid>().repositionNow = true;
            mScrollView.ResetPosition();
            UpdataBtn();
        }

        private void InitItem(GameObject arg1, int arg2, object arg3)
        {
            // ShowEquip rebuilds and returns the same showAllList, so arg2 indexes the list
            // SetData received, still filtered by the current showType.
            arg1.GetComponent<UIEquipQueryItem>().mEquipData = ShowEquip(showType)[arg2];
            arg1.GetComponent<UIEquipQueryItem>().UpdataItem();
        }

        List<EquipmentData> showAllList = new List<EquipmentData>();
        /// <summary>
        /// Clears and refills the one shared showAllList and returns that instance, so any earlier
        /// result changes on the next call.
        /// </summary>
        private List<EquipmentData> ShowEquip(int type)
        {
            showAllList.Clear();
            for (int i = 0; i < AllList.Count; i++)
            {
                EquipmentData data = AllList[i] as EquipmentData;
                if (data.Type == type)
                {
                    showAllList.Add(data);
                }
            }
            return showAllList;
        }

        void OnSelectTabClick(GameObject go)
        {
            // Only the first character is parsed: "3ShiPin" gives type 3. A name that does not
            // start with a digit makes int.Parse throw FormatException.
            showType = int.Parse(go.name.Substring(0, 1));
            UpdataUI();
        }

        void UpdataBtn()
        {
            // The selected tab shows its "Liang" child and every other tab its "Hui" child.
            for (int i = 0; i < selectBtn.Length; i++)
            {
                if (int.Parse(selectBtn[i].name.Substring(0, 1)) == showType)
                {
                    PanelTools.FindChild(selectBtn[i], "Liang").SetActive(true);
                    PanelTools.FindChild(selectBtn[i], "Hui").SetActive(false);
                }
                else
                {
                    PanelTools.FindChild(selectBtn[i], "Liang").SetActive(false);
                    PanelTools.FindChild(selectBtn[i], "Hui").SetActive(true);
                }
            }
        }
    }
}
